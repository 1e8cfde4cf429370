/*
 * Fetches the public address from the remote service. The constructor points the inherited request
 * at the ip action and starts it. HandleResponse is called on the worker thread after the body has
 * been read, and it parses the JSON into IPNumber before the listener is notified.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

namespace IPortView
{
    /**
     * Reads the public IP address from the remote service
     */
    
    public class PublicIPReader : BaseJSONRequest
    {
        public String IPNumber;

        protected override void HandleResponse()
        {
            IPResponse ipResponse = new IPResponse();
            ipResponse.ipNumber = "";

          
            System.Runtime.Serialization.Json.DataContractJsonSerializer serializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(ipResponse.GetType());
            // Expects a JSON object with an ipNumber member; a body that does not parse throws
            // into Run's catch, which stores the message in HttpStatus and leaves IPNumber unset.
            ipResponse = serializer.ReadObject(new MemoryStream(Encoding.UTF8.GetBytes(this.JsonResponse))) as IPResponse;

            this.IPNumber = ipResponse.ipNumber;
        }

        [System.Runtime.Serialization.DataContractAttribute()]
        internal class IPResponse {
            [System.Runtime.Serialization.DataMemberAttribute()]
            internal string ipNumber;
        }

        public PublicIPReader(IOnAsyncTaskCompleteListener onCompleteListener)
            : base(onCompleteListener)
        {
            this.onCompleteListener = onCompleteListener;
            this.serviceUrl = "http://www.ipservice.example/servers/IPortView.php?action=ip";
            // Execute comes last, after serviceUrl is set, because Run reads serviceUrl on the
            // worker thread.
            this.Execute();
        }
    }
}
