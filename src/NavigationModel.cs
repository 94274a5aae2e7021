/*
 * Builds and caches the top-level and meta navigation lists and keeps one NavigationState that
 * channel dives and top-navigation changes start from. It also wraps RestAgent service calls that
 * fetch teaser lists and turn them into Teasers through GetMCETeasers. The constructor stores
 * Configuration before fetching the main navigation, because the service URL is built from it.
 * Each navigation list is built once, on its first request. FallbackTV and UpdateMerkliste later
 * edit the cached items in place. Error handling differs by method: some fetches catch, log and
 * return an empty array, while others let exceptions propagate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.MediaCenter.UI;
using System.Web;

namespace LandeRa.Code
{
    public class NavigationModel : ModelItem
    {
        public RestAgent Agent;
        private DTO.configuration _configuration;

        private DTO.mainnavigation _value;

        /// <summary>
        /// Contains the top level navigation model.
        /// </summary>
        public DTO.mainnavigation Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }

        /// <summary>
        /// Created in the constructor with this model as owner.
        /// </summary>
        private Command _onOverlayNavigationClose;

        public Command OnOverlayNavigationClose
        {
            get
            {
                return _onOverlayNavigationClose;
            }
            set
            {
                _onOverlayNavigationClose = value;
            }
        }

        private bool overlayNavigationHasFocus = false;

        public bool OverlayNavigationHasFocus
        {
            get
            {
                return overlayNavigationHasFocus;
            }
            // Setting false clears HasOverlayFocus on every top-level item. The change event fires
            // on every set, even when the value does not change.
            set
            {
                overlayNavigationHasFocus = value;
                if (!overlayNavigationHasFocus)
                {
                    this.RemoveOverlayFocus();
                }
                this.FirePropertyChanged("OverlayNavigationHasFocus");
            }
        }

        /// <summary>
        /// Calling TopLevelNavigation builds the cached list if it does not exist yet.
        /// </summary>
        public void RemoveOverlayFocus()
        {
            foreach (TopLevelNavigationItem item in this.TopLevelNavigation())
            {
                item.HasOverlayFocus = false;
            }
        }

        private ArrayListDataSet _topLevelNavigation;

        private ArrayListDataSet _metaNavigation;

        /// <summary>
        /// Shared by DiveIntoChannel, ChangeTopNavigation and ObsoleteNavigationState. Whichever of
        /// them runs first creates it.
        /// </summary>
        private NavigationState _state;



        /// <summary>
        /// Configuration is assigned before Value because the main navigation URL is read from it.
        /// Value is fetched from the service synchronously while the model is being built.
        /// </summary>
        public NavigationModel(ModelItem owner, RestAgent agent, DTO.configuration configuration)
        {
            Owner = owner;
            Agent = agent;
            Configuration = configuration;
            this.Value = Agent.MainNavigation(ConfigurationHelper.GetNavigationServiceUrl(Configuration));
            this.OnOverlayNavigationClose = new Command(this);
            this.OnNavigationStateChanged = new Command(this);
        }

        /// <summary>
        /// Built once from Value.mainnaviitem and then reused, so later changes to Value are not
        /// reflected. Labels are uppercased. Delimiter items become non-selectable "|" entries with
        /// an empty key.
        /// </summary>
        public ArrayListDataSet TopLevelNavigation()
        {
            
            if (_topLevelNavigation == null)
            {
                _topLevelNavigation = new ArrayListDataSet();
                List<TopLevelNavigationItem> items = new List<TopLevelNavigationItem>();

                bool eventExists = false;
                
                
                foreach (DTO.mainnavigationMainnaviitem item in this.Value.mainnaviitem)
                {
                    // we don't need the back button
                    if (item.delimiter == false)
                    {
                        // Only the first event item is kept, and it carries its eventId. Its label
                        // is the only one that is HTML-decoded.
                        if (item.key == DTO.mainnavigationMainnaviitemKey.@event)
                        {
                            if (eventExists == true)
                            {
                                // do not add event button twice
                            }
                            else
                            {
                                items.Add(new TopLevelNavigationItem(this, item.key.ToString(), HttpUtility.HtmlDecode(item.Value.ToString().ToUpper()), true, item.eventId));
                                eventExists = true;
                            }
                        }
                        else if (item.key == DTO.mainnavigationMainnaviitemKey.live)
                        {
                            // With the TV card and channel configured, the live item gets the key
                            // "JALRINO_TV", which FallbackTV later looks for. Otherwise it keeps
                            // the key "live".
                            if (Application.Current.IsTVCardInstalledAndJALRINOChannelConfigured == true)
                            {
                                items.Add(new TopLevelNavigationItem(this, "JALRINO_TV", item.Value.ToString().ToUpper(), true, ""));
                            }
                            else
                            {
                                items.Add(new TopLevelNavigationItem(this, item.key.ToString(), item.Value.ToString().ToUpper(), true, ""));
                            }
                        }
                        else
                        {
                            items.Add(new TopLevelNavigationItem(this, item.key.ToString(), item.Value.ToString().ToUpper(), true, ""));    
                        }
                        
                    }
                    else
                    {
                        items.Add(new TopLevelNavigationItem(this, "", "|", false, ""));
                    }
                }

                _topLevelNavigation.Source = items;
            }

            return _topLevelNavigation;

        }

        /// <summary>
        /// A fixed list of six selectable entries with one separator after the third. Labels come
        /// from dictionary keys and are uppercased. The list is built once, so the dictionary is
        /// only read on the first call.
        /// </summary>
        public ArrayListDataSet MetaNavigation()
        {
            if (_metaNavigation == null)
            {
                _metaNavigation = new ArrayListDataSet();
                List<TopLevelNavigationItem> items = new List<TopLevelNavigationItem>();

               

                items.Add(new TopLevelNavigationItem(this, "search", GetKeyValue("titel_suche").ToUpper(), true, ""));
                items.Add(new TopLevelNavigationItem(this, "merkliste", GetKeyValue("titel_merkliste").ToUpper(), true, ""));
                items.Add(new TopLevelNavigationItem(this, "zuletzt", GetKeyValue("titel_zuletzt-gesehen").ToUpper(), true, ""));
                items.Add(new TopLevelNavigationItem(this, "", "|", false, ""));
                items.Add(new TopLevelNavigationItem(this, "help", GetKeyValue("titel_hilfe").ToUpper(), true, ""));
                items.Add(new TopLevelNavigationItem(this, "kontakt", GetKeyValue("titel_kontakt").ToUpper(), true, ""));
                items.Add(new TopLevelNavigationItem(this, "impressum", GetKeyValue("titel_impressum").ToUpper(), true, ""));

                _metaNavigation.Source = items;

            }
            return _metaNavigation;
        }

        /// <summary>
        /// Reads and writes the same _state field that DiveIntoChannel and ChangeTopNavigation
        /// start from, so setting it changes their next result.
        /// </summary>
        [Obsolete("If we ever must handle back button for navigation, we can't store current state in the code and must always pass new state as a page parameter. Thus marked as obsolete, so use with care.", false)]
        public NavigationState ObsoleteNavigationState
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
            }
        }


        /// <summary>
        /// Picks the page for a channel teaser and returns the shared state without replacing it.
        /// With zero channel teasers nothing is opened. With one, up to 25 current broadcasts are
        /// fetched, and if exactly one comes back, that broadcast is shown directly and all panes
        /// are closed. Otherwise the code falls through to the rubrik check and then to the default
        /// overview page.
        /// </summary>
        public NavigationState DiveIntoChannel(Teaser channel)
        {
            if (_state == null)
            {
                _state = new NavigationState(this);
            }

            if (channel.NumberOfChannelTeasers == 0) { return _state; }

            if (channel.NumberOfChannelTeasers == 1)
            {
                Teaser[] channelTeasers = GetPageTeasers(channel.ID, TeaserListChoiceType.CurrentBroadcasts, 25, 0, this._state, false);

                if (channelTeasers.Length == 1)
                {
                    BroadcastState bs = channelTeasers[0].MyNavigationState.MakeBroadcastState(channelTeasers[0]);

                    bs.Show();
                    Application.Current.PaneState = PaneState.AllClosed;
                    return _state;
                }
            }

            // For a rubrik, the count of fetched teasers decides the page. Zero opens the overview
            // for the rubrik itself, one opens that teaser's overview, and more open the rubrik
            // page. GetPageTeasers returns an empty array on failure, so a failed fetch leads to
            // the rubrik's own overview.
            if (channel.Value.type == DTO.type.rubrik)
            {
                Teaser[] channelTeasers = GetPageTeasers(channel.ID, TeaserListChoiceType.CurrentBroadcasts, 25, 0, this._state, false);
                if (channelTeasers.Length == 0)
                {
                    Application.Current.Session.GoTo(PageRequest.MAKE_SecondLevelOverviewPage(_state, channel.ID, channel.Title, false));
                    return _state;
                }
                else if (channelTeasers.Length == 1)
                {
                    Application.Current.Session.GoTo(PageRequest.MAKE_SecondLevelOverviewPage(_state, channelTeasers[0].ID, channelTeasers[0].Title, false));
                    return _state;
                }
                else if (channelTeasers.Length > 1)
                {
                    Application.Current.Session.GoTo(PageRequest.MAKE_Rubrikenpage(_state, channelTeasers));
                    return _state;
                }
            }



            // The full-broadcast flag is set only when the channel teaser's choice type is
            // FullBroadcast.
            Application.Current.Session.GoTo(PageRequest.MAKE_SecondLevelOverviewPage(_state, channel.ID, channel.Title, channel.TeaserListChoiceType == TeaserListChoiceType.FullBroadcast));
            return _state;
             
        }

        /// <summary>
        /// Linear search that returns the first item with an equal key. When none matches, it logs
        /// and returns null, and it builds the list if needed.
        /// </summary>
        public TopLevelNavigationItem GetTopLevelNavigationItem(string key)
        {
            foreach (TopLevelNavigationItem item in this.TopLevelNavigation())
            {
                if (item.Key == key)
                {
                    return item;
                }
            }

            Logger.Log("cannot find top level item " + key);
            return null;
        }

        public TopLevelNavigationItem GetMetaNavigationItem(string key)
        {
            foreach (TopLevelNavigationItem item in this.MetaNavigation())
            {
                if(item.Key == key)
                {
                    return item;
                }
            }

            Logger.Log("cannot find metanavigation item " + key);
            return null;
        }

        /// <summary>
        /// Top-level keys are tried before meta keys. If neither list has the key, null is passed
        /// on.
        /// </summary>
        public NavigationState ChangeTopNavigation(string topID)
        {
            TopLevelNavigationItem item = GetTopLevelNavigationItem(topID);
            if (item == null)
            {
                item = GetMetaNavigationItem(topID);
            }

            return ChangeTopNavigation(item);
        }

        public string GetKeyValue(string key)
        {
            return ConfigurationHelper.GetDictionaryKeyValue(key);
        }

    

        /// <summary>
        /// Replaces the "JALRINO_TV" entry at the same index with a plain "live" item labelled
        /// "LIVE", so the order of the items is kept. TopLevelNavigation must have been built
        /// first, because the cached Source is read directly. If no such entry exists, nothing
        /// changes.
        /// </summary>
        public void FallbackTV()
        {
            List<TopLevelNavigationItem> items = (List<TopLevelNavigationItem>)_topLevelNavigation.Source;

            int indexForFallback = items.FindIndex(delegate(TopLevelNavigationItem t) { return t.Key == "JALRINO_TV"; });
            if (indexForFallback >= 0)
            {
                items.RemoveAt(indexForFallback);
                TopLevelNavigationItem liveItem = new TopLevelNavigationItem(this, "live", "Live".ToUpper(), true, "");
                items.Insert(indexForFallback, liveItem);
                    
            }
        }



        /// <summary>
        /// The label is rebuilt from OriginalName rather than Name, so repeated calls do not stack
        /// counts. Example: count 3 gives OriginalName followed by " (3)".
        /// </summary>
        public void UpdateMerkliste(Int32 count)
        {
            foreach (TopLevelNavigationItem item in MetaNavigation())
            {
                if (item.Key == "merkliste")
                {
                    item.Name = item.OriginalName + " (" + count + ")";
                }
            }
        }

        /// <summary>
        /// The new state is derived from the current one and stored before the command fires, so
        /// handlers of OnNavigationStateChanged already see it.
        /// </summary>
        public NavigationState ChangeTopNavigation(TopLevelNavigationItem top)
        {
           
            if (_state == null)
            {
                _state = new NavigationState(this);
            }

            _state = _state.NewForTopNavigation(top);
            OnNavigationStateChanged.Invoke();
            return _state;
        }


        /// <summary>
        /// Each of these fetch wrappers builds a service URL from Configuration, calls the agent,
        /// and converts the result with a fixed choice type. Exceptions are not caught here.
        /// </summary>
        public Teaser[] GetSendungVerpasstTeasers(Int32 maxLength, Int32 pagerOffset, String date, NavigationState state)
        {
            DTO.teaserlist showList = Agent.SendungVerpasst(
                ConfigurationHelper.GetSendungVerpasstServiceUrl(this.Configuration), maxLength, pagerOffset, date);
            return Agent.GetMCETeasers(showList, state, TeaserListChoiceType.MissedProgram);
        }

        public DTO.channellist GetSendungenAbisZChannels()
        {

            return Agent.SendungenAbisZChannels(ConfigurationHelper.GetSendungenAbisZServiceUrl(this.Configuration));
        }

        public Teaser[] GetSendungenAbisZTeasers(Int32 maxLength, string characterRangeStart, string characterRangeEnd, NavigationState state)
        {
            DTO.teaserlist showList = Agent.SendungenAbisZTeasers(
                ConfigurationHelper.GetSendungenAbisZServiceUrl(this.Configuration), characterRangeStart, characterRangeEnd);
            return Agent.GetMCETeasers(showList, state, TeaserListChoiceType.SendungenAZ);
        }

        public Teaser[] GetThemen(Int32 maxLength, Int32 pagerOffset, NavigationState state)
        {
            DTO.teaserlist showList = Agent.Themen(ConfigurationHelper.GetThemenServiceUrl(this.Configuration), maxLength, pagerOffset);
            return Agent.GetMCETeasers(showList, state, TeaserListChoiceType.ThemenRubriken);
        }

        /// <summary>
        /// Tagged ThemenRubriken, the same choice type as GetThemen.
        /// </summary>
        public Teaser[] GetRubriken(Int32 maxLength, Int32 pagerOffset, NavigationState state)
        {
            DTO.teaserlist showList = Agent.Rubriken(ConfigurationHelper.GetRubrikenServiceUrl(this.Configuration), maxLength, pagerOffset);
            return Agent.GetMCETeasers(showList, state, TeaserListChoiceType.ThemenRubriken);
        }



        /// <summary>
        /// Returns up to three separator teasers for the current broadcast, with banner titles and
        /// colors set. Any exception is logged, and whatever separatorItems held at that point is
        /// returned. That may be the empty initial array.
        /// </summary>
        public Teaser[] GetSeparatorPageSlots(BroadcastState broadcastState)
        {
            Teaser[] separatorItems = new Teaser[0];
            try
            {
                String channelID = broadcastState.Broadcast.ChannelID;
                if (broadcastState.Broadcast.ContextChannelID != "")
                {
                   // this is special client fix
                   // contextChannelID could be set from the service
                   // usually it is empty string

                   // if it is set - we have to show seperator teaser of this channel
                   // not the broadcast chanel ID
                    channelID = broadcastState.Broadcast.ContextChannelID;
                }

                // Search results are reused instead of calling the separator service. Example:
                // playlist [A (current), B, C, D] becomes [B, C, D], then [B, S, C, D] after the
                // search teaser S is inserted, then [B, S, C] after trimming.
                if (broadcastState.TeaserListChoiceType == TeaserListChoiceType.Search)
                {
                    // use current results as separators
                    // but remove the current one
                    List<Teaser> items = new List<Teaser>();
                    items.AddRange(broadcastState.CurrentPlaylist.Teasers);
                    items.RemoveAll(teaser => broadcastState.Broadcast.ID == teaser.ID);


                    // add search teaser on second position
                    // the second position is where the original teaser  was
                    SearchTeaser searchTeaser = new SearchTeaser(broadcastState.TeaserNavigationState
                             , broadcastState.CurrentPlaylist.SearchString
                             , broadcastState.CurrentPlaylist.SearchString);

                    if (items.Count > 1)
                    {
                        items.Insert(1, searchTeaser);
                    }
                    else
                    {
                        items.Add(searchTeaser);
                    }


                    // we can show only 3 teasers - 2 separators and 1 search
                    // so cut off the rest
                    if (items.Count > 3)
                    {
                        items.RemoveRange(3, items.Count - 3);
                    }
                    separatorItems = items.ToArray();

                }
                else
                {
                    // Outside search, separators come from the service for the broadcast ID and
                    // the channel chosen above.
                    DTO.teaserlist showList
                        = Agent.BeitragsTrenner(ConfigurationHelper.GetBeitragsTrennerServiceUrl(this.Configuration),
                                                  broadcastState.Broadcast.ID,
                                                  channelID);
                    separatorItems = Agent.GetMCETeasers(showList, broadcastState.TeaserNavigationState, TeaserListChoiceType.Separator);
                }


                // need to remove teaser of the current beitrag - it IS to be shown
                // not as separator
                List<Teaser> uniqueSeparators = new List<Teaser>();
                // Drops the current broadcast and removes duplicate IDs, with the later copy
                // winning its position. Example: [X, Y, X] becomes [Y, X]. Because the search
                // branch trims to three before this step, fewer than three may remain.
                foreach (Teaser t in separatorItems)
                {
                    if (t.ID != broadcastState.Broadcast.ID)
                    {
                        uniqueSeparators.RemoveAll(teaser => t.ID == teaser.ID);
                        uniqueSeparators.Add(t);
                    }
                }

                separatorItems = uniqueSeparators.ToArray();

                // The first slot gets an orange banner and the second and third get gray ones,
                // each with its own dictionary title.
                if (separatorItems.Length > 0) { separatorItems[0].BanderoleTitle = ConfigurationHelper.GetDictionaryKeyValue("titel_trenner1"); separatorItems[0].BanderoleBackground = new Color(250, 125, 25); }
                if (separatorItems.Length > 1) { separatorItems[1].BanderoleTitle = ConfigurationHelper.GetDictionaryKeyValue("titel_trenner2"); separatorItems[1].BanderoleBackground = new Color(108, 107, 107); }
                if (separatorItems.Length > 2) { separatorItems[2].BanderoleTitle = ConfigurationHelper.GetDictionaryKeyValue("titel_trenner3"); separatorItems[2].BanderoleBackground = new Color(108, 107, 107); }


            }
            catch (Exception ex)
            {
                Logger.Log(ex.Message);
            }
            return separatorItems;
        }

        public Teaser[] GetTippsNoChannels(TeaserListChoiceType choice, Int32 maxLength, Int32 pagerOffset, NavigationState state)
        {
            DTO.teaserlist showList = Agent.TippsNoChannels(ConfigurationHelper.GetTippsServiceUrl(this.Configuration),
                maxLength, pagerOffset);
            return Agent.GetMCETeasers(showList, state, choice);
        }

        /// <summary>
        /// batch is taken from showList.batch when that value is specified. searchResult.batch
        /// overrides it when present. Any exception is logged and gives an empty array with batch
        /// 0. The search URL does not depend on Configuration.
        /// </summary>
        public Teaser[] GetSearchResults(String searchString, Int32 maxLength, Int32 pagerOffset, NavigationState state, out Int32 batch)
        {
            Teaser[] items = new Teaser[0];
            batch = 0;
            try
            {
                DTO.teaserlist showList = Agent.DetailsSuche(ConfigurationHelper.GetSucheServiceUrl(), searchString, maxLength, pagerOffset);
                if (showList != null)
                {
                    if (showList.batchSpecified == true)
                    {
                        batch = showList.batch;
                    }
                    if (showList.searchResult != null)
                    {
                        batch = showList.searchResult.batch;
                    }
                }
                items = Agent.GetMCETeasers(showList, state, TeaserListChoiceType.Search);

                return items;
            }
            catch (ServiceException seex)
            {
                Logger.Log(seex.Message);
                batch = 0;
                return items;
            }
            catch (Exception ex)
            {
                Logger.Log(ex.Message);
                batch = 0;
                return items;



            }
        }

        /// <summary>
        /// Chooses the service by choice. Only EditorsChoice, MostViewed, CurrentBroadcasts and
        /// FullBroadcast are handled, and showFullBroadcasts only affects CurrentBroadcasts. Any
        /// other choice throws inside the try block, and every error is logged and returns an empty
        /// array, so callers never see an exception.
        /// </summary>
        public Teaser[] GetPageTeasers(String id, TeaserListChoiceType choice,
                                              Int32 maxLength, Int32 pagerOffset, NavigationState state,
                                              Boolean showFullBroadcasts)
        {
            try
            {


                DTO.teaserlist showList = null;
                switch (choice)
                {
                    case TeaserListChoiceType.EditorsChoice:
                        showList = Agent.Tipps(ConfigurationHelper.GetTippsServiceUrl(this.Configuration),
                            id, maxLength, pagerOffset);
                        break;
                    case TeaserListChoiceType.MostViewed:
                        showList = Agent.MeistGesehen(ConfigurationHelper.GetMeistGesehenServiceUrl(this.Configuration),
                            id, maxLength, pagerOffset);
                        break;
                    case TeaserListChoiceType.CurrentBroadcasts:
                        showList = Agent.Aktuellste(ConfigurationHelper.GetAktuellsteServiceUrl(this.Configuration),
                            id, maxLength, pagerOffset, showFullBroadcasts);
                        break;
                    case TeaserListChoiceType.FullBroadcast:
                        showList = Agent.GanzeSendungen(ConfigurationHelper.GetGanzeSendungenServiceUrl(this.Configuration), id, maxLength, pagerOffset);
                        break;
                    default:
                        throw new Exception("Unknown teaser type");
                }

                return Agent.GetMCETeasers(showList, state, choice);
            }
            catch (Exception ex)
            {
                Logger.Log(ex.Message);
                return new Teaser[0];
            }
        }

        /// <summary>
        /// Makes one TextObject per page element, with the title copied as is and the text
        /// HTML-decoded. A null page gives an empty array. Exceptions from the agent are not
        /// caught.
        /// </summary>
        public TextObject[] GetContentPage(String id)
        {
            TextObject[] textObjects = new TextObject[0];
            DTO.page contentValue = Agent.Inhaltsseite(ConfigurationHelper.GetInhaltsseiteServiceUrl(), id);
            if (contentValue != null)
            {
                textObjects = new TextObject[contentValue.pageElement.Length];
                Int32 i = 0;
                foreach (LandeRa.Code.DTO.pagePageElement element in contentValue.pageElement)
                {
                    textObjects[i] = new TextObject();
                    textObjects[i].Title = element.title;
                    textObjects[i].Text = HttpUtility.HtmlDecode(element.text);
                    i++;
                }
            }
            return textObjects;
        }

        /// <summary>
        /// Unlike the other wrappers, the choice type comes from the caller.
        /// </summary>
        public Teaser[] GetWeitere(String id, Int32 maxLength, Int32 offSet, NavigationState state, TeaserListChoiceType choice)
        {
            DTO.teaserlist showList = Agent.WeitereBeitrage(ConfigurationHelper.GetWeitereBeitrageServiceUrl(), id, maxLength, offSet);
            return Agent.GetMCETeasers(showList, state, choice);
        }

        public Teaser[] GetTeasers(String id, NavigationState state)
        {
            DTO.teaserlist showList = Agent.Teaser(ConfigurationHelper.GetTeaserServiceUrl(this.Configuration), id);
            return Agent.GetMCETeasers(showList, state, TeaserListChoiceType.MainTeaser);
        }

        public Teaser[] GetLive(Int32 maxLength, Int32 offset, NavigationState state)
        {
            DTO.teaserlist showList = Agent.Live(ConfigurationHelper.GetLiveServiceUrl(this.Configuration), maxLength, offset);
            return Agent.GetMCETeasers(showList, state, TeaserListChoiceType.Live);
        }


        public DTO.configuration Configuration
        {
            get
            {
                return _configuration;
            }
            set
            {
                _configuration = value;
            }
        }

        private Command _onNavigationStateChanged;

        public Command OnNavigationStateChanged
        {
            get
            {
                return _onNavigationStateChanged;
            }
            set
            {
                _onNavigationStateChanged = value;
            }
        }

        private Boolean _navigationControlFocused;

        /// <summary>
        /// Whether the navigation control (main top level navigation) has the focus.
        /// </summary>
        public Boolean NavigationControlFocused
        {
            get { return _navigationControlFocused; }
            // The change event fires only when the value actually changes.
            set
            {
                if (_navigationControlFocused != value)
                {
                    _navigationControlFocused = value;
                    FirePropertyChanged("NavigationControlFocused");
                }
            }
        }
    }
}
