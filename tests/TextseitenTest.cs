/*
 * Checks the text pages help, contact and imprint. Each test lands on the start page first, then
 * opens the page through its navigation entry and reads its sections with GetContentPage, using
 * the key of the current top entry. Opening a page must also produce its measurement request,
 * which the test waits for at the end.
 */
using System.Linq;
using LandeRa.Code;
using Xunit;

namespace LandeRa.Tests
{
    /// <summary>Hilfe, Kontakt und Impressum.</summary>
    public class TextseitenTest : MediathekTest
    {
        [Fact]
        public void HilfeZeigtIhreAbschnitteSeitenweise()
        {
            Starte();
            Lande();
            int vorher = Anzahl("/ivw?code=count_hilfe");

            PageRequest hilfe = Waehle("help");
            Assert.Equal("TextPage", hilfe.PageName);
            // The pager shows 2 sections per page from page 0; three help sections give two pages.
            TextPagePager pager = new TextPagePager(Navigation.GetContentPage(hilfe.NavigationState.CurrentTop.Key), 2, 0, hilfe.NavigationState);

            Assert.Equal(new[] { "Bedienung", "Merkliste" }, pager.TextObjectsToShow.Select(t => t.Title));
            // Section text keeps its HTML markup as delivered.
            Assert.Equal("<p>Wählen Sie mit den <b>Pfeiltasten</b> einen Beitrag und bestätigen Sie mit OK.</p>", pager.TextObjectsToShow[0].Text);
            Assert.Equal(2, pager.NumberOfPages);
            Assert.True(pager.DownAllowed);
            pager.SetPager(1);
            Assert.Equal(new[] { "Untertitel" }, pager.TextObjectsToShow.Select(t => t.Title));
            Assert.False(pager.DownAllowed);
            // SetPager steps relative to the current page, so another step from the last page
            // stays on page 1.
            pager.SetPager(1);
            Assert.Equal(1, pager.CurrentPage);
            Warte(() => Anzahl("/ivw?code=count_hilfe") > vorher);
        }

        [Fact]
        public void KontaktUndImpressumZeigenIhreInhalteUndTexte()
        {
            Starte();
            Lande();
            int kontaktVorher = Anzahl("/ivw?code=count_kontakt");
            int impressumVorher = Anzahl("/ivw?code=count_startseite_impressum");

            PageRequest kontakt = Waehle("kontakt");
            Assert.Equal("TextPage", kontakt.PageName);
            Assert.Equal(new[] { "Zuschauerservice", "Anschrift" }, Navigation.GetContentPage(kontakt.NavigationState.CurrentTop.Key).Select(t => t.Title));
            ResourceManager texte = new ResourceManager();
            // These resource texts are RTF, with \par for line breaks and \b for bold.
            Assert.Equal(@"{\rtf1{}Sie haben Fragen oder Anregungen? \par Schreiben Sie uns. \par }", texte.TITEL_KONTAKTFORM_KONTAKT);
            Assert.Equal(@"{\rtf1{} \b Mediathek Zuschauerservice \b0  \par Postfach 1234 \par 12345 Musterstadt \par }", texte.TITEL_KONTAKTFORM_POSTANSCHRIFT);
            Assert.Equal(new[] { "Programm", "Technik", "Mediathek", "Sonstiges" },
                new[] { texte.TITEL_KONTAKTFORM_THEMEN1, texte.TITEL_KONTAKTFORM_THEMEN2, texte.TITEL_KONTAKTFORM_THEMEN3, texte.TITEL_KONTAKTFORM_THEMEN4 });

            PageRequest impressum = Waehle("impressum");
            Assert.Equal("impressum", impressum.NavigationState.CurrentTop.Key);
            Assert.Equal(new[] { "Anbieter", "Verantwortlich", "Haftung" }, Navigation.GetContentPage(impressum.NavigationState.CurrentTop.Key).Select(t => t.Title));

            // The imprint is counted under the start page's code count_startseite_impressum.
            Warte(() => Anzahl("/ivw?code=count_kontakt") > kontaktVorher && Anzahl("/ivw?code=count_startseite_impressum") > impressumVorher);
        }
    }
}
