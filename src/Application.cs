extern alias ehRecObj;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Threading;

using Microsoft.MediaCenter;

using Microsoft.MediaCenter.UI;

using Microsoft.MediaCenter.Hosting;

using ehRecObj::Microsoft.MediaCenter.TV.Epg;

using Microsoft.Win32;

namespace LandeRa.Code
{
    /// <summary>
    /// The Application class for the JALRINO Mediathek.
    /// </summary>
    public class Application : ModelItem
    {
      private NavigationModel _navigation;

	  private AddInHost _host;
	  private JALRINOSession _session;
	  private DTO.configuration _configuration;
	  private RestAgent _agent;
	  private PaneState _paneState;
	  private LastViewed _lastViewed;
	  private UserCollection _userCollection;
	  private Command _onBack;
	  private Command _onBackFromFullScreen;
	  private Command _onBackToVideoPage;
	  private Command _onNavigating;
	  private Command _onOverlayNavigating;
	  private Command _onFullScreen;
	  private Command _onShowTrenner;
	  private Command _onHideTrenner;
	  private Command _userCollectionChanged;
	  private Playlist _currentPlaylist;
	  private string _globalSearchTerm;
	  private bool _isTrennerVisible;
	  private MediaStatusTracker _mediaStatusTracker;
      private MediaPositionTracker _mediaPositionTracker;
	  private bool? _isVista;

      private string _currentStream = "";

      public JALRINOSession Session { get { return _session; } set { _session = value; } }
	  public MediaStatusTracker MediaStatusTracker { get { return _mediaStatusTracker; } set { _mediaStatusTracker = value; } }
      public MediaPositionTracker MediaPositionTracker { get { return _mediaPositionTracker; } set { _mediaPositionTracker = value; } }
	  
      public AddInHost Host { get { return _host; } set { _host = value; } }
      public LastViewed LastViewed { get { return _lastViewed; } set { _lastViewed = value; } }
	  public UserCollection UserCollection { get { return _userCollection; } set { _userCollection = value; } }

      public string GlobalSearchTerm { get { return _globalSearchTerm; } set { _globalSearchTerm = value; } }
	  
	  public NavigationModel Navigation { get { return _navigation; } set { _navigation = value; } }

      public RestAgent RestAgent { get { return (_agent); } set { _agent = value; } }

      public Playlist CurrentPlaylist { get { return _currentPlaylist; } set { _currentPlaylist = value; } }

      public DTO.configuration Configuration { get { return _configuration; } set { _configuration = value; } }

      public PaneState PaneState
      {
          get { return _paneState; }
          set { if (_paneState != value) { _paneState = value; this.FirePropertyChanged("PaneState"); } }
      }

      public string CurrentStream { get { return _currentStream; } set { _currentStream = value; } }
      public Command UserCollectionChanged { get { return _userCollectionChanged; } set { _userCollectionChanged = value; } }

	  public Command OnNavigating { get { return _onNavigating; } set { _onNavigating = value; } }
      public Command OnShowTrenner { get { return _onShowTrenner; } set { _onShowTrenner = value; } }
      public Command OnHideTrenner { get { return _onHideTrenner; } set { _onHideTrenner = value; } }
      public Command OnOverlayNavigating { get { return _onOverlayNavigating; } set { _onOverlayNavigating = value; } }
      public Command OnBack { get { return _onBack; } set { _onBack = value; } }
      public Command OnBackFromFullScreen { get { return _onBackFromFullScreen; } set { _onBackFromFullScreen = value; } }
      public Command OnBackToVideoPage { get { return _onBackToVideoPage; } set { _onBackToVideoPage = value; } }
      public Command OnFullScreen { get { return _onFullScreen; } set { _onFullScreen = value; } }

      public void TogglePlayerPane()
      {
          if (this.PaneState == Code.PaneState.PlayerOpened)
          {
              this.PaneState = Code.PaneState.AllClosed;
          }
          else
          {
              this.PaneState = Code.PaneState.PlayerOpened;
          }
      }

      public bool IsTrennerVisible { get { return _isTrennerVisible; } set { _isTrennerVisible = value; FirePropertyChanged("IsTrennerVisible"); } }
	  
	  private static Application _instance;
	  public static Application Current { get { return _instance; } }

