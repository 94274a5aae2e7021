/*
 * Base model for whatever opens after a teaser or watch-list item is chosen: a video or live
 * stream, or an image gallery. The static MakeBroadcast factories fetch details through
 * Application.Current.RestAgent and return a StreamBroadcast or a GalleryBroadcast. Most
 * descriptive members throw NotImplementedException here, so any member the UI reads must be
 * overridden in the subclass. The class also holds the play/pause flag and the position and slider
 * values the UI binds to through FirePropertyChanged. Pause and continue reach Application.Current
 * only when HasStream is true.
 */
using System;
using Microsoft.MediaCenter.UI;
using LandeRa.Code.DTO;

namespace LandeRa.Code
{
    public class Broadcast : ModelItem
    {
        /// <summary>
        /// This constructor leaves OnBroadcastFinished and OnSliderReset null. Only the owner
        /// constructor creates them.
        /// </summary>
        public Broadcast()
        {
        }

        public Broadcast(ModelItem owner)
        {
            Owner = owner;
            // OnReset is not created by either constructor, so it stays null until something
            // assigns it.
            _onBroadcastFinished = new Command(this);
            OnSliderReset = new Command(this);
        }

        #region Properties

        private ImageChanger _changer;

        public ImageChanger Changer
        {
            get { return _changer; }
            set { _changer = value; }
        }

        private string _contextChannelID = "";

        public string ContextChannelID
        {
            get { return _contextChannelID; }
            set { _contextChannelID = value; }
        }

        /// <summary>
        /// Throwing virtuals like this one must be overridden. Calling them on an instance that
        /// does not override them throws NotImplementedException.
        /// </summary>
        public virtual bool IsVideoBroadcast
        {
            get { throw new NotImplementedException(); }
        }

        public virtual bool IsLiveVideoBroadcast
        {
            get { throw new NotImplementedException(); }
        }

        public virtual string ChannelTitle
        {
            get { throw new NotImplementedException(); }
        }

        private bool _playingIsPaused;

        public bool PlayingIsPaused
        {
            get { return _playingIsPaused; }
            set
            {
                // PlayButtonGraphic is notified too because its value is derived from this flag.
                if (_playingIsPaused != value)
                {
                    _playingIsPaused = value;
                    FirePropertyChanged("PlayingIsPaused");
                    FirePropertyChanged("PlayButtonGraphic");
                }
            }
        }

        private Command _onBroadcastFinished;

        public Command OnBroadcastFinished
        {
            get { return _onBroadcastFinished; }
            set { _onBroadcastFinished = value; }
        }

        public virtual TimeSpan StreamDuration
        {
            get { throw new NotImplementedException(); }
        }

        public virtual string Counter
        {
            get { throw new NotImplementedException(); }
        }

        public virtual string ID
        {
            get { throw new NotImplementedException(); }
        }

        public virtual string ChannelID
        {
            get { throw new NotImplementedException(); }
        }

        public virtual string AdditionalChannelID
        {
            get { throw new NotImplementedException(); }
        }

        public virtual string MyPage
        {
            get { throw new NotImplementedException(); }
        }

        public virtual string Length
        {
            get { throw new NotImplementedException(); }
        }

        public virtual string Airtime
        {
            get { throw new NotImplementedException(); }
        }

        public virtual bool IsImageBroadcast
        {
            get { throw new NotImplementedException(); }
        }

        public virtual string TimeToLive
        {
            get { throw new NotImplementedException(); }
        }

        public virtual bool HasCaption
        {
            get { throw new NotImplementedException(); }
        }

        public virtual bool HasDownload
        {
            get { throw new NotImplementedException(); }
        }

        public virtual bool HasHD
        {
            get { throw new NotImplementedException(); }
        }

        public virtual string Title
        {
            get { throw new NotImplementedException(); }
        }

        public virtual string Image
        {
            get { throw new NotImplementedException(); }
        }

        public virtual string Details
        {
            get { throw new NotImplementedException(); }
        }

        private Size _sliderMaxSize = new Size(972, 0);

