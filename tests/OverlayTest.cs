/*
 * Drives the overlay navigation that opens over a playing broadcast. Each test starts the add-in,
 * plays a broadcast and builds an OverlayModel the way the markup does, from a top-level entry and
 * the current page's NavigationState. It then walks that model level by level. Oeffne selects an
 * item and then calls UpdateItems, and that pair is what moves CurrentLevel one level deeper.
 * BackButtonClicked and OnRestart move it back up. Playing an item ends on the page of that item's
 * broadcast.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using LandeRa.Code;
using Microsoft.MediaCenter;
using Xunit;

namespace LandeRa.Tests
{
    /// <summary>Die Navigation als Overlay ueber dem laufenden Player.</summary>
    public class OverlayTest : MediathekTest
    {
        [Fact]
        public void UeberDemPlayerFuehrtDasOverlayDurchDieEbenenBisZumBeitrag()
        {
            Starte();
            // PlayStream puts the transport into the Playing state before the overlay opens, and
            // the Playing check after navigation depends on it.
            Spiele("s_wissen", "w_vulkane").Broadcast.PlayStream();
            TopLevelNavigationItem rubriken = Eintrag("rubriken");

            // While a stream plays, navigating a top-level entry keeps the VideoPage and moves
            // focus into the overlay instead of opening the Rubriken page, and playback keeps
            // running.
            rubriken.Navigate();
            Assert.Equal("VideoPage", Seite.PageName);
            Assert.True(rubriken.HasOverlayFocus);
            Assert.True(Navigation.OverlayNavigationHasFocus);
            Assert.Equal(PlayState.Playing, Transport.PlayState);

            OverlayModel overlay = new OverlayModel { NavigationItem = rubriken, State = Seite.NavigationState };
            Assert.Equal("Zu den Rubriken", overlay.Title);
            // Level 0 is read from Items directly, while deeper levels are compared through the
            // pager's OverlayItemsToShow.
            Assert.Equal(new[] { "Politik und Gesellschaft", "Wissen und Entdecken" }, Titel(overlay.CurrentLevel.Items));
            // Index 1 is "Wissen und Entdecken", whose level 1 holds one programme, and index 0
            // there opens level 2 with that programme's two broadcasts.
            Oeffne(overlay, 1);
            Assert.Equal(1, overlay.CurrentLevel.LevelNumber);
            Assert.Equal(new[] { "Wissen kompakt" }, Titel(overlay.CurrentLevel.Pager.OverlayItemsToShow));
            Oeffne(overlay, 0);
            Assert.Equal(2, overlay.CurrentLevel.LevelNumber);
            Assert.Equal(new[] { "Vulkane der Erde in Bildern", "Wie Vulkane entstehen" }, Titel(overlay.CurrentLevel.Pager.OverlayItemsToShow));

            // Each back click drops exactly one level: 2 to 1, then 1 to 0.
            overlay.BackButtonClicked.Invoke();
            Assert.Equal(1, overlay.CurrentLevel.LevelNumber);
            overlay.BackButtonClicked.Invoke();
            Assert.Equal(0, overlay.CurrentLevel.LevelNumber);

            Oeffne(overlay, 1);
            // The first item of the Wissen level is played without opening it further, and the
            // result is the GalleryPage of g_vulkane.
            overlay.SetAndPlayCurrentOverlayItem(overlay.CurrentLevel.Items[0]);
            Assert.Equal("GalleryPage", Seite.PageName);
            Assert.Equal("g_vulkane", Seite.BroadcastID);
        }

        [Fact]
        public void JedeSeiteHatIhreEbenenUndSendungenAZIhreBuchstaben()
        {
            Starte();
            Spiele("s_wissen", "w_vulkane");

            OverlayModel start = new OverlayModel { NavigationItem = Eintrag("start"), State = Seite.NavigationState };
            // das Ende des Blaetterns meldet das Overlay auf dem UI-Thread
            Thread ui = null, gemeldet = null;
            // With a zero delay, DeferredInvoke records the thread the UI dispatcher runs on, so
            // it can be compared with the thread that raises the scroll event.
            Microsoft.MediaCenter.UI.Application.DeferredInvoke(a => ui = Thread.CurrentThread, null, TimeSpan.Zero);
            start.OnScrollFinished.Invoked += (s, e) => gemeldet = Thread.CurrentThread;
            start.HandleScrollCallEnd();
            // The event arrives after HandleScrollCallEnd has returned, so the test must wait for
            // it before comparing threads.
            Warte(() => gemeldet != null);
            Assert.Same(ui, gemeldet);
            Assert.Equal(new[] { "Europa wählt", "Klima und Umwelt", "Sommerfest der Regionen", "Tipps", "Meist gesehen", "Aktuellste" },
                Titel(start.CurrentLevel.Items));
            // Index 3 is "Tipps", and its level contains the broadcast started above. OnRestart
            // then returns straight to level 0 rather than one step back.
            Oeffne(start, 3);
            Assert.Equal(1, start.CurrentLevel.LevelNumber);
            Assert.Contains("Wie Vulkane entstehen", Titel(start.CurrentLevel.Items));
            start.OnRestart.Invoke();
            Assert.Equal(0, start.CurrentLevel.LevelNumber);

            OverlayModel az = new OverlayModel { NavigationItem = Eintrag("a_z"), State = Seite.NavigationState };
            // Tabs 0 to 25 are A to Z and tab 26 is "0-9". B has no programme, so its tab is
            // unavailable.
            List<Microsoft.MediaCenter.UI.Command> buchstaben = az.SendungenTabs.Options.Cast<Microsoft.MediaCenter.UI.Command>().ToList();
            Assert.Equal("A", buchstaben[0].Description);
            Assert.Equal("0-9", buchstaben[26].Description);
            Assert.True(buchstaben[0].Available);
            Assert.False(buchstaben[1].Available);
            // ChangeTab sets ChosenLetter and refills the current level with the programmes of
            // that letter.
            az.ChangeTab(0);
            Assert.Equal("A", az.ChosenLetter);
            Assert.Equal(new[] { "Abendnachrichten", "Auslandsreport" }, Titel(az.CurrentLevel.Pager.OverlayItemsToShow));
            az.ChangeTab(26);
            // Single fails unless the "0-9" tab holds exactly one programme.
            OverlayItem hafen = az.CurrentLevel.Pager.OverlayItemsToShow.Single();
            Assert.Equal("24 Stunden Hafen", hafen.Teaser.Title);
            Assert.False(hafen.HasNextLevel); // eine Einzelsendung fuehrt direkt zum Beitrag

            az.SetAndPlayCurrentOverlayItem(hafen);
            Assert.Equal("h_nacht", Seite.BroadcastID);
        }

        /// <summary>Waehlt einen Eintrag der aktuellen Ebene und oeffnet dessen naechste Ebene.</summary>
        private static void Oeffne(OverlayModel overlay, int index)
        {
            // Selecting alone leaves the level unchanged; UpdateItems must follow to load the
            // selected item's next level.
            overlay.SetCurrentOverlayItem(overlay.CurrentLevel.Items[index]);
            overlay.UpdateItems();
        }

        private static IEnumerable<string> Titel(IEnumerable<OverlayItem> items)
        {
            // Items with a teaser are compared by the teaser's title and the others by their own
            // title, so category levels and broadcast levels can be checked the same way.
            return items.Select(i => i.Teaser != null ? i.Teaser.Title : i.Title);
        }
    }
}
