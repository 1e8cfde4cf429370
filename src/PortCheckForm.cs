using System;
using System.Drawing;
using System.Net;
using System.Windows.Forms;

namespace IPortView
{
    /**
     * Window for checking if someone is listening on a port
     * at the public ip address
     *
     * @see PortChecker
     */
    public class PortCheckForm : Form, IOnAsyncTaskCompleteListener
    {
        internal Label portLabel;
        internal NumericUpDown portNumber;
        internal Button okButton;
        internal Label resultLabel;

        private Localizer localizer;
        private string address;
        private int port;

        public PortCheckForm()
        {
            portLabel = new Label();
            portLabel.Location = new Point(12, 12);
            portLabel.Size = new Size(260, 20);

            // Only a valid port number can be entered.
            portNumber = new NumericUpDown();
            portNumber.Location = new Point(12, 40);
            portNumber.Minimum = 1;
            portNumber.Maximum = IPEndPoint.MaxPort;
            portNumber.Value = 80;

            okButton = new Button();
            okButton.Location = new Point(160, 38);
            okButton.Click += new EventHandler(okButtonClick);

            resultLabel = new Label();
            resultLabel.Location = new Point(12, 72);
            resultLabel.Size = new Size(260, 40);

            this.ClientSize = new Size(284, 120);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Controls.AddRange(new Control[] { portLabel, portNumber, okButton, resultLabel });
        }

        /// <summary>
        /// The localizer is kept for the result texts, which are shown later.
        /// </summary>
        public void Translate(Localizer localizer)
        {
            this.localizer = localizer;
            localizer.Translate(this, Language.TEXT_PORT_PORTFORM);
            localizer.Translate(portLabel, Language.TEXT_PORT_PORTLABEL);
            localizer.Translate(okButton, Language.TEXT_PORT_PORTBUTTON);
        }

        /// <summary>
        /// The address is only named in the result text. The service checks the address the
        /// request comes from.
        /// </summary>
        public void setAddress(string address)
        {
            this.address = address;
        }

        private void okButtonClick(object sender, EventArgs e)
        {
            port = (int)portNumber.Value;
            resultLabel.Text = "";
            new PortChecker(this, port);
        }

        public void OnTaskComplete(BaseAsyncTask request)
        {
            PortChecker portChecker = (PortChecker)request;
            if ("OPEN".Equals(portChecker.ResultCode)) {
                resultLabel.Text = String.Format(localizer.Translate(Language.TEXT_PORT_PORTOPEN), port, address);
            } else if ("CLOSED".Equals(portChecker.ResultCode)) {
                resultLabel.Text = String.Format(localizer.Translate(Language.TEXT_PORT_PORTCLOSED), port, address);
            } else {
                // The request failed, and HttpStatus holds the message.
                resultLabel.Text = portChecker.HttpStatus;
            }
        }
    }
}
