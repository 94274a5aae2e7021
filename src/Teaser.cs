/*
 * Wraps one teaser from the service as a Media Center list item, reading its fields through
 * Details, which stands in an empty details object when the teaser or its details are missing.
 * Type checks on the teaser's type decide what choosing it does. NavigateAndPlay either dives into
 * a channel or builds a broadcast state from the item's navigation state, shows it and closes all
 * panes, turning service, stream and other failures into an error page. SearchTeaser carries no
 * service teaser at all and opens the search page instead.
 */
using System;
using Microsoft.MediaCenter.UI;

namespace LandeRa.Code
{
    /// <summary>
    /// A teaser of a UI list over the service's teaser: a broadcast (video, live stream, picture
    /// gallery) or a channel (Sendung, Rubrik, Thema).
    /// </summary>
    public class Teaser : ModelItem
    {
        private DTO.teaser _value;
        private string _title;
        private string _channelTitle;
        private string _contextChannelID = "";
        private string _nameOfTheChannel;
        private NavigationState _myNavigationState;
        private TeaserListChoiceType _teaserListChoiceType;
        private Playlist _playlist;
        private string _banderoleTitle;
        private Color _banderoleBackground;
        private bool _isInUserCollection;

        public Teaser()
        {
        }

        public Teaser(DTO.teaser value, NavigationState state, TeaserListChoiceType teaserListChoiceType)
        {
            _value = value;
            // value must not be null, since it is dereferenced here; Title stays null when the
            // teaser has no information block.
            _title = value.information == null ? null : value.information.title;
            // Must come after _value is set, because Details reads _value and would otherwise give
            // an empty details object and a null channel title.
            _channelTitle = Details.originChannelTitle;
            _myNavigationState = state;
            _teaserListChoiceType = teaserListChoiceType;
        }

        public DTO.teaser Value { get { return _value; } }

        private DTO.details Details
        {
            // A new empty details object is returned on each call when data is missing, so every
            // field reads as its default and any write to it is lost.
            get { return _value != null && _value.details != null ? _value.details : new DTO.details(); }
        }

        public string ID { get { return Details.assetId; } }

        public string ChannelID { get { return Details.originChannelId; } }

        public string ContextChannelID { get { return _contextChannelID; } set { _contextChannelID = value; } }

        public string Title { get { return _title; } set { _title = value; } }

        public string ChannelTitle { get { return _channelTitle; } set { _channelTitle = value; } }

        public string NameOfTheChannel { get { return _nameOfTheChannel; } set { _nameOfTheChannel = value; } }

        public string ImageUrl
        {
            // Only the first teaser image is used; with no images the URL is "".
            get { return _value != null && _value.teaserimages != null && _value.teaserimages.Length > 0 ? _value.teaserimages[0].Value : ""; }
        }

        public string Airtime { get { return Details.airtime; } }

        public DateTime AirtimeDateTime
        {
            get
            {
                DateTime airtime;
                // The parse result is ignored, so a missing or unreadable airtime gives
                // DateTime.MinValue.
                DateTime.TryParse(Details.airtime, out airtime);
                return airtime;
            }
        }

        /// <summary>
        /// The time of day of the airing ("abends" ...) that Sendung verpasst sorts by.
        /// </summary>
        public string Member { get { return Details.member; } }

        public string SearchLength { get { return Details.length ?? ""; } }

        /// <summary>
        /// The length of a video. A picture gallery counts its images in length and has none.
        /// </summary>
        public TimeSpan VideoLength
        {
            get
            {
                TimeSpan length = TimeSpan.Zero;
                // Non-videos keep TimeSpan.Zero. For videos, "00:45:00" parses directly to 45
                // minutes, while "45 min" fails the TimeSpan parse, loses " min" and becomes 45
                // minutes; text that fails both parses gives zero.
                if (IsVideo && !TimeSpan.TryParse(Details.length, out length))
                {
                    int minutes;
                    int.TryParse((Details.length ?? "").Replace(" min", ""), out minutes);
                    length = TimeSpan.FromMinutes(minutes);
                }
                return length;
            }
        }

        public int NumberOfChannelTeasers { get { return Details.numberOfChannelTeasers; } }

        /// <summary>
        /// Live streams count as videos too, so VideoLength and IsChannel treat them like recorded
        /// videos.
        /// </summary>
        public bool IsVideo { get { return IsType(DTO.type.video, DTO.type.livevideo); } }

        public bool IsLiveVideo { get { return IsType(DTO.type.livevideo); } }

