/*
 * Fills the Swedish text table. It is the second entry in Localizer's language list and is
 * selected when the saved setting equals the class name "Swedish".
 */
namespace IPortView
{
    /** 
     * Translation to Swedish for IPortView
     * 
     * @see Localizer
     * @see Language
     */
    public class Swedish : Language
    {
        /// <summary>
        /// Must add the same keys as English. A key left out here shows as "Swedish does not
        /// contain ..." from GetText, and a key added twice makes Hashtable.Add throw
        /// ArgumentException.
        /// </summary>
        public Swedish() {
            texts.Add(TEXT_MENU_REFRESH, "Uppdatera");
            texts.Add(TEXT_MENU_EXIT,"Avsluta");
            texts.Add(TEXT_MENU_CHECKPORT,"Kontrollera öppen port");
            texts.Add(TEXT_MENU_EXTRACTLONGURL, "Kort url -> Lång url");
            texts.Add(TEXT_MENU_ABOUT, "Om");
            texts.Add(TEXT_MENU_SHOWIP, "Visa min IP");
            texts.Add(TEXT_MENU_TOOLS, "Verktyg");


            texts.Add(TEXT_BALLOONTITLE, "Mina IP-nummer");
            // Keeps the same placeholder order as English, {0} for the local address and {1} for
            // the public address, as BalloonShown passes them.
            texts.Add(TEXT_BALLOONTEXT, "Lokal IP: {0} \nPublik IP: {1}");
            texts.Add(TEXT_NOIPASSIGNED,"<Okänd>");
            texts.Add(TEXT_CLICKTOSHOW, "Klicka för att visa...");

            texts.Add(TEXT_PORT_PORTLABEL, "Vilken port vill du kontrollera?");
            texts.Add(TEXT_PORT_PORTFORM, "Kontrollera öppen port");
            texts.Add(TEXT_PORT_PORTBUTTON, "Ok");
            // Keeps {0} and {1} in the same roles as the English text, because both languages are
            // filled from the same key.
            texts.Add(TEXT_PORT_PORTCLOSED, "Porten {0} hos {1}\nverkar vara stängd");
            texts.Add(TEXT_PORT_PORTOPEN, "Porten {0} hos {1}\när öppen för trafik");


            texts.Add(TEXT_URL_URLLABEL, "Vilken url vill du expandera?");
            texts.Add(TEXT_URL_URLRESULTLABEL, "{0}");
            texts.Add(TEXT_URL_URLFORM, "Expandera url");            
            texts.Add(TEXT_URL_URLBUTTON, "Expandera");

            texts.Add(TEXT_CLICKTOPCOPY, "Klicka för att kopiera");
            texts.Add(TEXT_LANGUAGE, "Språk");
            texts.Add(TEXT_COPY, "Kopiera");
            texts.Add(TEXT_COPY_LOCALIP, "Lokal IP");
            texts.Add(TEXT_COPY_PUBLICIP, "Publik IP");
        }
    }
}
