/*
 * Reads the four start page lists the way the start page does: tips and newest from _STARTSEITE,
 * most viewed from _GLOBAL and topics from _STARTSEITENTHEMEN, each list followed by its Tracker
 * call. Zaehle counts both the count_ and family_ measurement requests for the four areas. The
 * test takes a snapshot right after Starte and finally waits until all eight counts have grown.
 */
using System;
using System.Linq;
using LandeRa.Code;
using Xunit;

namespace LandeRa.Tests
{
    /// <summary>Die Startseite mit Tipps, Meistgesehenem, Neuestem und ihren Themen.</summary>
    public class StartseiteTest : MediathekTest
    {
        [Fact]
        public void StartseiteZeigtTippsMeistGesehenesNeuestesUndThemen()
        {
            Starte();
            int[] vorher = Zaehle();
            PageRequest start = Lande();
            NavigationState state = start.NavigationState;

            Teaser[] tipps = Navigation.GetPageTeasers("_STARTSEITE", TeaserListChoiceType.EditorsChoice, 25, 0, state, false);
            Tracker.TrackStartseiteTipps();
            Assert.Equal(new[] { "Sommerfest live: Hauptbühne", "Japan: Pendeln im Schnellzug", "Wie Vulkane entstehen",
                "Impressionen aus Friedas Küche", "Auslandsreport", "Kochen mit Frieda", "Klima und Umwelt" }, tipps.Select(t => t.Title));
            // The tips mix single broadcasts with channels, and only the last three are channels.
            Assert.Equal(new[] { false, false, false, false, true, true, true }, tipps.Select(t => t.IsChannel));

            Teaser[] meist = Navigation.GetPageTeasers("_GLOBAL", TeaserListChoiceType.MostViewed, 25, 0, state, false);
            Tracker.TrackStartseiteMeistGesehen();
            // Most viewed comes from _GLOBAL rather than the start page and fills all 25 places.
            Assert.Equal(25, meist.Length);
            Assert.Equal("Wie Vulkane entstehen", meist[0].Title);

            Teaser[] neueste = Navigation.GetPageTeasers("_STARTSEITE", TeaserListChoiceType.CurrentBroadcasts, 25, 0, state, false);
            Tracker.TrackStartseiteAktuellste();
            Assert.Equal(new[] { "Abendnachrichten vom " + DateTime.Today.ToString("dd.MM.yyyy"), "Sommerfest live: Hauptbühne",
                "Live: Debatte im Landtag", "Kürbissuppe in zwanzig Minuten" }, neueste.Take(4).Select(t => t.Title));
            // Each teaser carries the list type it was requested with, here CurrentBroadcasts.
            Assert.Equal(TeaserListChoiceType.CurrentBroadcasts, neueste[0].TeaserListChoiceType);

            Teaser[] themen = Navigation.GetTeasers("_STARTSEITENTHEMEN", state);
            Assert.Equal(new[] { "Europa wählt", "Klima und Umwelt", "Sommerfest der Regionen" }, themen.Select(t => t.Title));
            Assert.True(themen.All(t => t.IsChannel));

            // Zip pairs each current count with its earlier value, and All requires every one of
            // the eight to be strictly higher.
            Warte(() => Zaehle().Zip(vorher, (n, v) => n > v).All(b => b));
        }

        /// <summary>
        /// Each area yields two codes in this order, count_ then family_, so Zaehle returns eight
        /// numbers, starting with count_startseite and family_startseite.
        /// </summary>
        private static readonly string[] Bereiche = { "startseite", "startseite_tipps", "startseite_meistGesehen", "startseite_aktuellste" };

        /// <summary>Wie oft die Reichweitenmessung je Bereich der Startseite (count und family) ankam.</summary>
        private static int[] Zaehle()
        {
            // The request list is read once, so all eight counts come from the same array.
            string[] anfragen = Dienst.Anfragen;
            return Bereiche.SelectMany(b => new[] { "count_" + b, "family_" + b })
                .Select(code => anfragen.Count(a => a == "/ivw?code=" + code)).ToArray();
        }
    }
}
