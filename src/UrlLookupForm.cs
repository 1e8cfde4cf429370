/*
 * A dialog in which the user types a URL and presses the button, which clears the old result and
 * starts a UrlExpander with the form as its listener. When the task reports back, OnTaskComplete
 * formats the expanded url into a translated text, or shows the task's HttpStatus message when url
 * is null. Translate must run before any result arrives, because OnTaskComplete reads the
 * localizer that it stores.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IPortView
{
    /**
     * Window for expanding a short url to the url it leads to
     *
     * @see UrlExpander
     */
    public class UrlLookupForm : Form, IOnAsyncTaskCompleteListener
    {
        internal Label urlLabel;
        internal TextBox urlBox;
        internal Button urlButton;
        internal Label resultLabel;

        /// <summary>
        /// Set only by Translate, and read by OnTaskComplete to build the result text.
        /// </summary>
        private Localizer localizer;

        public UrlLookupForm()
        {
            urlLabel = new Label();
            urlLabel.Location = new Point(12, 12);
            urlLabel.Size = new Size(360, 20);

            urlBox = new TextBox();
            urlBox.Location = new Point(12, 40);
            urlBox.Size = new Size(270, 20);

            urlButton = new Button();
            urlButton.Location = new Point(290, 38);
            urlButton.Click += new EventHandler(urlButtonClick);

            resultLabel = new Label();
            resultLabel.Location = new Point(12, 72);
            resultLabel.Size = new Size(360, 40);

            this.ClientSize = new Size(384, 120);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Controls.AddRange(new Control[] { urlLabel, urlBox, urlButton, resultLabel });
        }

        /// <summary>
        /// The localizer is kept for the result text, which is shown later.
        /// </summary>
        public void Translate(Localizer localizer)
        {
            this.localizer = localizer;
            localizer.Translate(this, Language.TEXT_URL_URLFORM);
            localizer.Translate(urlLabel, Language.TEXT_URL_URLLABEL);
            localizer.Translate(urlButton, Language.TEXT_URL_URLBUTTON);
        }

        private void urlButtonClick(object sender, EventArgs e)
        {
            // Clearing the label first means that any text shown later comes from this request,
            // and the tests rely on that to detect completion.
            resultLabel.Text = "";
            // The task is not kept anywhere. The form gets it back only as the argument to
            // OnTaskComplete.
            new UrlExpander(this, urlBox.Text);
        }

        public void OnTaskComplete(BaseAsyncTask request)
        {
            // The cast holds because this form is passed as listener only to UrlExpander
            // instances.
            UrlExpander urlExpander = (UrlExpander)request;
            // A null url marks a failed request, so HttpStatus is shown in its place.
            if (urlExpander.url != null) {
                resultLabel.Text = String.Format(localizer.Translate(Language.TEXT_URL_URLRESULTLABEL), urlExpander.url);
            } else {
                // The request failed, and HttpStatus holds the message.
                resultLabel.Text = urlExpander.HttpStatus;
            }
        }
    }
}
