using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using LandeRa.Code;
using Microsoft.MediaCenter;
using Microsoft.MediaCenter.Hosting;
using Microsoft.MediaCenter.TV.Epg;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LandeRa.Tests
{
    /// <summary>
    /// Grundlage jedes Tests: der Dienst laeuft auf 127.0.0.1, die Registry-Werte des Installers
    /// zeigen auf ihn, die Kultur ist de-DE. Starte() tut, was Media Center tut; Lande() tut, was
    /// das Markup einer Seite beim Laden tut.
    /// </summary>
    public abstract class MediathekTest : IDisposable
    {
        protected static readonly Mediathekdienst.Dienst Dienst;
        protected static readonly string Adresse;
        protected static readonly string Ordner = Path.Combine(Path.GetTempPath(), "LandeRa.Tests");

        protected AddInHost Host;
        protected MyAddIn AddIn;

        static MediathekTest()
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("de-DE");
            TcpListener frei = new TcpListener(IPAddress.Loopback, 0);
            frei.Start();
            int port = ((IPEndPoint)frei.LocalEndpoint).Port;
            frei.Stop();
            Adresse = "http://127.0.0.1:" + port + "/";
            Dienst = new Mediathekdienst.Dienst(port, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "inhalt.xml"));
            Dienst.Start();
            Directory.CreateDirectory(Ordner);
            Settings.MerklisteFilePath = Path.Combine(Ordner, "merkliste.xml");
            Settings.DownloadDestination = Ordner;
        }

        protected MediathekTest()
        {
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
            File.Delete(Settings.MerklisteFilePath);
            Settings.IsPreview = false;
            Lineup.CallSigns.Clear();
            Registrieren(Settings.RegistryRoot, "2.1.5");
        }

        protected static void Registrieren(string wurzel, string version)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(wurzel))
            {
                key.SetValue("SiteUrl", Adresse + "konfiguration");
                key.SetValue("UpdateUrl", Adresse + "istMCEUpdateVerfuegbar");
                key.SetValue("Version", version);
                key.SetValue("JALRINOChannel", "JALRINO");
                key.DeleteValue("TVCard", false);
            }
        }

        protected static Code.Application App { get { return Code.Application.Current; } }

        protected static NavigationModel Navigation { get { return App.Navigation; } }

        protected void Starte()
        {
            Starte(new Dictionary<string, object>());
        }

        protected void Starte(Dictionary<string, object> entryPointInfo)
        {
            Host = new AddInHost();
            foreach (KeyValuePair<string, object> info in entryPointInfo)
            {
                Host.ApplicationContext.EntryPointInfo[info.Key] = info.Value;
            }
            AddIn = new MyAddIn();
            AddIn.Initialize(new Dictionary<string, object>(), entryPointInfo);
            AddIn.Launch(Host);
        }

        /// <summary>Starte(), nur dass der Host schon etwas abspielt (Rate 2) oder angehalten hat (Rate 1).</summary>
        protected void StarteBeiWiedergabe(float rate)
        {
            Host = new AddInHost();
            Host.MediaCenterEnvironment.MediaExperience.Transport.PlayRate = rate;
            Host.MediaCenterEnvironment.MediaExperience.Transport.Position = TimeSpan.FromMinutes(3);
            AddIn = new MyAddIn();
            AddIn.Initialize(new Dictionary<string, object>(), new Dictionary<string, object>());
            AddIn.Launch(Host);
        }

        /// <summary>Die Seite, die gerade offen ist, mit dem, was sie bekam ("Para").</summary>
        protected static PageRequest Seite
        {
            get { return (PageRequest)App.Session.CurrentProperties["Para"]; }
        }

        /// <summary>Was das Markup einer Seite beim Laden tut.</summary>
        protected static PageRequest Lande()
        {
            PageRequest para = Seite;
            App.Session.SetCurrentPage(para);
            return para;
        }

        protected static TopLevelNavigationItem Eintrag(string key)
        {
            return Navigation.GetTopLevelNavigationItem(key) ?? Navigation.GetMetaNavigationItem(key);
        }

        /// <summary>Waehlt einen Eintrag der Navigation und laesst die Seite laden.</summary>
        protected static PageRequest Waehle(string key)
        {
            Eintrag(key).Navigate();
            return Lande();
        }

        protected static MediaTransport Transport
        {
            get { return App.Host.MediaCenterEnvironment.MediaExperience.Transport; }
        }

        protected static void Warte(Func<bool> bedingung)
        {
            DateTime ende = DateTime.Now.AddSeconds(10);
            while (!bedingung())
            {
                Assert.True(DateTime.Now < ende, "Wartezeit abgelaufen");
                Thread.Sleep(50);
            }
        }

        /// <summary>Ob eine Anfrage, die mit dem Pfad beginnt, beim Dienst ankam.</summary>
        protected static bool Angekommen(string pfad)
        {
            return Anzahl(pfad) > 0;
        }

        /// <summary>Wie viele Anfragen, die mit dem Pfad beginnen, der Dienst bisher bekam.</summary>
        protected static int Anzahl(string pfad)
        {
            return Dienst.Anfragen.Count(a => a.StartsWith(pfad, StringComparison.Ordinal));
        }

        /// <summary>Ob nach den ersten "vorher" Anfragen eine ankam, die mit dem Pfad beginnt.</summary>
        protected static bool Seit(int vorher, string pfad)
        {
            return Dienst.Anfragen.Skip(vorher).Any(a => a.StartsWith(pfad, StringComparison.Ordinal));
        }

        /// <summary>Was ein Binding des Markups liest, sobald die Eigenschaft ihre Aenderung meldet.</summary>
        protected static ConcurrentQueue<T> Gelesen<T>(Microsoft.MediaCenter.UI.IPropertyObject quelle, string eigenschaft, Func<T> lies)
        {
            ConcurrentQueue<T> gelesen = new ConcurrentQueue<T>();
            quelle.PropertyChanged += (s, p) => { if (p == eigenschaft) { gelesen.Enqueue(lies()); } };
            return gelesen;
        }

        protected static string[] Ids(IEnumerable teaser)
        {
            return teaser.Cast<Teaser>().Select(t => t.ID).ToArray();
        }

        /// <summary>Waehlt einen Beitrag aus der Liste "Aktuellste" eines Kanals und laesst seine Seite laden.</summary>
        protected static BroadcastState Spiele(string kanal, string id)
        {
            Navigation.GetPageTeasers(kanal, TeaserListChoiceType.CurrentBroadcasts, 25, 0, Seite.NavigationState, false)
                .Single(t => t.ID == id).NavigateAndPlay();
            return ((BroadcastPageRequest)Lande()).BroadcastState;
        }

        /// <summary>
        /// Wie das Markup der Abspielseite: das Ende des Beitrags fuehrt zu HandleFinished. Bei einem Stream zaehlt
        /// nur das Ende, das der Host meldet: hier laufen die Schritte des Tests nicht auf dem UI-Thread, so kann
        /// die Meldung des Anhaltens bei einem Seitenwechsel ankommen, bevor der Tracker aufhoert zuzusehen.
        /// </summary>
        protected static void BeiEnde(BroadcastState bs)
        {
            MediaTransport transport = Transport;
            bs.Broadcast.OnBroadcastFinished.Invoked += (s, e) =>
            {
                if (!bs.Broadcast.HasStream || transport.PlayState == PlayState.Finished)
                {
                    bs.HandleFinished(bs.TeaserNavigationState);
                }
            };
        }

        public void Dispose()
        {
            if (AddIn != null)
            {
                AddIn.Uninitialize();
                App.StopPlaying();
            }
        }
    }
}
