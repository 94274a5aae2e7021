/*
 * Backs a broadcast preview page with tabs of related teasers. Additional, Similar, Tabs, Pager
 * and CurrentChoice are each built lazily on first read and then cached. Broadcast,
 * TeaserListChoiceType, TeaserNavigationState and, for searches, CurrentPlaylist must therefore be
 * set before any of them is read; later changes do not refresh what is cached. ChangeTab swaps
 * CurrentChoice and Pager between the Additional and Similar lists and raises notifications for
 * both. The list type decides both where teasers come from and whether a second tab exists.
 */
using System;
using System.Linq;
using Microsoft.MediaCenter.UI;

namespace LandeRa.Code
{
    public class PreviewModel : ModelItem
    {
        private Broadcast _broadcast;
        private NavigationState _teaserNavigationState;
        private TeaserListChoiceType _teaserListChoiceType;
        private Playlist _currentPlaylist;

        public Playlist CurrentPlaylist
        {
            get { return _currentPlaylist; }
            set { _currentPlaylist = value; }
        }

        public TeaserListChoiceType TeaserListChoiceType
        {
            get { return _teaserListChoiceType; }
            set { _teaserListChoiceType = value; }
        }

        public Broadcast Broadcast
        {
            get { return _broadcast; }
            set { _broadcast = value; }
        }

        public NavigationState TeaserNavigationState
        {
            get { return _teaserNavigationState; }
            set { _teaserNavigationState = value; }
        }

        public PreviewModel()
        {
        }


        #region tabs
        private Choice _tabs;

        public Choice Tabs
        {
            get
            {
                if (_tabs == null)
                {
                    _tabs = new Choice();
                    Command[] commandOptions;

                    // There is a single tab only when the list type is outside the
                    // ShowOriginalChannelID set and AdditionalChannelID equals the empty string. A
                    // null AdditionalChannelID is not equal to "", so it leads to two tabs.
                    if (!ShowOriginalChannelID && this.Broadcast.AdditionalChannelID == "")
                    {
                        commandOptions = new Command[1];

                        commandOptions[0] = new Command(this);
                        if (Additional != null)
                        {
                            // The placeholder in the label is replaced with the number of
                            // Additional teasers. Reading Additional here triggers its fetch if it
                            // has not happened yet.
                            commandOptions[0].Description = new ResourceManager().Titel_Weitere_Beitraege.Replace("%(ANZAHL)", Additional.Length.ToString());
                        }
                        else
                        {
                            commandOptions[0].Description = new ResourceManager().Titel_Weitere_Beitraege.Replace("%(ANZAHL)", "0");
                        }
                    }
                    else
                    {
                        commandOptions = new Command[2];

                        if (Additional != null)
                        {
                            commandOptions[0] = new Command(this);
                            commandOptions[0].Description = new ResourceManager().Titel_Weitere_Beitraege.Replace("%(ANZAHL)", Additional.Length.ToString());
                        }
                        else
                        {
                            commandOptions[0] = new Command(this);
                            commandOptions[0].Description = new ResourceManager().Titel_Weitere_Beitraege.Replace("%(ANZAHL)", "0");
                        }
                        // The second tab is labelled from Titel_Aehnliche_Themen, and ChangeTab
                        // index 1 fills it with Similar.
                        commandOptions[1] = new Command(this);
                        commandOptions[1].Description = new ResourceManager().Titel_Aehnliche_Themen;
                    }

                    _tabs.Options = commandOptions;
                }
                return _tabs;
            }
            set { _tabs = value; }
        }

        private Choice _currentChoice;
        public Choice CurrentChoice
        {
            get
            {
                if (_currentChoice == null)
                {
                    _currentChoice = new Choice(this, "", Additional);
                }
                return _currentChoice;
            }
            set
            {
                _currentChoice = value;
                FirePropertyChanged("CurrentChoice");
            }
        }

        /// <summary>
        /// Only indices 0 and 1 change anything. Each switch builds a new Choice and a new
        /// TeaserPager, and both setters raise change notifications.
        /// </summary>
        public void ChangeTab(int tabIndex, int pagerOffset)
        {
            if (tabIndex == 0)
            {
                CurrentChoice = new Choice(this, "", Additional);
                Pager = new TeaserPager(Additional, 3, 0, TeaserNavigationState, this.Broadcast.ChannelTitle, true, false);
            }

            if (tabIndex == 1)
            {
                CurrentChoice = new Choice(this, "", Similar);
                Pager = new TeaserPager(Similar, 3, 0, TeaserNavigationState, this.Broadcast.ChannelTitle, true, false);
            }

        }

