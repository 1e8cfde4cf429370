using System.Linq;

using System.Net;
using System.Net.Sockets;

namespace IPortView
{
    /**
    * Returns the local IP address from the machine
    *
    * Note, when using VirtualBox a additional network adapter is used
    * and the one you would guess returns as first IPv4 address might
    * not be the correct
    * Run cmd.exe and execute ipconfig /all to view your IP-addresses    
    */
    public class LocalIPReader : BaseAsyncTask
    {
        public string IPNumber;

        /// <summary>
        /// Keeps the last IPv4 address of the host, not the first. The result is empty when the
        /// host has no IPv4 address.
        /// </summary>
        protected override void Run()
        {
            IPHostEntry host;
            string localIP = "";
            host = Dns.GetHostEntry(Dns.GetHostName());
            foreach (IPAddress ip in host.AddressList)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    localIP = ip.ToString();
                }
            }
            this.IPNumber = localIP;
        }

        public LocalIPReader(IOnAsyncTaskCompleteListener onCompleteListener)
            : base(onCompleteListener)
        {
            // The lookup starts on construction, so callers only create the object and wait for
            // OnTaskComplete.
            this.Execute();
        }



    }
}
