/*
 * Each typed method hands its URL and name/value pairs to Get, which builds the query with
 * MakeUrl. Get then downloads and deserializes the response and returns its Item, which the method
 * casts to the DTO it expects. An Item of another type throws InvalidCastException. Tracking calls
 * go through DoRequest, which discards the answer. GetMCETeasers turns a fetched teaser list into
 * UI teasers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using System.Xml.Serialization;

namespace LandeRa.Code
{
    /// <summary>
    /// Talks to the Mediathek's XML web service. Each request is a GET with its parameters in the
    /// query, and each answer is a &lt;response&gt;. A status other than ok throws a
    /// ServiceException.
    /// </summary>
    public class RestAgent
    {
        /// <summary>
        /// Built once and shared by every RestAgent instance.
        /// </summary>
        private static readonly XmlSerializer _serializer = new XmlSerializer(typeof(DTO.response));

        /// <summary>
        /// Used only by Configuration(), since the other service URLs come in as arguments.
        /// </summary>
        private string _configurationServiceUrl;

        public RestAgent(string configurationServiceUrl)
        {
            _configurationServiceUrl = configurationServiceUrl;
        }

        public DTO.configuration Configuration()
        {
            return (DTO.configuration)Get(_configurationServiceUrl);
        }

        public Update IsUpdateAvailable(string url, string version)
        {
            // Item must be a boxed int: 0 maps to Current, 1 to NewClient and 2 to NewInterface,
            // following the enum's declaration order.
            return (Update)(int)Get(url, "version", version);
        }

        public DTO.mainnavigation MainNavigation(string url)
        {
            return (DTO.mainnavigation)Get(url);
        }

        public DTO.video BeitragsDetail(string url, string id, string channelId)
        {
            return (DTO.video)Get(url, "id", id, "channelId", channelId);
        }

        public DTO.imageseries GalleryBeitragsDetail(string url, string id, string channelId)
        {
            return (DTO.imageseries)Get(url, "id", id, "channelId", channelId);
        }

        /// <param name="date">Date range query, "startdate=ddMMyy&amp;enddate=ddMMyy"</param>
        public DTO.teaserlist SendungVerpasst(string url, int maxLength, int offset, string date)
        {
            return (DTO.teaserlist)Get(url + (url.IndexOf('?') < 0 ? "?" : "&") + date, "maxLength", maxLength, "offset", offset);
        }

        public DTO.channellist SendungenAbisZChannels(string url)
        {
            return (DTO.channellist)Get(url);
        }

        public DTO.teaserlist SendungenAbisZTeasers(string url, string characterRangeStart, string characterRangeEnd)
        {
            return (DTO.teaserlist)Get(url, "characterRangeStart", characterRangeStart, "characterRangeEnd", characterRangeEnd);
        }

        public DTO.teaserlist Themen(string url, int maxLength, int offset)
        {
            return (DTO.teaserlist)Get(url, "maxLength", maxLength, "offset", offset);
        }

        public DTO.teaserlist Rubriken(string url, int maxLength, int offset)
        {
            return (DTO.teaserlist)Get(url, "maxLength", maxLength, "offset", offset);
        }

        public DTO.teaserlist BeitragsTrenner(string url, string id, string channelId)
        {
            return (DTO.teaserlist)Get(url, "id", id, "channelId", channelId);
        }

        public DTO.teaserlist Tipps(string url, string id, int maxLength, int offset)
        {
            return (DTO.teaserlist)Get(url, "id", id, "maxLength", maxLength, "offset", offset);
        }

        public DTO.teaserlist TippsNoChannels(string url, int maxLength, int offset)
        {
            // The bool is sent as the text "True" by Convert.ToString.
            return (DTO.teaserlist)Get(url, "noChannels", true, "maxLength", maxLength, "offset", offset);
        }

        public DTO.teaserlist MeistGesehen(string url, string id, int maxLength, int offset)
        {
            return (DTO.teaserlist)Get(url, "id", id, "maxLength", maxLength, "offset", offset);
        }

        public DTO.teaserlist Aktuellste(string url, string id, int maxLength, int offset, bool showFullBroadcasts)
        {
            // The flag is sent as "True" or "False".
            return (DTO.teaserlist)Get(url, "id", id, "maxLength", maxLength, "offset", offset, "ganzeSendungen", showFullBroadcasts);
        }

        public DTO.teaserlist GanzeSendungen(string url, string id, int maxLength, int offset)
        {
            return (DTO.teaserlist)Get(url, "id", id, "maxLength", maxLength, "offset", offset);
        }

        public DTO.teaserlist DetailsSuche(string url, string searchString, int maxLength, int offset)
        {
            return (DTO.teaserlist)Get(url, "searchString", searchString, "maxLength", maxLength, "offset", offset);
        }

        public DTO.page Inhaltsseite(string url, string id)
        {
            return (DTO.page)Get(url, "id", id);
        }

        public DTO.teaserlist WeitereBeitrage(string url, string id, int maxLength, int offset)
        {
            return (DTO.teaserlist)Get(url, "id", id, "maxLength", maxLength, "offset", offset);
        }

        public DTO.teaserlist Teaser(string url, string id)
        {
            return (DTO.teaserlist)Get(url, "id", id);
        }

        public DTO.teaserlist Live(string url, int maxLength, int offset)
        {
            return (DTO.teaserlist)Get(url, "maxLength", maxLength, "offset", offset);
        }

        public DTO.skindetails SkinDetails(string url, string id)
        {
            return (DTO.skindetails)Get(url, "id", id);
        }

        public DTO.ivwUrls TrackingIVW(string url, string id, string channelId)
        {
            return (DTO.ivwUrls)Get(url, "id", id, "channelId", channelId);
        }

        /// <summary>
        /// Tells the service the broadcast is being watched.
        /// </summary>
        public void Tracking(string id)
        {
            // The URL comes from the global configuration. If url_tracking is missing, it becomes
            // "?id=…", and the resulting failure is caught and logged by DoRequest.
            DoRequest(MakeUrl(ConfigurationHelper.GetSystemKeyValue("url_tracking"), "id", id));
        }

        public void IVWTracking(string url)
        {
            DoRequest(url);
        }

        /// <summary>
        /// Sends a GET and ignores the answer. Errors are logged.
        /// </summary>
        public void DoRequest(string url)
        {
            // Every exception is caught, so a failed request never reaches the caller.
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.DownloadData(url);
                }
            }
            catch (Exception e)
            {
                Logger.Log(e);
            }
        }

        /// <summary>
        /// Turns the service's teaser list into the teasers of the UI. The playable results of a
        /// search also form the playlist they are played in.
        /// </summary>
        public Teaser[] GetMCETeasers(DTO.teaserlist teaserlist, NavigationState state, TeaserListChoiceType choiceType)
        {
            List<Teaser> teasers = new List<Teaser>();
            Playlist playlist = null;
            // Only search results get a shared playlist, and every other list type leaves each
            // teaser without one.
            if (choiceType == TeaserListChoiceType.Search)
            {
                playlist = new Playlist(state, PlaylistType.TEASER, null);
                // The playlist keeps the global search term as it is at conversion time.
                playlist.SearchString = Application.Current.GlobalSearchTerm;
            }
            if (teaserlist != null && teaserlist.teaser != null)
            {
                foreach (DTO.teaser value in teaserlist.teaser)
                {
                    Teaser teaser = new Teaser(value, state, choiceType);
                    // Channel teasers stay out of the playlist but are still returned, and the
                    // service's order is kept.
                    if (playlist != null && !teaser.IsChannel)
                    {
                        teaser.Playlist = playlist;
                        playlist.Teasers.Add(teaser);
                    }
                    teasers.Add(teaser);
                }
            }
            // A null list or a null teaser array yields an empty array, not null.
            return teasers.ToArray();
        }

        private object Get(string url, params object[] parameters)
        {
            DTO.response response;
            // The stream is closed before the status is checked, so a thrown ServiceException
            // leaves no open connection.
            using (WebClient client = new WebClient())
            using (Stream stream = client.OpenRead(MakeUrl(url, parameters)))
            {
                response = (DTO.response)_serializer.Deserialize(stream);
            }
            // A response with no status element is treated as ok.
            if (response.status != null && response.status.statuscode != DTO.statusStatuscode.ok)
            {
                // The service's status code name is parsed into ServiceExceptionType. Ok is
                // excluded by the condition, and error, notfound and wrongparameter match by name.
                // The debuginfo becomes the message.
                throw new ServiceException(response.status.debuginfo, (ServiceExceptionType)Enum.Parse(typeof(ServiceExceptionType), response.status.statuscode.ToString()));
            }
            return response.Item;
        }

        private static string MakeUrl(string url, params object[] parameters)
        {
            StringBuilder result = new StringBuilder(url);
            // Parameters come as name/value pairs. The i + 1 < Length test drops an unpaired
            // trailing name, and no parameters leave the URL unchanged.
            for (int i = 0; i + 1 < parameters.Length; i += 2)
            {
                result.Append(i == 0 && url.IndexOf('?') < 0 ? '?' : '&');
                // Names are appended without encoding.
                result.Append(parameters[i]).Append('=');
                // The invariant culture keeps numbers free of locale formatting whatever the
                // thread culture. A null value becomes "", which gives "name=".
                result.Append(HttpUtility.UrlEncode(Convert.ToString(parameters[i + 1], CultureInfo.InvariantCulture)));
            }
            return result.ToString();
        }
    }
}
