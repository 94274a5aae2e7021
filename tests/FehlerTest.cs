/*
 * Checks that the add-in turns failures reported by the service into an error page. The first case
 * plays a teaser whose video has no stream; the second opens a Merkliste entry the service no
 * longer knows. Each case lands on the page it reaches and checks the ErrorPageRequest's page name
 * and message.
 */
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using LandeRa.Code;
using Xunit;

namespace LandeRa.Tests
{
    /// <summary>Der Dienst meldet einen Fehler, ein Video hat keinen Stream.</summary>
    public class FehlerTest : MediathekTest
    {
        [Fact]
        public void VideoOhneStreamZeigtDieFehlerseite()
        {
            Starte();
            PageRequest start = Lande();
            Teaser rente = Navigation.GetPageTeasers("_STARTSEITE", TeaserListChoiceType.CurrentBroadcasts, 25, 0, start.NavigationState, false)
                .First(t => t.Title == "Die Rente im Wandel");
            // The count is taken before playing because every test shares the static Dienst, so
            // Warte only passes on a new count_error request.
            int vorher = Anzahl("/ivw?code=count_error");

            rente.NavigateAndPlay();

            ErrorPageRequest fehler = Assert.IsType<ErrorPageRequest>(Lande());
            Assert.Equal("InfoPageWithoutNavigation", fehler.PageName);
            Assert.Equal("Dieser Beitrag ist zurzeit nicht verfügbar.", fehler.CustomMessage);
            // When the stream is missing, no media reaches the host's player.
            Assert.Null(Host.MediaCenterEnvironment.PlayedMedia);
            Warte(() => Anzahl("/ivw?code=count_error") > vorher);
            App.Session.GoBack();
            Assert.Equal("StartPage", Lande().PageName);
        }

        [Fact]
        public void BeitragDenDerDienstNichtMehrKenntMeldetNichtGefunden()
        {
            // die Merkliste eines frueheren Starts haelt einen Beitrag, den es nicht mehr gibt
            using (StreamWriter datei = new StreamWriter(Settings.MerklisteFilePath))
            {
                // The file is written before Starte so the add-in reads it at launch; the base
                // constructor deletes it before each test.
                new XmlSerializer(typeof(MerklisteItem[])).Serialize(datei, new[]
                {
                    new MerklisteItem { ID = "v_alt", ChannelID = "s_geld", Title = "Ein alter Beitrag", IsVideo = true },
                });
            }
            Starte();
            Lande();
            PageRequest seite = Waehle("merkliste");
            MerklisteModelItem alt = new Merkliste { State = seite.NavigationState }.Pager.MerklisteModelItemsToShow.Single();

            alt.Show();

            ErrorPageRequest fehler = Assert.IsType<ErrorPageRequest>(Lande());
            Assert.Equal("InfoPageWithoutNavigation", fehler.PageName);
            Assert.Equal("Der gewünschte Inhalt wurde nicht gefunden.", fehler.CustomMessage);
        }
    }
}
