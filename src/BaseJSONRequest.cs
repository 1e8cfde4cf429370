using System;
using System.Linq;
using System.Text;

using System.Net;
using System.IO;

namespace IPortView
{
    /**
     * Common base class for all JSON requests to the IPortView API
     *
     */
    public class BaseJSONRequest : BaseAsyncTask
    {
        /// <summary>
        /// Subclasses replace this address in their constructors before calling Execute.
        /// </summary>
        protected string serviceUrl = "http://www.ipservice.example/servers/IPortView.php";
        /** http status from remote call */
        public string HttpStatus;
        /** response from the remote-call */
        protected string JsonResponse;

        protected virtual void HandleResponse()
        {
            
        }

        /// <summary>
        /// Runs on the worker thread. Any failure, whether network, HTTP status or JSON parsing in
        /// HandleResponse, ends up here.
        /// </summary>
        protected override void Run()
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(serviceUrl);
                request.Method = "GET";

                // Disposing the response frees the connection for the next request, also when
                // reading fails.
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    Stream stream = response.GetResponseStream();
                    StreamReader streamReader = new StreamReader(stream, System.Text.Encoding.UTF8);

                    this.JsonResponse = streamReader.ReadToEnd();
                    this.HttpStatus = response.StatusCode.ToString();
                }
                // Called only after the whole body has been read, so JsonResponse is set when
                // subclasses parse it.
                this.HandleResponse();
            }
            catch (Exception exception)
            {
                // On failure HttpStatus holds the exception message instead of a status name.
                // Result fields set by HandleResponse stay unset.
                this.HttpStatus = exception.Message;
            }

        }



        public BaseJSONRequest(IOnAsyncTaskCompleteListener onCompleteListener)
            : base(onCompleteListener)
        {
   
        }
    }
}
