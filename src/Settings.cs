/*
 * Holds process-wide configuration in static fields: field initializers set the defaults, and Init
 * replaces some of them with values read from the local machine registry. RegistryRoot picks one
 * of two keys from IsPreview, so IsPreview has to be set before Init runs. ClientVersion derives a
 * short version string from the calling assembly.
 */
using System;
using System.Reflection;
using Microsoft.Win32;

namespace LandeRa.Code
{
    public class Settings
    {

        public const int SLIDER_MAX = 927; // this value has to match the foreground position of the sliderimage minus 120 px (displayarea of the sliderimage)
        public static bool DoLogging = false;
        public static string UpdateUrl = "http://www.mediathek.example/mediathek/xmlservice/tv/2.1/istMCEUpdateVerfuegbar";
        public static string CurrentClientVersion = "2.1.5";
        public static string InstallationDir;
        public static string SiteUrl;
        public static string SiteSuffix;
        public static string SurveyUrl;
        public static string JALRINOChannel;
        public static string MerklisteFilePath = @"C:\Users\Public\Documents\ZDFmerkliste.xml";
        public static string DownloadDestination = @"C:\Users\Public\Videos\";
        /// <summary>
        /// Built once from the initial DownloadDestination during static initialization; assigning
        /// DownloadDestination later does not change this text.
        /// </summary>
        public static string DownloadCompletedText = @"Der Download wurde erfolgreich abgeschlossen und die Datei unter " + DownloadDestination + " gespeichert.";

        public static bool IsPreview;
        public static bool DontShowHint;
        public static string CacheDir;
        public static string ConfigurationServiceUrl;

        /// <summary>
        /// Init the settings
        /// </summary>
        public static void Init()
        {
            // Opened read-only under the key chosen by IsPreview.
            RegistryKey key = Registry.LocalMachine.OpenSubKey(RegistryRoot, false);
            JALRINOChannel = (string)key.GetValue("JALRINOChannel");
            ConfigurationServiceUrl = (string)key.GetValue("SiteUrl");
            string updateUrl = (string)key.GetValue("UpdateUrl");
            // Only UpdateUrl keeps its default when the registry value is missing; the other three
            // fields take whatever is read, null included.
            if (updateUrl != null)
            {
                UpdateUrl = updateUrl;
            }
            CurrentClientVersion = (string)key.GetValue("Version");
            key.Close();
        }

        public static string RegistryRoot
        {
            get
            {
                if (IsPreview)
                    return @"Software\JALRINO\JALRINO PREVIEW";
                else
                    return @"Software\JALRINO\JALRINO TV";
            }
        }
        
        public static string ClientVersion()
        {
            Version ver = Assembly.GetCallingAssembly().GetName().Version;
            // Build is divided by 1000 with integer division, so version 2.1.5123 gives 2.1.5; the
            // version comes from the calling assembly.
            return (ver.Major + "." + ver.Minor + "." + ver.Build / 1000);
        }
    }
}
