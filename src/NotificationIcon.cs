/*
 * Runs the tray application. Main lets only one instance through by means of a named mutex, builds
 * a notification icon with a translated context menu, and pumps messages until Exit. The local and
 * public addresses are fetched by LocalIPReader and PublicIPReader on worker threads, and each
 * calls OnTaskComplete back through the installed synchronization context, which stores the
 * address and rewrites the balloon text. Changing the language saves the choice and restarts the
 * process, because the menu texts are set only once, when the menu is built.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
using System.Drawing;
using System.IO;
using System.Diagnostics;

namespace IPortView
{
    /// This class should be used to display an application notification
    ///icon in the taskbar's notification area.
    public sealed class NotificationIcon : IOnAsyncTaskCompleteListener
    {
        NotifyIcon notifyIcon;
        ContextMenu notificationMenu;

        /// <summary>
        /// Reads an embedded resource by its manifest name, such as "Icon16", so the name must
        /// match the resource as it is embedded in the assembly.
        /// </summary>
        public Icon GetIcon(String iconName)
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();

            Stream stream = executingAssembly.GetManifestResourceStream(iconName);

            return new System.Drawing.Icon(stream);
        }


        /// <summary>
        /// Both hold the translated unknown-address text until the matching reader completes.
        /// </summary>
        string localIp;
        string publicIp;
        Localizer localizer;
        /// <summary>
        /// Static so that restart can release the mutex that Main created.
        /// </summary>
        static Mutex mutex;

        public NotificationIcon()
        {
            localizer = new Localizer();

            // lets the worker threads that read the local and public ip
            // report their results back through the synchronization context
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            notifyIcon = new NotifyIcon();
            notificationMenu = new ContextMenu(InitializeMenu());
            notifyIcon.Icon = GetIcon("Icon16");

            notifyIcon.BalloonTipTitle = localizer.Translate(Language.TEXT_BALLOONTITLE);
            publicIp = localizer.Translate(Language.TEXT_NOIPASSIGNED);
            localIp = localizer.Translate(Language.TEXT_NOIPASSIGNED);
            notifyIcon.BalloonTipShown += new EventHandler(BalloonShown);
            notifyIcon.BalloonTipClicked += new EventHandler(BalloonClick);
            notifyIcon.Click += new EventHandler(IconClick);
            notifyIcon.ContextMenu = notificationMenu;
            notifyIcon.Text = localizer.Translate(Language.TEXT_CLICKTOSHOW);
            notifyIcon.Visible = true;
            notifyIcon.BalloonTipText = "<foo>";


            // Puts the unknown-address text into the balloon at once, so clicking the icon before
            // either reader finishes still shows a filled template.
            BalloonShown(null,null);
            // Runs last, once the synchronization context and the icon are ready, because the
            // readers start their work from their constructors.
            menuRefreshClick(null, null);

        }

        private MenuItem[] InitializeMenu()
        {
            MenuItem[] toolsMenu = new MenuItem[] {
                new MenuItem(localizer.Translate(Language.TEXT_MENU_CHECKPORT), new EventHandler(menuCheckPortClick)),
                new MenuItem(localizer.Translate(Language.TEXT_MENU_EXTRACTLONGURL), new EventHandler(menuExtractLongUrlClick))
            };

            MenuItem menuItemLanguages = new MenuItem(localizer.Translate(Language.TEXT_LANGUAGE));
            // Each language entry carries its Language object in Tag, which menuLanguageClick
            // reads back; the entry shows the class name, not a translated name.
            for (int i = 0; i < localizer.GetLanguages().Length; i++)
            {
                Language language = localizer.GetLanguages()[i];
                MenuItem menu = new MenuItem(language.GetName(), new EventHandler(menuLanguageClick));
                menu.Tag = language;
                menuItemLanguages.MenuItems.Add(menu);
            }

            MenuItem[] copyMenu = new MenuItem[] {
                new MenuItem(localizer.Translate(Language.TEXT_COPY_LOCALIP), new EventHandler(menuCopyLocalIpClick)),
                new MenuItem(localizer.Translate(Language.TEXT_COPY_PUBLICIP), new EventHandler(menuCopyPublicIpClick))
            };
            
            // The "-" caption makes WinForms draw a separator line.
            MenuItem[] notificationMenu = new MenuItem[] {
                new MenuItem(localizer.Translate(Language.TEXT_MENU_REFRESH), new EventHandler(menuRefreshClick)),
                new MenuItem(localizer.Translate(Language.TEXT_MENU_SHOWIP), new EventHandler(IconClick)),
                new MenuItem(localizer.Translate(Language.TEXT_MENU_TOOLS), toolsMenu),
                new MenuItem(localizer.Translate(Language.TEXT_COPY), copyMenu),
                new MenuItem(localizer.Translate(Language.TEXT_MENU_ABOUT), new EventHandler(menuAboutClick)),
                menuItemLanguages,
                new MenuItem("-"),
                new MenuItem(localizer.Translate(Language.TEXT_MENU_EXIT), new EventHandler(menuExitClick))
            };



            return notificationMenu;
        }

        //
        //Application entry point
        //
        [STAThread]
        public static void Main(string[] args)
        {
            // only run one instance of the program
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            bool firstInstance;

            // Passing true for initiallyOwned makes the first process own the mutex named
            // "IPortView"; a later process gets firstInstance false and only shows a message.
            using (mutex = new Mutex(true, "IPortView", out firstInstance))
            {
                if (firstInstance)
                {

                    NotificationIcon ni = new NotificationIcon();
                    ni.notifyIcon.Visible = true;
                    // Run with no form blocks until Application.Exit is called from the exit or
                    // language menu, after which the icon is disposed.
                    Application.Run();
                    ni.notifyIcon.Dispose();
                }
                else
                {
                    MessageBox.Show("This application is already running!");
                }
            } // mutex disposed here, provides thread safety on "firstInstance"flag
        }

        private void restart()
        {
            notifyIcon.Visible = false; 
            // Starts a new process from the executable next to this assembly, so the menus are
            // rebuilt in the new language, and then ends this one.
            string selfexe = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "IPortWatch.exe");
            ProcessStartInfo si = new ProcessStartInfo();
            si.FileName = selfexe;
            // Frees the single-instance mutex first, so the new process is not turned away as a
            // second instance.
            mutex.ReleaseMutex();
            mutex.Close();
            Process.Start(si);
            Application.Exit();
        }


        private void menuCopyLocalIpClick(object sender, EventArgs e)
        {
            // Nothing is copied when the value is empty, which happens when LocalIPReader found no
            // IPv4 address; before a reader completes, the unknown-address text is copied as it
            // is.
            if (!string.IsNullOrEmpty(localIp))
                Clipboard.SetText(localIp);
        }

        private void menuCopyPublicIpClick(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(publicIp))
                Clipboard.SetText(publicIp);
        }

        /// <summary>
        /// Clicking the balloon copies the public address, the same as the copy menu entry.
        /// </summary>
        private void BalloonClick(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(publicIp))
                Clipboard.SetText(publicIp);
        }

        private void BalloonShown(object sender, EventArgs e)
        {
            String balloonText = String.Format(localizer.Translate(Language.TEXT_BALLOONTEXT), localIp, publicIp);
            notifyIcon.BalloonTipTitle = localizer.Translate(Language.TEXT_BALLOONTITLE);
            notifyIcon.BalloonTipText = balloonText;
        }

        private void menuLanguageClick(object sender, EventArgs e)
        {
            // The sender must be one of the language entries built in InitializeMenu, whose Tag
            // holds the Language.
            Language language = (Language)((MenuItem)sender).Tag;
            localizer.setCurrentLanguage(language);

            // a bit of a hack to reflect changed language
            notifyIcon.Visible = false; 
            this.restart();
        }

        private void menuExtractLongUrlClick(object sender, EventArgs e)
        {
            UrlLookupForm urlLookupForm = new UrlLookupForm();
            urlLookupForm.Translate(localizer);
            urlLookupForm.Show();
        }

        private void menuShowHttpHeadersClick(object sender, EventArgs e)
        {
          
        }


        private void menuCheckPortClick(object sender, EventArgs e)
        {
            PortCheckForm portCheckForm = new PortCheckForm();
            portCheckForm.Translate(localizer);
            // Pre-fills the form with the public address, which may still be the unknown-address
            // text if the reader has not finished.
            portCheckForm.setAddress(publicIp);
            portCheckForm.Show();
        }

        private void menuRefreshClick(object sender, EventArgs e)
        {
            // Each constructor starts its own work straight away; the two can finish in either
            // order, and each one brings its own OnTaskComplete call.
            new LocalIPReader(this);
            new PublicIPReader(this);
        }

       
         
        private void menuAboutClick(Object sender, EventArgs e) {

            MessageBox.Show("Free Simple app for checking your IP Address.");
        }

        public void OnTaskComplete(BaseAsyncTask request)
        {

            // Only the two reader types change stored state; any other task just rebuilds the
            // balloon text. If the public request fails, IPNumber stays unset and publicIp becomes
            // null, which String.Format prints as empty.
            if (request is LocalIPReader) {
                localIp = ((LocalIPReader)request).IPNumber;
            } else if (request is PublicIPReader) { 
                publicIp = ((PublicIPReader)request).IPNumber;
            }
            BalloonShown(null, null); // call this to update the balloon-tip
        }
        
        private void menuExitClick(object sender, EventArgs e)
        {
            // Hides the icon before exiting so that it does not linger in the tray.
            notifyIcon.Visible = false;
            Application.Exit();
        }

        private void IconClick(object sender, EventArgs e)
        {
            // Asks for the balloon for 5000 ms; the BalloonTipShown handler rebuilds its text from
            // the current addresses.
            notifyIcon.ShowBalloonTip(5000);
        }


    }
}
