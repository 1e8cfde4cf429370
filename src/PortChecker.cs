using System.Linq;
using System.Text;
using System.Web;
using System.IO;

namespace IPortView
{
    /**
     * Service for checking if someone is listening on
     * portToCheck at the clients public ip address
     * 
     * The result is either OPEN or CLOSED as a string.
     */

    public class PortChecker : BaseJSONRequest
    {
        /// <summary>
        /// Stays null if the request or the parsing failed, since HandleResponse then never
        /// finishes.
        /// </summary>
        public string ResultCode; // OPEN or CLOSED from the server

        protected override void HandleResponse()
        {

			PortCheckResult portCheckResult = new PortCheckResult();
            // These defaults are discarded, because ReadObject returns a new instance.
            portCheckResult.checkResult = "";
            portCheckResult.checkResultString = "";

            System.Runtime.Serialization.Json.DataContractJsonSerializer serializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(portCheckResult.GetType());
            // The JSON member names must match the field names exactly, for example
            // {"checkResult":"OPEN"}.
            portCheckResult = serializer.ReadObject(new MemoryStream(Encoding.UTF8.GetBytes(this.JsonResponse))) as PortCheckResult;

            this.ResultCode = portCheckResult.checkResult;

        }

        [System.Runtime.Serialization.DataContractAttribute()]
        internal class PortCheckResult {
            [System.Runtime.Serialization.DataMemberAttribute()]
            internal string checkResult;
             
            [System.Runtime.Serialization.DataMemberAttribute()]
            internal string checkResultString;
        }


        public PortChecker(IOnAsyncTaskCompleteListener  onCompleteListener, int portToCheck) : base(onCompleteListener) { 
            this.onCompleteListener = onCompleteListener;
            // The port number is added to the query unchecked, for example port 80 gives
            // "...&port=80".
            this.serviceUrl = "http://www.ipservice.example/servers/IPortView.php?action=cp&port=" + portToCheck;
            this.Execute();
        }
    }
}
