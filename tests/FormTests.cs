/*
 * Drives PortCheckForm and UrlLookupForm the way a user would: each test shows the form, fills in
 * the input and clicks the button. It then pumps messages with IpService.PumpUntil until the
 * result label reads as expected. Pumping is needed because the tasks report through the
 * WindowsFormsSynchronizationContext set in the constructor, so their results reach the form only
 * while messages are processed on this thread. The default web proxy is pointed at the shared
 * IpService fixture, so requests that use it reach the fixture.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace IPortView.Tests
{
    /// <summary>
    /// The forms as the tray menu opens them. Needs an X display (xvfb-run -a).
    /// </summary>
    public class FormTests : IClassFixture<IpService>
    {
        private readonly Localizer localizer = new Localizer();

        public FormTests(IpService service)
        {
            // The default proxy is process-wide, and xUnit builds a new instance for each test, so
            // every test sets it again.
            WebRequest.DefaultWebProxy = service.Proxy;
            // The context a menu click runs in, once Application.Run has started.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        }

        [Fact]
        public void PortCheckFormShowsThatAListenedPortIsOpen()
        {
            // Port 0 lets the system pick a free port. After Start, LocalEndpoint holds the actual
            // number.
            TcpListener listening = new TcpListener(IPAddress.Loopback, 0);
            listening.Start();
            int port = ((IPEndPoint)listening.LocalEndpoint).Port;
            using (PortCheckForm form = new PortCheckForm())
            {
                form.Translate(localizer);
                // The address only appears in the result text, so the expected string must use the
                // same value.
                form.setAddress("127.0.0.1");
                form.Show();
                form.portNumber.Value = port;
                form.okButton.PerformClick();
                string expected = String.Format(localizer.Translate(Language.TEXT_PORT_PORTOPEN), port, "127.0.0.1");
                // The check waits for the exact text, so an early empty or partial label does not
                // pass.
                IpService.PumpUntil(() => form.resultLabel.Text == expected);
                Assert.Equal(expected, form.resultLabel.Text);
            }
            listening.Stop();
        }

        [Fact]
        public void UrlLookupFormShowsWhereTheRedirectEndsOrTheServicesError()
        {
            string shortUrl, longUrl;
            // ServeRedirect yields a URL that redirects to longUrl. Disposing the listener at the
            // end stops the server after both clicks.
            using (HttpListener server = IpService.ServeRedirect(out shortUrl, out longUrl))
            using (UrlLookupForm form = new UrlLookupForm())
            {
                form.Translate(localizer);
                form.Show();
                form.urlBox.Text = shortUrl;
                form.urlButton.PerformClick();
                IpService.PumpUntil(() => form.resultLabel.Text == longUrl);
                Assert.Equal(longUrl, form.resultLabel.Text);

                // An empty field gets the service's error in place of a result.
                form.urlBox.Text = "";
                form.urlButton.PerformClick();
                // The click clears the label before the request starts, so any non-empty text
                // means the second request has finished.
                IpService.PumpUntil(() => form.resultLabel.Text != "");
                // On failure the label shows HttpStatus, and the test checks it for the "(400)"
                // marker.
                Assert.Contains("(400)", form.resultLabel.Text);
            }
        }
    }
}
