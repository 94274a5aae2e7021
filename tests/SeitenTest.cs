/*
 * Checks the content pages reached through the top-level navigation. Each test selects the page's
 * entry with Waehle, builds the page model from Seite.NavigationState, and reads tabs, main
 * teaser, current list and pager. Several pages first show a short list and later replace their
 * Pager with a fuller one. The tests keep the first pager, wait until the reference changes, and
 * then check that the follow-up request was counted. Reach measurement is checked the same way, by
 * comparing request counts from before and after.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using LandeRa.Code;
using Xunit;

namespace LandeRa.Tests
{
    /// <summary>
    /// Nachrichten, Sendung verpasst, Live, Sendungen A-Z, Rubriken, Themen. Jede Seite
    /// wird ueber ihren Eintrag der Navigation geoeffnet; der Test legt ihr Seitenmodell an wie das
    /// Markup und liest, was die Seite zeigt.
    /// </summary>
    public class SeitenTest : MediathekTest
    {

        /// <summary>
        /// Every entry is cast to Teaser, so a list holding anything else fails with an
        /// InvalidCastException.
        /// </summary>
        private static string[] Titel(IList teaser)
        {
            return teaser.Cast<Teaser>().Select(t => t.Title).ToArray();
        }

        private static string[] Beschriftungen(IList tabs)
        {
            // Tab options are Commands, and their Description is the label the page shows.
            return tabs.Cast<Microsoft.MediaCenter.UI.Command>().Select(c => c.Description).ToArray();
        }

        private static string[] Folgen(int von, int bis)
        {
            // Both ends are inclusive: Folgen(4, 7) gives abend_4 to abend_7, four ids.
            return Enumerable.Range(von, bis - von + 1).Select(n => "abend_" + n).ToArray();
        }

        [Fact]
        public void NachrichtenZeigenDreiReiterMitHauptteaserNachladenUndMessung()
        {
            Starte();
            Waehle("news");
            Assert.Equal("NewsPage", Seite.PageName);
            NewsPageModel seite = new NewsPageModel { State = Seite.NavigationState };

            Assert.Equal(new[] { "Aktuellste", "Ganze Sendungen", "Meist gesehen" }, Beschriftungen(seite.Tabs.Options));
            // erste 25, die neueste als Hauptteaser heraus, dann 16 weitere ab 25: lueckenlos
            string[] aktuellste = Ids(seite.CurrentChoice.Options);
            // abend_0 comes out of the list as the main teaser, which leaves l_landtag followed by
            // abend_1 to abend_39, 40 entries in all.
            Assert.Equal("abend_0", seite.PageMainTeaser.ID);
            Assert.Equal(TeaserListChoiceType.MainTeaser, seite.PageMainTeaser.TeaserListChoiceType);
            Assert.Equal("Abendnachrichten vom " + DateTime.Today.ToString("dd.MM.yyyy"), seite.PageMainTeaser.Title);
            Assert.Equal(new[] { "l_landtag" }.Concat(Folgen(1, 39)), aktuellste);
            // The first pager page shows the first four entries of the current list.
            Assert.Equal(aktuellste.Take(4), Ids(seite.Pager.TeasersToShow));

            string[] codes = { "aktuellste", "ganzeSendungen", "meistGesehen" };
            // The counts for all three tab codes are read before switching, and the loop at the
            // end waits until each has grown.
            int[] vorher = codes.Select(c => Anzahl("/ivw?code=count_nachrichten_" + c)).ToArray();

            seite.ChangeTab(1, 0);
            string[] ganze = Ids(seite.CurrentChoice.Options);
            // The 40 ids are all distinct, so the follow-up load repeats nothing from the first
            // block.
            Assert.Equal(40, ganze.Length);
            Assert.Equal(ganze.Length, ganze.Distinct().Count());
            Assert.False(seite.ShowEmptyTeaserlistHint);
            Assert.Equal(ganze.Take(4), Ids(seite.Pager.TeasersToShow));

            seite.ChangeTab(2, 0);
            string[] meist = Ids(seite.CurrentChoice.Options);
            // Here abend_0 stays in the list, and the live teaser l_landtag is absent.
            Assert.Equal(25, meist.Length);
            Assert.Equal("abend_0", meist[0]);
            Assert.DoesNotContain("l_landtag", meist);

            seite.ChangeTab(0, 0);
            // Returning to the first tab gives exactly the list seen before switching.
            Assert.Equal(aktuellste, Ids(seite.CurrentChoice.Options));

            for (int i = 0; i < codes.Length; i++)
            {
                string pfad = "/ivw?code=count_nachrichten_" + codes[i];
                // pfad is taken per iteration so each wait checks its own code.
                Warte(() => Anzahl(pfad) > vorher[i]);
            }
        }

        [Fact]
        public void NachrichtenBlaetternBisZurLetztenSeiteMitSuchteaser()
        {
            Starte();
            Waehle("news");
            NewsPageModel seite = new NewsPageModel { State = Seite.NavigationState };
            TeaserPager pager = seite.Pager;

            Assert.Equal(4, pager.PagerSize);
            // 40 entries at 4 per page give 10 pages, indices 0 to 9.
            Assert.Equal(10, pager.NumberOfPages);
            Assert.False(pager.UpAllowed);
            // SetPager moves relative to the current page and stops at both ends: -1 from page 0
            // stays on 0, 8 from page 1 reaches 9, and 1 more from 9 stays on 9.
            pager.SetPager(-1);
            Assert.Equal(0, pager.CurrentPage);

            pager.SetPager(1);
            Assert.True(pager.UpAllowed);
            // Page 1 covers indices 4 to 7, and index n holds abend_n for n from 1, so it shows
            // abend_4 to abend_7.
            Assert.Equal(Folgen(4, 7), Ids(pager.TeasersToShow));

            pager.SetPager(8);
            Assert.Equal(9, pager.CurrentPage);
            Assert.False(pager.DownAllowed);
            pager.SetPager(1);
            Assert.Equal(9, pager.CurrentPage);

            // letzte Seite einer Liste ab 39 Teasern: der letzte Platz fuehrt zur Suche
            Teaser[] letzte = pager.TeasersToShow;
            Assert.Equal(4, letzte.Length);
            // Indices 36 to 38 show abend_36 to abend_38, and the slot for abend_39 holds the
            // search teaser instead.
            Assert.Equal(Folgen(36, 38), letzte.Take(3).Select(t => t.ID));
            SearchTeaser suche = Assert.IsType<SearchTeaser>(letzte[3]);
            Assert.Equal("Empfehlungen", suche.Title);

            // The request returned by Lande carries the term "heute" with SearchOnLoading set, so
            // the search page searches as soon as it loads.
            suche.NavigateAndPlay();
            SearchPageRequest para = Assert.IsType<SearchPageRequest>(Lande());
            Assert.Equal("SearchPage", para.PageName);
            Assert.Equal("heute", para.SearchTerm);
            Assert.True(para.SearchOnLoading);
        }

        [Fact]
        public void SendungVerpasstZeigtAchtTageUndDieBeitraegeEinesTages()
        {
            Starte();
            Waehle("verpasst");
            Assert.Equal("SendungVerpasst", Seite.PageName);
            MissedProgramModel seite = new MissedProgramModel { State = Seite.NavigationState };

            string[] tabs = Beschriftungen(seite.Tabs.Options);
            // Tab k lies 7 - k days back: tab 7 is today, tab 6 yesterday, tab 5 two days back,
            // and tab 0 seven days back.
            Assert.Equal(8, tabs.Length);
            Assert.Equal("Heute", tabs[7]);
            Assert.Equal("Gestern", tabs[6]);
            DateTime vor7 = DateTime.Now.AddDays(-7);
            // Older tabs combine the German weekday, an RTF bold-off marker and the date in
            // dd.MM.yy.
            Assert.Contains(vor7.ToString("ddd", new CultureInfo("de-DE")) + @" \b0 " + vor7.ToString("dd.MM.yy"), tabs[0]);
            Assert.Contains(DateTime.Now.AddDays(-2).ToString("dd.MM.yy"), tabs[5]);

            // der erste Reiter: vor sieben Tagen
            Assert.Equal(new[] { "abend_7", "e_umzug" }, Ids(seite.CurrentChoice.Options));

            seite.ChangeTab(7, 0);
            string heute = DateTime.Now.ToString("ddMMyy");
            // Today's tab requests one day, with startdate and enddate both set to today in
            // ddMMyy.
            Assert.True(Angekommen("/sendungVerpasst?startdate=" + heute + "&enddate=" + heute + "&"));
        }

        [Fact]
        public void SendungVerpasstSortiertNachTageszeitAbendsAufsteigendSonstAbsteigend()
        {
            Starte();
            Waehle("verpasst");
            MissedProgramModel seite = new MissedProgramModel { State = Seite.NavigationState };

            // der Dienst liefert die neuesten zuerst
            seite.ChangeTab(5, 0);
            // Two days back the list mixes evening and other broadcasts in this order:
            // e_eroeffnung, abend_2, v_rente.
            Assert.Equal(new[] { "e_eroeffnung", "abend_2", "v_rente" }, Ids(seite.CurrentChoice.Options));

            seite.ChangeTab(6, 0);
            Teaser[] gestern = seite.CurrentChoice.Options.Cast<Teaser>().ToArray();
            // For yesterday the evening broadcasts come first, then the midday ones.
            Assert.Equal(new[] { "abends", "abends", "mittags", "mittags" }, gestern.Select(t => t.Member));
            Assert.Equal(new[] { "abend_1", "a_japan", "g_vulkane", "w_vulkane" }, gestern.Select(t => t.ID));

            seite.ChangeTab(4, 0);
            Assert.Equal(new[] { "abend_3", "g_kochen", "k_brot" }, Ids(seite.CurrentChoice.Options));
            // The three entries of this day appear on the pager in the same order as in the list.
            Assert.Equal(new[] { "abend_3", "g_kochen", "k_brot" }, Ids(seite.Pager.TeasersToShow));
        }

        [Fact]
        public void LiveZeigtHauptteaserUndLaedtVerzoegertNach()
        {
            Starte();
            Waehle("live");
            Assert.Equal("Live", Seite.PageName);
            LivePageModel seite = new LivePageModel { State = Seite.NavigationState };
            // The count is read right after the model is built, and the delayed load must raise it
            // later.
            int vorher = Anzahl("/live?maxLength=16&offset=25");

            Assert.Equal(new[] { "Live" }, Beschriftungen(seite.Tabs.Options));
            TeaserPager erster = seite.Pager;
            Assert.Equal("l_buehne", seite.PageMainTeaser.ID);
            Assert.True(seite.PageMainTeaser.IsLiveVideo);
            Assert.Equal(new[] { "l_landtag" }, Ids(erster.TeasersToShow));
            // The first pager has a single live teaser on one page, so there is no next page.
            Assert.Equal(1, erster.NumberOfPages);
            Assert.False(erster.DownAllowed);

            Warte(() => seite.Pager != erster);
            Assert.True(Anzahl("/live?maxLength=16&offset=25") > vorher);
            // After the delayed load the list still holds only l_landtag, so the main teaser
            // l_buehne is not added back into it.
            Assert.Equal(new[] { "l_landtag" }, Ids(seite.Pager.TeasersToShow));
            Assert.Equal(new[] { "l_landtag" }, Ids(seite.CurrentChoice.Options));
        }

        [Fact]
        public void SendungenAzZeigtBuchstabenMitZiffernZuletztUndDieSendungenJeBuchstabe()
        {
            Starte();
            Waehle("a_z");
            Assert.Equal("SendungenAZ", Seite.PageName);
            SendungenModel seite = new SendungenModel { State = Seite.NavigationState };

            Microsoft.MediaCenter.UI.Command[] tabs = seite.Tabs.Options.Cast<Microsoft.MediaCenter.UI.Command>().ToArray();
            // There are 27 tabs: 'A' + 0 to 25 as letters, then "0-9".
            Assert.Equal(Enumerable.Range('A', 26).Select(c => ((char)c).ToString()).Concat(new[] { "0-9" }), tabs.Select(t => t.Description));
            Assert.Equal(new[] { "A", "G", "K", "N", "W", "0-9" }, tabs.Where(t => t.Available).Select(t => t.Description));

            // "Abendnachrichten" und "Auslandsreport" teilen den Buchstaben A
            Assert.Equal(new[] { "Abendnachrichten", "Auslandsreport" }, Titel(seite.CurrentChoice.Options));
            // This page shows 8 teasers per page, so both programmes under A fit on the first
            // page.
            Assert.Equal(8, seite.Pager.PagerSize);
            Assert.Equal(new[] { "Abendnachrichten", "Auslandsreport" }, Titel(seite.Pager.TeasersToShow));

            // Tab 26 is "0-9", tab 10 is K, and tab 1 is B, which has no programmes; an empty tab
            // leaves both the list and the pager empty without failing.
            seite.ChangeTab(26, 0);
            Assert.Equal(new[] { "24 Stunden Hafen" }, Titel(seite.CurrentChoice.Options));
            seite.ChangeTab(10, 0);
            Assert.Equal(new[] { "Kochen mit Frieda" }, Titel(seite.Pager.TeasersToShow));
            seite.ChangeTab(1, 0);
            Assert.Empty(seite.CurrentChoice.Options);
            Assert.Empty(seite.Pager.TeasersToShow);
        }

        [Fact]
        public void RubrikenZeigenDieKategorienUndLadenVerzoegertNach()
        {
            Starte();
            Waehle("rubriken");
            Assert.Equal("Rubriken", Seite.PageName);
            // Navigating to Rubriken leaves PageTeasers null, because the page model loads the
            // categories itself.
            Assert.Null(Seite.PageTeasers);
            RubrikenPageModel seite = new RubrikenPageModel { State = Seite.NavigationState };
            int vorher = Anzahl("/rubriken?maxLength=55&offset=25");

            TeaserPager erster = seite.Pager;
            Assert.Equal(8, erster.PagerSize);
            Assert.Equal(new[] { "Politik und Gesellschaft", "Wissen und Entdecken" }, Titel(erster.TeasersToShow));
            // Every entry on this page is a channel rather than a single broadcast.
            Assert.True(erster.TeasersToShow.All(t => t.IsChannel));

            Warte(() => seite.Pager != erster);
            // The later load asks for up to 55 more entries from offset 25.
            Assert.True(Anzahl("/rubriken?maxLength=55&offset=25") > vorher);
            Assert.Equal(new[] { "r_politik", "r_wissen" }, Ids(seite.Pager.TeasersToShow));
        }

        [Fact]
        public void ThemenZeigenDieThemenUndLadenVerzoegertNach()
        {
            Starte();
            Waehle("themen");
            Assert.Equal("Themen", Seite.PageName);
            ThemenPageModel seite = new ThemenPageModel { State = Seite.NavigationState };
            int vorher = Anzahl("/themen?maxLength=55&offset=25");

            TeaserPager erster = seite.Pager;
            Assert.Equal(8, erster.PagerSize);

            Warte(() => seite.Pager != erster);
            Assert.True(Anzahl("/themen?maxLength=55&offset=25") > vorher);
            // After the later load the topics page also lists the event e_sommerfest.
            Assert.Equal(new[] { "t_europa", "t_gesundheit", "t_klima", "e_sommerfest" }, Ids(seite.Pager.TeasersToShow));
        }
    }
}
