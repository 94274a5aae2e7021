/*
 * Supplies the live-stream page: one tab, a main teaser and a pager of live teasers. The first
 * read of Live fetches a first batch, takes the page's main teaser out of it and queues
 * GetAdditionalTeasers; that call invokes FirstLoaded, whose handler fetches more teasers, merges
 * them with AddTeasers and replaces Pager. Pager and CurrentChoice are built from Live, so reading
 * either one first also starts the fetch.
 */
using System;
using System.Collections.Generic;
using Microsoft.MediaCenter.Hosting;
using Microsoft.MediaCenter.UI;

namespace LandeRa.Code
{
    public class LivePageModel : BasePageModel
    {
        private Command _firstLoaded;
        private TeaserPager _pager;
        private Teaser _pageMainTeaser;
        private Choice _tabs;
        private Choice _currentChoice;
        private Teaser[] _live;

        public Command FirstLoaded
        {
            get { return _firstLoaded; }
            set
            {
                _firstLoaded = value;
            }
        }

        public LivePageModel()
        {
            FirstLoaded = new Command(this);
            FirstLoaded.Invoked += delegate(object s, EventArgs o)
            {
                Live = AddTeasers(Live, Navigation.GetLive(16, 25, State));

                // Assigning a new pager goes through the setter, which raises "Pager" so the view
                // rebinds to the merged teasers.
                Pager = new TeaserPager(Live, 4, 0, State, "live", false, false);
            };
        }

        public TeaserPager Pager
        {
            get
            {
                // Built lazily with four teasers per page from page 0; reading it triggers the
                // first fetch through Live if that has not happened yet.
                if (_pager == null)
                    _pager = new TeaserPager(Live, 4, 0, State, "live", false, false);
                return _pager;
            }
            set
            {
                _pager = value;
                FirePropertyChanged("Pager");
            }
        }

        public Teaser PageMainTeaser
        {
            get { return _pageMainTeaser; }
            set
            {
                _pageMainTeaser = value;
                FirePropertyChanged("PageMainTeaser");
            }
        }

        public Choice Tabs
        {
            get
            {
                if (_tabs == null)
                {
                    _tabs = new Choice();
                    // A single tab, labelled from the dictionary key "titel_live".
                    _tabs.Options = new Command[]{
                            new Command(this) { 
                                Description = ConfigurationHelper.GetDictionaryKeyValue("titel_live") }, 
                    };
                }
                return _tabs;
            }
            set
            {
                _tabs = value;
            }
        }

        public Choice CurrentChoice
        {
            get
            {
                if (_currentChoice == null)
                {
                    _currentChoice = new Choice(this, "live", Live);
                }
                return _currentChoice;
            }
            set
            {
                _currentChoice = value;
                FirePropertyChanged("CurrentChoice");
            }
        }

        public Teaser[] Live
        {
            get
            {
                // The null check limits the first fetch and the deferred queueing to one run,
                // unless Live is set back to null.
                if (_live == null)
                {
                    _live = Navigation.GetLive(25, 0, State);
                    Teaser mainTeaserForPage;
                    _live = SetPageMainTeaser(_live, out mainTeaserForPage);
                    PageMainTeaser = mainTeaserForPage;
                    // Queued by name with a delay of 1000, so the larger fetch runs after the
                    // first batch has been returned.
                    DeferredQueuer.Queue("GetAdditionalTeasers", new DeferredHandler(GetAdditionalTeasers), 1000);
                }
                return _live;
            }
            set
            {
                _live = value;
            }
        }

        public void GetAdditionalTeasers(object notused)
        {
            // The argument is ignored; this only runs the FirstLoaded handler.
            FirstLoaded.Invoke();
        }
    }
}
