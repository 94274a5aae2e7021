/*
 * Covers the Merkliste and the last-seen list. Items are added and removed from a player page, the
 * search results and the Merkliste page; the file at Settings.MerklisteFilePath is rewritten after
 * each change and read again on the next launch. It also checks playing remembered items in order,
 * and that last-seen shows the newest first without live streams. Suche and IdsInDerDatei run a
 * search and read the saved IDs back.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using LandeRa.Code;
using Microsoft.MediaCenter;
using Xunit;

namespace LandeRa.Tests
{
    /// <summary>Die Merkliste und "zuletzt gesehen".</summary>
    public class MerklisteTest : MediathekTest
    {
        [Fact]
        public void GemerktesBleibtUeberDenNeustartUndLaeuftMitAlleAbspielen()
        {
            Starte();
            BroadcastState video = Spiele("s_wissen", "w_vulkane");
            Assert.False(video.IsInUserCollection);
            video.AddToUserCollection();
            Assert.True(video.IsInUserCollection);
            // The menu entry's name carries the current item count in brackets.
            Assert.Equal("MERKLISTE (1)", Eintrag("merkliste").Name);
            Spiele("s_wissen", "g_vulkane").AddToUserCollection();
            SearchModel suche = Suche("Hafen");
            Teaser nacht = suche.SearchResults.Single(t => t.ID == "h_nacht");
            suche.AddToMerkliste(nacht);
            Assert.True(nacht.IsInUserCollection);
            Assert.Equal("MERKLISTE (3)", Eintrag("merkliste").Name);
            // The file keeps the items in the order they were added.
            Assert.Equal(new[] { "w_vulkane", "g_vulkane", "h_nacht" }, IdsInDerDatei());

            // A second Starte builds a new host and add-in without deleting the file, so the list
            // shown next comes only from what was saved.
            Starte();
            Waehle("merkliste");
            Assert.Equal("Merkliste", Seite.PageName);
            Merkliste liste = new Merkliste { State = Seite.NavigationState };
            // The headline is RTF text in which the count is set in a second colour.
            Assert.Equal(@"{\rtf1{\colortbl ;\red250\green125\blue25;} Merkliste \cf1 (3) }", liste.Headline);
            Assert.Equal(new[] { "Wie Vulkane entstehen", "Vulkane der Erde in Bildern", "Eine Nacht im Containerhafen" },
                liste.Pager.MerklisteModelItemsToShow.Select(i => i.Title));

            liste.PlayAll();
            BroadcastState erster = ((BroadcastPageRequest)Lande()).BroadcastState;
            Assert.Equal("w_vulkane", Seite.BroadcastID);
            BeiEnde(erster);
            erster.Broadcast.PlayStream();
            // Setting Finished ends the stream, and through BeiEnde HandleFinished moves on to the
            // next item, the gallery, without showing the separator.
            Transport.PlayState = PlayState.Finished;
            Warte(() => Seite.BroadcastID == "g_vulkane");
            Assert.Equal("GalleryPage", Seite.PageName);
            Assert.False(App.IsTrennerVisible);
        }

        [Fact]
        public void EntfernenAusSucheMerklisteUndPlayerSchreibtDieDatei()
        {
            Starte();
            SearchModel suche = Suche("Vulkan");
            Teaser galerie = suche.SearchResults.Single(t => t.ID == "g_vulkane");
            foreach (Teaser treffer in suche.SearchResults) { suche.AddToMerkliste(treffer); }
            // AddToMerkliste toggles, so for an item already remembered it removes it, leaving
            // only w_vulkane in the file.
            suche.AddToMerkliste(galerie); // ein zweites Mal: wieder entfernt
            Assert.False(galerie.IsInUserCollection);
            Assert.Equal(new[] { "w_vulkane" }, IdsInDerDatei());
            suche.AddToMerkliste(galerie);

            Waehle("merkliste");
            new Merkliste { State = Seite.NavigationState }.Pager.MerklisteModelItemsToShow.Single(i => i.ID == "w_vulkane").Show();
            BroadcastState video = ((BroadcastPageRequest)Lande()).BroadcastState;
            Assert.Equal("VideoPage", Seite.PageName);
            Assert.True(video.IsInUserCollection);
            video.RemoveFromUserCollection();
            Assert.False(video.IsInUserCollection);
            Assert.Equal(new[] { "g_vulkane" }, IdsInDerDatei());
            Assert.Equal("MERKLISTE (1)", Eintrag("merkliste").Name);

            Waehle("merkliste");
            Merkliste liste = new Merkliste { State = Seite.NavigationState };
            liste.Pager.MerklisteModelItemsToShow.Single().RemoveFromUserCollection();
            // The page's list is reloaded with UpdateDataSource before it is checked for
            // emptiness.
            liste.UpdateDataSource();
            Assert.Empty(liste.Pager.MerklisteModelItemsToShow);
            Assert.Empty(IdsInDerDatei());
            Assert.Equal("MERKLISTE (0)", Eintrag("merkliste").Name);
        }

        [Fact]
        public void EineGemerkteSendungSpieltIhreBeitraegeNacheinander()
        {
            Starte();
            SearchModel suche = Suche("Frieda");
            suche.AddToMerkliste(suche.SearchResults.Single(t => t.ID == "s_kochen"));

            Waehle("merkliste");
            new Merkliste { State = Seite.NavigationState }.Pager.MerklisteModelItemsToShow.Single().Show();
            BroadcastState erster = ((BroadcastPageRequest)Lande()).BroadcastState;
            Assert.Equal("k_suppe", Seite.BroadcastID);
            Assert.True(erster.IsInUserCollection); // die Sendung ist gemerkt
            // die Kapitel des Players sind ihre Beitraege; die Galerie zaehlt nicht zur Laenge
            Assert.Equal(new[] { "k_suppe", "g_kochen", "k_brot" }, erster.CuePoints.Cast<CuePoint>().Select(k => k.Teaser.ID));
            Assert.Equal("00:37:00", erster.CuePointsTotalLength);

            BeiEnde(erster);
            erster.Broadcast.PlayStream();
            Transport.PlayState = PlayState.Finished;
            // Warte also stops if the separator shows instead, so a wrong outcome fails on the
            // next assert rather than by timeout.
            Warte(() => Seite.BroadcastID == "g_kochen" || App.IsTrennerVisible);
            Assert.Equal("g_kochen", Seite.BroadcastID);
        }

        [Fact]
        public void ZuletztGesehenZeigtDieBeitraegeNeuesteZuerstOhneLivestreams()
        {
            Starte();
            Spiele("s_wissen", "w_vulkane");
            Spiele("s_wissen", "g_vulkane");
            Spiele("e_sommerfest", "l_buehne");
            // w_vulkane is watched twice and last, so it is listed once and first; the live stream
            // l_buehne is left out.
            Spiele("s_wissen", "w_vulkane");

            Waehle("zuletzt");
            Assert.Equal("LastSeen", Seite.PageName);
            LastSeen zuletzt = new LastSeen { State = Seite.NavigationState };
            Assert.Equal("Zuletzt gesehen", zuletzt.Headline);
            MerklisteModelItem[] gesehen = zuletzt.Pager.MerklisteModelItemsToShow;
            Assert.Equal(new[] { "w_vulkane", "g_vulkane" }, gesehen.Select(i => i.ID));
            // Length is the play time for the video and the picture count for the gallery.
            Assert.Equal(new[] { "14:45", "4 Bilder" }, gesehen.Select(i => i.Length));

            gesehen[1].Show();
            Assert.Equal("GalleryPage", Seite.PageName);
            Assert.Equal("g_vulkane", Seite.BroadcastID);
        }

        private static SearchModel Suche(string begriff)
        {
            Waehle("search");
            SearchModel suche = new SearchModel { State = Seite.NavigationState };
            suche.Search(begriff);
            return suche;
        }

        private static IEnumerable<string> IdsInDerDatei()
        {
            // Reads the XML the add-in wrote: one MerklisteItem element per item under the root,
            // each with an ID child.
            return XDocument.Load(Settings.MerklisteFilePath).Root.Elements("MerklisteItem").Select(e => (string)e.Element("ID")).ToList();
        }
    }
}
