/*
 * Test helpers that run the program's web requests against a local Python HTTP script.
 * Constructing IpService launches the script on a free port, waits until it accepts TCP
 * connections, and exposes it as a web proxy; Dispose kills the process. The static helpers pick
 * free loopback ports, serve a one-hop redirect, and pump form messages so that task callbacks
 * delivered through the message loop can run.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The forms and WebRequest.DefaultWebProxy are shared by all tests.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IPortView.Tests
{
    /// <summary>
    /// Starts the service stand-in in stubs/ and sends the program's requests to it as a proxy.
    /// </summary>
    public sealed class IpService : IDisposable
    {
        private readonly Process process;
        public readonly IWebProxy Proxy;

        public IpService()
        {
            // Walks up from the test assembly's folder until a parent holds stubs/ipservice.py, so
            // the script is found wherever the build output sits.
            string dir = Path.GetDirectoryName(typeof(IpService).Assembly.Location);
            while (!File.Exists(Path.Combine(dir, "stubs", "ipservice.py")))
                dir = Path.GetDirectoryName(dir);
            int port = FreePort();
            // The script path is quoted so spaces survive, and the chosen port is passed as the
            // script's argument.
            process = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(dir, "stubs", "ipservice.py") + "\" " + port) { UseShellExecute = false });
            for (int tries = 0; ; tries++)
            {
                // Connects every 100 ms until the script listens; after 100 failed tries the
                // filter turns false and the SocketException propagates, so startup fails after
                // about 10 seconds.
                try { new TcpClient("127.0.0.1", port).Close(); break; }
                catch (SocketException) when (tries < 100) { Thread.Sleep(100); }
            }
            Proxy = new WebProxy("127.0.0.1", port);
        }

        public void Dispose()
        {
            process.Kill();
        }

        public static int FreePort()
        {
            // Binding port 0 makes the OS choose an unused port; the listener is stopped at once
            // so the caller can bind it.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Serves /short as a redirect to /long, and returns the address /long is served at.
        /// </summary>
        public static HttpListener ServeRedirect(out string shortUrl, out string longUrl)
        {
            string root = "http://127.0.0.1:" + FreePort() + "/";
            shortUrl = root + "short";
            longUrl = root + "long";
            HttpListener server = new HttpListener();
            server.Prefixes.Add(root);
            server.Start();
            new Thread(() =>
            {
                while (server.IsListening)
                {
                    try
                    {
                        // GetContext blocks; once the server is stopped it throws, the exception
                        // is swallowed, and IsListening ends the loop.
                        HttpListenerContext context = server.GetContext();
                        if (context.Request.Url.AbsolutePath == "/short")
                            context.Response.Redirect(root + "long");
                        context.Response.Close();
                    }
                    catch (Exception) { }
                }
            }) { IsBackground = true }.Start();
            return server;
        }

        /// <summary>
        /// Pumps the form's messages until the condition holds, for at most 20 seconds.
        /// </summary>
        public static void PumpUntil(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            // Returns quietly on timeout, so the caller must still assert the condition.
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }
    }
}