        public bool IsImageGallery
        {
            get { return IsType(DTO.type.imageseries_informativ, DTO.type.imageseries_emotional, DTO.type.imageseries_informativaudio, DTO.type.imageseries_emotionalaudio); }
        }

        /// <summary>
        /// A channel leads to further teasers, not to a broadcast.
        /// </summary>
        public bool IsChannel { get { return _value != null && !IsVideo && !IsImageGallery; } }

        /// <summary>
        /// A channel with one broadcast.
        /// </summary>
        public bool IsEinzelsendung { get { return IsChannel && NumberOfChannelTeasers == 1; } }

        public TeaserListChoiceType TeaserListChoiceType { get { return _teaserListChoiceType; } set { _teaserListChoiceType = value; } }

        public NavigationState MyNavigationState { get { return _myNavigationState; } set { _myNavigationState = value; } }

        /// <summary>
        /// The playlist the broadcast is played in, if its list forms one.
        /// </summary>
        public Playlist Playlist { get { return _playlist; } set { _playlist = value; } }

        public string BanderoleTitle { get { return _banderoleTitle; } set { _banderoleTitle = value; } }

        public Color BanderoleBackground { get { return _banderoleBackground; } set { _banderoleBackground = value; } }

        public bool IsInUserCollection
        {
            get { return _isInUserCollection; }
            set
            {
                _isInUserCollection = value;
                // Only this setter raises a change event, so a bound view follows watch-list
                // changes but not changes to the other properties.
                FirePropertyChanged("IsInUserCollection");
            }
        }

        private bool IsType(params DTO.type[] types)
        {
            // Membership test against the given types; false whenever no service teaser is set.
            return _value != null && Array.IndexOf(types, _value.type) >= 0;
        }

        /// <summary>
        /// What choosing the teaser does: a channel is opened, a broadcast is played.
        /// </summary>
        public virtual void NavigateAndPlay()
        {
            try
            {
                // Channels are checked first and return at once, so no broadcast state is built
                // for them.
                if (IsChannel)
                {
                    Application.Current.Navigation.DiveIntoChannel(this);
                    return;
                }

                // MyNavigationState must be set. A set Playlist selects the overload that plays
                // the broadcast within that playlist.
                BroadcastState bs = Playlist != null ? MyNavigationState.MakeBroadcastState(this, Playlist) : MyNavigationState.MakeBroadcastState(this);
                bs.Show();
                Application.Current.PaneState = PaneState.AllClosed;
            }
            catch (ServiceException ex)
            {
                // The dictionary key is built from the exception's type value, so each type value
                // needs its own entry.
                Application.Current.Session.GoTo(PageRequest.MAKE_ErrorPage(ConfigurationHelper.GetDictionaryKeyValue("titel_fehler-" + ex.ExceptionType.ToString())));
            }
            catch (StreamException)
            {
                Application.Current.Session.GoTo(PageRequest.MAKE_ErrorPage(ConfigurationHelper.GetDictionaryKeyValue("titel_fehler-stream-nicht-verfuegbar")));
            }
            catch (Exception e)
            {
                Application.Current.Session.GoTo(PageRequest.MAKE_ErrorPage(ConfigurationHelper.GetDictionaryKeyValue("titel_fehler-error")));
                // Only unexpected errors are logged; service and stream errors only show the page.
                Logger.Log(e);
            }
        }

        /// <summary>
        /// Opens this broadcast within the current playlist.
        /// </summary>
        public void JumpInCuePointList()
        {
            // Uses the application's current playlist rather than this item's Playlist. Unlike
            // NavigateAndPlay, it catches no errors.
            MyNavigationState.MakeBroadcastState(this, Application.Current.CurrentPlaylist).Show();
        }
    }

    /// <summary>
    /// The teaser that leads to a search for a term, such as the channel's title.
    /// </summary>
    public class SearchTeaser : Teaser
    {
        /// <summary>
        /// The parameterless base constructor leaves no service teaser, so ID and ChannelID come
        /// from empty details.
        /// </summary>
        public SearchTeaser(NavigationState state, string channelTitle, string title)
        {
            MyNavigationState = state;
            ChannelTitle = channelTitle;
            Title = title;
        }

        public override void NavigateAndPlay()
        {
            // The channel title, not Title, is what the search page is handed.
            Application.Current.Session.GoTo(PageRequest.MAKE_Searchpage(MyNavigationState, ChannelTitle, true));
        }
    }
}