      public bool IsVista
      {
          get
          {
              if (!_isVista.HasValue)
              {
                  try
                  {
                      _isVista = Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 0;
                  }
                  catch (Exception)
                  {
                      _isVista = false;
                  }
              }

              return _isVista.Value;
          }
      }

      public Application()
      {
      }

      //for configuration
      public void Configure()
      {
          this.Configuration = this.RestAgent.Configuration();
          this.Navigation = new NavigationModel(this, this.RestAgent, this.Configuration);

          this.UserCollectionChanged.Invoked += delegate(object s, EventArgs o)
          {
              this.Navigation.UpdateMerkliste(this.UserCollection.Items.Count);
          };
      }

      public Application(JALRINOSession session, AddInHost host)
      {
          try
          {
              this.Session = session;
              this.Host = host;

              this.RestAgent = new RestAgent(Settings.ConfigurationServiceUrl);
              this.LastViewed = new LastViewed(this);

              this.OnBack = new Command(this);
              this.OnBackFromFullScreen = new Command(this);
              this.OnBackToVideoPage = new Command(this);
              this.OnNavigating = new Command(this);
              this.OnFullScreen = new Command(this);
              this.OnOverlayNavigating = new Command(this);
              this.UserCollectionChanged = new Command(this);

              this.OnHideTrenner = new Command(this);
              this.OnShowTrenner = new Command(this);

              this.MediaStatusTracker = new MediaStatusTracker(this);
              this.MediaPositionTracker = new MediaPositionTracker(this);

              this.OnShowTrenner.Invoked += delegate(object s, EventArgs o)
              {
                  this.IsTrennerVisible = true;
              };
              this.OnHideTrenner.Invoked += delegate(object s, EventArgs o)
              {
                  this.IsTrennerVisible = false;
              };
          }
          catch (ServiceException)
          {
              this.Session.GoTo(PageRequest.MAKE_ErrorPage(ConfigurationHelper.GetDictionaryKeyValue("titel_fehler-error")));
          }
          catch (Exception e)
          {
              string message = ConfigurationHelper.GetDictionaryKeyValue("titel_fehler-error");
              if (Settings.DoLogging)
              {
                message = e.Message;
              }

              this.Session.GoTo(PageRequest.MAKE_ErrorPage(message));
          }
      }

      public static void Make(AddInHost host, JALRINOSession session)
      {
          _instance = new Application(session, host);
      }

      public void MediaStart()
      {
          this.UserCollection = new UserCollection(this);

          if (this.IsMediaPlaying())
          {
              this.Session.GoTo(PageRequest.MAKE("resx://LandeRa/LandeRa.Resources/SharedViewPortPage"));
          }
          else
          {
              this.Start();
          }
      }

      public void Start()
      {
          string page = "start";

          if (this.IsTVCardInstalledAndJALRINOChannelConfigured)
          {
              page = "JALRINO_TV";
          }

          this.Navigation.GetTopLevelNavigationItem(page).Navigate();
      }

      public MediaCenterEnvironment MediaCenterEnvironment
      {
          get
          {
              if (this._host == null)
              {
                  return null;
              }

              return this._host.MediaCenterEnvironment;
          }
      }

      public string LogoUrl
      {
          get
          {
              if (Settings.IsPreview)
              {
                  return "resx://LandeRa/LandeRa.Resources/preview";
              }

              return "resx://LandeRa/LandeRa.Resources/jalrino_logo";
          }
      }

      public bool CurrentStreamIsPlaying { get { return _currentStreamIsPlaying; } set { _currentStreamIsPlaying = value; } }

      public void PlayMedia(string stream, MediaType type)
      {
          if (Settings.DoLogging)
          {
            Logger.Log("CurrentStream == stream is " + (this.CurrentStream == stream).ToString());
          }

          if (this.CurrentStream != stream)
          {
              this.Host.MediaCenterEnvironment.PlayMedia(type, stream, false);
              this.CurrentStreamIsPlaying = true;
              this.CurrentStream = stream;
          }
      }

      public bool IsMediaPlaying()
      {
          try
          {
              MediaExperience mex = Host.MediaCenterEnvironment.MediaExperience;
              MediaTransport transport = mex.Transport;

              return (mex != null && transport != null && (transport.PlayState == PlayState.Playing) && transport.PlayRate > 0 && transport.Position > TimeSpan.Zero);
          }
          catch (Exception e)
          {
              Logger.Log(e);
              return false;
          }
      }

