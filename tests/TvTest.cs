/*
 * Checks how the TV card setting and the host's channel lineup choose between the TV page and the
 * start page, and what happens when the channel cannot be played. Each test writes registry values
 * through Setze before calling Starte, so the values are in place when the app starts. Schluessel
 * reads back the top-level navigation keys to show whether a "live" entry stands in for the TV
 * entry.
 */
using System.Linq;
using LandeRa.Code;
using Microsoft.MediaCenter;
using Microsoft.MediaCenter.TV.Epg;
using Microsoft.Win32;
using Xunit;

namespace LandeRa.Tests
{
    /// <summary>Fernsehen, wenn eine TV-Karte und der Sender eingerichtet sind.</summary>
    public class TvTest : MediathekTest
    {
        [Fact]
        public void MitTvKarteStartetDasFernsehenStattDerStartseite()
        {
            // With TVCard set to "1", the app opens on the TV page, its top item JALRINO_TV is
            // labelled LIVE, and there is no separate "live" key.
            Setze("TVCard", "1");
            Starte();

            Assert.Equal("TVPage", Seite.PageName);
            Assert.Equal("JALRINO_TV", Seite.NavigationState.CurrentTop.Key);
            Assert.Equal("LIVE", Eintrag("JALRINO_TV").Name);
            Assert.DoesNotContain("live", Schluessel());

            Lande();
            // ShowTV hands the JALRINO channel to the host as TV media and stays on the TV page
            // without setting TvShowFailed.
            App.ShowTV();
            Assert.Equal("JALRINO", Host.MediaCenterEnvironment.PlayedMedia);
            Assert.Equal(MediaType.TV, Host.MediaCenterEnvironment.PlayedMediaType);
            Assert.False(App.TvShowFailed);
            Assert.Equal("TVPage", Seite.PageName);

            App.Session.GoToZDFTVFullScreen();
            Assert.Equal("FullScreenTVPage", Lande().PageName);
            Assert.Equal(PlayState.Playing, Transport.PlayState);
        }

        [Fact]
        public void OhneRegistryWertEntscheidetDieSenderlisteDesHosts()
        {
            // Only the call sign counts: a lineup with just "ANDERER" keeps the start page, and
            // adding "JALRINO" under another number switches to TV.
            Lineup.CallSigns["101"] = "ANDERER";
            Starte();
            Assert.Equal("StartPage", Seite.PageName);

            Lineup.CallSigns["102"] = "JALRINO";
            Starte();
            Assert.Equal("TVPage", Seite.PageName);

            // der Wert in der Registry geht der Senderliste vor
            Setze("TVCard", "0");
            Starte();
            Assert.Equal("StartPage", Seite.PageName);
        }

        [Fact]
        public void NichtSpielbarerSenderWirdDurchLiveErsetzt()
        {
            Setze("TVCard", "1");
            // An empty channel value is what leaves the host unable to play the station.
            Setze("JALRINOChannel", "");
            Starte();
            Lande();

            App.ShowTV();

            Assert.True(App.TvShowFailed);
            Assert.Equal("StartPage", Seite.PageName);
            // The expected keys include the empty strings exactly as listed; "live" now appears
            // and JALRINO_TV does not.
            Assert.Equal(new[] { "start", "news", "", "verpasst", "live", "", "a_z", "rubriken", "themen", "", "event" }, Schluessel());
            Assert.Equal("Live", Waehle("live").PageName);
        }

        [Fact]
        public void FaelltDerSenderBeimZweitenBesuchAusGehtEsZuLive()
        {
            Setze("TVCard", "1");
            Starte();
            Lande();
            App.ShowTV();
            Waehle("start");
            Waehle("JALRINO_TV");

            // The setting is changed in memory after a first successful visit, so the fallback is
            // tested on a later ShowTV and not at start.
            Settings.JALRINOChannel = ""; // nun kann der Host den Sender nicht mehr spielen
            App.ShowTV();

            Assert.Equal("Live", Seite.PageName);
            Assert.Equal("live", Seite.NavigationState.CurrentTop.Key);
        }

        private static void Setze(string name, string wert)
        {
            // CreateSubKey opens the key or creates it if absent, so Setze also works on a fresh
            // registry; the using block closes the key again.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Settings.RegistryRoot))
            {
                key.SetValue(name, wert);
            }
        }

        private static string[] Schluessel()
        {
            return Navigation.TopLevelNavigation().Cast<TopLevelNavigationItem>().Select(e => e.Key).ToArray();
        }
    }
}
