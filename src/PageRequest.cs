/*
 * Describes one navigation target. PageRequest carries the resx page URL, the NavigationState, two
 * tracking URLs and optional page data, and AsProperty hands the request itself to the loaded page
 * under the key "Para". Static MAKE_ factories build a request for each page and read the tracking
 * URLs from system keys through ConfigurationHelper. Some factories return subclasses instead:
 * BroadcastPageRequest tied to a BroadcastState, ErrorPageRequest with a message, or
 * SearchPageRequest with a term and a load flag. JALRINOSession reads PageName, Url, AsProperty
 * and the tracking URLs when it navigates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Microsoft.MediaCenter;
using Microsoft.MediaCenter.Hosting;
using Microsoft.MediaCenter.UI;
using System.Web;
using System.Xml.Serialization;

using LandeRa.Code.DTO;
namespace LandeRa.Code
{
    public class PageRequest : ModelItem
    {


        private string _url;
        /// <summary>
        /// Factories that don't set the tracking URLs leave them at this initial value; the
        /// TrackAndLog method in JALRINOSession sends both whatever they hold.
        /// </summary>
        public string IVWCountURL="";
        public string IVWFamilyURL="";
        private NavigationState _navigationState;
        private String _broadcastID;

        private String _nameOfTheChannel;
        private Boolean _showFullBroadcasts;
        private Teaser[] _pageTeasers;
        private string _pageName;

        public String NameOfTheChannel
        {
            get { return _nameOfTheChannel; }
            set { _nameOfTheChannel = value; }
        }

        /// <summary>
        /// Only MAKE_EventPage fills this, either from the skin details or from the channel name.
        /// </summary>
        private string _altText = "";
        public string AltText
        {
            get { return _altText; }
            set { _altText = value; }
        }

        public Boolean ShowFullBroadcasts
        {
            get { return _showFullBroadcasts; }
            set { _showFullBroadcasts = value; }
        }

        public virtual string Url
        {
            get { return _url; }
            set { _url = value; }
        }

        public Teaser[] PageTeasers
        {
            get { return _pageTeasers; }
            set { _pageTeasers = value; }
        }

        public string PageName
        {
            get
            {
                if (_pageName == null)
                {
                    String[] stringArr = this.Url.Split('/');
                    _pageName = stringArr[stringArr.Length - 1];
                }
                
                return _pageName;
            }
        }

        public NavigationState NavigationState
        {
            get { return _navigationState; }
            set
            {
                // Fires the change only when a different reference is assigned.
                if (_navigationState != value)
                {
                    _navigationState = value;
                    FirePropertyChanged("NavigationState");
                }
            }
        }

        /// <summary>
        /// Virtual so BroadcastPageRequest can derive the ID from its BroadcastState.
        /// </summary>
        public virtual String BroadcastID
        {
            get { return _broadcastID; }
            set { _broadcastID = value; }
        }

        /// <summary>
        /// Builds a new dictionary on each read; the page finds this request under the key "Para".
        /// </summary>
        public virtual Dictionary<string, object> AsProperty
        {
            get
            {
                Dictionary<string, object> property = new Dictionary<string, object>();
                property["Para"] = this;
                return property;
            }
        }

        /// <summary>
        /// Sets only the URL, so the request has no NavigationState and keeps the initial tracking
        /// URLs.
        /// </summary>
        public static PageRequest MAKE(string url)
        {
            PageRequest retVal = new PageRequest();
            retVal.Url = url;
            return retVal;
        }

        /// <summary>
        /// Every page factory follows this pattern: a fixed resx URL, a pair of tracking keys, and
        /// the given NavigationState.
        /// </summary>
        public static PageRequest MAKE_Startpage(NavigationState state)
        {
            PageRequest retVal = new PageRequest();
            retVal.IVWCountURL = ConfigurationHelper.GetSystemKeyValue("ivw_count_startseite");
            retVal.IVWFamilyURL = ConfigurationHelper.GetSystemKeyValue("ivw_family_startseite");
            retVal.Url = "resx://LandeRa/LandeRa.Resources/StartPage";
            retVal.NavigationState = state;
            return retVal;
        }
        
        /// <summary>
        /// Uses the info page variant without navigation and sets no NavigationState.
        /// </summary>
        public static ErrorPageRequest MAKE_ErrorPage(string customMessage)
        {
            ErrorPageRequest retVal = new ErrorPageRequest();
            retVal.IVWCountURL = ConfigurationHelper.GetSystemKeyValue("ivw_count_error");
            retVal.IVWFamilyURL = ConfigurationHelper.GetSystemKeyValue("ivw_family_error");
            retVal.Url = "resx://LandeRa/LandeRa.Resources/InfoPageWithoutNavigation";
            retVal.CustomMessage = customMessage;
            return retVal;
        }
        
        /// <summary>
        /// Same request type as the error page, but with navigation and without tracking keys.
        /// </summary>
        public static ErrorPageRequest MAKE_InfoPage(string customMessage, NavigationState state)
        {
            ErrorPageRequest retVal = new ErrorPageRequest();
            retVal.Url = "resx://LandeRa/LandeRa.Resources/InfoPageWithNavigation";
            retVal.CustomMessage = customMessage;
            retVal.NavigationState = state;
            return retVal;
        }

        public static PageRequest MAKE_PageWithNavigation(string url, NavigationState state)
        {
            PageRequest retVal = new PageRequest();
            retVal.NavigationState = state;
            retVal.Url = url;
            return retVal;
        }

        /// <summary>
        /// Closing the panes is a side effect of building the request, so it happens even if the
        /// request is never navigated to. No tracking keys are set.
        /// </summary>
        public static BroadcastPageRequest MAKE_BroadcastPage(string url, NavigationState state, BroadcastState broadcastState)
        {
            BroadcastPageRequest retVal = new BroadcastPageRequest();

            retVal.Url = url;
            retVal.NavigationState = state;
            retVal.BroadcastState = broadcastState;

            // Close the teaserpane so it doesn't distract from the broadcast.
            Application.Current.PaneState = PaneState.AllClosed;
            return retVal;
        }

        public static PageRequest MAKE_Newspage(NavigationState state)
        {
            PageRequest retVal = new PageRequest();
            retVal.IVWCountURL = ConfigurationHelper.GetSystemKeyValue("ivw_count_nachrichten");
            retVal.IVWFamilyURL = ConfigurationHelper.GetSystemKeyValue("ivw_family_nachrichten");
            retVal.Url = "resx://LandeRa/LandeRa.Resources/NewsPage";
            retVal.NavigationState = state;
            return retVal;
        }
        
        public static PageRequest MAKE_MissedProgrampage(NavigationState state)
        {
            PageRequest retVal = new PageRequest();
            retVal.IVWCountURL = ConfigurationHelper.GetSystemKeyValue("ivw_count_sendungenVerpasst");
            retVal.IVWFamilyURL = ConfigurationHelper.GetSystemKeyValue("ivw_family_sendungenVerpasst");
            retVal.Url = "resx://LandeRa/LandeRa.Resources/SendungVerpasst";
            retVal.NavigationState = state;
            return retVal;
        }

        internal static PageRequest MAKE_Themenpage(NavigationState state)
        {
            PageRequest retVal = new PageRequest();
            retVal.IVWCountURL = ConfigurationHelper.GetSystemKeyValue("ivw_count_themen");
            retVal.IVWFamilyURL = ConfigurationHelper.GetSystemKeyValue("ivw_family_themen");
            retVal.Url = "resx://LandeRa/LandeRa.Resources/Themen";
            retVal.NavigationState = state;
            return retVal;
        }

        /// <summary>
        /// The search term and the load flag are read by the search page through the
        /// SearchPageRequest it receives.
        /// </summary>
        internal static SearchPageRequest MAKE_Searchpage(NavigationState state, String searchTerm, Boolean searchOnLoad)
        {
            SearchPageRequest retVal = new SearchPageRequest();
            retVal.IVWCountURL = ConfigurationHelper.GetSystemKeyValue("ivw_count_suche");
            retVal.IVWFamilyURL = ConfigurationHelper.GetSystemKeyValue("ivw_family_suche");
            retVal.Url = "resx://LandeRa/LandeRa.Resources/SearchPage";
            retVal.NavigationState = state;
            retVal.SearchTerm = searchTerm;
            retVal.SearchOnLoading = searchOnLoad;
            return retVal;
        }

        internal static PageRequest MAKE_Rubrikenpage(NavigationState state, Teaser[] teasers)
        {
            PageRequest retVal = new PageRequest();
            retVal.IVWCountURL = ConfigurationHelper.GetSystemKeyValue("ivw_count_rubriken");
            retVal.IVWFamilyURL = ConfigurationHelper.GetSystemKeyValue("ivw_family_rubriken");
            retVal.Url = "resx://LandeRa/LandeRa.Resources/Rubriken";
            retVal.NavigationState = state;
            retVal.PageTeasers = teasers;
            return retVal;
        }

        internal static PageRequest MAKE_SendungenAZpage(NavigationState state)
        {
            PageRequest retVal = new PageRequest();
            retVal.IVWCountURL = ConfigurationHelper.GetSystemKeyValue("ivw_count_sendungenAbisZ");
            retVal.IVWFamilyURL = ConfigurationHelper.GetSystemKeyValue("ivw_family_sendungenAbisZ");
            retVal.Url = "resx://LandeRa/LandeRa.Resources/SendungenAZ";
            retVal.NavigationState = state;
            return retVal;
        }

        internal static PageRequest MAKE_Livepage(NavigationState state)
        {
            PageRequest retVal = new PageRequest();
            retVal.IVWCountURL = ConfigurationHelper.GetSystemKeyValue("ivw_count_live");
            retVal.IVWFamilyURL = ConfigurationHelper.GetSystemKeyValue("ivw_family_live");
            retVal.Url = "resx://LandeRa/LandeRa.Resources/Live";
            retVal.NavigationState = state;
            return retVal;
        }

        /// <summary>
        /// No tracking keys are set here.
        /// </summary>
        internal static PageRequest MAKE_SecondLevelOverviewPage(NavigationState state, String broadcastID, 
            String nameOfTheChannel, Boolean showFullBroadcasts)
        {
            PageRequest retVal = new PageRequest();
            retVal.Url = "resx://LandeRa/LandeRa.Resources/SecondLevelOverviewPage";
            retVal.NavigationState = state;
            retVal.BroadcastID = broadcastID;
            retVal.NameOfTheChannel = nameOfTheChannel;
            retVal.ShowFullBroadcasts = showFullBroadcasts;
            return retVal;
        }

        /// <summary>
        /// Uses the same URL as MAKE_SecondLevelOverviewPage, but makes a synchronous REST call for
        /// skin details to set AltText. NameOfTheChannel itself is never stored here.
        /// </summary>
        internal static PageRequest MAKE_EventPage(NavigationState state, String broadcastID, 
            String nameOfTheChannel, Boolean showFullBroadcasts)
        {
            PageRequest retVal = new PageRequest();
            retVal.Url = "resx://LandeRa/LandeRa.Resources/SecondLevelOverviewPage";
            retVal.NavigationState = state;
            retVal.BroadcastID = broadcastID;

            try
            {
                Code.DTO.skindetails xmlObject = Application.Current.RestAgent.SkinDetails(ConfigurationHelper.GetSkinDetailsServiceUrl(), broadcastID);
                if (xmlObject != null && xmlObject.value != null)
                    foreach (value v in xmlObject.value)
                    {
                        // If several entries have this key, the last one wins. If none has it,
                        // AltText stays at its initial value.
                        if (v.key == "logo_alttext")
                        {
                            retVal.AltText = v.Value;
                        }
                    }
            }
            catch
            {
                // The channel name is used only when the skin details call throws.
                retVal.AltText = nameOfTheChannel;

            }
            retVal.ShowFullBroadcasts = showFullBroadcasts;
            return retVal;
        }

        internal static PageRequest MAKE_TextPage(NavigationState state)
        {
            PageRequest retVal = new PageRequest();
            retVal.Url = "resx://LandeRa/LandeRa.Resources/TextPage";
            // The tracking keys depend on the key of the NavigationState's CurrentTop. The three
            // keys are distinct, so at most one branch applies, and any other key leaves the
            // initial values.
            if (state.CurrentTop.Key == "help")
            {
                retVal.IVWCountURL = ConfigurationHelper.GetSystemKeyValue("ivw_count_hilfe");
                retVal.IVWFamilyURL = ConfigurationHelper.GetSystemKeyValue("ivw_family_hilfe");
            }
            if (state.CurrentTop.Key == "kontakt")
            {
                retVal.IVWCountURL = ConfigurationHelper.GetSystemKeyValue("ivw_count_kontakt");
                retVal.IVWFamilyURL = ConfigurationHelper.GetSystemKeyValue("ivw_family_kontakt");
            }
            if (state.CurrentTop.Key == "impressum")
            {
                retVal.IVWCountURL = ConfigurationHelper.GetSystemKeyValue("ivw_count_startseite_impressum");
                retVal.IVWFamilyURL = ConfigurationHelper.GetSystemKeyValue("ivw_family_startseite_impressum");
            }
            retVal.NavigationState = state;
            return retVal;
        }

        internal static PageRequest MAKE_TVPage(NavigationState state)
        {
            PageRequest retVal = new PageRequest();
            retVal.Url = "resx://LandeRa/LandeRa.Resources/TVPage";
            retVal.NavigationState = state;
            return retVal;
        }

        internal static PageRequest MAKE_MerklistePage(NavigationState state)
        {
            PageRequest retVal = new PageRequest();
            retVal.Url = "resx://LandeRa/LandeRa.Resources/Merkliste";
            retVal.IVWCountURL = ConfigurationHelper.GetSystemKeyValue("ivw_count_merkliste");
            retVal.IVWFamilyURL = ConfigurationHelper.GetSystemKeyValue("ivw_family_merkliste");
            retVal.NavigationState = state;
            return retVal;
        }

        internal static PageRequest MAKE_LastSeenPage(NavigationState state)
        {
            PageRequest retVal = new PageRequest();
            retVal.Url = "resx://LandeRa/LandeRa.Resources/LastSeen";
            retVal.IVWCountURL = ConfigurationHelper.GetSystemKeyValue("ivw_count_zuletztGesehen");
            retVal.IVWFamilyURL = ConfigurationHelper.GetSystemKeyValue("ivw_family_zuletztGesehen");
            retVal.NavigationState = state;
            return retVal;
        }

        
    }

    /// <summary>
    /// Request for pages that show a broadcast; MAKE_BroadcastPage creates it.
    /// </summary>
    public class BroadcastPageRequest : PageRequest
    {

        private BroadcastState _broadcastState;

        public BroadcastState BroadcastState
        {
            get { return _broadcastState; }
            set { _broadcastState = value; }
        }

        /// <summary>
        /// Returns "0" when there is no state or no broadcast, and otherwise the broadcast's own
        /// ID.
        /// </summary>
        public override string BroadcastID
        {
            get
            {
                if (this.BroadcastState == null || this.BroadcastState.Broadcast == null)
                    return "0";
                else
                    return this.BroadcastState.Broadcast.ID;

            }
        }
    }

    /// <summary>
    /// Request for the info pages; CustomMessage holds the text they show.
    /// </summary>
    public class ErrorPageRequest : PageRequest
    {

        private string _customMessage;

        public string CustomMessage
        {
            get { return _customMessage; }
            set { _customMessage = value; }
        }
    }

    /// <summary>
    /// Request built by MAKE_Searchpage for the search page.
    /// </summary>
    public class SearchPageRequest : PageRequest
    {

        private bool _searchOnLoading;

        public bool SearchOnLoading
        {
            get { return _searchOnLoading; }
            set 
            {
                _searchOnLoading = value; 
            }
        }

        private String _searchTerm;

        public String SearchTerm
        {
            get { return _searchTerm; }
            set { _searchTerm = value; }
        }
    }
}