      public void TogglePlay()
      {
          try
          {
              if (this.Host.MediaCenterEnvironment.MediaExperience.Transport.PlayState == PlayState.Paused)
              {
                  this.ContinuePlaying();
              }
              else
              {
                  this.PausePlaying();
              }
          }
          catch (Exception e)
          {
              Logger.Log(e);
          }
      }


      public void PausePlaying()
      {
          try
          {
              if (this.Host.MediaCenterEnvironment.MediaExperience.Transport.PlayRate != 1.0)
              {
                  this.Host.MediaCenterEnvironment.MediaExperience.Transport.PlayRate = 1.0f;
              }
          }
          catch (Exception e) { Logger.Log(e); }
      }

      public void ContinuePlaying()
      {
          try
          {
              this.Host.MediaCenterEnvironment.MediaExperience.Transport.PlayRate = 2.0f;
          }
          catch (Exception e) { Logger.Log(e); }
      }

      public int MediaCenterMajorVersion
      {
          get
          {
              return this.Host.MediaCenterEnvironment.Version.Major;
          }
      }

      private TopLevelNavigationItem currentOverlayNavigationPoint;

      public TopLevelNavigationItem CurrentOverlayNavigationPoint
      {
          get { return currentOverlayNavigationPoint; }
          set { currentOverlayNavigationPoint = value; FirePropertyChanged("CurrentOverlayNavigationPoint"); }
      }
      
      public void StopPlaying()
      {
        try
        {
			MediaExperience mex = this.Host.MediaCenterEnvironment.MediaExperience;
			if (mex != null){
				MediaTransport transport = this.Host.MediaCenterEnvironment.MediaExperience.Transport;
				if (transport != null && transport.PlayRate != 0)
				{
					transport.PlayRate = 0.0f;
				}
			}
			
			this.MediaStatusTracker.StopWatching();
			this.CurrentStreamIsPlaying = false;
            this.MediaPositionTracker.StopWatching();
            this.CurrentStream = null;
        }
        catch (Exception e)
        {
			Logger.Log("This shouldn't happen, but happens in StopPlaying: " + e.ToString());
        }
      }

      public bool IsPlayingStopped
      {
          get
          {
              try
              {
                  return this.Host.MediaCenterEnvironment.MediaExperience.Transport.PlayState == PlayState.Stopped;
              }
              catch { }
              
              return true;
          }
      }
      private bool _currentStreamIsPlaying;

      public bool IsTVCardInstalledAndJALRINOChannelConfigured
      {
          get
          {
              try
              {
                  if (this.MediaCenterMajorVersion > 8)
                  {
                      return false;
                  }

                  RegistryKey mcRoot = Registry.LocalMachine.OpenSubKey(Settings.RegistryRoot, false);

                  Object mcTvCard = mcRoot.GetValue("TVCard");
                  mcRoot.Close();

                  if (mcTvCard != null)
                  {
                      return ((string)mcTvCard) == "1";
                  }
                  else
                  {
                      Lineup item = new Lineup();
                      IDictionary<string, string> stations = item.GetCallSigns();

                      string jalrinoName = Settings.JALRINOChannel;

                      foreach (string number in stations.Keys)
                      {
                          string callSign = stations[number];
                          if (callSign == jalrinoName)
                          {
                              return true;
                          }
                      }
                  }
              }
              catch { }

              return false;
          }
      }

      private bool _tvShowFailed = false;

      public bool TvShowFailed { get { return _tvShowFailed; } }

      /// <summary>
      /// Invokes the media player component of media center to play the TV channel.
      /// If the TV channel cannot be played, there will be a fallback to a page with just the live webstream
      /// In this case the property TVShowFailed will be true.
      /// </summary>
      public void ShowTV()
      {
          try
          {
              this.Host.MediaCenterEnvironment.PlayMedia(MediaType.TV, Settings.JALRINOChannel, false);

              if (this.Host.MediaCenterEnvironment.MediaExperience.Transport.PlayState == PlayState.Error || this.Host.MediaCenterEnvironment.MediaExperience.Transport.Position < System.TimeSpan.Zero)
              {
                  throw new Exception();
              }
          }
          catch
          {
              this._tvShowFailed = true;
              this.Navigation.FallbackTV();

              if (!this.Session.VisitedPages.Contains("TVPage"))
              {
                  this.Navigation.GetTopLevelNavigationItem("start").Navigate();
              }
              else
              {
                  this.Navigation.GetTopLevelNavigationItem("live").Navigate();
              }
          }

          if (this.MediaCenterMajorVersion > 8 && this.Host.ApplicationContext.IsForegroundApplication && this.Host.MediaCenterEnvironment.MediaExperience.IsFullScreen)
          {
              this.Host.ApplicationContext.ReturnToApplication();
          }
      }
      
