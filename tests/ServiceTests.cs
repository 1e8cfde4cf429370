/*
 * Runs each kind of task against the IpService fixture and checks the fields it fills: IPNumber,
 * ResultCode, url and HttpStatus. Complete sets a plain SynchronizationContext, starts the task
 * with a Listener, and blocks for up to 20 seconds until OnTaskComplete sets the listener's event,
 * then returns the task. The fixture's proxy becomes the default for each test; one test replaces
 * it with a port nothing is expected to listen on.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace IPortView.Tests
{
    public class ServiceTests : IClassFixture<IpService>
    {
        private readonly IpService service;

        public ServiceTests(IpService service)
        {
            this.service = service;
            WebRequest.DefaultWebProxy = service.Proxy;
        }

        private class Listener : IOnAsyncTaskCompleteListener
        {
            /// <summary>
            /// A manual-reset event stays set once Set is called, so a callback that comes before
            /// Wait is still counted.
            /// </summary>
            public readonly ManualResetEventSlim Called = new ManualResetEventSlim();

            public void OnTaskComplete(BaseAsyncTask request)
            {
                Called.Set();
            }
        }

        /// <summary>
        /// Starts a task as the program does and waits until its listener is called.
        /// </summary>
        private static T Complete<T>(Func<IOnAsyncTaskCompleteListener, T> start)
        {
            // The base context's Post queues work to the thread pool, so the callback runs without
            // a message loop while this thread blocks in Wait.
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            Listener listener = new Listener();
            T task = start(listener);
            // The 20-second bound turns a missing callback into a failed assertion instead of a
            // hang.
            Assert.True(listener.Called.Wait(TimeSpan.FromSeconds(20)), "OnTaskComplete was not called");
            return task;
        }

        [Fact]
        public void PublicIPReaderGetsTheCallersAddress()
        {
            // More requests than the two connections a host gets, so each must free its own.
            for (int i = 0; i < 3; i++)
                Assert.Equal("127.0.0.1", Complete(l => new PublicIPReader(l)).IPNumber);
        }

        [Fact]
        public void PortCheckerTellsOpenFromClosed()
        {
            TcpListener listening = new TcpListener(IPAddress.Loopback, 0);
            listening.Start();
            try
            {
                int open = ((IPEndPoint)listening.LocalEndpoint).Port;
                Assert.Equal("OPEN", Complete(l => new PortChecker(l, open)).ResultCode);
                // The test expects nothing to listen on the port that FreePort returns, so the
                // check should report CLOSED.
                int closed = IpService.FreePort();
                Assert.Equal("CLOSED", Complete(l => new PortChecker(l, closed)).ResultCode);
            }
            finally
            {
                listening.Stop();
            }
        }

        [Fact]
        public void UrlExpanderGivesWhereTheRedirectEnds()
        {
            string shortUrl, longUrl;
            using (HttpListener server = IpService.ServeRedirect(out shortUrl, out longUrl))
            {
                Assert.Equal(longUrl, Complete(l => new UrlExpander(l, shortUrl)).url);
            }
        }

        [Fact]
        public void UnreachableServiceLeavesTheResultNullAndTellsWhy()
        {
            // Sending requests to a proxy port with no listener makes them fail to connect. The
            // next test's constructor sets the fixture proxy again.
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", IpService.FreePort());
            PublicIPReader reader = Complete(l => new PublicIPReader(l));
            // On failure the result stays null, and HttpStatus holds a non-empty reason other than
            // "OK".
            Assert.Null(reader.IPNumber);
            Assert.False(string.IsNullOrEmpty(reader.HttpStatus));
            Assert.NotEqual("OK", reader.HttpStatus);
        }

        [Fact]
        public void LocalIPReaderGivesAnIPv4AddressOfThisHost()
        {
            string ip = Complete(l => new LocalIPReader(l)).IPNumber;
            // IPAddress.Parse throws if the text is not an address. InterNetwork means IPv4.
            Assert.Equal(AddressFamily.InterNetwork, IPAddress.Parse(ip).AddressFamily);
        }
    }
}
