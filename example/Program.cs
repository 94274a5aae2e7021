using System;
using System.Collections.Generic;
using System.Globalization;
using LandeRa;
using LandeRa.Code;
using Microsoft.MediaCenter.Hosting;
using Microsoft.Win32;

namespace Example
{
    /// <summary>
    /// Spielt den Teil von Media Center: schreibt die Registry-Werte, die der Installer des
    /// Add-ins schreibt, laedt das Add-in in einen (nachgebildeten) Host und startet es. Dann
    /// zeigt es die Seite, zu der das Add-in ging, und die Eintraege seiner Navigation.
    /// Aufruf: Example.exe [Adresse des Dienstes, z.B. http://127.0.0.1:8123/]
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("de-DE");
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo("de-DE");

            string dienst = args.Length > 0 ? args[0] : "http://127.0.0.1:8123/";
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Settings.RegistryRoot))
            {
                key.SetValue("SiteUrl", dienst + "konfiguration");
                key.SetValue("UpdateUrl", dienst + "istMCEUpdateVerfuegbar");
                key.SetValue("Version", "2.1.5");
                key.SetValue("JALRINOChannel", "JALRINO");
            }

            AddInHost host = new AddInHost();
            MyAddIn addIn = new MyAddIn();
            addIn.Initialize(new Dictionary<string, object>(), new Dictionary<string, object>());
            addIn.Launch(host);

            PageRequest seite = (PageRequest)Application.Current.Session.CurrentProperties["Para"];
            Console.WriteLine("Seite: " + seite.PageName);
            Console.WriteLine("Navigation: " + Namen(Application.Current.Navigation.TopLevelNavigation()));
            Console.WriteLine("Metanavigation: " + Namen(Application.Current.Navigation.MetaNavigation()));

            addIn.Uninitialize();
            return 0;
        }

        private static string Namen(System.Collections.IEnumerable eintraege)
        {
            List<string> namen = new List<string>();
            foreach (TopLevelNavigationItem eintrag in eintraege)
            {
                namen.Add(eintrag.Name);
            }
            return string.Join(" ", namen.ToArray());
        }
    }
}