      /// <summary>
      /// Runs a thread that sends the given tracking urls to the web-service
      /// </summary>
      /// <param name="requestIVWCountURL"></param>
      /// <param name="requestIVWFamilyURL"></param>
      public void Track(string requestIVWCountURL, string requestIVWFamilyURL)
      {
            Thread thread = new Thread(TrackAndLog);

            thread.Start(new String[] { requestIVWCountURL, requestIVWFamilyURL });
      }

      private static void TrackAndLog(object obj)
      {
          string[] pair = obj as string[];

          _instance.RestAgent.IVWTracking(pair[0]);
          _instance.RestAgent.IVWTracking(pair[1]);
      }

      public void DownloadFile(string path)
      {
          try
          {
				WebClient wc = new WebClient();
				int slash = path.LastIndexOf("/");

				wc.DownloadFileCompleted += delegate(object s, AsyncCompletedEventArgs o)
				{
						Logger.Log("download ended");
						wc.Dispose();
						Host.MediaCenterEnvironment.Dialog(o.Error == null ? Settings.DownloadCompletedText : ConfigurationHelper.GetDictionaryKeyValue("titel_fehler-error"), "", DialogButtons.Ok, 0, true);
				};
				
				wc.DownloadFileAsync(new Uri(path), Settings.DownloadDestination + path.Substring(slash));

				this.Track(ConfigurationHelper.GetSystemKeyValue("ivw_count_downloadStart"), ConfigurationHelper.GetSystemKeyValue("ivw_family_downloadStart"));
          }
          catch (Exception e) { Logger.Log(e); }
      }
    }

    /// <summary>
    /// Contains properties for last watched items
    /// </summary>
    public class LastSeen: BasePageModel
    {
      private MerklisteItemPager _pager;

      public LastSeen()
      {
      }

      public MerklisteItemPager Pager
      {
          get
          {
              if (_pager == null)
              {
                  _pager = new MerklisteItemPager(Application.Current.LastViewed.Items.ToArray(), 7, 0, this.State);
              }
              return _pager;
          }
          set
          {
              _pager = value;
              FirePropertyChanged("Pager");
          }
      }

      public string Headline
      {
          get { return ConfigurationHelper.GetDictionaryKeyValue("titel_zuletzt-gesehen"); }
      }
    }

    /// <summary>
    /// Provides an individual CuePoint entity
    /// </summary>
    public class CuePoint : ModelItem
    {
      private CuePointType _type;

      /// <summary>
      /// Gets or sets the bookmark type of the cue point, visual or technical
      /// </summary>
      public CuePointType Type { get { return _type; } set { _type = value; } }

      private Teaser _teaser;

      /// <summary>
      /// Depending on the visual bookmark type, gets or sets the bookmark teaser
      /// to invoke the JumpTo method of broadcast class.
      /// </summary>
      public Teaser Teaser { get { return _teaser; } set { _teaser = value; } }

      /// reference to isActiveCuePoint
      private bool _isActiveCuePoint;

      /// <summary>
      /// Gets or sets the active state of a bookmark
      /// </summary>
      public bool IsActiveCuePoint
      {
          get { return _isActiveCuePoint; }
          set
          {
              _isActiveCuePoint = value;

              FirePropertyChanged("IsActiveCuePoint");
          }
      }

      /// reference to position
      private string _position;

      /// <summary>
      /// Gets or sets the position of a bookmark
      /// </summary>
      public string Position { get { return _position; } set { _position = value; } }

      /// reference to title
      private string _title;

      /// <summary>
      /// Gets or sets the title of a bookmark
      /// </summary>
      public string Title { get { return _title; } set { _title = value; } }

      /// <summary>
      /// Constructor used to create visual bookmarks
      /// </summary>
      /// <param name="position"></param>
      /// <param name="title"></param>
      public CuePoint(string position, string title)
      {
          this._title = title;
          this._position = position;

          this.Type = CuePointType.Video;
      }

