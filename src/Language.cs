/*
 * Maps text key constants to display strings for one language. Subclasses such as English and
 * Swedish fill the protected texts table in their constructors, and Localizer calls GetText and
 * GetName on whichever instance is selected. The class name doubles as the language identifier
 * that is saved in the settings and shown in the language menu.
 */
using System.Linq;
using System.Collections;


namespace IPortView
{
    /**
     * Base class for a specific Language
     * Do not clone this class.
     * Create a new Class that inherits from Language, and add your language to
     * Languages in the Localizer class
     * 
     * Usage: Language.GetText("portlabel"); 
     * Returns a string with the text for port label
     * 
     */
    public class Language
    {

        /// <summary>
        /// Keys shared by every subclass; a key that a subclass never adds does not throw but falls
        /// back to the message built in GetText.
        /// </summary>
        public const string TEXT_MENU_REFRESH = "menu_refresh";
        public const string TEXT_MENU_EXIT = "menu_exit";
        public const string TEXT_MENU_CHECKPORT = "menu_checkport";
        public const string TEXT_MENU_EXTRACTLONGURL = "menu_extractlongurl";
        public const string TEXT_MENU_ABOUT = "menu_about";
        public const string TEXT_MENU_SHOWIP = "menu_showip";
        public const string TEXT_MENU_TOOLS = "menu_tools";

        public const string TEXT_BALLOONTITLE = "balloon_title";
        public const string TEXT_BALLOONTEXT = "balloon_text";
        public const string TEXT_NOIPASSIGNED = "noipassigned";
        public const string TEXT_CLICKTOSHOW = "clicktoshow";

        public const string TEXT_PORT_PORTLABEL = "portlabel";
        public const string TEXT_PORT_PORTFORM = "portform";
        public const string TEXT_PORT_PORTBUTTON = "portbutton";
        public const string TEXT_PORT_PORTCLOSED = "portclosed";
        public const string TEXT_PORT_PORTOPEN = "portopen";

        public const string TEXT_URL_URLLABEL = "urllabel";
        public const string TEXT_URL_URLRESULTLABEL = "urlresultlabel";
        public const string TEXT_URL_URLFORM = "urlform";
        public const string TEXT_URL_URLBUTTON = "urlbutton";

        public const string TEXT_CLICKTOPCOPY = "clicktopcopy";
        public const string TEXT_LANGUAGE = "language";
        public const string TEXT_COPY = "copy";
        public const string TEXT_COPY_LOCALIP = "copylocalip";
        public const string TEXT_COPY_PUBLICIP = "copypublicip"; 


        /// <summary>
        /// Created in the base constructor, which runs before any subclass constructor body, so
        /// subclasses can Add to it directly.
        /// </summary>
        protected Hashtable texts;

        public string GetText(string which)
        {
            // For a missing key, for example "menu_help" on English, it returns "English does not
            // contain menu_help", so a missing translation shows up as visible text instead of an
            // exception.
            if (texts.ContainsKey(which))
                return (string) texts[which];
            else
                return string.Format ("{0} does not contain {1}",GetType().Name, which);
        }

        /// <summary>
        /// Returns the runtime class name, such as "Swedish"; Localizer compares it with the saved
        /// setting, so renaming a subclass loses the stored choice.
        /// </summary>
        public string GetName()
        {
            return GetType().Name;
        }

        public Language() {
            texts = new Hashtable();
        }

    }
}
