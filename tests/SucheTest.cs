/*
 * Runs searches on the search page model and checks the result label, paging and column sorting.
 * OeffneSuche starts the add-in, opens the search entry and builds a SearchModel from the page
 * state, so each test begins with a fresh model. Results beyond the first 25 arrive later and
 * replace the Pager, which the first test waits for. Columns are found by caption, because the
 * order of the five header columns is not fixed by these tests.
 */
using System;
using System.Linq;
using LandeRa.Code;
using Xunit;

namespace LandeRa.Tests
{
    /// <summary>
    /// Einen Begriff suchen und die Spalten der Treffer sortieren (Treffer merken: MerklisteTest).
    /// </summary>
    public class SucheTest : MediathekTest
    {
        private SearchModel OeffneSuche()
        {
            Starte();
            Assert.Equal("SearchPage", Waehle("search").PageName);
            return new SearchModel { State = Seite.NavigationState };
        }

        /// <summary>Die Spalten, wie das Markup sie als Koepfe zeigt.</summary>
        private static SearchListColumn[] Spalten(SearchModel suche)
        {
            return new[] { suche.Column1, suche.Column2, suche.Column3, suche.Column4, suche.Column5 };
        }

        private static SearchListColumn Spalte(SearchModel suche, string kopf)
        {
            // Single fails if no column or more than one column carries the caption.
            return Spalten(suche).Single(s => s.Caption == kopf);
        }

        [Fact]
        public void SucheZeigtAnzahlUndLaedtMehrAls25TrefferNach()
        {
            SearchModel suche = OeffneSuche();
            int vorher = Anzahl("/suche?searchString=Abendnachrichten&maxLength=25&offset=25");

            suche.Search("Abendnachrichten");
            TeaserPager erster = suche.Pager;
            Assert.StartsWith("{\\rtf1", suche.SearchCountLabel);
            // The label is RTF, with \cf1 and \cf2 switching colour around the term and the count
            // of 61.
            Assert.Contains("Ihre Suche nach \"\\cf1 Abendnachrichten\\cf2\" ergab \\cf1 61 \\cf2 Treffer", suche.SearchCountLabel);
            Assert.Equal(new[] { "_NACHRICHTEN", "abend_0", "abend_1", "abend_2", "abend_3" }, Ids(erster.TeasersToShow));
            // The _NACHRICHTEN programme comes first, then broadcasts, five per page; the first 25
            // results give 5 pages.
            Assert.Equal(5, erster.NumberOfPages);

            Warte(() => suche.Pager != erster);
            Assert.True(Anzahl("/suche?searchString=Abendnachrichten&maxLength=25&offset=25") > vorher);
            string[] alle = Ids(suche.SearchResults);
            // After the later load there are 50 results, _NACHRICHTEN plus abend_0 to abend_48,
            // although the label counts 61.
            Assert.Equal(new[] { "_NACHRICHTEN" }.Concat(Enumerable.Range(0, 49).Select(n => "abend_" + n)), alle);

            // 50 Treffer in Seiten zu 5; auf der letzten fuehrt der letzte Platz zu einer neuen Suche
            TeaserPager pager = suche.Pager;
            Assert.Equal(10, pager.NumberOfPages);
            pager.SetPager(9);
            Teaser[] letzte = pager.TeasersToShow;
            // Page 9 covers indices 45 to 49, and index n holds abend_(n - 1), so it shows
            // abend_44 to abend_47 and the search teaser takes the place of abend_48.
            Assert.Equal(new[] { "abend_44", "abend_45", "abend_46", "abend_47" }, letzte.Take(4).Select(t => t.ID));
            Assert.Equal("Suche", Assert.IsType<SearchTeaser>(letzte[4]).Title);
        }

        [Fact]
        public void SucheOhneBegriffOhneTrefferUndMitEinemTreffer()
        {
            SearchModel suche = OeffneSuche();

            suche.Search("");
            // An empty term shows a prompt instead of a count, and a term with no match shows its
            // own text; both leave the pager empty.
            Assert.Equal("Bitte geben Sie einen Suchbegriff ein.", suche.SearchCountLabel);
            Assert.Empty(suche.Pager.TeasersToShow);

            suche.Search("Xylophon");
            Assert.Equal("Zurzeit sind keine Beiträge vorhanden.", suche.SearchCountLabel);
            Assert.Empty(suche.Pager.TeasersToShow);

            suche.Search("Containerhafen");
            // A single hit reads "einen Treffer" instead of a number.
            Assert.Contains("Ihre Suche nach \"\\cf1 Containerhafen\\cf2\" ergab einen Treffer", suche.SearchCountLabel);
            Assert.Equal(new[] { "h_nacht" }, Ids(suche.Pager.TeasersToShow));
        }

        [Fact]
        public void SpalteAnklickenSortiertAufsteigendZweiterKlickUmgekehrt()
        {
            SearchModel suche = OeffneSuche();
            suche.Search("der");
            int sortiert = 0;
            suche.OnSorting.Invoked += (s, e) => sortiert++;
            Assert.Equal(new[] { "Titel", "Sendung", "Datum", "Länge", "Merken" }.OrderBy(k => k), Spalten(suche).Select(s => s.Caption).OrderBy(k => k));

            SearchListColumn datum = Spalte(suche, "Datum");
            datum.OnClick();
            // The first click sorts the 9 results by air time ascending and sets the column State
            // to -1.
            DateTime[] zeiten = suche.SearchResults.Select(t => t.AirtimeDateTime).ToArray();
            Assert.Equal(9, zeiten.Length);
            Assert.Equal(zeiten.OrderBy(z => z), zeiten);
            Assert.Equal("g_vulkane", suche.SearchResults.Last().ID);
            Assert.Equal(-1, datum.State);
            // Sorting reorders the pager as well, so its first page is the first five sorted
            // results.
            Assert.Equal(Ids(suche.SearchResults).Take(5), Ids(suche.Pager.TeasersToShow));

            datum.OnClick();
            Assert.Equal(new[] { "g_vulkane", "w_vulkane", "g_kochen", "a_bruessel", "h_nacht", "g_maerkte", "e_umzug" }, Ids(suche.SearchResults).Take(7));
            // A second click on the same column reverses the order and sets State to 2.
            Assert.Equal(2, datum.State);

            SearchListColumn titel = Spalte(suche, "Titel");
            titel.OnClick();
            Assert.Equal(new[] { "Brüssel vor der Wahl", "Der Trachtenumzug", "Eine Nacht im Containerhafen", "Hörbilder: Märkte der Welt",
                "Impressionen aus Friedas Küche", "Klima und Umwelt", "Sommerfest der Regionen", "Vulkane der Erde in Bildern", "Wie Vulkane entstehen" },
                suche.SearchResults.Select(t => t.Title));
            Assert.Equal(-1, titel.State);
            // Clicking another column resets the Datum state to 0 and starts that column at -1.
            Assert.Equal(0, datum.State);

            Spalte(suche, "Sendung").OnClick();
            string[] sendungen = suche.SearchResults.Select(t => t.ChannelTitle).ToArray();
            // Titles of programmes are compared with the current culture.
            Assert.Equal(sendungen.OrderBy(k => k, StringComparer.CurrentCulture), sendungen);
            // OnSorting fires once per click: four clicks give 4.
            Assert.Equal(4, sortiert);
        }
    }
}