      /// <summary>
      /// Constructor used to create technical (Teaser) bookmark
      /// </summary>
      /// <param name="teaser">Pass (Media.)Teaser instance to create a technical bookmark</param>
      public CuePoint(Teaser teaser)
      {
          this._title = teaser.Title;

          this.Teaser = teaser;

          this.Type = CuePointType.Teaser;
      }

      /// <summary>
      /// Contains JumpTo method regarding the bookmark specialities 
      /// </summary>
      /// <param name="broadcastState"></param>
      public void JumpTo(BroadcastState broadcastState)
      {
          try
          {
              if (this.Type == CuePointType.Video)
              {
                  MediaExperience mex = Application.Current.Host.MediaCenterEnvironment.MediaExperience;

                  mex.Transport.Position = System.TimeSpan.Parse(this.Position);

                  if (mex.Transport.PlayState != PlayState.Playing)
                  {
                      mex.Transport.PlayRate = 2;
                  }
              }
              else
              {
                  broadcastState.JumpTo(this.Teaser);
              }
          }
          catch (Exception e)
          {
              Logger.Log(e);
          }
      }
    }

    /// <summary>
    /// Model container used in SendungenPage.
    /// </summary>
    public class SendungenModel : BasePageModel
    {
        /// <summary>
        /// Pager for current visible letter items.
        /// </summary>
        private TeaserPager _pager;

        /// <summary>
        /// Gets or sets the pager for current visible letter items.
        /// </summary>
        public TeaserPager Pager { get { if (_pager == null) { _pager = new TeaserPager(this.GetLetterTeasers(0), 8, 0, this.State, "", false, false); } return _pager; } set { _pager = value; FirePropertyChanged("Pager"); } }

        private Choice _currentChoice;
        public Choice CurrentChoice { get { if (this._currentChoice == null) { this._currentChoice = new Choice(this, "", this.GetLetterTeasers(0)); } return this._currentChoice; } set { _currentChoice = value; FirePropertyChanged("CurrentChoice"); } }

        private Choice _tabs;
        public Choice Tabs
        {
            get
            {
                if (_tabs == null)
                {
                    _tabs = new Choice();

                    DTO.channellist chs = this.Navigation.GetSendungenAbisZChannels();

                    if (chs != null)
                    {
                        Command[] options = new Command[chs.channel.Length];

                        List<string> titles = new List<string>();

                        // Letters "0-9" and "-"
                        string tmpLetter = "";
                        string lastLetter = "";
                        bool lastLetterAvailable = false;
                        bool lastLetterAdded = false;
                        int j = 0;

                        for (int i = 0; i < chs.channel.Length; i++)
                        {
                            string tempLetter = chs.channel[i].initialLetter.ToString();

                            if (tempLetter == "Item09") // Letter 0-9
                            {
                                tempLetter = "0-9";
                                tmpLetter = tempLetter;
                                lastLetter = tempLetter;
                                lastLetterAvailable = chs.channel[i].Value;
                                lastLetterAdded = true;
                                j--;
                            }
                            else
                            {
                                // Safe commonly created titles and corresponding values
                                options[j] = new Command(this);
                                options[j].Description = tempLetter;
                                options[j].Available = chs.channel[i].Value;
                                titles.Add(tempLetter);
                            }

                            j++;
                        }

                        // Manually add specially created titles and corresponding values
                        if (lastLetterAdded)
                        {
                            titles.Add(lastLetter);
                            options[chs.channel.Length - 1] = new Command(this);
                            options[chs.channel.Length - 1].Description = tmpLetter;
                            options[chs.channel.Length - 1].Available = lastLetterAvailable;
                        }

                        this.QueryLetters = titles;

                        _tabs.Options = options;
                    }
                }

                return _tabs;
            }
            set { _tabs = value; }
        }

        /// <summary>
        /// Changes tab on Sendungen AZ Page, since the user can expand
        /// it's playout with the overlay navigation above the player.
        /// </summary>
        /// <param name="tabIndex">Giving initial letter to build list.</param>
        /// <param name="pagerOffset">Giving offset for paging within list.</param>
        public void ChangeTab(int tabIndex, int pagerOffset)
        { 
            Teaser[] teasers = this.GetLetterTeasers(tabIndex);
            this.CurrentChoice = new Choice(this, "", teasers); 
            this.Pager = new TeaserPager(teasers, 8, 0, this.State, "", false, false);
        }