        private TeaserPager _pager;
        public TeaserPager Pager
        {
            get
            {
                if (_pager == null)
                {
                    _pager = new TeaserPager(Additional, 3, 0, TeaserNavigationState, this.Broadcast.ChannelTitle, true, false);
                }
                return _pager;
            }
            set
            {
                _pager = value;
                FirePropertyChanged("Pager");
            }
        }
        #endregion

        private Teaser[] _additional;
        public Teaser[] Additional
        {
            get
            {
                if (_additional == null)
                {
                    _additional = GetAdditional();
                }
                return _additional;
            }
            set
            {
                _additional = value;
            }
        }

        /// <summary>
        /// Picks the source by list type. Editors' choice gives tips, most viewed gives global page
        /// teasers, missed program gives teasers from today to tomorrow, and search gives the
        /// current playlist's teasers. Any other type fetches more teasers from the broadcast's
        /// channel.
        /// </summary>
        private Teaser[] GetAdditional()
        {
            if (this.TeaserListChoiceType == TeaserListChoiceType.EditorsChoice)
            {
                return Application.Current.Navigation.GetTippsNoChannels(this.TeaserListChoiceType, 25, 0, TeaserNavigationState);
            }
            else if (this.TeaserListChoiceType == TeaserListChoiceType.MostViewed)
            {
                return Application.Current.Navigation.GetPageTeasers("_GLOBAL", TeaserListChoiceType.MostViewed, 8, 0, TeaserNavigationState, false);
            }
            else if (this.TeaserListChoiceType == TeaserListChoiceType.MissedProgram)
            {
                // Both dates are formatted as ddMMyy from the local clock, one for today and one
                // for the following day, and joined as a query string.
                return Application.Current.Navigation.GetSendungVerpasstTeasers(25, 0, "startdate=" + DateTime.Now.ToString("ddMMyy") + "&enddate=" + DateTime.Now.AddDays(1).ToString("ddMMyy"), this.TeaserNavigationState);
            }
            else if (this.TeaserListChoiceType == TeaserListChoiceType.Search)
            {
                if (CurrentPlaylist != null && CurrentPlaylist.Teasers != null)
                {
                    return CurrentPlaylist.Teasers.ToArray();
                }
            }
            else
            {
                return Application.Current.Navigation.GetWeitere(this.Broadcast.ChannelID, 25, 0, TeaserNavigationState, this.TeaserListChoiceType);
            }
            // Reached only for a search that has no playlist or no teasers, so the caller always
            // gets an array.
            return new Teaser[0];
        }

        private Teaser[] _similar;
        public Teaser[] Similar
        {
            get
            {
                if (_similar == null)
                {
                    _similar = GetSimilar();
                }
                return _similar;
            }
            set
            {
                _similar = value;
            }
        }

        /// <summary>
        /// Uses the broadcast's own channel for the four list types named in ShowOriginalChannelID,
        /// and AdditionalChannelID for every other type.
        /// </summary>
        private Teaser[] GetSimilar()
        {
            string channelID = "";
            if (ShowOriginalChannelID)
            {
                channelID = this.Broadcast.ChannelID;
            }
            else
            {
                channelID = this.Broadcast.AdditionalChannelID;
            }
            return Application.Current.Navigation.GetWeitere(channelID, 25, 0, TeaserNavigationState, this.TeaserListChoiceType);
        }

        private bool ShowOriginalChannelID
        {
            get
            {
                // True for search, editors' choice, most viewed and missed program; false for
                // every other list type.
                if (this.TeaserListChoiceType == TeaserListChoiceType.Search
                    || this.TeaserListChoiceType == TeaserListChoiceType.EditorsChoice
                    || this.TeaserListChoiceType == TeaserListChoiceType.MostViewed
                    || this.TeaserListChoiceType == TeaserListChoiceType.MissedProgram)
                {
                    return true;
                }
                return false;
            }
        }
    }
}
