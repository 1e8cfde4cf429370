using System;
using System.Text;
using System.IO;
using System.Web;

namespace IPortView
{
    /**
     * Converts a shortened url to the full url it points to.
     *  
     * Very nice usefull when you dont know where the link is taking your
     * in advance...
     * Warning! Possibly a security risk, if the url expander is unsecure.
     */
    public class UrlExpander : BaseJSONRequest
    {
        public string url;

        /// <summary>
        /// Runs on the worker thread after a successful response. The result is read by the
        /// listener afterwards.
        /// </summary>
        protected override void HandleResponse()
        {
           
            UrlResponse urlResponse = new UrlResponse();
            urlResponse.url = "";

            System.Runtime.Serialization.Json.DataContractJsonSerializer serializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(urlResponse.GetType());
            // Expects JSON such as {"url":"..."}. Field names must match exactly.
            urlResponse = serializer.ReadObject(new MemoryStream(Encoding.UTF8.GetBytes(this.JsonResponse))) as UrlResponse;

            // Stays null when the request fails or the field is absent.
            this.url = urlResponse.url;
        }

        [System.Runtime.Serialization.DataContractAttribute()]

        internal class UrlResponse { 

            [System.Runtime.Serialization.DataMemberAttribute()]
            internal string url;
         
        }


        public UrlExpander(IOnAsyncTaskCompleteListener  onCompleteListener, String url) : base(onCompleteListener) {
            this.onCompleteListener = onCompleteListener;
            // The short url is encoded so that its own characters, such as ? or &, stay inside the
            // u parameter.
            this.serviceUrl = "http://www.ipservice.example/servers/IPortView.php?action=lu&u=" + HttpUtility.UrlEncode(url);
            this.Execute();
        }


    }
}
