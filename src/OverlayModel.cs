/*
 * Holds the state behind a three-level overlay menu whose first-level entries depend on the key of
 * the current top navigation item. Each entry list is fetched lazily through the application's
 * navigation model using NewState, then cached. The Levels getter rebuilds three OverlayLevel
 * objects from those lists and the three visibility flags on every read. Choosing an entry
 * (UpdateItems) or a letter tab (ChangeTab) fetches teasers, stores them as the next level's
 * items, switches the flags and CurrentLevel, and sets a pager; the back and restart commands move
 * the flags back. NavigationItem and State must be set before the data properties are read,
 * because nearly every getter branches on NavigationItem.Key and NewState is derived from State.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Microsoft.MediaCenter.UI;
using LandeRa.Code.DTO;

namespace LandeRa.Code
{
    /// <summary>
    /// Derives from ModelItem, whose FirePropertyChanged is called after each change a bound view
    /// must see; the three public visibility flags and the SendungenAZItems and QueryLetters
    /// setters do not raise notifications themselves.
    /// </summary>
    public class OverlayModel : ModelItem
    {
        #region private fields
        /// <summary>
        /// All six commands are created in the constructor with this model as owner. Only
        /// BackButtonClicked and OnRestart get handlers here; the others are only invoked from this
        /// class.
        /// </summary>
        private Command _sendungenLetterChosen;
        private Command _hideBackButton;
        private Command _backButtonClicked;
        private Command _onRestart;
        private Command _onScrollStarted;
        private Command _onScrollFinished;

        /// <summary>
        /// Holds one element of a Levels array. Because Levels builds new objects on every read,
        /// this may differ from the instance a later Levels[n] returns.
        /// </summary>
        private OverlayLevel _currentLevel;
        private string _chosenLetter;
        /// <summary>
        /// State is the navigation state this overlay was opened with; NewState is derived from it
        /// once and then reused for every teaser query.
        /// </summary>
        private NavigationState _state;
        private NavigationState _newState;
        private bool _showPager;

        /// <summary>
        /// Read by the Levels getter when it rebuilds. Every visibility change sets these together
        /// with _levels[n].IsVisible so the next rebuild keeps the same visibility.
        /// </summary>
        public bool FirstLevelVisible = true;
        public bool SecondLevelVisible;
        public bool ThirdLevelVisible;
        /// <summary>
        /// The last array built by or assigned to Levels. UpdateItems writes into it directly, so
        /// Levels must have been read at least once before that.
        /// </summary>
        private OverlayLevel[] _levels;
        /// <summary>
        /// Keeps the Choice built from the channel list, so ResetSendungenTabs can restore it after
        /// SendungenTabs was replaced.
        /// </summary>
        private Choice _defaultSendungenTabs;
        private Choice _sendungenTabs;
        /// <summary>
        /// Letters in the same order as the non-dummy tabs of SendungenTabs, so QueryLetters[i] is
        /// the letter behind tab i.
        /// </summary>
        public List<string> _queryLetters;

        private TopLevelNavigationItem _navigationItem;
        private OverlayItem _currentOverlayItem;

        /// <summary>
        /// Second and third level items are replaced by UpdateItems each time an entry is opened.
        /// </summary>
        private OverlayItem[] _secondLevelItems;
        private OverlayItem[] _thirdLevelItems;

        /// <summary>
        /// Per-page first-level caches, each filled on first read and kept for the life of the
        /// model.
        /// </summary>
        private OverlayItem[] _startPageItems;
        private OverlayItem[] _newsPageItems;
        private OverlayItem[] _missedProgramsPageItems;
        private OverlayItem[] _livePageItems;
        private OverlayItem[] _themenItems;
        private OverlayItem[] _rubrikenItems;
        private OverlayItem[] _sendungenAZItems;
        private OverlayItem[] _eventPageItems;
        #endregion

        #region commands

        public Command SendungenLetterChosen
        {
            get { return _sendungenLetterChosen; }
            set { _sendungenLetterChosen = value; }
        }
        public Command HideBackButton
        {
            get { return _hideBackButton; }
            set { _hideBackButton = value; }
        }
        public Command BackButtonClicked
        {
            get { return _backButtonClicked; }
            set { _backButtonClicked = value; }
        }
        public Command OnRestart
        {
            get { return _onRestart; }
            set { _onRestart = value; }
        }
        public Command OnScrollStarted
        {
            get { return _onScrollStarted; }
            set { _onScrollStarted = value; }
        }
        public Command OnScrollFinished
        {
            get { return _onScrollFinished; }
            set { _onScrollFinished = value; }
        }

        #endregion

        /// <summary>
        /// The commands must exist before any handler is attached, so they are created first.
        /// </summary>
        public OverlayModel()
        {
            SendungenLetterChosen = new Command(this);
            BackButtonClicked = new Command(this);
            OnRestart = new Command(this);
            HideBackButton = new Command(this);
            OnScrollStarted = new Command(this);
            OnScrollFinished = new Command(this);

            // Steps one level back from CurrentLevel.LevelNumber. The visibility flags are written
            // before Levels is read so the rebuilt levels carry the new visibility.
            BackButtonClicked.Invoked += delegate(object s, EventArgs o)
            {

                // At level 0 there is nowhere to go back to, so the pager and back button are
                // hidden and nothing else changes.
                if (CurrentLevel.LevelNumber == 0)
                {
                    ShowPager = false;
                    HideBackButton.Invoke();
                    return;
                }
                // From level 1 the first level becomes the only visible one and CurrentLevel is
                // taken from a fresh Levels array.
                if (CurrentLevel.LevelNumber == 1)
                {
                    FirstLevelVisible = _levels[0].IsVisible = true;
                    SecondLevelVisible = _levels[1].IsVisible = false;
                    ThirdLevelVisible = _levels[2].IsVisible = false;
                    FirePropertyChanged("Levels");
                    CurrentLevel = Levels[0];

                    // On the first level only the A–Z and live pages page their entries. For
                    // example, a live page with 6 entries gets a new pager starting at 0, and
                    // scroll commands are enabled because 6 > 4.
                    ShowPager = IsSengungenAZ || IsLive;
                    if (ShowPager)
                    {
                        CurrentLevel.Pager = new OverlayItemPager(CurrentLevel.Items, 4, 0);
                        // This flag gates HandleScrollCallStart and HandleScrollCallEnd, so the
                        // scroll commands fire only when there are more entries than the 4 passed
                        // to the pager.
                        _scrollCommandInvoke = CurrentLevel.Items.Length > 4;
                    }
                }
                else if ((CurrentLevel.LevelNumber == 2) || (CurrentLevel.LevelNumber == 3))
                {
                    // For LevelNumber 2 the second level is shown and becomes current; for 3 the
                    // third level. In both cases the first level is hidden and the pager is
                    // rebuilt from the chosen level's items.
                    FirstLevelVisible = _levels[0].IsVisible = false;
                    SecondLevelVisible = _levels[1].IsVisible = CurrentLevel.LevelNumber == 2;
                    ThirdLevelVisible = _levels[2].IsVisible = CurrentLevel.LevelNumber == 3;
                    FirePropertyChanged("Levels");
                    CurrentLevel = CurrentLevel.LevelNumber == 2 ? Levels[1] : Levels[2];
                    ShowPager = true;
                    CurrentLevel.Pager = new OverlayItemPager(CurrentLevel.Items, 4, 0);
                    _scrollCommandInvoke = CurrentLevel.Items.Length > 4;
                }
            };

            // Returns the overlay to its first level, whatever level is current, and hides the
            // back button first.
            OnRestart.Invoked += delegate(object s, EventArgs o)
            {
                HideBackButton.Invoke();

                FirstLevelVisible = _levels[0].IsVisible = true;
                SecondLevelVisible = _levels[1].IsVisible = false;
                ThirdLevelVisible = _levels[2].IsVisible = false;
                FirePropertyChanged("Levels");
                CurrentLevel = Levels[0];

                // Unlike the back handler, only the live page keeps a pager after a restart; the
                // A–Z page does not.
                ShowPager = IsLive;
                if (ShowPager)
                {
                    CurrentLevel.Pager = new OverlayItemPager(CurrentLevel.Items, 4, 0);
                    _scrollCommandInvoke = CurrentLevel.Items.Length > 4;
                }
            };
        }
        #region properties

        /// <summary>
        /// Falls back to the first element of a freshly built Levels array on first read.
        /// </summary>
        public OverlayLevel CurrentLevel
        {
            get
            {
                if (_currentLevel == null)
                {
                    _currentLevel = Levels[0];
                }
                return _currentLevel;
            }
            set
            {
                _currentLevel = value;
                FirePropertyChanged("CurrentLevel");
            }
        }

        public string ChosenLetter
        {
            get { return _chosenLetter; }
            set
            {
                _chosenLetter = value;
                FirePropertyChanged("ChosenLetter");
            }
        }

        /// <summary>
        /// Shortcut to the application's shared navigation model, which serves every teaser query
        /// in this class.
        /// </summary>
        public NavigationModel Navigation
        {
            get { return Application.Current.Navigation; }
        }
        public NavigationState State
        {
            get { return _state; }
            set { _state = value; }
        }
        /// <summary>
        /// Computed once from State and NavigationItem and then cached until replaced through the
        /// setter. State must be set before the first read.
        /// </summary>
        public NavigationState NewState
        {
            get
            {
                if (_newState == null)
                {
                    // If State has no variant for this navigation item, the current State itself
                    // is used.
                    _newState = State.NewForTopNavigation(NavigationItem) ?? State;
                }
                return _newState;
            }
            set { _newState = value; }
        }
        /// <summary>
        /// Clears the overlay focus flag before handing control to the navigation item.
        /// </summary>
        public void Navigate()
        {
            Application.Current.Navigation.OverlayNavigationHasFocus = false;
            NavigationItem.ChangeNavigation();
        }
        /// <summary>
        /// Each known key maps to a dictionary entry via ConfigurationHelper. An unknown key yields
        /// an empty string. The "live" and "JALRINO_TV" keys share one title.
        /// </summary>
        public string Title
        {
            get
            {
                string title = "";
                if (this.NavigationItem.Key == "start") { title = ConfigurationHelper.GetDictionaryKeyValue("titel_zur-startseite"); }
                if (this.NavigationItem.Key == "news") { title = ConfigurationHelper.GetDictionaryKeyValue("titel_zu-nachrichten"); }
                if (this.NavigationItem.Key == "verpasst") { title = ConfigurationHelper.GetDictionaryKeyValue("titel_zu-sendung-verpasst"); }
                if ((this.NavigationItem.Key == "live") || (this.NavigationItem.Key == "JALRINO_TV")) { title = ConfigurationHelper.GetDictionaryKeyValue("titel_zu-live"); }
                if (this.NavigationItem.Key == "themen") { title = ConfigurationHelper.GetDictionaryKeyValue("titel_zu-themen"); }
                if (this.NavigationItem.Key == "rubriken") { title = ConfigurationHelper.GetDictionaryKeyValue("titel_zu-rubriken"); }
                if (this.NavigationItem.Key == "a_z") { title = ConfigurationHelper.GetDictionaryKeyValue("titel_zu-sendungen-az"); }
                // The event key uses a fixed German label instead of a dictionary lookup.
                if (this.NavigationItem.Key == "event") { title = "Zur Übersicht"; }

                return title;
            }
        }
        /// <summary>
        /// Every assignment raises ShowPager, even when the value does not change.
        /// </summary>
        public bool ShowPager
        {
            get
            {
                return _showPager;
            }
            set
            {
                _showPager = value;
                FirePropertyChanged("ShowPager");
            }
        }

        /// <summary>
        /// True for the two keys that the Levels getter also treats as the live page.
        /// </summary>
        public bool IsLive
        {
            get
            {
                if ((this.NavigationItem.Key == "live") || (this.NavigationItem.Key == "JALRINO_TV")) { return true; }
                return false;
            }
        }
        /// <summary>
        /// Builds a new three-element array on every read. Element 0 holds the item list matching
        /// NavigationItem.Key, and elements 1 and 2 hold the current second and third level items.
        /// All three share the page type of that key.
        /// </summary>
        public OverlayLevel[] Levels
        {
            get
            {
                PageType pageType = PageType.None;
                // If the key matches none of the branches below, element 0 stays null and the page
                // type stays None.
                _levels = new OverlayLevel[3];
                if (this.NavigationItem.Key == "start")
                {
                    pageType = PageType.StartPage;
                    _levels[0] = new OverlayLevel(this.StartPageItems, this.FirstLevelVisible, pageType, 0);
                }
                if (this.NavigationItem.Key == "news")
                {
                    pageType = PageType.NewsPage;
                    _levels[0] = new OverlayLevel(this.NewsPageItems, this.FirstLevelVisible, pageType, 0);
                }
                if (this.NavigationItem.Key == "verpasst")
                {
                    pageType = PageType.SendungenVerpasst;
                    _levels[0] = new OverlayLevel(this.MissedProgramsPageItems, this.FirstLevelVisible, pageType, 0);
                }
                if ((this.NavigationItem.Key == "live") || (this.NavigationItem.Key == "JALRINO_TV"))
                {
                    pageType = PageType.Live;
                    _levels[0] = new OverlayLevel(this.LivePageItems, this.FirstLevelVisible, pageType, 0);
                }
                if (this.NavigationItem.Key == "themen")
                {
                    pageType = PageType.Themen;
                    _levels[0] = new OverlayLevel(this.ThemenItems, this.FirstLevelVisible, pageType, 0);
                }
                if (this.NavigationItem.Key == "rubriken")
                {
                    pageType = PageType.Rubriken;
                    _levels[0] = new OverlayLevel(this.RubrikenItems, this.FirstLevelVisible, pageType, 0);
                }
                if (this.NavigationItem.Key == "a_z")
                {
                    pageType = PageType.SendungenAZ;
                    _levels[0] = new OverlayLevel(this.SendungenAZItems, this.FirstLevelVisible, pageType, 0);
                }
                if (this.NavigationItem.Key == "event")
                {
                    pageType = PageType.Event;
                    // Event pages build their items from the navigation item's EventID; see
                    // GetEventPageItems for how these are cached.
                    _levels[0] = new OverlayLevel(this.GetEventPageItems(this.NavigationItem.EventID), this.FirstLevelVisible, pageType, 0);
                }
                // The second and third levels are always created, even when empty, so indexes 1
                // and 2 are always valid.
                _levels[1] = new OverlayLevel(this.SecondLevelItems, SecondLevelVisible, pageType, 1);
                _levels[2] = new OverlayLevel(this.ThirdLevelItems, ThirdLevelVisible, pageType, 2);
                return _levels;
            }
            // Used by ChangeTab to store a rebuilt array and notify the view in one step.
            set
            {
                _levels = value;
                FirePropertyChanged("Levels");
            }
        }
        public bool IsSengungenAZ
        {
            get
            {
                return (this.NavigationItem.Key == "a_z");
            }
        }
        public bool IsSengungenMissed
        {
            get
            {
                return (this.NavigationItem.Key == "verpasst");
            }
        }
        /// <summary>
        /// Builds the letter tabs for the A–Z page from the channel list on first read. If the
        /// navigation model returns no list, null is returned and the build is retried on the next
        /// read.
        /// </summary>
        public Choice SendungenTabs
        {
            get
            {
                if (_sendungenTabs == null)
                {
                    _defaultSendungenTabs = new Choice();
                    channellist list = Navigation.GetSendungenAbisZChannels();
                    if (list != null)
                    {
                        // One tab per channel entry plus a trailing dummy tab. For example, 3
                        // entries give 4 tabs.
                        Command[] tabs = new Command[list.channel.Length + 1];
                        List<string> letters = new List<string>();

                        string lastLetter = "";
                        string tmpLetter = "";

                        bool lastLetterAvailable = false;
                        bool lastLetterAdded = false;

                        // h is the next free tab index and lags behind channelIndex once the
                        // "Item09" entry has been skipped.
                        int h = 0;
                        for (int channelIndex = 0; channelIndex < list.channel.Length; channelIndex++)
                        {
                            string letter = list.channel[channelIndex].initialLetter.ToString();
                            // The entry whose letter text is "Item09" is shown as "0-9" and held
                            // back so it can be placed after all other letters.
                            if (letter == "Item09")
                            {
                                letter = "0-9";
                                
                                lastLetter = letter;
                                tmpLetter = letter;
                                lastLetterAvailable = list.channel[channelIndex].Value;
                                
                                lastLetterAdded = true;

                                // The decrement cancels the increment below, so the next real
                                // letter takes this tab index. For example, with entries [Item09,
                                // A, B], A goes to tab 0 and B to tab 1.
                                h--;
                            }
                            else
                            {
                                tabs[h] = new Command(this);
                                tabs[h].Description = letter;
                                tabs[h].Available = list.channel[channelIndex].Value;
                                letters.Add(letter);
                            }
                            h++;
                        }
                        // The held-back entry goes into the last real slot. In the example above,
                        // "0-9" becomes tab 2 and the third letter in QueryLetters, so tabs and
                        // letters stay aligned.
                        if (lastLetterAdded)
                        {
                            letters.Add(lastLetter);
                            tabs[list.channel.Length - 1] = new Command(this);
                            tabs[list.channel.Length - 1].Description = tmpLetter;
                            tabs[list.channel.Length - 1].Available = lastLetterAvailable;
                        }

                        // The dummy tab is unavailable and is chosen initially, so no real letter
                        // is selected until the user picks one.
                        tabs[list.channel.Length] = new Command(this);
                        tabs[list.channel.Length].Available = false;
                        tabs[list.channel.Length].Description = "DUMMY_OPT";

                        this.QueryLetters = letters;
                        this._defaultSendungenTabs.Options = tabs;
                        // Choosing index Length selects the dummy tab; ChangeTab ignores this
                        // index because QueryLetters has only Length entries.
                        this._defaultSendungenTabs.ChosenIndex = list.channel.Length;
                        _sendungenTabs = _defaultSendungenTabs;
                    }
                }
                return _sendungenTabs;
            }
            set
            {
                _sendungenTabs = value;
                FirePropertyChanged("SendungenTabs");
            }
        }

        public List<string> QueryLetters
        {
            get { return _queryLetters; }
            set { _queryLetters = value; }
        }

        public TopLevelNavigationItem NavigationItem
        {
            get { return _navigationItem; }
            set
            {
                _navigationItem = value;
                FirePropertyChanged("NavigationItem");
            }
        }
        public OverlayItem CurrentOverlayItem
        {
            get { return _currentOverlayItem; }
            set
            {
                _currentOverlayItem = value;
                FirePropertyChanged("CurrentOverlayItem");
            }
        }
        /// <summary>
        /// Sets the item without fetching anything; UpdateItems or SetAndPlayCurrentOverlayItem
        /// does the fetching.
        /// </summary>
        public void SetCurrentOverlayItem(OverlayItem item)
        {
            CurrentOverlayItem = item;
        }
        /// <summary>
        /// Asks for a single teaser for the item and plays it directly. An empty or null result
        /// does nothing.
        /// </summary>
        public void SetAndPlayCurrentOverlayItem(OverlayItem item)
        {
            SetCurrentOverlayItem(item);
            Teaser[] teasers = GetTeasers(CurrentOverlayItem, 1);
            if (teasers != null)
            {
                if (teasers.Length > 0) { teasers[0].NavigateAndPlay(); }
            }
        }

        /// <summary>
        /// Until the first UpdateItems call, the second level holds four empty teaser placeholders.
        /// </summary>
        public OverlayItem[] SecondLevelItems
        {
            get
            {
                if (_secondLevelItems == null)
                {
                    _secondLevelItems = new OverlayItem[4];
                    _secondLevelItems[0] = new OverlayItem("", "", null, OverlayItemType.Teaser, false, TeaserListChoiceType.None, PageType.None, 2);
                    _secondLevelItems[1] = new OverlayItem("", "", null, OverlayItemType.Teaser, false, TeaserListChoiceType.None, PageType.None, 2);
                    _secondLevelItems[2] = new OverlayItem("", "", null, OverlayItemType.Teaser, false, TeaserListChoiceType.None, PageType.None, 2);
                    _secondLevelItems[3] = new OverlayItem("", "", null, OverlayItemType.Teaser, false, TeaserListChoiceType.None, PageType.None, 2);
                }
                return _secondLevelItems;
            }
            set
            {
                _secondLevelItems = value;
                FirePropertyChanged("SecondLevelItems");
            }
        }

        /// <summary>
        /// The third level starts empty.
        /// </summary>
        public OverlayItem[] ThirdLevelItems
        {
            get
            {
                if (_thirdLevelItems == null)
                {
                    _thirdLevelItems = new OverlayItem[0];
                }
                return _thirdLevelItems;
            }
            set
            {
                _thirdLevelItems = value;
                FirePropertyChanged("ThirdLevelItems");
            }
        }

        /// <summary>
        /// Loads the A–Z entries for one letter tab and makes them the first level. Indexes at or
        /// past the letter count, such as the dummy tab, are ignored.
        /// </summary>
        public void ChangeTab(int tabIndex)
        {
            if (this.QueryLetters.Count <= tabIndex) { return; }
            // Requests up to 25 teasers, passing the chosen letter as both letter arguments.
            Teaser[] teasers = Navigation.GetSendungenAbisZTeasers(25, QueryLetters[tabIndex], QueryLetters[tabIndex], NewState);

            ChosenLetter = QueryLetters[tabIndex];

            OverlayItem[] sendungenAzItems = new OverlayItem[teasers.Length];
            for (int h = 0; h < teasers.Length; h++)
            {
                // Items for a letter are first-level entries (last argument 1) of the A–Z page
                // type.
                sendungenAzItems[h] = new OverlayItem(teasers[h].ID,
                                                      "",
                                                      teasers[h],
                                                      OverlayItemType.Teaser,
                                                      teasers[h].IsChannel && !teasers[h].IsEinzelsendung,
                                                      TeaserListChoiceType.None,
                                                      PageType.SendungenAZ,
                                                      1);
            }
            // SendungenAZItems does not notify, so Levels is rebuilt and reassigned to raise a
            // Levels change that carries the new items.
            this.SendungenAZItems = sendungenAzItems;
            this.Levels = this.Levels;
            SendungenLetterChosen.Invoke();

            // The pager starts at 0 for the new list. Scroll commands fire only when more than 4
            // items arrived, so 3 teasers show no scrolling.
            CurrentLevel.Pager = new OverlayItemPager(sendungenAzItems, 4, 0);
            ShowPager = true;
            _scrollCommandInvoke = sendungenAzItems.Length > 4;
            // Both scroll commands are called back to back; the finish command arrives about 500
            // ms later on the UI thread (see HandleScrollCallEnd).
            HandleScrollCallStart();
            HandleScrollCallEnd();
        }
        /// <summary>
        /// Fetches up to 25 teasers for CurrentOverlayItem and shows them one level deeper. An item
        /// with Level 1 opens the second level, and one with Level 2 opens the third.
        /// CurrentOverlayItem must be set and Levels must have been read first.
        /// </summary>
        public void UpdateItems()
        {
            Teaser[] teasers = GetTeasers(CurrentOverlayItem, 25);
            // An empty result still opens the next level, showing an empty list.
            OverlayItem[] items = new OverlayItem[0];
            if (teasers.Length > 0)
            {
                items = new OverlayItem[teasers.Length];
                for (int h = 0; h < teasers.Length; h++)
                {
                    // New items inherit the list type and page type of the item that was opened.
                    items[h] = new OverlayItem(teasers[h].ID,
                                               "",
                                               teasers[h],
                                               OverlayItemType.Teaser,
                                               teasers[h].IsChannel && !teasers[h].IsEinzelsendung,
                                               this.CurrentOverlayItem.TeaserListType,
                                               this.CurrentOverlayItem.PageType,
                                               2);
                }
            }

            // The visibility flags and _levels entries are set together so that both the existing
            // array and the next Levels rebuild show the same state.
            if (this.CurrentOverlayItem.Level == 1)
            {
                this._levels[0].IsVisible = false;
                this._levels[1].IsVisible = true;
                this._levels[2].IsVisible = false;
                FirstLevelVisible = false;
                SecondLevelVisible = true;
                ThirdLevelVisible = false;
                FirePropertyChanged("Levels");

                // The items are stored before Levels[1] is read, so the rebuilt level contains
                // them.
                SecondLevelItems = items;
                CurrentLevel = Levels[1];
                CurrentLevel.Pager = new OverlayItemPager(items, 4, 0);
                _scrollCommandInvoke = items.Length > 4;
                ShowPager = true;
            }
            if (this.CurrentOverlayItem.Level == 2)
            {
                this._levels[0].IsVisible = false;
                this._levels[1].IsVisible = false;
                this._levels[2].IsVisible = true;
                FirstLevelVisible = false;
                SecondLevelVisible = false;
                ThirdLevelVisible = true;
                FirePropertyChanged("Levels");

                // The items are stored before Levels[2] is read, for the same reason as on the
                // second level.
                ThirdLevelItems = items;
                CurrentLevel = Levels[2];
                CurrentLevel.Pager = new OverlayItemPager(items, 4, 0);
                _scrollCommandInvoke = items.Length > 4;
                ShowPager = true;
            }
            // Raised again at the end so listeners see the final state, including when Level is
            // neither 1 nor 2 and nothing above changed.
            FirePropertyChanged("Levels");
        }

        /// <summary>
        /// Chooses the navigation query by item type and page type. Overview entries query by their
        /// own ID; teaser entries query current broadcasts for their teaser's ID. Overview entries
        /// of other page types return an empty array.
        /// </summary>
        private Teaser[] GetTeasers(OverlayItem item, int maxCount)
        {
            Teaser[] teasers = new Teaser[0];

            if (item.Type == OverlayItemType.Overview)
            {
                if ((item.PageType == PageType.Event) || (item.PageType == PageType.StartPage))
                {
                    // Event and start page overviews use the page-teaser query with false as the
                    // last flag; news overviews differ only in passing true.
                    teasers = Navigation.GetPageTeasers(item.ID, item.TeaserListType, maxCount, 0, NewState, false);
                }
                else if (item.PageType == PageType.NewsPage)
                {
                    teasers = Navigation.GetPageTeasers(item.ID, item.TeaserListType, maxCount, 0, NewState, true);
                }
                else if (item.PageType == PageType.SendungenVerpasst)
                {
                    // For missed programs, the item ID is the startdate/enddate query string built
                    // in MissedProgramsPageItems.
                    teasers = Navigation.GetSendungVerpasstTeasers(maxCount, 0, item.ID, NewState);
                }
            }
            else
            {
                // For teaser entries the last flag is true only on the missed-programs page.
                if (item.PageType == PageType.SendungenVerpasst)
                {
                    teasers = Navigation.GetPageTeasers(item.Teaser.ID, TeaserListChoiceType.CurrentBroadcasts, maxCount, 0, NewState, true);
                }
                else
                {
                    teasers = Navigation.GetPageTeasers(item.Teaser.ID, TeaserListChoiceType.CurrentBroadcasts, maxCount, 0, NewState, false);
                }
            }

            return teasers;
        }

        /// <summary>
        /// Starts true and is reassigned whenever a pager is built, from the item count compared to
        /// 4.
        /// </summary>
        private bool _scrollCommandInvoke = true;
        /// <summary>
        /// Invokes OnScrollStarted immediately on the calling thread when scrolling is enabled.
        /// </summary>
        public void HandleScrollCallStart()
        {
            if (_scrollCommandInvoke)
            {
                OnScrollStarted.Invoke();
            }
        }
        /// <summary>
        /// Signals OnScrollFinished after a delay without blocking the caller: a new thread waits
        /// 500 ms and then queues the command through Application.DeferredInvoke so it runs on the
        /// UI thread.
        /// </summary>
        public void HandleScrollCallEnd()
        {
            if (_scrollCommandInvoke)
            {
                // The try covers only creating and starting the thread; the delayed work runs
                // later, outside this block.
                try
                {
                    new Thread(delegate()
                    {
                        Thread.Sleep(500);
                        Microsoft.MediaCenter.UI.Application.DeferredInvoke(delegate { OnScrollFinished.Invoke(); }, null, TimeSpan.Zero);
                    }).Start();
                }
                catch (Exception e)
                {
                    Logger.Log(e);
                }
            }
        }
        #endregion

        #region Level2 navigation

        /// <summary>
        /// Thematic start page teasers come first, followed by three fixed overview entries. For
        /// example, 2 thematic teasers give 5 items, with the fixed ones at indexes 2 to 4.
        /// </summary>
        public OverlayItem[] StartPageItems
        {
            get
            {
                if (_startPageItems == null)
                {
                    Teaser[] thematic = GetStartpageThematicTeasers();
                    // Sized for all thematic teasers plus the three fixed entries.
                    _startPageItems = new OverlayItem[3 + thematic.Length];

                    for (int h = 0; h < thematic.Length; h++)
                    {
                        _startPageItems[h] = new OverlayItem(thematic[h].ID,
                                                             "",
                                                             thematic[h],
                                                             OverlayItemType.Teaser,
                                                             thematic[h].IsChannel && !thematic[h].IsEinzelsendung,
                                                             TeaserListChoiceType.None,
                                                             PageType.StartPage,
                                                             1);
                    }
                    // The fixed entries differ only in ID, label and list type; their teasers are
                    // loaded on demand by GetTeasers.
                    _startPageItems[thematic.Length + 0] = new OverlayItem("_STARTSEITE", "Tipps", null, OverlayItemType.Overview, true, TeaserListChoiceType.EditorsChoice, PageType.StartPage, 1);
                    _startPageItems[thematic.Length + 1] = new OverlayItem("_GLOBAL", "Meist gesehen", null, OverlayItemType.Overview, true, TeaserListChoiceType.MostViewed, PageType.StartPage, 1);
                    _startPageItems[thematic.Length + 2] = new OverlayItem("_STARTSEITE", "Aktuellste", null, OverlayItemType.Overview, true, TeaserListChoiceType.CurrentBroadcasts, PageType.StartPage, 1);
                }
                return _startPageItems;
            }
        }
        /// <summary>
        /// Lists up to two news topics followed by two fixed overview entries, so the array holds 2
        /// to 4 items.
        /// </summary>
        public OverlayItem[] NewsPageItems
        {
            get
            {
                if (_newsPageItems == null)
                {
                    // At most 5 current news teasers are checked. Teasers with a null Value are
                    // skipped, and only thema or topthema types are kept, up to 2. For example, if
                    // teasers 1, 3 and 4 qualify, only 1 and 3 are used.
                    Teaser[] teasers = GetAktuellste("_NACHRICHTEN", 5, 0);
                    List<Teaser> list = new List<Teaser>();
                    int amountLimit = 2;
                    int validItems = 0;
                    foreach (Teaser teaser in teasers)
                    {
                        if (validItems == amountLimit) { break; }
                        if (teaser.Value != null)
                        {
                            if ((teaser.Value.type == type.thema) || (teaser.Value.type == type.topthema))
                            {
                                list.Add(teaser); validItems++;
                            }
                        }
                    }
                    teasers = list.ToArray();

                    // Sized for the kept teasers plus the two fixed entries.
                    _newsPageItems = new OverlayItem[2 + teasers.Length];
                    int h;
                    for (h = 0; h < teasers.Length; h++)
                    {
                        _newsPageItems[h] = new OverlayItem(teasers[h].ID,
                                                            "",
                                                            teasers[h],
                                                            OverlayItemType.Teaser,
                                                            teasers[h].IsChannel && !teasers[h].IsEinzelsendung,
                                                            TeaserListChoiceType.CurrentBroadcasts,
                                                            PageType.NewsPage,
                                                            1);
                    }
                    // The two overview entries share the news ID and differ only in list type.
                    _newsPageItems[teasers.Length + 0] = new OverlayItem("_NACHRICHTEN", "Ganze Sendungen", null, OverlayItemType.Overview, true, TeaserListChoiceType.FullBroadcast, PageType.NewsPage, 1);
                    _newsPageItems[teasers.Length + 1] = new OverlayItem("_NACHRICHTEN", "Aktuellste", null, OverlayItemType.Overview, true, TeaserListChoiceType.CurrentBroadcasts, PageType.NewsPage, 1);
                }
                return _newsPageItems;
            }
        }

        /// <summary>
        /// Six one-day overview entries, from today back to five days ago. They are built on first
        /// read, so they keep the days of that moment for the life of the model.
        /// </summary>
        public OverlayItem[] MissedProgramsPageItems
        {
            get
            {
                if (_missedProgramsPageItems == null)
                {
                    _missedProgramsPageItems = new OverlayItem[6];

                    // The ID is a query string with the same six-digit ddMMyy day as start and
                    // end, covering one day. The label uses German-culture long weekday and month
                    // names.
                    _missedProgramsPageItems[0] = new OverlayItem("startdate=" + DateTime.Now.ToString("ddMMyy")
                                                                 + "&enddate=" + DateTime.Now.ToString("ddMMyy")
                            ,
                                                              "Heute, " + DateTime.Now.ToString("dddd dd. MMMM yyyy", new CultureInfo("DE-de").DateTimeFormat),
                                                              null,
                                                              OverlayItemType.Overview,
                                                              true,
                                                              TeaserListChoiceType.None,
                                                              PageType.SendungenVerpasst,
                                                              1);
                    // Only today and yesterday get a word prefix; the older four days show the
                    // formatted date alone.
                    _missedProgramsPageItems[1] = new OverlayItem("startdate=" + DateTime.Now.AddDays(-1).ToString("ddMMyy")
                                                                 + "&enddate=" + DateTime.Now.AddDays(-1).ToString("ddMMyy")
                            ,
                                                              "Gestern, " + DateTime.Now.AddDays(-1).ToString("dddd dd. MMMM yyyy", new CultureInfo("DE-de").DateTimeFormat),
                                                              null,
                                                              OverlayItemType.Overview,
                                                              true,
                                                              TeaserListChoiceType.None,
                                                              PageType.SendungenVerpasst,
                                                              1);
                    _missedProgramsPageItems[2] = new OverlayItem("startdate=" + DateTime.Now.AddDays(-2).ToString("ddMMyy")
                                                                 + "&enddate=" + DateTime.Now.AddDays(-2).ToString("ddMMyy")
                            ,
                                                              DateTime.Now.AddDays(-2).ToString("dddd dd. MMMM yyyy", new CultureInfo("DE-de").DateTimeFormat),
                                                              null,
                                                              OverlayItemType.Overview,
                                                              true,
                                                              TeaserListChoiceType.None,
                                                              PageType.SendungenVerpasst,
                                                              1);
                    _missedProgramsPageItems[3] = new OverlayItem("startdate=" + DateTime.Now.AddDays(-3).ToString("ddMMyy")
                                                                 + "&enddate=" + DateTime.Now.AddDays(-3).ToString("ddMMyy")
                            ,
                                                              DateTime.Now.AddDays(-3).ToString("dddd dd. MMMM yyyy", new CultureInfo("DE-de").DateTimeFormat),
                                                              null,
                                                              OverlayItemType.Overview,
                                                              true,
                                                              TeaserListChoiceType.None,
                                                              PageType.SendungenVerpasst,
                                                              1);
                    _missedProgramsPageItems[4] = new OverlayItem("startdate=" + DateTime.Now.AddDays(-4).ToString("ddMMyy")
                                                                 + "&enddate=" + DateTime.Now.AddDays(-4).ToString("ddMMyy")
                            ,
                                                              DateTime.Now.AddDays(-4).ToString("dddd dd. MMMM yyyy", new CultureInfo("DE-de").DateTimeFormat),
                                                              null,
                                                              OverlayItemType.Overview,
                                                              true,
                                                              TeaserListChoiceType.None,
                                                              PageType.SendungenVerpasst,
                                                              1);
                    _missedProgramsPageItems[5] = new OverlayItem("startdate=" + DateTime.Now.AddDays(-5).ToString("ddMMyy")
                                                                 + "&enddate=" + DateTime.Now.AddDays(-5).ToString("ddMMyy")
                            ,
                                                              DateTime.Now.AddDays(-5).ToString("dddd dd. MMMM yyyy", new CultureInfo("DE-de").DateTimeFormat),
                                                              null,
                                                              OverlayItemType.Overview,
                                                              true,
                                                              TeaserListChoiceType.None,
                                                              PageType.SendungenVerpasst,
                                                              1);
                }
                return _missedProgramsPageItems;
            }
        }

        /// <summary>
        /// Lists up to 25 live teasers, each with an empty ID, and also sets a pager on the current
        /// level.
        /// </summary>
        public OverlayItem[] LivePageItems
        {
            get
            {
                if (_livePageItems == null)
                {
                    Teaser[] teasers = this.GetLive(25);
                    _livePageItems = new OverlayItem[teasers.Length];
                    for (int h = 0; h < teasers.Length; h++)
                    {
                        _livePageItems[h] = new OverlayItem("",
                                                            "",
                                                            teasers[h],
                                                            OverlayItemType.Teaser,
                                                            teasers[h].IsChannel && !teasers[h].IsEinzelsendung,
                                                            TeaserListChoiceType.None,
                                                            PageType.Live,
                                                            1);
                    }
                    // The cache is assigned before CurrentLevel is read. On a live page that read
                    // may rebuild Levels, which calls back into this getter and then returns the
                    // cached array instead of recursing.
                    CurrentLevel.Pager = new OverlayItemPager(_livePageItems, 4, 0);
                }
                return _livePageItems;
            }
        }
        /// <summary>
        /// Lists up to 25 topic teasers as first-level entries with empty IDs; GetTeasers uses each
        /// teaser's own ID.
        /// </summary>
        public OverlayItem[] ThemenItems
        {
            get
            {
                if (_themenItems == null)
                {
                    Teaser[] teasers = this.GetThemen();
                    _themenItems = new OverlayItem[teasers.Length];
                    for (int h = 0; h < teasers.Length; h++)
                    {
                        _themenItems[h] = new OverlayItem("",
                                                            "",
                                                            teasers[h],
                                                            OverlayItemType.Teaser,
                                                            teasers[h].IsChannel && !teasers[h].IsEinzelsendung,
                                                            TeaserListChoiceType.None,
                                                            PageType.Themen,
                                                            1);
                    }
                }
                return _themenItems;
            }
        }
        /// <summary>
        /// Lists up to 25 rubric teasers, built the same way as ThemenItems.
        /// </summary>
        public OverlayItem[] RubrikenItems
        {
            get
            {
                if (_rubrikenItems == null)
                {
                    Teaser[] teasers = this.GetRubriken();
                    _rubrikenItems = new OverlayItem[teasers.Length];
                    for (int h = 0; h < teasers.Length; h++)
                    {
                        _rubrikenItems[h] = new OverlayItem("",
                                                            "",
                                                            teasers[h],
                                                            OverlayItemType.Teaser,
                                                            teasers[h].IsChannel && !teasers[h].IsEinzelsendung,
                                                            TeaserListChoiceType.None,
                                                            PageType.Rubriken,
                                                            1);
                    }
                }
                return _rubrikenItems;
            }
        }
        /// <summary>
        /// Empty until ChangeTab stores a letter's teasers. The setter does not notify, so callers
        /// must raise a Levels change themselves.
        /// </summary>
        public OverlayItem[] SendungenAZItems
        {
            get
            {
                if (_sendungenAZItems == null)
                {
                    _sendungenAZItems = new OverlayItem[0];
                }
                return _sendungenAZItems;
            }
            set
            {
                _sendungenAZItems = value;
            }
        }
        /// <summary>
        /// Two overview entries for the event, labelled through ResourceManager. They are cached on
        /// the first call, so later calls return the entries built for the first eventID.
        /// </summary>
        public OverlayItem[] GetEventPageItems(string eventID)
        {
            if (_eventPageItems == null)
            {
                ResourceManager manager = new ResourceManager();
                _eventPageItems = new OverlayItem[2];
                _eventPageItems[0] = new OverlayItem(eventID, manager.GetKeyValue("titel_meist-gesehen"), null, OverlayItemType.Overview, true, TeaserListChoiceType.MostViewed, PageType.Event, 1);
                _eventPageItems[1] = new OverlayItem(eventID, manager.GetKeyValue("titel_aktuellste"), null, OverlayItemType.Overview, true, TeaserListChoiceType.CurrentBroadcasts, PageType.Event, 1);
            }
            return _eventPageItems;
        }

        /// <summary>
        /// Selects the last option again, which is the dummy tab, and reassigns the default Choice
        /// so SendungenTabs raises a change. SendungenTabs must first have been built from a
        /// non-null channel list.
        /// </summary>
        public void ResetSendungenTabs()
        {
            this._defaultSendungenTabs.ChosenIndex = ((Command[])this._defaultSendungenTabs.Options).Length - 1;
            SendungenTabs = this._defaultSendungenTabs;
        }
        #endregion

        #region private methods
        /// <summary>
        /// Copies the start page thematic teasers into a new array, keeping their order.
        /// </summary>
        private Teaser[] GetStartpageThematicTeasers()
        {
            Teaser[] startPageThematicRaw = Navigation.GetTeasers("_STARTSEITENTHEMEN", NewState);
            List<Teaser> startPageThematic = new List<Teaser>();
            for (int h = 0; h < startPageThematicRaw.Length; h++)
            {
                startPageThematic.Add(startPageThematicRaw[h]);
            }

            return startPageThematic.ToArray();
        }

        /// <summary>
        /// Current broadcasts of one page, limited to maxLength starting at offset, with false as
        /// the last flag.
        /// </summary>
        private Teaser[] GetAktuellste(string id, int maxLength, int offset)
        {
            return Navigation.GetPageTeasers(id, TeaserListChoiceType.CurrentBroadcasts, maxLength, offset, NewState, false);
        }
        /// <summary>
        /// Live teasers from offset 0, limited to maxLength.
        /// </summary>
        private Teaser[] GetLive(int maxLength)
        {
            return Navigation.GetLive(maxLength, 0, NewState);
        }
        /// <summary>
        /// Topic and rubric queries are both fixed at 25 entries from offset 0.
        /// </summary>
        private Teaser[] GetThemen()
        {
            return Navigation.GetThemen(25, 0, NewState);
        }
        private Teaser[] GetRubriken()
        {
            return Navigation.GetRubriken(25, 0, NewState);
        }
        #endregion
    }
}
