using System.Collections.Generic;
using LandeRa.Code;
using Xunit;

namespace LandeRa.Tests
{
    /// <summary>Job 1: das Add-in oeffnen (auch als Vorschau) und schliessen.</summary>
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
            Assert.Equal(new[] { "STARTSEITE", "NACHRICHTEN", "|", "SENDUNG VERPASST", "LIVE", "|", "SENDUNGEN A-Z", "RUBRIKEN", "THEMEN", "|", "SOMMERFEST DER REGIONEN" }, namen);
            Assert.Equal("SUCHE", Eintrag("search").Name);
            Assert.Equal("resx://LandeRa/LandeRa.Resources/jalrino_logo", App.LogoUrl);
        }
    }
}
