/*
 * Exercises the gallery page through GalleryBroadcast and its ImageChanger. The cases are manual
 * paging with counter and bounds, the slideshow ending at the separator, the emotional gallery's
 * slots around a middle one, and the audio gallery whose paging seeks the sound. Each case opens a
 * gallery from a channel's current broadcasts via Spiele.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using LandeRa.Code;
using Microsoft.MediaCenter;
using Xunit;

namespace LandeRa.Tests
{
    /// <summary>Eine Bildergalerie ansehen.</summary>
    public class GalerieTest : MediathekTest
    {
        [Fact]
        public void EineBildergalerieZeigtBildFuerBildMitZaehler()
        {
            Starte();
            GalleryBroadcast galerie = (GalleryBroadcast)Spiele("s_wissen", "g_vulkane").Broadcast;
            ImageChanger bilder = galerie.Changer;

            Assert.Equal("GalleryPage", Seite.PageName);
            Assert.Equal("Vulkane der Erde in Bildern", galerie.Title);
            Assert.Equal("4 Bilder", galerie.Length);
            Assert.Equal("1 / 4", galerie.Counter);
            Assert.Equal("Lavafeld auf Island bei Nacht.", bilder.GetCurrentGalleryItem.Content);
            Assert.Equal("(Quelle: Archiv)", bilder.GetCurrentGalleryItem.Source);
            Assert.False(bilder.LeftAllowed);

            // The request count is taken before the page turn, so Seit only looks at requests that
            // this turn caused.
            int vorher = Dienst.Anfragen.Length;
            // Subscribing before paging makes the queue hold what a binding read when
            // AutoScrolling reported its change; the last read must already be false.
            ConcurrentQueue<bool> schau = Gelesen(bilder, "AutoScrolling", () => bilder.AutoScrolling);
            bilder.DoIncrementGalleryIndex(null);
            Assert.Equal("2 / 4", galerie.Counter);
            Assert.Equal("Der Krater aus der Luft.", bilder.GetCurrentGalleryItem.Content);
            Assert.True(galerie.PlayingIsPaused); // wer blaettert, haelt die Schau an
            Assert.False(bilder.AutoScrolling);
            Assert.False(schau.Last());
            Warte(() => Seit(vorher, "/ivw?code=family_g_vulkane_bild2"));

            bilder.IncrementGalleryIndex();
            Warte(() => galerie.Counter == "3 / 4");
            bilder.DoIncrementGalleryIndex(null);
            bilder.DoIncrementGalleryIndex(null);
            Assert.Equal("4 / 4", galerie.Counter);
            Assert.False(bilder.RightAllowed);
            // Four steps back from picture 4 would go one past the first, and the counter staying
            // at 1 / 4 shows that decrementing stops there.
            for (int i = 0; i < 4; i++) { bilder.DoDecrementGalleryIndex(null); }
            Assert.Equal("1 / 4", galerie.Counter);
        }

        [Fact]
        public void DieSchauEndetNachDemLetztenBildMitDemTrenner()
        {
            Starte();
            BroadcastState bs = Spiele("s_wissen", "g_vulkane");
            // BeiEnde wires the finish event to HandleFinished as the page markup would, and this
            // is what makes the separator appear.
            BeiEnde(bs);
            ImageChanger bilder = bs.Broadcast.Changer;

            // Three automatic steps take the counter from 1 / 4 to 4 / 4; only the fourth step,
            // past the last picture, ends the show.
            for (int i = 0; i < 3; i++) { bilder.AutoIncrementGalleryIndex(); }
            Assert.Equal("4 / 4", bs.Broadcast.Counter);
            Assert.False(App.IsTrennerVisible);

            bilder.AutoIncrementGalleryIndex();
            Assert.True(App.IsTrennerVisible);
            Assert.False(bilder.AutoScrolling);
            Assert.Equal(new[] { "w_vulkane" }, Navigation.GetSeparatorPageSlots(bs).Select(t => t.ID));
        }

        [Fact]
        public void DieEmotionaleGalerieLegtDieBilderUmDasMittlereAus()
        {
            Starte();
            GalleryBroadcast galerie = (GalleryBroadcast)Spiele("s_kochen", "g_kochen").Broadcast;

            // Slot 8 is the middle slot, and slots 7 and 9 show its neighbours; GalleryItem8
            // matches CGalleryItem8.
            Assert.True(galerie.IsEmotionalImageGallery);
            Assert.Equal("Gedeckter Tisch.", galerie.CGalleryItem7.Content);
            Assert.Equal("Frisches Gemüse vom Markt.", galerie.CGalleryItem8.Content);
            Assert.Equal("Der Teig geht auf.", galerie.CGalleryItem9.Content);
            Assert.Equal("Frisches Gemüse vom Markt.", galerie.GalleryItem8.Content);
            Assert.Equal("(Quelle: Kochen mit Frieda)", galerie.CGalleryItem8.Source);
            Assert.Equal("Gedeckter Tisch.", galerie.CGalleryItem1.Content); // drei Bilder fuellen reihum alle Plaetze

            // UpdateRight moves the middle from Gemüse to Teig; the two UpdateLeft calls then step
            // back through Gemüse to Tisch.
            galerie.UpdateRight();
            Assert.Equal("Der Teig geht auf.", galerie.CGalleryItem8.Content);
            galerie.UpdateLeft();
            galerie.UpdateLeft();
            Assert.Equal("Gedeckter Tisch.", galerie.CGalleryItem8.Content);
        }

        [Fact]
        public void DieHoergalerieSpieltDenTonUndBlaettertImStreamMit()
        {
            Starte();
            GalleryBroadcast galerie = (GalleryBroadcast)Spiele("s_auslandsreport", "g_maerkte").Broadcast;
            ImageChanger bilder = galerie.Changer;

            galerie.PlayStream();
            Assert.Equal(Adresse + "dateien/g_maerkte.mp3", Host.MediaCenterEnvironment.PlayedMedia);
            Assert.Equal(MediaType.Audio, Host.MediaCenterEnvironment.PlayedMediaType);
            // Four pictures of 6 s each give 4 × 6 = 24 s, shown as 00:24, which is polled rather
            // than asserted at once.
            Warte(() => galerie.TotalLength == "00:24"); // vier Bilder zu 6 s

            // Each manual page turn seeks the audio to that picture's start, at 6 s per picture (6
            // s, then 12 s), and pauses the sound.
            bilder.DoIncrementGalleryIndex(null);
            Assert.Equal(TimeSpan.FromSeconds(6), Transport.Position);
            Assert.Equal(PlayState.Paused, Transport.PlayState);
            bilder.DoIncrementGalleryIndex(null);
            Assert.Equal(TimeSpan.FromSeconds(12), Transport.Position);
            // ContinuePlaying resumes the sound and turns automatic scrolling back on.
            galerie.ContinuePlaying();
            Assert.Equal(PlayState.Playing, Transport.PlayState);
            Assert.True(bilder.AutoScrolling);

            // der Ton laeuft weiter: die Schau bleibt am Ende auf dem letzten Bild
            bilder.AutoIncrementGalleryIndex();
            bilder.AutoIncrementGalleryIndex();
            Assert.Equal("4 / 4", galerie.Counter);
        }
    }
}
