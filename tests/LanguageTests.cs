/*
 * Tests the language support. Choosing a language must be saved so that a new Localizer starts
 * with it. Choosing one from the tray menu must end the running message loop and release the named
 * mutex. An unknown key must give a message that names the language and the key. Every TEXT_ key
 * constant must have a real text in every language. Private members of NotificationIcon are
 * reached through reflection.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace IPortView.Tests
{
    public class LanguageTests
    {
        [Fact]
        public void SavedLanguageIsTheOneANewLocalizerStartsWith()
        {
            Localizer localizer = new Localizer();
            // English last, so the saved choice is the default again afterwards.
            foreach (Language language in localizer.GetLanguages().Reverse())
            {
                // Each choice is saved at once, so the fresh Localizer built next must read it
                // back. The test compares both the language name and a translated text.
                localizer.setCurrentLanguage(language);
                Localizer started = new Localizer();
                Assert.Equal(language.GetName(), started.getCurrentLanguage().GetName());
                Assert.Equal(language.GetText(Language.TEXT_MENU_EXIT), started.Translate(Language.TEXT_MENU_EXIT));
            }
        }

        [Fact]
        public void ChoosingALanguageEndsThisInstanceAndFreesItsMutex()
        {
            // The mutex as Main holds it while the icon runs.
            typeof(NotificationIcon).GetField("mutex", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, new Mutex(true, "IPortView"));
            // The icon is built only after the mutex field is set, so it finds the mutex that Main
            // would hold.
            NotificationIcon icon = new NotificationIcon();
            // English, the default, so the saved choice stays as it was.
            MenuItem english = new MenuItem { Tag = new Localizer().GetLanguages()[0] };
            // The click handler is private, so reflection is the only way to call it with a chosen
            // menu item.
            MethodInfo click = typeof(NotificationIcon).GetMethod("menuLanguageClick", BindingFlags.NonPublic | BindingFlags.Instance);
            // The click is posted through the current synchronization context, not called at once,
            // so that it runs after Application.Run has started the loop it is expected to end.
            SynchronizationContext.Current.Post(state => click.Invoke(icon, new object[] { english, EventArgs.Empty }), null);
            bool stillRunning = false;
            using (System.Windows.Forms.Timer timeout = new System.Windows.Forms.Timer { Interval = 20000 })
            {
                // If the loop still runs after 20 seconds, the timer marks the failure and ends
                // the loop itself, so the test fails instead of hanging.
                timeout.Tick += (sender, e) => { stillRunning = true; Application.ExitThread(); };
                timeout.Start();
                Application.Run();
            }
            // The restart starts the program again; that instance is not part of the test.
            string exe = typeof(NotificationIcon).Assembly.Location;
            // On Linux, /proc/<pid>/cmdline holds each process's command line. Any process whose
            // command line contains the assembly path is killed.
            foreach (Process process in Process.GetProcesses())
                if (File.Exists("/proc/" + process.Id + "/cmdline") && File.ReadAllText("/proc/" + process.Id + "/cmdline").Contains(exe))
                    process.Kill();
            Assert.False(stillRunning, "the message loop still runs");
            bool created;
            // created is true only when no mutex of this name exists any more. That requires the
            // mutex set at the start to have been closed.
            using (new Mutex(true, "IPortView", out created))
                Assert.True(created, "the mutex is still held");
        }

        [Fact]
        public void UnknownKeyNamesTheLanguageAndTheKey()
        {
            // This pins the exact wording for a missing key: the language name, then "does not
            // contain", then the key.
            Assert.Equal("Swedish does not contain nosuchkey", new Swedish().GetText("nosuchkey"));
        }

        [Fact]
        public void EveryKeyHasATextInEveryLanguage()
        {
            // The keys are the values of all public static fields whose names start with TEXT_.
            string[] keys = typeof(Language).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(field => field.Name.StartsWith("TEXT_"))
                .Select(field => (string)field.GetValue(null)).ToArray();
            // This guards against the reflection finding no fields, which would let the loops
            // below pass without checking anything.
            Assert.NotEmpty(keys);
            foreach (Language language in new Localizer().GetLanguages())
                foreach (string key in keys)
                    Assert.DoesNotContain("does not contain", language.GetText(key));
        }
    }
}