        public List<string> QueryLetters { get { return (_queryLetters); } set { _queryLetters = value; } }
        public List<string> _queryLetters = null;

        public Teaser[] GetLetterTeasers(int index)
        {
            Teaser[] t = new Teaser[0];

            if (this.QueryLetters != null && index < this.QueryLetters.Count)
            {
                t = this.Navigation.GetSendungenAbisZTeasers(25, this.QueryLetters[index], this.QueryLetters[index], this.State); 
            }

            return (t);
        }
    }

    /// <summary>
    /// Defines the model used in RubrikenPage.
    /// </summary>
    public class RubrikenPageModel : BasePageModel
    {
        // Required because of a bug in Education and Thematics Page,
        // since after system connection delay you can't trust the content provider.
        private Command _firstLoaded;
        public Command FirstLoaded { get { return _firstLoaded; } set { _firstLoaded = value; } }

        /// <summary>
        /// Constructor initializes internal event.
        /// </summary>
        public RubrikenPageModel()
        {
            this.FirstLoaded = new Command(this);

            FirstLoaded.Invoked += delegate(object s, EventArgs o)
            {
                this.Rubriken = AddTeasers(this.Rubriken, this.Navigation.GetRubriken(55, 25, State));
                this.Pager = new TeaserPager(this.Rubriken, 8, 0, this.State, "", false, false);
            };
        }

        /// <summary>
        /// Contains a referenced shared TeaserPager instance.
        /// </summary>
        private TeaserPager _pager;

        /// <summary>
        /// Gets or sets the shared pager element indicating the state of element of the list of teasers.
        /// </summary>
        public TeaserPager Pager { get { if (_pager == null) { _pager = new TeaserPager(this.Rubriken, 8, 0, this.State, "", false, false); } return _pager; } set { _pager = value; FirePropertyChanged("Pager"); } }

        private Teaser[] _rubriken;

        public Teaser[] Rubriken
        {
            get
            {
                if (_rubriken == null)
                {
                    _rubriken = this.Navigation.GetRubriken(25, 0, State);

                    // Connection delay fixing by deferring the second load:
                    DeferredQueuer.Queue("GetAdditionalTeasers", GetAdditionalTeasers, 1000);
                }

                return _rubriken;
            }

            set
            {
                _rubriken = value;
            }
        }

        /// <summary>
        /// DeferredHandler method, triggers event to load second collection of teasers.
        /// </summary>
        public void GetAdditionalTeasers(object notused)
        {
            this.FirstLoaded.Invoke();
        }
    }

    /// <summary>
    /// This class provides for all top navigation items
    /// </summary>
    public class TopLevelNavigationItem : ModelItem, INavigationItem
    {
      private bool _isNotDelimiter;

      public bool ShowOverlayNavigation
      {
          get
          {
              if (Application.Current.Session.Request != null)
              {
                  if (Application.Current.Session.Request.PageName == "VideoPage" || Application.Current.Session.Request.PageName == "GalleryPage")
                  {
                      return true;
                  }
              }

              return false;
          }
      }

      /// <summary>
      /// Determines, if a navigatation item is no delimiter.
      /// </summary>
      /// <example>
      /// Differences:
      /// "Sendungen A-Z" is no delimiter and returns true,
      /// "Themen" for example is a delimiter and therefore will get false.
      /// </example>
      /// <returns>
      /// Contains the status if the instance of this navigation
      /// item, implementing all kind of navigation (top, overlay and meta)
      /// is no delimiter. 
      /// </returns>
      public bool IsNotDelimiter 
      { 
          get { return (_isNotDelimiter); }
          set { _isNotDelimiter = value; }
      }

      /// <summary>
      /// Constructor needed as model component has no parameterless constructor.
      /// </summary>
      /// <param name="owner">Give the model a proper parent.</param>
      /// <param name="key">Key of the navigation item.</param>
      /// <param name="name">
      /// Translated name of the navigation item.
      /// For example the navigation item with the key "search" will get "Suche" as name.
      /// </param>
      /// <param name="isNotDelimiter">Determines if the navigation item is a delimiter.</param>
      /// <param name="eventID">Give the content object an optional event ID.</param>
      public TopLevelNavigationItem(ModelItem owner, string key, string name, bool isNotDelimiter, string eventID)
      {
          this.Key = key;
		  this.Name = name;
		  this.OriginalName = name;
          this.Owner = owner;
          this.IsNotDelimiter = isNotDelimiter;
		  this.EventID = eventID;

          Application.Current.Navigation.OnNavigationStateChanged.Invoked += new EventHandler(OnNavigationStateChanged_Invoked);
      }
      
