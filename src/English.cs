/*
 * Fills the English text table that Language.GetText reads, one entry per key constant declared in
 * Language. English sits at index 0 of Localizer's list, so it is the language used when no saved
 * setting matches.
 */
namespace IPortView
{
    /**
     * Translation to English for IPortView
     * 
     * @see Localizer
     * @see Language
     */
    public class English : Language
    {

        /// <summary>
        /// The base constructor has already created the texts Hashtable; Hashtable.Add throws
        /// ArgumentException if a key is added twice, so each constant may appear only once here.
        /// </summary>
        public English() {
            texts.Add(TEXT_MENU_REFRESH,"Refresh");
            texts.Add(TEXT_MENU_EXIT,"Exit");
            texts.Add(TEXT_MENU_CHECKPORT, "Is port open");
            texts.Add(TEXT_MENU_EXTRACTLONGURL, "Short Url -> Long Url");
            texts.Add(TEXT_MENU_ABOUT, "About");
            texts.Add(TEXT_MENU_SHOWIP, "Show my IP");
            texts.Add(TEXT_MENU_TOOLS, "Tools");

            texts.Add(TEXT_BALLOONTITLE, "My IP´s");
            // NotificationIcon.BalloonShown fills {0} with the local address and {1} with the
            // public one through String.Format; the "\n" puts them on separate lines.
            texts.Add(TEXT_BALLOONTEXT, "Local IP: {0} \nPublic IP: {1}");
            texts.Add(TEXT_NOIPASSIGNED, "<Unknown>");
            texts.Add(TEXT_CLICKTOSHOW, "Click to Show");

            texts.Add(TEXT_PORT_PORTLABEL, "Which port would you like to check?");
            texts.Add(TEXT_PORT_PORTFORM, "Check for open Port");
            texts.Add(TEXT_PORT_PORTBUTTON, "Ok");
            texts.Add(TEXT_PORT_PORTCLOSED, "The port {0} at {1} \nis closed");
            texts.Add(TEXT_PORT_PORTOPEN, "The port {0} at {1} is\nopen");


            texts.Add(TEXT_URL_URLLABEL, "Enter url to expand");
            texts.Add(TEXT_URL_URLRESULTLABEL, "{0}");
            texts.Add(TEXT_URL_URLFORM, "Expand url");
            texts.Add(TEXT_URL_URLBUTTON, "Expand");

            texts.Add(TEXT_CLICKTOPCOPY, "Click to Copy");
            texts.Add(TEXT_LANGUAGE, "Language");
            texts.Add(TEXT_COPY, "Copy");
            texts.Add(TEXT_COPY_LOCALIP, "Local IP");
            texts.Add(TEXT_COPY_PUBLICIP, "Public IP");

        }
    }
}
