/*
 * Holds the fixed list of available languages and the currently selected one. The choice is
 * restored from the application settings at construction and saved again whenever it changes.
 * Translate looks up a key in the selected language and can write the result straight into a
 * control's Text.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace IPortView
{
    /**
     * Class for selecting which language to use.
     */
    public class Localizer
    {

        private Language[] languages;
        private Language selectedLanguage;

        public Language[] GetLanguages()
        {
            return languages;
        }

        public void setCurrentLanguage(Language language) {
            selectedLanguage = language;
            // Stores the class name so that the constructor loop finds the same entry on the next
            // start.
            Properties.Settings.Default.Language = language.GetName();
            Properties.Settings.Default.Save();
        }

        public Language getCurrentLanguage()
        {
            return selectedLanguage;
        }

        public Localizer() {
            languages = new Language[2];
            languages[0] = new English();
            languages[1] = new Swedish();

             
            //loads the selected language from last time
            selectedLanguage = languages[0];
            // The loop does not stop at a match, so a later entry with the same name would win;
            // with no match, English at index 0 stays selected.
            for (int i=0; i < languages.Length; i++)
            {
                if (languages[i].GetName().Equals(Properties.Settings.Default.Language))
                {
                    selectedLanguage = languages[i];
                }
            }

        }


        public void Translate(System.Windows.Forms.Control control, string textId, string toolTipId)
        {
            // A null textId leaves the control's current text unchanged.
            if (textId != null) {
                control.Text = Translate(textId);
            }
        }

        public void Translate(System.Windows.Forms.Control control, string textId)
        {
            Translate(control, textId,"");
        }

        public string Translate(string textId)
        {
            return selectedLanguage.GetText(textId);
        }
 

    }
}
