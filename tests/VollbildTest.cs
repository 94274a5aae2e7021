/*
 * Covers switching between the player and full screen for videos and galleries, and how going back
 * behaves. Tests open a broadcast, enter full screen through GoToJALRINOFullScreen with the page's
 * navigation state and BroadcastState, then check that state, stream and play state carry over.
 * They also check that GoBack returns to the earlier page. The last test ends a broadcast in full
 * screen and checks that the next search hit opens in the player and that going back passes
 * through the first broadcast's full screen page to its player.
 */
using System.Collections.Concurrent;
using System.Linq;
using LandeRa.Code;
using Microsoft.MediaCenter;
using Xunit;

namespace LandeRa.Tests
{
    /// <summary>Video oder Bild im Vollbild, zurueck.</summary>
    public class VollbildTest : MediathekTest
    {
        [Fact]
        public void VollbildLaesstDasVideoLaufenUndZurueckGehtEsZumPlayer()
        {
            Starte();
            BroadcastState bs = Spiele("s_wissen", "w_vulkane");
            BroadcastPageRequest video = (BroadcastPageRequest)Seite;
            bs.Broadcast.PlayStream();
            string stream = App.CurrentStream;
            int zurueck = 0;
            // Counts OnBackFromFullScreen invocations; exactly one is expected after leaving full
            // screen once.
            App.OnBackFromFullScreen.Invoked += (s, e) => zurueck++;

            // Full screen must reuse the same BroadcastState and keep playing, so the
            // CurrentStream captured before is compared afterwards.
            App.Session.GoToJALRINOFullScreen(video.NavigationState, bs);
            BroadcastPageRequest vollbild = Assert.IsType<BroadcastPageRequest>(Lande());
            Assert.Equal("FullScreenVideoPage", vollbild.PageName);
            Assert.True(bs == vollbild.BroadcastState, "derselbe Beitrag");
            Assert.Equal(PlayState.Playing, Transport.PlayState);
            Assert.Equal(stream, App.CurrentStream);

            App.TogglePlay();
            Assert.Equal(PlayState.Paused, Transport.PlayState);
            App.TogglePlay();
            Assert.Equal(PlayState.Playing, Transport.PlayState);

            App.Session.GoBack();
            Assert.True(video == Lande(), "zurueck im Player");
            Assert.Equal(1, zurueck);
            Assert.Equal(PlayState.Playing, Transport.PlayState);
            Assert.Equal(stream, App.CurrentStream);

            // Toggling twice must report exactly PlayerOpened then AllClosed, with no further
            // PaneState notifications in between.
            ConcurrentQueue<PaneState> bereich = Gelesen(App, "PaneState", () => App.PaneState);
            App.TogglePlayerPane();
            Assert.Equal(PaneState.PlayerOpened, App.PaneState);
            App.TogglePlayerPane();
            Assert.Equal(PaneState.AllClosed, App.PaneState);
            Assert.Equal(new[] { PaneState.PlayerOpened, PaneState.AllClosed }, bereich.ToArray());

            // vom Player zurueck zur Startseite haelt das Video an
            App.Session.GoBack();
            Assert.Equal("StartPage", Lande().PageName);
            // Leaving the player stops the transport and clears CurrentStream.
            Assert.Equal(PlayState.Stopped, Transport.PlayState);
            Assert.Null(App.CurrentStream);
        }

        [Fact]
        public void GalerieOeffnetDasBildImVollbild()
        {
            Starte();
            Spiele("s_wissen", "g_vulkane");
            BroadcastPageRequest galerie = (BroadcastPageRequest)Seite;
            Assert.Equal("GalleryPage", galerie.PageName);

            // A gallery uses the same full screen call but lands on the image page with the same
            // BroadcastState.
            App.Session.GoToJALRINOFullScreen(galerie.NavigationState, galerie.BroadcastState);
            BroadcastPageRequest vollbild = Assert.IsType<BroadcastPageRequest>(Lande());
            Assert.Equal("FullScreenImagePage", vollbild.PageName);
            Assert.True(galerie.BroadcastState == vollbild.BroadcastState, "dieselbe Galerie");

            App.Session.GoBack();
            Assert.True(galerie == Lande(), "zurueck in der Galerie");
        }

        [Fact]
        public void NaechsterBeitragAusDemVollbildZurueckUeberspringtDasVollbild()
        {
            Starte();
            Lande();
            PageRequest suche = Waehle("search");
            SearchModel model = new SearchModel { State = suche.NavigationState };
            model.Search("Morgen");
            // The first non-channel hit for "Morgen" is a_japan, and the next hit in the list is
            // v_mieten.
            model.SearchResults.First(t => !t.IsChannel).NavigateAndPlay();
            BroadcastPageRequest video = Assert.IsType<BroadcastPageRequest>(Lande());
            Assert.Equal("a_japan", video.BroadcastID);
            BroadcastState bs = video.BroadcastState;
            BeiEnde(bs);
            bs.Broadcast.PlayStream();
            App.Session.GoToJALRINOFullScreen(video.NavigationState, bs);
            Lande();

            // im Vollbild endet der Beitrag, der naechste der Trefferliste oeffnet im Player
            Transport.PlayState = PlayState.Finished;
            // Ending in full screen opens the next hit in the player, so the pane state switching
            // to PlayerOpened signals the change.
            Warte(() => App.PaneState == PaneState.PlayerOpened);
            Assert.Equal("v_mieten", Seite.BroadcastID);
            Assert.Equal("VideoPage", Lande().PageName);

            // zurueck: das Vollbild des ersten laedt und gibt gleich an dessen Player ab
            App.Session.GoBack();
            Assert.Equal("FullScreenVideoPage", Lande().PageName);
            // Seite has already moved on from the full screen page that Lande returned, which
            // shows the hand-over to a_japan's VideoPage.
            Assert.Equal("VideoPage", Seite.PageName);
            Assert.Equal("a_japan", Seite.BroadcastID);
        }
    }
}
