/*
 * Supplies the UI's screen texts by looking each one up by key through
 * ConfigurationHelper.GetDictionaryKeyValue. Every property reads its key again on each access,
 * and nothing is cached here. Most properties return the stored text unchanged. The four
 * contact-topic properties each pick one entry out of a comma-separated list. The longer contact
 * texts are passed through HtmlParser.ParseRichTextFormat, so they come back as RTF rather than
 * plain text.
 */
using System;
using Microsoft.MediaCenter.UI;
using LandeRa.Code.DTO;

namespace LandeRa.Code
{
    /// <summary>
    /// Each key is passed exactly as written, and key spelling does not follow the property names:
    /// it mixes upper and lower case, underscores and hyphens. Renaming a property does not change
    /// which text it shows, but changing a key string does, and the key must match the dictionary
    /// entry exactly.
    /// </summary>
    public class ResourceManager : ModelItem
    {
        #region Constructors

        public ResourceManager()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Every property goes through this single lookup. The key is handed on unchanged, so
        /// whatever ConfigurationHelper returns for a missing key is what the UI shows.
        /// </summary>
        public string GetKeyValue(string key)
        {
            return ConfigurationHelper.GetDictionaryKeyValue(key);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The key here joins its parts with both an underscore and a hyphen, unlike the property
        /// name. The lookup only succeeds if the dictionary uses the same spelling.
        /// </summary>
        public string Titel_Anzahl_Bilder
        {
            get { return GetKeyValue("titel_anzahl-bilder"); }
        }

        public string Titel_Suche_Hinweis
        {
            get { return GetKeyValue("titel_suche_hinweis"); }
        }

        public string Titel_Keine_Beitraege
        {
            get { return GetKeyValue("titel_keine-beitraege"); }
        }

        public string Titel_Suche_Ergebnisse
        {
            get { return GetKeyValue("titel_suche-ergebnisse"); }
        }

        public string Titel_Suche_Ergebnis
        {
            get { return GetKeyValue("titel_suche-ergebnis"); }
        }

        public string Titel_Icon_Schliessen
        {
            // The close caption always starts with the literal "X " followed by the looked-up
            // text. Because C# string concatenation treats null as empty, even a null or empty
            // lookup still yields "X ".
            get { return "X " + GetKeyValue("titel_icon-schliessen"); }
        }

        public string Titel_Head_Topthema
        {
            get { return GetKeyValue("titel_head-topthema"); }
        }

        public string Titel_Meist_Gesehen
        {
            get { return GetKeyValue("titel_meist-gesehen"); }
        }

        public string Titel_Tipps
        {
            get { return GetKeyValue("titel_tipps"); }
        }

        public string Titel_Aktuellste
        {
            get { return GetKeyValue("titel_aktuellste"); }
        }

        public string Titel_Ganze_Sendungen
        {
            get { return GetKeyValue("titel_ganze-sendungen"); }
        }

        public string Titel_Weitere_Beitraege
        {
            get { return GetKeyValue("titel_weitere-beitraege"); }
        }

        public string Titel_Aehnliche_Themen
        {
            get { return GetKeyValue("titel_aehnliche-themen"); }
        }

        public string Titel_Meist_Gesehen_Fehler
        {
            get { return GetKeyValue("titel_meist-gesehen-fehler"); }
        }

        public string Titel_Sendung_Verpasst_Tipp
        {
            get { return GetKeyValue("titel_sendung-verpasst-tipp"); }
        }

        public string TITEL_KONTAKTFORM_EMAIL
        {
            get { return GetKeyValue("TITEL_KONTAKTFORM_EMAIL"); }
        }

        public string TITEL_KONTAKTFORM_THEMEN_EMPTY
        {
            get { return GetKeyValue("TITEL_KONTAKTFORM_THEMEN_EMPTY"); }
        }

        public string TITEL_KONTAKTFORM_INPUTTITEL
        {
            get { return GetKeyValue("TITEL_KONTAKTFORM_INPUTTITEL"); }
        }

        /// <summary>
        /// Holds all contact-form topics as one comma-separated string. THEMEN1 to THEMEN4 each
        /// split this string to get their entry.
        /// </summary>
        public string TITEL_KONTAKTFORM_THEMEN_ELEMENTS
        {
            get { return GetKeyValue("TITEL_KONTAKTFORM_THEMEN_ELEMENTS"); }
        }

        public string TITEL_KONTAKTFORM_THEMEN1
        {
            get 
            {
                // String.Split always returns at least one element, so for any non-null list this
                // branch takes ary[0]. An empty list yields one empty entry, so the result is ""
                // either way.
                string[] ary = TITEL_KONTAKTFORM_THEMEN_ELEMENTS.Split(',');
                if (ary.Length > 0)
                {
                    return ary[0];
                }
                else
                {
                    return "";
                }
            }
        }
        /// <summary>
        /// Each topic getter splits the whole list again and returns the entry at its own position,
        /// or "" when the list is shorter. Example: for "A, B", THEMEN2 is " B" with its leading
        /// space, because entries are not trimmed, and THEMEN3 and THEMEN4 are "". Entries after
        /// the fourth are never shown.
        /// </summary>
        public string TITEL_KONTAKTFORM_THEMEN2
        {
            get
            {
                string[] ary = TITEL_KONTAKTFORM_THEMEN_ELEMENTS.Split(',');
                if (ary.Length > 1)
                {
                    return ary[1];
                }
                else
                {
                    return "";
                }
            }
        }
        public string TITEL_KONTAKTFORM_THEMEN3
        {
            get
            {
                string[] ary = TITEL_KONTAKTFORM_THEMEN_ELEMENTS.Split(',');
                if (ary.Length > 2)
                {
                    return ary[2];
                }
                else
                {
                    return "";
                }
            }
        }
        public string TITEL_KONTAKTFORM_THEMEN4
        {
            get
            {
                string[] ary = TITEL_KONTAKTFORM_THEMEN_ELEMENTS.Split(',');
                if (ary.Length > 3)
                {
                    return ary[3];
                }
                else
                {
                    return "";
                }
            }
        }

        public string TITEL_KONTAKTFORM_VORNAME
        {
            get { return GetKeyValue("TITEL_KONTAKTFORM_VORNAME"); }
        }

        public string TITEL_KONTAKTFORM_NACHNAME
        {
            get { return GetKeyValue("TITEL_KONTAKTFORM_NACHNAME"); }
        }

        public string Titel_Fehler_Eingabe
        {
            get { return GetKeyValue("titel_fehler-eingabe"); }
        }

        public string Titel_Fehler_MailNotSend
        {
            get { return GetKeyValue("titel_fehler-mailNotSend"); }
        }

        /// <summary>
        /// This text, like the other parsed ones below, may contain small HTML such as &lt;p&gt;,
        /// &lt;br/&gt;, &lt;b&gt; and &lt;i&gt;. The result is wrapped in an RTF group, so showing
        /// it as plain text would display the RTF control words literally.
        /// </summary>
        public string TITEL_KONTAKTFORM_KONTAKT
        {
            get { 
 
                // Parse the content RTF encoded to display multiple lines correctly
                return HtmlParser.ParseRichTextFormat(GetKeyValue("TITEL_KONTAKTFORM_KONTAKT"));         
            }
        }

        public string TITEL_KONTAKTFORM_PFLICHTFELDER
        {
            get
            {

                // Parse the content RTF encoded to display multiple lines correctly
                return HtmlParser.ParseRichTextFormat(GetKeyValue("TITEL_KONTAKTFORM_PFLICHTFELDER"));
            }
        }

        public string TITEL_KONTAKTFORM_CLIENTDATEN
        {
            get { return GetKeyValue("TITEL_KONTAKTFORM_CLIENTDATEN"); }
        }

        public string TITEL_KONTAKTFORM_POSTANSCHRIFT
        {
            get
            {

                // Parse the content RTF encoded to display multiple lines correctly
                return HtmlParser.ParseRichTextFormat(GetKeyValue("TITEL_KONTAKTFORM_POSTANSCHRIFT"));
            }
        }

        public string TITEL_KONTAKTFORM_DATENSCHUTZ
        {
            get
            {

                // Parse the content RTF encoded to display multiple lines correctly
                return HtmlParser.ParseRichTextFormat(GetKeyValue("TITEL_KONTAKTFORM_DATENSCHUTZ"));
            }
        }

        public string EMAIL_KONTAKTFORM
        {
            get { return GetKeyValue("EMAIL_KONTAKTFORM"); }
        }

        public string Titel_Kontaktform_Zeichenanzahl
        {
            get { return GetKeyValue("Titel_Kontaktform_Zeichenanzahl"); }
        }

        public string Titel_Suche
        {
            get { return GetKeyValue("titel_suche"); }
        }

        public string Titel_Suche_Head1
        {
            get { return GetKeyValue("titel_suche-head1"); }
        }

        public string Titel_Suche_Head2
        {
            get { return GetKeyValue("titel_suche-head2"); }
        }

        public string Titel_Suche_Head3
        {
            get { return GetKeyValue("titel_suche-head3"); }
        }

        public string Titel_Suche_Head5
        {
            get { return GetKeyValue("titel_suche-head5"); }
        }

        public string Titel_Suche_Head7
        {
            get { return GetKeyValue("titel_suche-head7"); }
        }

        #endregion
    }
}
