/*
 * Every lookup runs through one linear search over key/value arrays. The URL getters that take a
 * configuration read the object passed in, which need not be the one on Application.Current. The
 * parameterless getters read Application.Current.Configuration at each call, so their result
 * changes when that configuration changes.
 */
namespace LandeRa.Code
{
    /// <summary>
    /// Reads the values of the service's configuration: the dictionary of texts and the system
    /// values with the service URLs. A missing key, or a request made before the configuration
    /// is loaded, returns "".
    /// </summary>
    public static class ConfigurationHelper
    {
        private static DTO.configuration CurrentConfiguration
        {
            // With no running Application this yields null, and each public lookup then returns ""
            // instead of throwing.
            get { return Application.Current == null ? null : Application.Current.Configuration; }
        }

        /// <summary>
        /// The first entry whose key matches wins, and a matched null Value becomes "". For
        /// example, [{key "a", Value null}, {key "a", Value "x"}] with key "a" returns "", and the
        /// second entry is never reached.
        /// </summary>
        private static string GetKeyValue(DTO.value[] values, string key)
        {
            if (values != null)
            {
                foreach (DTO.value value in values)
                {
                    // String == compares ordinally and is case-sensitive, so "URL_live" does not
                    // match "url_live".
                    if (value.key == key)
                    {
                        return value.Value ?? "";
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// A null configuration or a null system array both yield "", so callers never see null.
        /// </summary>
        private static string GetSystemKeyValue(DTO.configuration configuration, string key)
        {
            return configuration == null ? "" : GetKeyValue(configuration.system, key);
        }

        public static string GetDictionaryKeyValue(string key)
        {
            DTO.configuration configuration = CurrentConfiguration;
            // Searches the dictionary array of texts, not the system array that holds the service
            // URLs.
            return configuration == null ? "" : GetKeyValue(configuration.dictionary, key);
        }

        public static string GetSystemKeyValue(string key)
        {
            // Reads the current configuration at each call rather than caching it.
            return GetSystemKeyValue(CurrentConfiguration, key);
        }

        /// <summary>
        /// This getter and those through url_live read from the configuration argument, not from
        /// the global one.
        /// </summary>
        public static string GetNavigationServiceUrl(DTO.configuration configuration) { return GetSystemKeyValue(configuration, "url_hauptnavigation"); }
        public static string GetBeitragsDetailsServiceUrl(DTO.configuration configuration) { return GetSystemKeyValue(configuration, "url_beitragsDetails"); }
        public static string GetSendungVerpasstServiceUrl(DTO.configuration configuration) { return GetSystemKeyValue(configuration, "url_sendungVerpasst"); }
        public static string GetSendungenAbisZServiceUrl(DTO.configuration configuration) { return GetSystemKeyValue(configuration, "url_sendungenAbisZ"); }
        public static string GetThemenServiceUrl(DTO.configuration configuration) { return GetSystemKeyValue(configuration, "url_themen"); }
        public static string GetRubrikenServiceUrl(DTO.configuration configuration) { return GetSystemKeyValue(configuration, "url_rubriken"); }
        public static string GetBeitragsTrennerServiceUrl(DTO.configuration configuration) { return GetSystemKeyValue(configuration, "url_beitragsTrenner"); }
        public static string GetTippsServiceUrl(DTO.configuration configuration) { return GetSystemKeyValue(configuration, "url_tipps"); }
        public static string GetMeistGesehenServiceUrl(DTO.configuration configuration) { return GetSystemKeyValue(configuration, "url_meistGesehen"); }
        public static string GetAktuellsteServiceUrl(DTO.configuration configuration) { return GetSystemKeyValue(configuration, "url_aktuellste"); }
        public static string GetGanzeSendungenServiceUrl(DTO.configuration configuration) { return GetSystemKeyValue(configuration, "url_ganzeSendungen"); }
        public static string GetTeaserServiceUrl(DTO.configuration configuration) { return GetSystemKeyValue(configuration, "url_teaser"); }
        public static string GetLiveServiceUrl(DTO.configuration configuration) { return GetSystemKeyValue(configuration, "url_live"); }
        /// <summary>
        /// This getter and those below look up the global configuration, so they return "" until
        /// one is loaded.
        /// </summary>
        public static string GetSucheServiceUrl() { return GetSystemKeyValue("url_suche"); }
        public static string GetInhaltsseiteServiceUrl() { return GetSystemKeyValue("url_inhaltsseite"); }
        public static string GetWeitereBeitrageServiceUrl() { return GetSystemKeyValue("url_weitereBeitraege"); }
        public static string GetSkinDetailsServiceUrl() { return GetSystemKeyValue("url_skinDetails"); }
        public static string GetTrackingIVWServiceUrl() { return GetSystemKeyValue("url_trackingIVW"); }
    }
}
