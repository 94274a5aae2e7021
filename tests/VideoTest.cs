/*
 * Exercises the video page: opening a teaser, playback controls, subtitles, remaining visibility
 * time, chapters, live streams, downloads, the separator (Trenner) shown when a broadcast ends,
 * and the tabs below the player. Most tests call Starte, reach a broadcast through Spiele and cast
 * its Broadcast to StreamBroadcast, then drive Transport and read back what Host played. Requests
 * to the service are checked with Seit against a count taken beforehand, and Warte is used
 * wherever a result arrives later, such as tracking calls or position updates. Vorschau and Reiter
 * build a PreviewModel from a BroadcastState and list its tab captions.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LandeRa.Code;
using Microsoft.MediaCenter;
using Xunit;

namespace LandeRa.Tests
{
    /// <summary>
    /// Ein Video ansehen, das Ende eines Beitrags (naechster Titel oder Trenner) und
    /// was unter dem Player steht ("Weitere Beiträge", "Ähnliche Themen").
    /// </summary>
    public class VideoTest : MediathekTest
    {
        [Fact]
        public void EinVideoteaserOeffnetDieVideoseiteUndSpieltDenStream()
        {
            Starte();
            // Taking the request count before opening the video lets Seit look only at requests
            // this test caused.
            int vorher = Dienst.Anfragen.Length;
            StreamBroadcast video = (StreamBroadcast)Spiele("s_wissen", "w_vulkane").Broadcast;

            Assert.Equal("VideoPage", Seite.PageName);
            Assert.Equal("w_vulkane", Seite.BroadcastID);
            Assert.Equal("Wie Vulkane entstehen", video.Title);
            Assert.Equal("WISSEN KOMPAKT", video.ChannelTitle);
            Assert.Equal("14:45", video.Length);
            // Airtime uses the dd.MM.yyyy format and is expected to be yesterday; TimeToLive is
            // expected to be empty for this video.
            Assert.Equal(DateTime.Today.AddDays(-1).ToString("dd.MM.yyyy"), video.Airtime);
            Assert.Equal("", video.TimeToLive);
            Assert.Equal("w_vulkane", App.LastViewed.Items[0].ID);
            // Opening the page sends three requests: a tracking call for the broadcast and two ivw
            // counts, one keyed by the channel s_wissen and one by the broadcast. They arrive
            // asynchronously, which is why Warte is used.
            Warte(() => Seit(vorher, "/tracking?id=w_vulkane") && Seit(vorher, "/ivw?code=count_s_wissen")
                && Seit(vorher, "/ivw?code=family_w_vulkane"));

            video.PlayStream();
            // After PlayStream, the broadcast's asx file has been requested and the host plays the
            // veryhigh wmv under the test server address.
            Assert.Equal(Adresse + "dateien/w_vulkane_veryhigh.wmv", Host.MediaCenterEnvironment.PlayedMedia);
            Assert.True(Seit(vorher, "/dateien/w_vulkane.asx"));
            // Gelesen collects ScrollAmount plus ScrollDelta each time ScrollDelta is reported, so
            // the queue shows where the slider was aiming at every notification.
            ConcurrentQueue<int> regler = Gelesen(video, "ScrollDelta", () => video.ScrollAmount + video.ScrollDelta);

            Transport.Position = TimeSpan.FromSeconds(90);
            Warte(() => video.PlayingPosition == "01:30" && video.TotalLength == "14:45");
            // Worked example: 14:45 is 885 s, and 927 × 90 / 885 is about 94.3, so 927 − 94 gives
            // 833.
            Warte(() => video.ScrollAmount == 833); // 927 - 927 * 90 s / 885 s
            // bei jeder Meldung liest das Markup schon den neuen Wert: der Regler zielt auf 927, dann auf 833
            Warte(() => regler.Count(v => v == 833) >= 2);
            // The sum may only ever be the old target or the new one; any other value would mean
            // ScrollAmount and ScrollDelta were read out of step.
            Assert.Empty(regler.Where(v => v != 927 && v != 833));
            ConcurrentQueue<bool> pause = Gelesen(video, "PlayingIsPaused", () => video.PlayingIsPaused);

            // PausePlaying and TogglePlaying must change the transport state and PlayingIsPaused
            // together, and the last recorded notification must already carry the new value.
            video.PausePlaying();
            Assert.Equal(PlayState.Paused, Transport.PlayState);
            Assert.True(video.PlayingIsPaused);
            Assert.True(pause.Last());
            video.TogglePlaying();
            Assert.Equal(PlayState.Playing, Transport.PlayState);
            Assert.False(video.PlayingIsPaused);
            Assert.False(pause.Last());

            // The HD variant plays the same file name with the hd suffix in place of veryhigh.
            video.PlayStreamInHD();
            Assert.Equal(Adresse + "dateien/w_vulkane_hd.wmv", Host.MediaCenterEnvironment.PlayedMedia);
        }

        [Fact]
        public void UntertitelFolgenDenZeilenAbzueglichDesVersatzes()
        {
            Starte();
            StreamBroadcast video = (StreamBroadcast)Spiele("s_wissen", "w_vulkane").Broadcast;

            // Zeilen bei 1.5–4.0, 4.5–8.25 und 9.0–12.5 s (in ganzen Sekunden), Versatz 2 s
            Assert.True(video.HasCaption);
            // Shifting the lines back by the 2 s offset puts them at −0.5–2.0, 2.5–6.25 and
            // 7.0–10.5 s. So 0, 5 and 7 s each fall in one line (7 s exactly at the start of the
            // third), and 11 s falls after the last. Line breaks appear as \par inside an rtf1
            // group.
            Assert.Equal(@"{\rtf1{}Tief unter unseren Füßen \par ist es heiß.}", video.GetSubtitleText(TimeSpan.Zero));
            Assert.Equal(@"{\rtf1{}Dort schmilzt Gestein zu Magma.}", video.GetSubtitleText(TimeSpan.FromSeconds(5)));
            Assert.Equal(@"{\rtf1{}Steigt es auf, \par entsteht ein Vulkan.}", video.GetSubtitleText(TimeSpan.FromSeconds(7)));
            Assert.Equal("", video.GetSubtitleText(TimeSpan.FromSeconds(11)));
        }

        [Fact]
        public void DieRestlaufzeitZeigtMinutenStundenOderDasDatum()
        {
            Starte();
            StreamBroadcast video = (StreamBroadcast)Spiele("s_wissen", "w_vulkane").Broadcast;

            // unter zwei Stunden in Minuten, bis zwoelf in Stunden, sonst das Datum; abgelaufen nichts
            Func<TimeSpan, string> restlaufzeit = rest =>
            {
                // Writing the expiry into the raw details in the sortable "s" format makes
                // TimeToLive work from the current time. The extra 30 s in the first two cases
                // keeps the result from dropping to 89 minutes or 4 hours while the test runs.
                video.Value.details.timetolive = DateTime.Now.Add(rest).ToString("s");
                return video.TimeToLive;
            };

            // 1:30:30 is 90.5 minutes and shows as 90; 5:00:30 shows as 5 hours; three days is
            // past twelve hours, so the date appears; an hour in the past gives an empty string.
            Assert.Equal("NOCH 90 MINUTEN SICHTBAR", restlaufzeit(new TimeSpan(1, 30, 30)));
            Assert.Equal("NOCH 5 STUNDEN SICHTBAR", restlaufzeit(new TimeSpan(5, 0, 30)));
            Assert.Equal("ONLINE SICHTBAR BIS " + DateTime.Now.AddDays(3).ToString("dd.MM.yyyy"), restlaufzeit(TimeSpan.FromDays(3)));
            Assert.Equal("", restlaufzeit(TimeSpan.FromHours(-1)));
        }

        [Fact]
        public void KapitelWiederholenUndPauseImLivestreamSteuernDenPlayer()
        {
            Starte();
            BroadcastState bs = Spiele("s_wissen", "w_vulkane");
            StreamBroadcast video = (StreamBroadcast)bs.Broadcast;
            video.PlayStream();
            Assert.Equal(TimeSpan.Zero, bs.CuePointsPlayedAmount); // ohne Playlist ist nichts davon gespielt

            List<CuePoint> kapitel = video.CuePoints.Cast<CuePoint>().ToList();
            Assert.Equal(new[] { "Einleitung", "Wie Magma entsteht", "Der Ausbruch", "Leben am Vulkan" }, kapitel.Select(k => k.Title));
            video.PausePlaying();
            // Jumping to the third chapter seeks to its start at 6:10 and resumes playback even
            // though the stream was paused.
            kapitel[2].JumpTo(bs);
            Assert.Equal(new TimeSpan(0, 6, 10), Transport.Position);
            Assert.Equal(PlayState.Playing, Transport.PlayState);

            // Wiederholen beginnt den Stream von vorn, auch wenn er gerade pausiert
            video.PausePlaying();
            video.ReplayStream();
            Assert.Equal(TimeSpan.Zero, Transport.Position);
            Assert.Equal(PlayState.Playing, Transport.PlayState);
            Assert.False(video.PlayingIsPaused);

            // ein Livestream ohne Laufzeit zeigt seine Position, laesst sich merken und wird angehalten statt pausiert
            BroadcastState livestream = Spiele("e_sommerfest", "l_buehne");
            // The same test now opens a livestream from another channel, so the host switches to
            // l_buehne.
            StreamBroadcast live = (StreamBroadcast)livestream.Broadcast;
            live.PlayStream();
            Assert.Equal(Adresse + "dateien/l_buehne_veryhigh.wmv", Host.MediaCenterEnvironment.PlayedMedia);
            Transport.Position = TimeSpan.FromSeconds(30);
            Warte(() => live.PlayingPosition == "00:30");
            livestream.AddToUserCollection();
            Assert.True(livestream.IsInUserCollection);
            // For a live stream, PausePlaying stops the transport instead of pausing it, yet
            // PlayingIsPaused still reports true.
            live.PausePlaying();
            Assert.Equal(PlayState.Stopped, Transport.PlayState);
            Assert.True(live.PlayingIsPaused);
        }

        [Fact]
        public void DerDownloadLandetImZielordnerUndMeldetSichBeimHost()
        {
            string datei = Path.Combine(Settings.DownloadDestination, "w_vulkane_veryhigh.wmv");
            // File.Delete does nothing when the file is missing; removing it first ensures the
            // content check below reads this download and not an earlier one.
            File.Delete(datei);
            Starte();
            StreamBroadcast video = (StreamBroadcast)Spiele("s_wissen", "w_vulkane").Broadcast;
            int vorher = Dienst.Anfragen.Length;

            Assert.True(video.HasDownload);
            video.DownloadFile();

            // The download completes asynchronously, and the host dialog with
            // DownloadCompletedText marks its end. After that the file holds the served test
            // content, and two ivw counts for downloadStart have been sent.
            Warte(() => Host.MediaCenterEnvironment.DialogText == Settings.DownloadCompletedText);
            Assert.Equal("Testinhalt w_vulkane_veryhigh.wmv\n", File.ReadAllText(datei));
            Warte(() => Seit(vorher, "/ivw?code=count_downloadStart") && Seit(vorher, "/ivw?code=family_downloadStart"));
        }

        [Fact]
        public void AmEndeEinesBeitragsDerThemenseiteZeigtDerTrennerBeitraegeDesThemas()
        {
            Starte();
            // The broadcast is reached through the start-page topic t_klima, and that topic later
            // appears as channelId in the separator request.
            Navigation.GetTeasers("_STARTSEITENTHEMEN", Seite.NavigationState).Single(t => t.ID == "t_klima").NavigateAndPlay();
            PageRequest thema = Lande();
            SecondLevelOverviewPageModel seite = new SecondLevelOverviewPageModel
            {
                ChannelID = thema.BroadcastID, State = thema.NavigationState, ShowFullBroadcasts = thema.ShowFullBroadcasts
            };
            seite.Aktuellste.Single(t => t.ID == "w_vulkane").NavigateAndPlay();
            BroadcastState bs = ((BroadcastPageRequest)Lande()).BroadcastState;
            BeiEnde(bs);
            bs.Broadcast.PlayStream();

            // Setting the transport to Finished simulates the end of the broadcast; coming from a
            // topic page, the separator appears instead of a next title.
            Transport.PlayState = PlayState.Finished;

            Warte(() => App.IsTrennerVisible);
            Assert.Equal("w_vulkane", Seite.BroadcastID);
            int vorher = Dienst.Anfragen.Length;
            // Fetching the slots sends a beitragsTrenner request with the broadcast and topic IDs;
            // the count taken just before lets Seit see only that call.
            Teaser[] trenner = Navigation.GetSeparatorPageSlots(bs);
            Assert.Equal(new[] { "a_japan", "g_vulkane" }, Ids(trenner));
            Assert.Equal(new[] { "Neu", "Auch interessant" }, trenner.Select(t => t.BanderoleTitle));
            Assert.True(Seit(vorher, "/beitragsTrenner?id=w_vulkane&channelId=t_klima"));

            // Choosing a slot plays that broadcast, and the separator is hidden once it runs.
            trenner[0].NavigateAndPlay();
            ((BroadcastPageRequest)Lande()).BroadcastState.Broadcast.PlayStream();
            Assert.Equal(Adresse + "dateien/a_japan_veryhigh.wmv", Host.MediaCenterEnvironment.PlayedMedia);
            Warte(() => !App.IsTrennerVisible);
        }

        [Fact]
        public void SuchtrefferLaufenNacheinanderUndDerTrennerBietetDieSucheAn()
        {
            Starte();
            Waehle("search");
            SearchModel suche = new SearchModel { State = Seite.NavigationState };
            suche.Search("Abendnachrichten");
            Teaser[] treffer = suche.SearchResults;

            // The search hits act as a playlist: when abend_0 finishes, abend_1 opens directly and
            // no separator is shown.
            treffer.Single(t => t.ID == "abend_0").NavigateAndPlay();
            BroadcastState erster = ((BroadcastPageRequest)Lande()).BroadcastState;
            BeiEnde(erster);
            erster.Broadcast.PlayStream();
            Transport.PlayState = PlayState.Finished;
            Warte(() => Seite.BroadcastID == "abend_1");
            Lande();
            Assert.False(App.IsTrennerVisible);

            // der letzte Treffer der Playlist (24 Beitraege der ersten Seite) endet mit dem Trenner
            treffer.Single(t => t.ID == "abend_23").NavigateAndPlay();
            BroadcastState letzter = ((BroadcastPageRequest)Lande()).BroadcastState;
            BeiEnde(letzter);
            letzter.Broadcast.PlayStream();
            Transport.PlayState = PlayState.Finished;
            Warte(() => App.IsTrennerVisible);

            Teaser[] trenner = Navigation.GetSeparatorPageSlots(letzter);
            // The middle slot is a SearchTeaser with no ID, titled with the search term; choosing
            // it opens the search page with the term set to be searched on loading.
            Assert.Equal(new[] { "abend_0", null, "abend_1" }, Ids(trenner));
            Assert.IsType<SearchTeaser>(trenner[1]);
            Assert.Equal("Abendnachrichten", trenner[1].Title);
            Assert.Equal(new[] { "Neu", "Auch interessant", "Mehr aus der Sendung" }, trenner.Select(t => t.BanderoleTitle));
            trenner[1].NavigateAndPlay();
            Assert.Equal("Abendnachrichten", ((SearchPageRequest)Seite).SearchTerm);
            Assert.True(((SearchPageRequest)Seite).SearchOnLoading);
        }

        [Fact]
        public void UnterDemPlayerStehenWeitereBeitraegeUndAehnlicheThemen()
        {
            Starte();
            PreviewModel vorschau = Vorschau(Spiele("s_wissen", "w_vulkane"));

            Assert.Equal(new[] { "Weitere Beiträge (2)", "Ähnliche Themen" }, Reiter(vorschau));
            // The first tab counts its two teasers. ChangeTab(1, 0) switches to the second tab,
            // where the pager and the current choice list the same three teasers.
            Assert.Equal(new[] { "g_vulkane", "w_vulkane" }, Ids(vorschau.Pager.TeasersToShow));
            vorschau.ChangeTab(1, 0);
            Assert.Equal(new[] { "a_japan", "g_vulkane", "w_vulkane" }, Ids(vorschau.Pager.TeasersToShow));
            Assert.Equal(new[] { "a_japan", "g_vulkane", "w_vulkane" }, Ids(vorschau.CurrentChoice.Options));

            vorschau.Pager.TeasersToShow[0].NavigateAndPlay();
            Assert.Equal("a_japan", Seite.BroadcastID);
        }

        [Fact]
        public void DieReiterUnterDemPlayerRichtenSichNachDerHerkunftDesTeasers()
        {
            Starte();
            // ohne weiteren Kanal nur "Weitere Beiträge" der Sendung
            Assert.Equal(new[] { "Weitere Beiträge (3)" }, Reiter(Vorschau(Spiele("s_kochen", "k_brot"))));

            // aus der Suche: weitere sind die Treffer, aehnlich ist die eigene Sendung
            Waehle("search");
            SearchModel suche = new SearchModel { State = Seite.NavigationState };
            suche.Search("entstehen");
            // Single requires exactly one hit for "entstehen".
            suche.SearchResults.Single().NavigateAndPlay();
            PreviewModel gesucht = Vorschau(((BroadcastPageRequest)Lande()).BroadcastState);
            // Coming from search, Additional holds the hits (just w_vulkane) and Similar holds the
            // broadcast's own channel teasers, so both tabs appear.
            Assert.Equal(new[] { "Weitere Beiträge (1)", "Ähnliche Themen" }, Reiter(gesucht));
            Assert.Equal(new[] { "w_vulkane" }, Ids(gesucht.Additional));
            Assert.Equal(new[] { "g_vulkane", "w_vulkane" }, Ids(gesucht.Similar));
        }

        private static PreviewModel Vorschau(BroadcastState bs)
        {
            // Copies the four BroadcastState values the preview reads into a new PreviewModel.
            return new PreviewModel
            {
                Broadcast = bs.Broadcast, TeaserNavigationState = bs.TeaserNavigationState,
                TeaserListChoiceType = bs.TeaserListChoiceType, CurrentPlaylist = bs.CurrentPlaylist
            };
        }

        private static IEnumerable<string> Reiter(PreviewModel vorschau)
        {
            // Each tab option is a Media Center Command, and its Description is the caption
            // compared in the tests.
            return vorschau.Tabs.Options.Cast<Microsoft.MediaCenter.UI.Command>().Select(c => c.Description);
        }
    }
}
