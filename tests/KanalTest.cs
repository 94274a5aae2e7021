/*
 * Checks what choosing a channel opens. A topic or the event leads to its SecondLevelOverviewPage,
 * with tabs for the newest and the most-watched teasers. A Rubrik with one Sendung jumps straight
 * to it, while one with several lists them. An empty Sendung does nothing, and a Sendung with one
 * broadcast plays it directly. The helpers pick a teaser by ID and build the overview model the
 * way the markup would.
 */
using System.Linq;
using LandeRa.Code;
using Xunit;

namespace LandeRa.Tests
{
    /// <summary>
    /// Einen Kanal (Sendung, Rubrik, Thema) oder das Event waehlen und seine Uebersicht sehen.
    /// </summary>
    public class KanalTest : MediathekTest
    {
        private static Teaser Teaser(Teaser[] teaser, string id)
        {
            // Pager lists may hold null entries, which are skipped; Single throws, failing the
            // test, if the ID is missing or appears twice.
            return teaser.Single(t => t != null && t.ID == id);
        }

        /// <summary>Was das Markup der Uebersicht eines Kanals mit seinem Para anlegt.</summary>
        private static SecondLevelOverviewPageModel Uebersicht(PageRequest para)
        {
            // All three values come from the landed request, so the model sees the channel,
            // navigation state and full-broadcast flag that the page received.
            return new SecondLevelOverviewPageModel { ChannelID = para.BroadcastID, State = para.NavigationState, ShowFullBroadcasts = para.ShowFullBroadcasts };
        }

        [Fact]
        public void ThemaWaehlenZeigtSeineUebersichtMitAktuellstenUndMeistGesehen()
        {
            Starte();
            Waehle("themen");
            ThemenPageModel themen = new ThemenPageModel { State = Seite.NavigationState };

            Teaser(themen.Pager.TeasersToShow, "t_klima").NavigateAndPlay();
            PageRequest para = Lande();
            Assert.Equal("SecondLevelOverviewPage", para.PageName);
            Assert.Equal("t_klima", para.BroadcastID);
            Assert.Equal("Klima und Umwelt", para.NameOfTheChannel);
            Assert.False(para.ShowFullBroadcasts);

            SecondLevelOverviewPageModel seite = Uebersicht(para);
            // Tab 0 is Aktuellste and tab 1 is Meist gesehen; ChangeTab below switches tabs by
            // this index.
            Assert.Equal(new[] { "Aktuellste", "Meist gesehen" }, seite.Tabs.Options.Cast<Microsoft.MediaCenter.UI.Command>().Select(c => c.Description));
            Teaser[] aktuellste = seite.CurrentChoice.Options.Cast<Teaser>().ToArray();
            // a_japan becomes the main teaser and is not in the Aktuellste list, which keeps only
            // the other two.
            Assert.Equal("a_japan", seite.PageMainTeaser.ID);
            Assert.Equal(new[] { "g_vulkane", "w_vulkane" }, aktuellste.Select(t => t.ID));
            // Every teaser, the main one included, carries the chosen topic as its context
            // channel.
            Assert.True(aktuellste.Concat(new[] { seite.PageMainTeaser }).All(t => t.ContextChannelID == "t_klima"));
            // weniger als 39 Teaser: kein Suchteaser, keine leeren Plaetze
            Assert.Equal(new[] { "g_vulkane", "w_vulkane" }, seite.Pager.TeasersToShow.Select(t => t.ID));

            seite.ChangeTab(1, 0);
            Teaser[] meist = seite.CurrentChoice.Options.Cast<Teaser>().ToArray();
            // Meist gesehen keeps a_japan in its list, and the pager shows exactly these three in
            // the same order.
            Assert.Equal(new[] { "w_vulkane", "a_japan", "g_vulkane" }, meist.Select(t => t.ID));
            Assert.True(meist.All(t => t.ContextChannelID == "t_klima"));
            Assert.Equal(meist.Select(t => t.ID), seite.Pager.TeasersToShow.Select(t => t.ID));
            Assert.False(seite.ShowEmptyTeaserlistHint);

            seite.ChangeTab(0, 0);
            Assert.Equal(new[] { "g_vulkane", "w_vulkane" }, seite.Pager.TeasersToShow.Select(t => t.ID));
        }

