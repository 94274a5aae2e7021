/*
 * Checks top-level navigation. Entries open their pages, and Back walks the history and finally
 * closes the add-in. Two pages without history leave none. An entry chosen over a playing video
 * only takes overlay focus until the video ends. An entry without a page leads to the error page.
 */
using System.Collections.Concurrent;
using System.Linq;
using LandeRa.Code;
using Microsoft.MediaCenter;
using Xunit;

namespace LandeRa.Tests
{
    /// <summary>Eintraege der Navigation waehlen, zurueckgehen.</summary>
    public class NavigationTest : MediathekTest
    {
        [Fact]
        public void EintraegeOeffnenIhreSeitenUndZurueckSchliesstZuletztDasAddIn()
        {
            Starte();
            Lande();
            int vorher = Anzahl("/ivw?code=count_nachrichten");

            PageRequest news = Waehle("news");
            Assert.Equal("NewsPage", news.PageName);
            Assert.Equal("news", news.NavigationState.CurrentTop.Key);
            // Opening the news page sends a count request, which is awaited because it may arrive
            // after Waehle returns.
            Warte(() => Anzahl("/ivw?code=count_nachrichten") > vorher);
            PageRequest suche = Waehle("search");
            Assert.Equal("SearchPage", suche.PageName);
            Assert.Equal("search", suche.NavigationState.CurrentTop.Key);

            // das Markup gibt der Navigation den Fokus und liest bei jeder Meldung schon den neuen Zustand
            Navigation.NavigationControlFocused = true;
            TopLevelNavigationItem kontakt = Eintrag("kontakt");
            // Gelesen records VisualState as a binding reads it at each change; after focus moves
            // from live to kontakt, the last value read is 1.
            ConcurrentQueue<int> zustand = Gelesen(kontakt, "VisualState", () => kontakt.VisualState);
            Eintrag("live").SetFocus();
            kontakt.SetFocus();
            Assert.Equal(1, zustand.Last());
            // Across top and meta navigation only kontakt is focused, so setting focus on one
            // entry cleared it on live.
            Assert.Equal(new[] { "kontakt" }, Navigation.TopLevelNavigation().Cast<TopLevelNavigationItem>()
                .Concat(Navigation.MetaNavigation().Cast<TopLevelNavigationItem>()).Where(e => e.IsFocused).Select(e => e.Key));

            App.Session.GoBack();
            Assert.Equal("NewsPage", Lande().PageName);
            App.Session.GoBack();
            Assert.Equal("StartPage", Lande().PageName);
            Assert.False(Host.ApplicationContext.IsClosed);
            App.Session.GoBack();
            // Back from the start page, the first page in the history, closes the add-in.
            Assert.True(Host.ApplicationContext.IsClosed);
        }

        [Fact]
        public void ZwischenZweiSeitenOhneVerlaufBleibtKeinVerlauf()
        {
            // Startseite -> Vollbild-TV: die Startseite bleibt im Verlauf
            Starte();
            Lande();
            App.Session.GoToZDFTVFullScreen();
            Assert.Equal("FullScreenTVPage", Lande().PageName);
            App.Session.GoBack();
            Assert.Equal("StartPage", Lande().PageName);

            // Start waehrend der Host abspielt -> Vollbild-TV: beide ohne Verlauf, zurueck schliesst
            StarteBeiWiedergabe(2);
            // Launched while the host plays at rate 2, the add-in starts on SharedViewPortPage
            // instead of the start page.
            Assert.Equal("SharedViewPortPage", Lande().PageName);
            App.Session.GoToZDFTVFullScreen();
            Assert.Equal("FullScreenTVPage", Lande().PageName);
            App.Session.GoBack();
            // Neither page entered the history, so a single Back closes the add-in.
            Assert.True(Host.ApplicationContext.IsClosed);
        }

        [Fact]
        public void UeberDemPlayerOeffnetEinEintragDasOverlayNachDemEndeDieSeite()
        {
            Starte();
            PageRequest start = Lande();
            Navigation.GetPageTeasers("_STARTSEITE", TeaserListChoiceType.EditorsChoice, 25, 0, start.NavigationState, false)
                .First(t => t.ID == "w_vulkane").NavigateAndPlay();
            BroadcastPageRequest video = Assert.IsType<BroadcastPageRequest>(Lande());
            BroadcastState bs = video.BroadcastState;
            BeiEnde(bs);
            bs.Broadcast.PlayStream();

            Eintrag("news").Navigate();
            // This is a reference comparison, showing that Seite is still the same video request.
            Assert.True(video == Seite, "das Video bleibt offen");
            Assert.True(Navigation.OverlayNavigationHasFocus);
            Assert.Equal(new[] { "news" }, Navigation.TopLevelNavigation().Cast<TopLevelNavigationItem>()
                .Where(e => e.HasOverlayFocus).Select(e => e.Key));
            Assert.Equal(PlayState.Playing, Transport.PlayState);

            // ist das Video zu Ende (Trenner sichtbar), oeffnet der Eintrag seine Seite
            Transport.PlayState = PlayState.Finished;
            // The separator shows only after HandleFinished, which BeiEnde runs once the transport
            // reports Finished.
            Warte(() => App.IsTrennerVisible);
            Assert.Equal("NewsPage", Waehle("news").PageName);
            Assert.False(Navigation.OverlayNavigationHasFocus);
        }

        [Fact]
        public void EintragOhneEigeneSeiteFuehrtZurFehlerseite()
        {
            Starte();
            Lande();

            // der Trenner "|" der Navigation hat keinen Schluessel, den eine Seite kennt
            Navigation.GetTopLevelNavigationItem("").Navigate();

            // A key that no page knows yields the general error message.
            ErrorPageRequest fehler = Assert.IsType<ErrorPageRequest>(Lande());
            Assert.Equal("InfoPageWithoutNavigation", fehler.PageName);
            Assert.Equal("Es ist ein Fehler aufgetreten. Bitte versuchen Sie es später noch einmal.", fehler.CustomMessage);
        }
    }
}
