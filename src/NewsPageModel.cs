/*
 * Backs the news page with three tabs: current broadcasts, full broadcasts and most viewed. Each
 * tab's teaser array is fetched lazily on first read. The first two getters then invoke a command
 * whose handler fetches a further batch, appends it with AddTeasers and replaces Pager with the
 * enlarged list. ChangeTab swaps CurrentChoice and Pager to the chosen array, sets the empty-list
 * hint and reports the tab to Tracker. The commands are created in the constructor, so they exist
 * before any getter can invoke them.
 */
using LandeRa.Code.GlobalDefinitions;
using Microsoft.MediaCenter.Hosting;
using Microsoft.MediaCenter.UI;
namespace LandeRa.Code
{
    public class NewsPageModel : BasePageModel
    {

       private Command _firstLoaded;
       /// <summary>
       /// Follow-up load for Aktuellste; it must be set before Aktuellste is first read, because
       /// that getter invokes it.
       /// </summary>
       public Command FirstLoaded
       {
           get { return _firstLoaded; }
           set { _firstLoaded = value; }
       }
      
      private  bool _showEmptyTeaserlistHint;

      /// <summary>
      /// Raised by ChangeTab for an empty full-broadcast list; the setter notifies bindings.
      /// </summary>
      public  bool ShowEmptyTeaserlistHint
      {
          get { return _showEmptyTeaserlistHint; }
          set { _showEmptyTeaserlistHint = value;
                 FirePropertyChanged("ShowEmptyTeaserlistHint");
          }
      }

      private Command _secondLoaded;

       public Command SecondLoaded
       {
           get { return _secondLoaded; }
           set { _secondLoaded = value; }
       }

     
       public NewsPageModel()
       {
            // Handler for the current-broadcasts follow-up load: requests with 16 and 25, merges
            // the result into Aktuellste, then rebuilds the pager so the view shows the merged
            // list.
            FirstLoaded=new Command(this);
            FirstLoaded.Invoked += ( (s, o) => 
            { 
                 Aktuellste = AddTeasers(Aktuellste,Navigation.GetPageTeasers("_NACHRICHTEN", TeaserListChoiceType.CurrentBroadcasts, 16, 25, State,false));
                 Pager = new TeaserPager(Aktuellste, 4, 0, State, "heute",true,false);
            });

            // Same pattern for full broadcasts, with 15 and 25 as request values.
            SecondLoaded = new Command(this);
            SecondLoaded.Invoked += (
               (s, o) =>
                {
                     GanzeSendungen = AddTeasers(GanzeSendungen, Navigation.GetPageTeasers("_NACHRICHTEN", TeaserListChoiceType.FullBroadcast, 15, 25, State, false));
                     Pager = new TeaserPager(GanzeSendungen, 4, 0, State, "heute", true, false); 
                }
               );
       }
      

        private TeaserPager _pager;

        public TeaserPager Pager
        {
            get
            {
                if (_pager == null)
                {
                    // Starts on the current-broadcasts tab; reading Aktuellste here may trigger
                    // its first fetch and follow-up load.
                    _pager = new TeaserPager(Aktuellste, 4, 0, State, "heute", true, false);
                }
                return _pager;
            }
            set
            {
                _pager = value;
                FirePropertyChanged("Pager");
            }
        }

        private Teaser _pageMainTeaser;
        public Teaser PageMainTeaser
        {
            get { return _pageMainTeaser;}
            set { _pageMainTeaser = value;
                  FirePropertyChanged("PageMainTeaser");
            }
        }


        private Choice _tabs;
        public Choice Tabs
        {
            get
            {
                if (_tabs == null)
                {
                    _tabs = new Choice();

                     // The option order 0, 1, 2 matches the tabIndex cases in ChangeTab.
                     _tabs.Options=new Command[]{new Command(this){Description=ResourceManager.Titel_Aktuellste},new Command(this){Description=ResourceManager.Titel_Ganze_Sendungen},new Command(this){Description=ResourceManager.Titel_Meist_Gesehen}};
                    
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
                    _currentChoice = new Choice(this, "", Aktuellste);
                return _currentChoice;
            }

            set { _currentChoice = value;
                FirePropertyChanged("CurrentChoice");
            }
        }

        /// <summary>
        /// Only indices 0 to 2 have an effect; any other index leaves the page unchanged.
        /// </summary>
        public void ChangeTab(int tabIndex,int pagerOffset)
        {
            if (tabIndex == 0)
            {
                CurrentChoice = new Choice(this, "", Aktuellste);
                Pager = new TeaserPager(Aktuellste, 4, 0, State, "heute",true, false);    
                ShowEmptyTeaserlistHint = false;
                Tracker.TrackNachrichtenAktuellste();
                              
            }
            if (tabIndex == 1)
            {
                CurrentChoice = new Choice(this, "", GanzeSendungen);
                // The hint is raised only when the full-broadcast list is empty; tabs 0 and 2
                // clear it.
                if (GanzeSendungen.Length == 0)
                {
                    ShowEmptyTeaserlistHint = true;
                   
                }
                Pager = new TeaserPager(GanzeSendungen, 4, 0, State, "heute",true, false);
                Tracker.TrackNachrichtenGanzeSendungen();
            }
            if (tabIndex == 2)
            {
                CurrentChoice = new Choice(this, "", MeistGesehen);
                Pager = new TeaserPager(MeistGesehen, 4, 0, State, "heute",true, false);
                ShowEmptyTeaserlistHint = false;
                Tracker.TrackNachrichtenMeistGesehen();
            }
            
        }
      
        private Teaser[] _aktuellste;
        public Teaser[] Aktuellste 
        {
            get 
            {
                if (_aktuellste == null)
                {
          
                   // First batch. The page main teaser is then split off through
                   // SetPageMainTeaser, which returns the array kept here and yields the main
                   // teaser that is published through PageMainTeaser.
                   _aktuellste=Navigation.GetPageTeasers("_NACHRICHTEN", TeaserListChoiceType.CurrentBroadcasts, 25, 0, State,false);
                    
                     Teaser pageMainTeaser;
                     _aktuellste = SetPageMainTeaser(_aktuellste, out pageMainTeaser);
                     PageMainTeaser = pageMainTeaser;
                     // Runs after _aktuellste is assigned, so the handler's read of Aktuellste
                     // finds the field set and does not re-enter this fetch branch.
                     FirstLoaded.Invoke();
                    
                }
                return _aktuellste;
                }
            set 
            {
                _aktuellste = value;
            }
        }

        private Teaser[] _ganzeSendungen;
        public Teaser[] GanzeSendungen
        {
            get
            {
                if (_ganzeSendungen == null)
                {
                    // Unlike Aktuellste, no main teaser is split off here.
                    _ganzeSendungen=Navigation.GetPageTeasers("_NACHRICHTEN", TeaserListChoiceType.FullBroadcast, 25, 0, State,false);
                     // Invoked after the field is set, for the same reason as in Aktuellste.
                     SecondLoaded.Invoke();

                }
                return _ganzeSendungen;
            }
            set
            {
                _ganzeSendungen = value;
            }
        }

        private Teaser[] _meistGesehen;
        public Teaser[] MeistGesehen
        {
            get
            {
                if (_meistGesehen == null)
                {
                    // Fetched once, with no follow-up load.
                    _meistGesehen = Navigation.GetPageTeasers("_NACHRICHTEN", TeaserListChoiceType.MostViewed, 25, 0, State,false);
                }
                return _meistGesehen;
            }
            set
            {
                _meistGesehen = value;
            }
        }

        
    }
}
