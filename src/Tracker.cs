/*
 * Sends IVW tracking for fixed pages of the application. Each public Track method reads a count
 * URL and a family URL from named system configuration keys and passes both to Track. Track starts
 * a new thread per call, so the caller is not blocked; that thread sends the count request and
 * then the family request, one after the other.
 */
using System.Threading;

namespace LandeRa.Code
{
    public static class Tracker
    {
        /// <summary>
        /// trackt die vorkommnisse auf der seite
        /// </summary>
        public static void TrackNachrichtenAktuellste()
        {
            Track(ConfigurationHelper.GetSystemKeyValue("ivw_count_nachrichten_aktuellste")
                , ConfigurationHelper.GetSystemKeyValue("ivw_family_nachrichten_aktuellste"));
        }

        public static void TrackNachrichtenGanzeSendungen()
        {
            Track(ConfigurationHelper.GetSystemKeyValue("ivw_count_nachrichten_ganzeSendungen")
                , ConfigurationHelper.GetSystemKeyValue("ivw_family_nachrichten_ganzeSendungen"));
        }

        public static void TrackNachrichtenMeistGesehen()
        {
            Track(ConfigurationHelper.GetSystemKeyValue("ivw_count_nachrichten_meistGesehen")
                , ConfigurationHelper.GetSystemKeyValue("ivw_family_nachrichten_meistGesehen"));
        }

        public static void TrackStartseiteTipps()
        {
            Track(ConfigurationHelper.GetSystemKeyValue("ivw_count_startseite_tipps")
                , ConfigurationHelper.GetSystemKeyValue("ivw_family_startseite_tipps"));
        }

        public static void TrackStartseiteMeistGesehen()
        {
            Track(ConfigurationHelper.GetSystemKeyValue("ivw_count_startseite_meistGesehen")
                , ConfigurationHelper.GetSystemKeyValue("ivw_family_startseite_meistGesehen"));
        }

        public static void TrackStartseiteAktuellste()
        {
            Track(ConfigurationHelper.GetSystemKeyValue("ivw_count_startseite_aktuellste")
                , ConfigurationHelper.GetSystemKeyValue("ivw_family_startseite_aktuellste"));
        }

        /// <summary>
        /// The thread start takes one object, so both URLs travel in a two-element array. Index 0
        /// holds the count URL and index 1 the family URL.
        /// </summary>
        public static void Track(string requestIVWCountURL, string requestIVWFamilyURL)
        {
            Thread t = new Thread(TrackAndLog);
            string[] pair = { requestIVWCountURL, requestIVWFamilyURL };
            t.Start(pair);
        }

        private static void TrackAndLog(object obj)
        {
            // The family request is sent only after the count call has returned, and both calls
            // run on this background thread.
            string[] pair = obj as string[];
            Application.Current.RestAgent.IVWTracking(pair[0]);
            Application.Current.RestAgent.IVWTracking(pair[1]);
        }
    }
}