        [Fact]
        public void EventEintragOeffnetEventseiteMitAltTextUndLivestreamVorn()
        {
            Starte();
            PageRequest para = Waehle("event");

            Assert.Equal("SecondLevelOverviewPage", para.PageName);
            Assert.Equal("e_sommerfest", para.BroadcastID);
            Assert.Equal("Logo: Sommerfest der Regionen", para.AltText);
            // Opening the event page asks the service for its skin details.
            Assert.True(Angekommen("/skinDetails?id=e_sommerfest"));

            SecondLevelOverviewPageModel seite = Uebersicht(para);
            Teaser[] aktuellste = seite.CurrentChoice.Options.Cast<Teaser>().ToArray();
            // der Dienst liefert den Livestream als neuesten zuerst; er bleibt vorn und wird der Hauptteaser
            Assert.Equal("l_buehne", seite.PageMainTeaser.ID);
            Assert.True(seite.PageMainTeaser.IsLiveVideo);
            Assert.Equal(new[] { "e_eroeffnung", "e_umzug" }, aktuellste.Select(t => t.ID));
            Assert.Equal("Sommerfest der Regionen", seite.ChannelTitle);
        }

        [Fact]
        public void KanalWaehlenFolgtDenRegelnJeKanal()
        {
            Starte();

            // Rubrik mit einer Sendung: gleich deren Uebersicht
            Waehle("rubriken");
            RubrikenPageModel rubriken = new RubrikenPageModel { State = Seite.NavigationState };
            Teaser(rubriken.Pager.TeasersToShow, "r_wissen").NavigateAndPlay();
            PageRequest para = Lande();
            Assert.Equal("SecondLevelOverviewPage", para.PageName);
            Assert.Equal("s_wissen", para.BroadcastID);
            Assert.Equal("Wissen kompakt", para.NameOfTheChannel);

            // Rubrik mit mehreren Sendungen: die Rubrikenseite mit ihren Sendungen
            Waehle("rubriken");
            rubriken = new RubrikenPageModel { State = Seite.NavigationState };
            Teaser(rubriken.Pager.TeasersToShow, "r_politik").NavigateAndPlay();
            para = Lande();
            Assert.Equal("Rubriken", para.PageName);
            Assert.Equal(new[] { "Abendnachrichten", "Auslandsreport", "Geld und Wirtschaft" }, para.PageTeasers.Select(t => t.Title));

            // Sendung ohne Beitraege: nichts geschieht
            Waehle("a_z");
            SendungenModel az = new SendungenModel { State = Seite.NavigationState };
            // Tab 13 is the letter N, checked by its description before it is chosen.
            Assert.Equal("N", ((Microsoft.MediaCenter.UI.Command)az.Tabs.Options[13]).Description);
            az.ChangeTab(13, 0);
            PageRequest vorher = Seite;
            Teaser(az.Pager.TeasersToShow, "s_naturfilm").NavigateAndPlay();
            // Seite still returns the very same request object, so choosing s_naturfilm opened no
            // page.
            Assert.Same(vorher, Seite);

            // Sendung mit einem einzigen Beitrag: er wird gleich gezeigt
            az.ChangeTab(26, 0);
            Teaser hafen = Teaser(az.Pager.TeasersToShow, "s_hafen");
            Assert.True(hafen.IsEinzelsendung);
            hafen.NavigateAndPlay();
            para = Lande();
            Assert.Equal("VideoPage", para.PageName);
            Assert.Equal("h_nacht", para.BroadcastID);

            // faellt der Dienst aus, fuehrt sie zu ihrer Uebersicht
            Dienst.Stop();
            try { hafen.NavigateAndPlay(); } finally { Dienst.Start(); }
            para = Lande();
            Assert.Equal("SecondLevelOverviewPage", para.PageName);
            Assert.Equal("s_hafen", para.BroadcastID);
        }
    }
}