        public Size SliderMaxSize
        {
            get { return _sliderMaxSize; }
            set
            {
                _sliderMaxSize = value;
                FirePropertyChanged("SliderMaxSize");
            }
        }

        /// <summary>
        /// SLIDER_MAX and _scrollAmount start equal. ScrollAmount can be changed through its
        /// setter, while SLIDER_MAX is only reachable from subclasses.
        /// </summary>
        protected int SLIDER_MAX = Settings.SLIDER_MAX;
        private int _scrollAmount = Settings.SLIDER_MAX;

        private TimeSpan _addedPosition = new TimeSpan();

        public TimeSpan AddedPosition
        {
            get { return _addedPosition; }
            set { _addedPosition = value; }
        }

        /// <summary>
        /// Position and TotalLength are display strings that start as "00". Their setters notify on
        /// every assignment, even when the value is unchanged.
        /// </summary>
        private string _position = "00";

        public string Position
        {
            get { return _position; }
            set
            {
                _position = value;
                FirePropertyChanged("Position");
            }
        }

        private TimeSpan _currentPosition = TimeSpan.Zero;

        public TimeSpan CurrentPosition
        {
            get { return _currentPosition; }
            set
            {
                // Notifies only on a real change, unlike Position.
                if (_currentPosition != value)
                {
                    _currentPosition = value;
                    FirePropertyChanged("CurrentPosition");
                }
            }
        }

        /// <summary>
        /// CurrentTimePosition has no notification in its setter, so bindings are not told when it
        /// changes.
        /// </summary>
        private TimeSpan _currentTimePosition = TimeSpan.Zero;

        public virtual bool HasStream
        {
            get { throw new NotImplementedException(); }
        }

        public TimeSpan CurrentTimePosition
        {
            get { return _currentTimePosition; }
            set { _currentTimePosition = value; }
        }

        private string _totalLength = "00";

        public string TotalLength
        {
            get { return _totalLength; }
            set
            {
                _totalLength = value;
                FirePropertyChanged("TotalLength");
            }
        }

        private Command _onSliderReset;

        public Command OnSliderReset
        {
            get { return _onSliderReset; }
            set { _onSliderReset = value; }
        }

        private Command _onReset;

        public Command OnReset
        {
            get { return _onReset; }
            set { _onReset = value; }
        }

        private bool _totalLengthDefined;

        public bool TotalLengthDefined
        {
            get { return _totalLengthDefined; }
            set
            {
                _totalLengthDefined = value;
                FirePropertyChanged("TotalLengthDefined");
            }
        }

        public int ScrollAmount
        {
            get { return _scrollAmount; }
            set { _scrollAmount = value; }
        }

        private int _scrollDelta;

        public int ScrollDelta
        {
            get { return _scrollDelta; }
            set
            {
                // The event fires even when the value is unchanged.
                _scrollDelta = value;
                FirePropertyChanged("ScrollDelta");
            }
        }

        private string _playingPosition;

        public string PlayingPosition
        {
            get { return _playingPosition; }
            set
            {
                // String != compares contents, so assigning an equal string raises no event.
                if (_playingPosition != value)
                {
                    _playingPosition = value;
                    FirePropertyChanged("PlayingPosition");
                }
            }
        }


        #endregion

        /// <summary>
        /// For example, if PlayingIsPaused is true, ContinuePlaying runs and clears the flag, so
        /// PlayButtonGraphic switches from the play icon to the pause icon.
        /// </summary>
        public virtual void TogglePlaying()
        {
            if (PlayingIsPaused)
            {
                ContinuePlaying();
            }
            else
            {
                PausePlaying();
            }
        }

        /// <summary>
        /// Does nothing here. Subclasses that can replay override it.
        /// </summary>
        public virtual void ReplayStream()
        {
        }

        public virtual void ContinuePlaying()
        {
            // Without a stream only the flag changes. A gallery still toggles the button graphic
            // but sends nothing to the player.
            if (HasStream)
            {
                Application.Current.ContinuePlaying();
            }
            PlayingIsPaused = false;
        }