      /// <summary>
      /// Contains the key of the navigation element.
      /// </summary>
      private string _key;

	  private string _eventID;

      /// <summary>
      /// Contains the display name of the navigation element.
      /// </summary>
      private string _name;

      /// <summary>
      /// Contains the states indicating that this navigation item is marked.
      /// </summary>
      private bool _isFocused;

      /// <summary>
      /// General Event Handler on PropertyChanged event.
      /// </summary>
      private void Navigation_PropertyChanged(IPropertyObject sender, string property)
      {
        if (property == "NavigationControlFocused"){ FirePropertyChanged("VisualState"); }
      }

      /// <summary>
      /// Gets or sets whether this navigation item is marked.
      /// </summary>
      public bool IsFocused { get { return _isFocused; } set { _isFocused = value; FirePropertyChanged("VisualState"); } }
             
      /// <summary>
      /// Closes overlay navigation if present by removing opacity.
      /// </summary>
      public void CloseOverlayLayer()
      {
          ArrayListDataSet top = Application.Current.Navigation.TopLevelNavigation();
          foreach (TopLevelNavigationItem item in top.Source)
          {
              item.HasOverlayFocus = false;
          }

          Application.Current.Navigation.OverlayNavigationHasFocus = false;

          Application.Current.Navigation.OnOverlayNavigationClose.Invoke();
      }

      // Contains the state that this navigation element is active within overlay layer ;)
      private bool _hasOverlayFocus;

      /// <summary>
      /// Gets or sets the state if overlay focus.
      /// </summary>
      public bool HasOverlayFocus { get { return _hasOverlayFocus; } set { _hasOverlayFocus = value; FirePropertyChanged("HasOverlayFocus"); } }

      /// <summary>
      /// Gets or sets the key of the navigation element.
      /// </summary>
      public string Key { get { return _key; } set { _key = value; } }

	  private string _originalName;
	  
	  public string OriginalName { get { return _originalName; } set { _originalName = value; } }
      /// <summary>
      /// Gets or sets the display name of the element.
      /// </summary>
      public string Name { get { return _name; } set { _name = value; FirePropertyChanged("Name"); } }

	  /// <summary>
	  /// Gets or sets the EventID of the event
	  /// </summary>
	  public string EventID { get { return _eventID; } set { _eventID = value; } }

      /// <summary>
      /// Returns true if this TopLevelNavigationItem is a real child.
      /// </summary>
      public bool IsTopNavigationItem
      {
          get
          {
              bool isTopNavigationItem = false;
              foreach (TopLevelNavigationItem item in Application.Current.Navigation.TopLevelNavigation().Source)
              {
                  if (item == this)
                  {
                      isTopNavigationItem = true;
                      break;
                  }
              }

              return isTopNavigationItem;
          }
      }

      /// <summary>
      /// Event delegate when navigation changes.
      /// </summary>
      private void OnNavigationStateChanged_Invoked(object sender, EventArgs e)
      {
          FirePropertyChanged("IsCurrent");
      }

      /// <summary>
      /// Sets focus on this instance removing focus from all other navigation elements.
      /// </summary>
      public void SetFocus()
      {
            ArrayListDataSet top = Application.Current.Navigation.TopLevelNavigation();
            foreach (TopLevelNavigationItem item in top.Source)
            {
                item.IsFocused = (item == this);
            }

			ArrayListDataSet meta = Application.Current.Navigation.MetaNavigation();
			foreach (TopLevelNavigationItem item in meta.Source)
			{
				item.IsFocused = (item == this);
			}
	  }

      /// <summary>
      /// Retrieve visual states for local animations.
      /// </summary>
      /// <returns>Visual state info integer</returns>
      public int VisualState
      {
          get
          {
              if (Application.Current.Navigation.NavigationControlFocused)
              {
                  if (this.IsFocused)
                  {
                      return 1;
                  }
              }
              else
              {
                  return 0;
              }
              
              return -1;
          }
      }

