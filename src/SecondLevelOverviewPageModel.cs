/*
 * Page model for a channel overview with two tabs of teasers, "aktuellste" and "meist-gesehen". On
 * first read, Aktuellste fetches the channel's teasers and tags each with ChannelID. It then moves
 * live teasers first, splits off PageMainTeaser and invokes FirstLoaded, whose handler appends a
 * further batch and rebuilds the pager. ChannelID, State and ShowFullBroadcasts must be set before
 * Aktuellste, MeistGesehen, Pager or CurrentChoice is first read, because their results are
 * cached. ChangeTab switches the list, the pager and the empty-list hint together.
 */
using System;
using Microsoft.MediaCenter.UI;


namespace LandeRa.Code
{
    public class SecondLevelOverviewPageModel : BasePageModel
    {
        private Command _firstLoaded = null;
        public Command FirstLoaded
        {
            get { return _firstLoaded; }
            set { _firstLoaded = value; }
        }

        private bool _showEmptyTeaserlistHint = false;
        public bool ShowEmptyTeaserlistHint
        {
            get { return _showEmptyTeaserlistHint; }
            set 
            { 
                _showEmptyTeaserlistHint = value; 
                FirePropertyChanged("ShowEmptyTeaserlistHint");
            }
        }

        private string _logoAltText;
        public string LogoAltText
        {
            get { return _logoAltText; }
            set { _logoAltText = value; }
        }

        private bool _showFullBroadcasts = false;
        public bool ShowFullBroadcasts
        {
            get { return _showFullBroadcasts; }
            set { _showFullBroadcasts = value; }
        }

        public SecondLevelOverviewPageModel()
        {
            FirstLoaded = new Command(this);
            // The handler appends a second fetch to the existing list and re-tags every teaser,
            // including the ones just added. It then replaces the pager, which raises a
            // notification.
            FirstLoaded.Invoked += delegate(object s, EventArgs o)
            {
                Teaser[] newaktuellste = Navigation.GetPageTeasers(ChannelID, TeaserListChoiceType.CurrentBroadcasts, 16,
                    25, State, ShowFullBroadcasts);

                Aktuellste = AddTeasers(Aktuellste, newaktuellste);

                foreach (Teaser teaser in Aktuellste)
                {
                    teaser.ContextChannelID = ChannelID;
                }

                Pager = new TeaserPager(Aktuellste, 4, 0, State, ChannelTitle, true, false);
            };
        }

        private string _channelID;
        public string ChannelID
        {
            get { return _channelID; }
            set { _channelID = value; }
        }

        /// <summary>
        /// Pager's constructor arguments are evaluated left to right, so Aktuellste loads and sets
        /// PageMainTeaser before ChannelTitle is read.
        /// </summary>
        private TeaserPager _pager = null;
        public TeaserPager Pager
        {
            get
            {
                if (_pager == null)
                {
                    _pager = new TeaserPager(Aktuellste, 4, 0, State, ChannelTitle, true, false);
                }
                return _pager;
            }
            set
            {
                _pager = value;
                FirePropertyChanged("Pager");
            }
        }

        private Teaser _pageMainTeaser = null;
        public Teaser PageMainTeaser
        {
            get { return _pageMainTeaser; }
            set { _pageMainTeaser = value;
            FirePropertyChanged("PageMainTeaser");
            }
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
                    Command[] commandOptions = new Command[2];

                    commandOptions[0] = new Command(this);
                    // Both tab labels come from the configuration dictionary, not from resources.
                    commandOptions[0].Description = ConfigurationHelper.GetDictionaryKeyValue("titel_aktuellste");

                    commandOptions[1] = new Command(this);
                    commandOptions[1].Description = ConfigurationHelper.GetDictionaryKeyValue("titel_meist-gesehen");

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
                    _currentChoice = new Choice(this, "", Aktuellste);
                }
                return _currentChoice;
            }
            set 
            { 
                _currentChoice = value;
                FirePropertyChanged("CurrentChoice");
            }
        }

        public void ChangeTab(int tabIndex, int pagerOffset)
        {
            if (tabIndex == 0)
            {
                CurrentChoice = new Choice(this, "", Aktuellste);
                Pager = new TeaserPager(Aktuellste, 4, 0, State, ChannelTitle, true, false);
                // Switching back to the first tab always clears the hint.
                ShowEmptyTeaserlistHint = false;
            }

            if (tabIndex == 1)
            {
                CurrentChoice = new Choice(this, "", MeistGesehen);
                // The hint is set only when the most-viewed list is empty. It is cleared only by
                // returning to tab 0.
                if (MeistGesehen.Length == 0)
                {
                    ShowEmptyTeaserlistHint = true;
                }
                Pager = new TeaserPager(MeistGesehen, 4, 0, State, ChannelTitle, true, false);
            }

        }

        #endregion

        #region choice items
        public string ChannelTitle
        {
            get
            {
                // Empty until a main teaser exists, which happens once Aktuellste has loaded.
                if (PageMainTeaser != null)
                    return PageMainTeaser.ChannelTitle;

                return "";
            }
        }

        private Teaser[] _aktuellste;
        public Teaser[] Aktuellste
        {
            get
            {
                if (_aktuellste == null)
                {
                    _aktuellste = Navigation.GetPageTeasers(ChannelID, TeaserListChoiceType.CurrentBroadcasts, 25, 0, State, ShowFullBroadcasts);
                    foreach (Teaser teaser in _aktuellste)
                    {
                        teaser.ContextChannelID = ChannelID;
                    }
                    Teaser mainTeaser;
                    // The list is passed through SortLiveTeaserToBeginning and then
                    // SetPageMainTeaser. The latter returns the list to keep and hands out the
                    // main teaser separately.
                    _aktuellste = SetPageMainTeaser(SortLiveTeaserToBeginning(_aktuellste), out mainTeaser);
                    PageMainTeaser = mainTeaser;
                    // _aktuellste is already assigned at this point, so any read of Aktuellste
                    // from the FirstLoaded handler gets the cached array instead of loading again.
                    FirstLoaded.Invoke();
                }
                return _aktuellste;
            }
            set
            {
                _aktuellste = value;
            }
        }

        private Teaser[] _meistGesehen;
        public Teaser[] MeistGesehen
        {
            get
            {
                if (_meistGesehen == null)
                {
                    // Fetched once with fixed arguments and tagged with the channel like
                    // Aktuellste. Unlike Aktuellste, it has no main-teaser step and no follow-up
                    // fetch.
                    _meistGesehen = Navigation.GetPageTeasers(ChannelID, TeaserListChoiceType.MostViewed, 8, 0, State, false);
                    foreach (Teaser teaser in _meistGesehen)
                    {
                        teaser.ContextChannelID = ChannelID;
                    }
                }
                return _meistGesehen;
            }
            set
            {
                _meistGesehen = value;
            }
        }
        #endregion

    }
}