        public virtual void PausePlaying()
        {
            if (HasStream)
            {
                if (IsLiveVideoBroadcast)
                    // workaround, because live video gets paused otherwise continuesly and at a certain point crashes
                {
                    Application.Current.StopPlaying();
                }
                else
                {
                    Application.Current.PausePlaying();
                }
            }
            // The flag is set even when a live stream was stopped rather than paused, so the UI
            // shows the play icon in both cases.
            PlayingIsPaused = true;
        }

        /// <summary>
        /// Returns a resource URI. A paused broadcast shows the play icon, and a running one shows
        /// the pause icon.
        /// </summary>
        public virtual string PlayButtonGraphic
        {
            get
            {
                if (PlayingIsPaused)
                {
                    return "resx://LandeRa/LandeRa.Resources/play";
                }
                else
                {
                    return "resx://LandeRa/LandeRa.Resources/pause";
                }
            }
        }

        /// <summary>
        /// Does nothing here. Stream subclasses override it to start playback.
        /// </summary>
        public virtual void PlayStream()
        {
        }

        /// <summary>
        /// The kind of broadcast is chosen by the teaser's type. Types not listed in the switch
        /// fall through and return null, so callers must handle a null result.
        /// </summary>
        public static Broadcast MakeBroadcast(ModelItem owner, Teaser teaser)
        {
            Broadcast result = null;

            switch (teaser.Value.type)
            {
                case type.video:
                case type.livevideo:
                    // Both video and live video fetch their details from the configured service
                    // with the teaser's ID and ChannelID.
                    var beitragsDetailResponse = Application.Current.RestAgent.BeitragsDetail(ConfigurationHelper.GetBeitragsDetailsServiceUrl(Application.Current.Configuration), teaser.ID, teaser.ChannelID);
                    result = new StreamBroadcast(owner, beitragsDetailResponse);
                    // Replaces the default empty ContextChannelID with the teaser's.
                    result.ContextChannelID = teaser.ContextChannelID;
                    // This check runs after the StreamBroadcast is built. For example, a response
                    // with zero formitaeten throws StreamException, and the built object is
                    // discarded.
                    if (beitragsDetailResponse.formitaeten.Length == 0)
                    {
                        throw new StreamException();
                    }
                    break;

                case type.imageseries_informativ:
                case type.imageseries_emotional:
                case type.imageseries_informativaudio:
                case type.imageseries_emotionalaudio:
                    // Unlike videos, gallery responses are not checked for empty content.
                    var gallery =
                        Application.Current.RestAgent.GalleryBeitragsDetail(
                            ConfigurationHelper.GetBeitragsDetailsServiceUrl(Application.Current.Configuration), teaser.ID, teaser.ChannelID);
                    result = new GalleryBroadcast(owner, gallery);
                    result.ContextChannelID = teaser.ContextChannelID;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Watch-list items are classified by their IsImageGallery and IsVideo flags, not by a type
        /// switch. ContextChannelID stays empty here.
        /// </summary>
        public static Broadcast MakeBroadcast(ModelItem owner, MerklisteItem item)
        {
            Broadcast result = null;

            // The two checks are independent. If both flags are true, the gallery is fetched and
            // then replaced by the stream broadcast. If neither is true, the result is null.
            if (item.IsImageGallery)
            {
                imageseries gallery =
                    Application.Current.RestAgent.GalleryBeitragsDetail(
                        ConfigurationHelper.GetBeitragsDetailsServiceUrl(Application.Current.Configuration), item.ID, item.ChannelID);
                result = new GalleryBroadcast(owner, gallery);
            }
            if (item.IsVideo)
            {
                video beitragsDetail = Application.Current.RestAgent.BeitragsDetail(ConfigurationHelper.GetBeitragsDetailsServiceUrl(Application.Current.Configuration), item.ID, item.ChannelID);
                result = new StreamBroadcast(owner, beitragsDetail);
                // As with teasers, a video with no formitaeten throws StreamException after the
                // request.
                if (beitragsDetail.formitaeten.Length == 0)
                {
                    throw new StreamException();
                }
            }
            return result;
        }

        public ivwUrls IVWTrackingUrls { get; set; }
    }
}