      /// <summary>
      /// Applies navigation as define in NavigationModel and Static PageModel creation.
      /// </summary>
      /// <returns>NavigationState</returns>
      public NavigationState Navigate()
      {
          Application.Current.Navigation.OverlayNavigationHasFocus = false;

          if (this.IsTopNavigationItem)
          {
              if (Application.Current.IsTrennerVisible)
              {
                  return ChangeNavigation();
              }
              else if (ShowOverlayNavigation)
              {
                  ArrayListDataSet top = Application.Current.Navigation.TopLevelNavigation();
                  foreach (TopLevelNavigationItem item in top.Source)
                  {
                      item.HasOverlayFocus = (item == this);
                  }

                  Application.Current.Navigation.OverlayNavigationHasFocus = true;

                  return new NavigationState();
              }
          }

          return ChangeNavigation();
      }

      /// <summary>
      /// Changes navigation as define in NavigationModel and Static PageModel creation.
      /// </summary>
      /// <returns>Current Navigation State</returns>
      public NavigationState ChangeNavigation()
      {
          NavigationState currentNavigationState = Application.Current.Navigation.ChangeTopNavigation(this.Key);

          if (this.Key == "start")
          {
              Application.Current.Session.GoTo(PageRequest.MAKE_Startpage(currentNavigationState));
              return (currentNavigationState);
          }
          else if (this.Key == "news")
          {
              Application.Current.Session.GoTo(PageRequest.MAKE_Newspage(currentNavigationState));
              return (currentNavigationState);
          }
          else if (this.Key == "verpasst")
          {
              Application.Current.Session.GoTo(PageRequest.MAKE_MissedProgrampage(currentNavigationState));
              return (currentNavigationState);
          }
          else if (this.Key == "live")
          {
              Application.Current.Session.GoTo(PageRequest.MAKE_Livepage(currentNavigationState));
              return (currentNavigationState);
          }
          else if (this.Key == "a_z")
          {
              Application.Current.Session.GoTo(PageRequest.MAKE_SendungenAZpage(currentNavigationState));
              return (currentNavigationState);
          }
          else if (this.Key == "rubriken")
          {
              Application.Current.Session.GoTo(PageRequest.MAKE_Rubrikenpage(currentNavigationState, null));
              return (currentNavigationState);
          }
          else if (this.Key == "themen")
          {
              Application.Current.Session.GoTo(PageRequest.MAKE_Themenpage(currentNavigationState));
              return (currentNavigationState);
          }
          else if (this.Key == "search")
          {
              Application.Current.Session.GoTo(PageRequest.MAKE_Searchpage(currentNavigationState, "", false));
              return (currentNavigationState);
          }
          else if (this.Key == "merkliste")
          {
              Application.Current.Session.GoTo(PageRequest.MAKE_MerklistePage(currentNavigationState));
              return (currentNavigationState);
          }
          else if (this.Key == "zuletzt")
          {
              Application.Current.Session.GoTo(PageRequest.MAKE_LastSeenPage(currentNavigationState));
              return (currentNavigationState);
          }
		  else if (this.Key == "event")
		  {
			  Application.Current.Session.GoTo(PageRequest.MAKE_EventPage(currentNavigationState, this.EventID, this.OriginalName, false));
			  return (currentNavigationState);
		  }
          else if (this.Key == "help" || this.Key == "kontakt" || this.Key == "impressum")
          {
              Application.Current.Session.GoTo(PageRequest.MAKE_TextPage(currentNavigationState));
              return (currentNavigationState);
          }
          else if (this.Key == "JALRINO_TV")
          {
              Application.Current.Session.GoTo(PageRequest.MAKE_TVPage(currentNavigationState));
              return (currentNavigationState);
          }
          
          Application.Current.Session.GoTo(PageRequest.MAKE_ErrorPage(ConfigurationHelper.GetDictionaryKeyValue("titel_fehler-error")));
          
          return (currentNavigationState);
      }
    }

    /// <summary>
    /// Contains individual page model for GalleryPage.
    /// </summary>
    public class GalleryPage : BasePageModel
    {
        /// <summary>
        /// Inactivates elements on background click to avoid inconsistency.
        /// </summary>
        private bool _enablePageElement = true;

        /// <summary>
        /// Gets or sets enable page element state.
        /// </summary>
        public bool EnablePageElement { get { return _enablePageElement; } set { _enablePageElement = value; FirePropertyChanged("EnablePageElement"); } }
    }
}
