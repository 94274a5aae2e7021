/*
 * Covers how the add-in starts: which page it lands on, the top-level navigation read from the
 * service, the logo for full and preview installs, version checks against the service, and
 * starting while something is already playing. Registrieren writes an installed version under a
 * registry root before Starte, and that value decides between the start page and a notice page.
 */
using System.Collections.Generic;
using LandeRa.Code;
using Microsoft.MediaCenter;
using Microsoft.Win32;
using Xunit;

namespace LandeRa.Tests
{
    /// <summary>Das Add-in oeffnen (auch als Vorschau) und schliessen.</summary>
    public class StartTest : MediathekTest
    {
        [Fact]
        public void StartGehtZurStartseiteMitDerNavigationDesDienstes()
        {
            Starte();

            Assert.Equal("StartPage", Seite.PageName);
            Assert.Equal("start", Seite.NavigationState.CurrentTop.Key);
            List<string> namen = new List<string>();
            foreach (TopLevelNavigationItem eintrag in Navigation.TopLevelNavigation())
            {
                namen.Add(eintrag.Name);
            }
            // Separators appear as "|" entries between the groups of the top-level navigation.
            Assert.Equal(new[] { "STARTSEITE", "NACHRICHTEN", "|", "SENDUNG VERPASST", "LIVE", "|", "SENDUNGEN A-Z", "RUBRIKEN", "THEMEN", "|", "SOMMERFEST DER REGIONEN" }, namen);
            // The search entry is not part of TopLevelNavigation and is found separately through
            // Eintrag.
            Assert.Equal("SUCHE", Eintrag("search").Name);
            Assert.Equal("resx://LandeRa/LandeRa.Resources/jalrino_logo", App.LogoUrl);
        }

        [Fact]
        public void VorschauLiestIhreEigeneWurzelUndZeigtDasVorschaulogo()
        {
            Registrieren(@"Software\JALRINO\JALRINO PREVIEW", "2.1.5");
            // ohne die Wurzel des vollen Add-ins: die Vorschau darf sie nicht brauchen
            Registry.LocalMachine.DeleteSubKeyTree(Settings.RegistryRoot, false);

            Starte(new Dictionary<string, object> { { "context", "preview" } });

            // The context value "preview" sets IsPreview, which switches the root read and the
            // logo.
            Assert.True(Settings.IsPreview);
            Assert.Equal("StartPage", Seite.PageName);
            Assert.Equal("resx://LandeRa/LandeRa.Resources/preview", App.LogoUrl);
        }

        [Fact]
        public void AeltereVersionZeigtStattDerStartseiteEinenHinweis()
        {
            // aelterer Build derselben Schnittstelle: Hinweis auf einen neuen Client
            Registrieren(Settings.RegistryRoot, "2.1.4");
            Starte();
            // Version 2.1.4 opens NewClient, and the service is asked about an update for exactly
            // that version.
            Assert.Equal("NewClient", Seite.PageName);
            Assert.True(Angekommen("/istMCEUpdateVerfuegbar?version=2.1.4"));

            try
            {
                // wer den Hinweis abbestellt hat, kommt zur Startseite, nicht aber an einer neuen Schnittstelle vorbei
                Settings.DontShowHint = true;
                Starte();
                Assert.Equal("StartPage", Seite.PageName);

                Registrieren(Settings.RegistryRoot, "2.0.9");
                Starte();
                // Version 2.0.9 still opens NewInterface even with the notice turned off.
                Assert.Equal("NewInterface", Seite.PageName);
            }
            finally
            {
                // Reset even when an assertion fails, so the starts that follow see the notice
                // again.
                Settings.DontShowHint = false;
            }

            // eine Versionsangabe, die der Dienst ablehnt, haelt den Start nicht auf
            Registrieren(Settings.RegistryRoot, "2.1");
            Starte();
            Assert.Equal("StartPage", Seite.PageName);
        }

        [Fact]
        public void LaufendeWiedergabeBeimStartZeigtDieGemeinsameAnsicht()
        {
            // With argument 1 the start page still opens; with 2 the shared viewport page opens
            // and playback keeps running.
            StarteBeiWiedergabe(1);
            Assert.Equal("StartPage", Seite.PageName);

            StarteBeiWiedergabe(2);
            Assert.Equal("SharedViewPortPage", Seite.PageName);
            Assert.Equal(PlayState.Playing, Transport.PlayState);
        }
    }
}
