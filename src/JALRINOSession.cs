/*
 * Drives page navigation on the Media Center history stack. GoTo decides from the DoNotCachePages
 * list whether the page being left or the requested page should keep history, then calls either
 * the history-keeping GoToPage or the stack-resetting LoadPage. Both paths first run OnChangePage,
 * which stops playback, clears the search term, remembers the target in _pageLastWentTo and
 * records the page being left in VisitedPages. SetCurrentPage stores the landed request and
 * compares it with _pageLastWentTo to fire application events or step back. It also sends the
 * page's two tracking URLs on a background thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.MediaCenter.Hosting;
using Microsoft.MediaCenter;
using Microsoft.MediaCenter.UI;
using System.Threading;

namespace LandeRa.Code
{
    public class JALRINOSession : HistoryOrientedPageSession
    {
        /// <summary>
        /// Request of the page last passed to SetCurrentPage; it stays null until then, and GoTo
        /// and CurrentPageName treat null as having no previous page.
        /// </summary>
        internal PageRequest _request;
        /// <summary>
        /// Set in OnChangePage before the page loads, so SetCurrentPage can compare where
        /// navigation was headed with the page that actually landed.
        /// </summary>
        private string _pageLastWentTo;
        internal List<string> _doNotCachePages;

        /// <summary>
        /// Each page name appears once, because OnChangePage checks Contains before adding.
        /// </summary>
        public List<string> VisitedPages = new List<string>();

        public JALRINOSession()
        {

        }

        #region accessors
        public PageRequest Request
        {
            get { return _request; }
        }
        #endregion

        /// <summary>
        /// Example: from StartPage to FullScreenVideoPage, the old page is not listed, so history
        /// is kept. From FullScreenVideoPage to FullScreenTVPage, both are listed, so the stack is
        /// reset. On the very first navigation Request is null, so only the new page's listing
        /// decides.
        /// </summary>
        public void GoTo(PageRequest request)
        {
            // old page may stay on the history stack
            bool historyForOldPage = Request != null && !Array.Exists(DoNotCachePages, z => z == CurrentPageName);
            // new page may stay on the history stack
            bool historyForNewPage = !Array.Exists(DoNotCachePages, z => z == request.PageName);

            if (historyForOldPage || historyForNewPage)
            {
                // keep old page on the history stack
                GoToPageWithStack(request);
            }
            else
            {
                GoToPageWithNoStack(request);
            }
        }

        public void GoToPageWithStack(PageRequest request)
        {
            if (Settings.DoLogging) Logger.Log("Going to page " + request.PageName + ", stacking previous page " + CurrentPageName);

            OnChangePage(request);
            // AsProperty hands this request to the loaded page under the key "Para".
            base.GoToPage(request.Url, request.AsProperty);
        }

        public void GoToPageWithNoStack(PageRequest request)
        {
            if (Settings.DoLogging) Logger.Log("Going to page " + request.PageName + " dropping current page " + CurrentPageName);
            OnChangePage(request);

            // reset backwardnavigation stack
            base.LoadPage(request.Url, null, request.AsProperty);

        }


        /// <summary>
        /// Runs before the base navigation call, so CurrentPageName still names the page being left
        /// when it is added to VisitedPages.
        /// </summary>
        private void OnChangePage(PageRequest request)
        {

            if (!Array.Exists(DoNotStopPlayingPages, z => z == request.PageName))
            {
                Application.Current.StopPlaying();
            }

            // The search term survives only when coming from SearchPage or when the same page is
            // requested again. Example: SearchPage to VideoPage keeps it, NewsPage to StartPage
            // clears it.
            if (_pageLastWentTo != "SearchPage" && _pageLastWentTo != request.PageName)
                Application.Current.GlobalSearchTerm = "";

            _pageLastWentTo = request.PageName; // Keep track of where you've last been on secondary pages. So if you goto full screen, exit fullscreen, the previous page is saved here

            if (this.Request != null && !VisitedPages.Contains(CurrentPageName))
            {
                VisitedPages.Add(CurrentPageName);
            }

            // Raised on every navigation, whether or not history is kept.
            Application.Current.OnNavigating.Invoke();
        }

        public void SetCurrentPage(PageRequest request)
        {

            if (Settings.DoLogging) Logger.Log("Landed from page " + CurrentPageName + " to page " + request.PageName);

            // Captured before _request is overwritten, because the stop-playing check below needs
            // the page that was left.
            String oldPage = CurrentPageName;
            _request = request;

            if (_pageLastWentTo == "VideoPage" && request.PageName == "FullScreenVideoPage")
            {
                // Did Page1 open page2 fullscreen? If so, you should never be allowed to return to page1. Only page1.
                // So page2 has to be removed from the history stack.

                Thread t = new Thread(TrackAndLog);
                t.Start(request);
                
                // Returns before the second tracking thread, so the tracking for this request is
                // sent only once.
                BackPage();
                return;
            }
            else if (_pageLastWentTo == "FullScreenVideoPage" && request.PageName == "VideoPage")
            {
                // Returning from fullscreen to VideoPage raises only OnBackFromFullScreen; it
                // neither stops playback nor raises OnBack.
                Application.Current.OnBackFromFullScreen.Invoke();
            }
            else if (_pageLastWentTo != request.PageName)
            {
                // Reached when the landed page differs from the last target requested through
                // OnChangePage.
                if (_pageLastWentTo != "VideoPage" && request.PageName == "VideoPage")
                    Application.Current.OnBackToVideoPage.Invoke();

                //if not now ignored page -> stop playing
                if (!Array.Exists(DoNotStopPlayingPages, z => z == oldPage))
                {
                    //if old page was one of this pages
                    if (Array.Exists(new string[] { "VideoPage", "GalleryPage" }, z => z == oldPage))
                    {
                        // Playback stops only when the page left was VideoPage or GalleryPage.
                        Application.Current.StopPlaying();
                    }
                }

                Application.Current.OnBack.Invoke();

            }

            // Tracking runs on its own thread so the two REST calls don't hold up the landing
            // page.
            Thread t2 = new Thread(TrackAndLog);
            t2.Start(request);
        }

        /// <summary>
        /// Takes object so it can be started as a parameterized thread; both tracking URLs come
        /// from the same request.
        /// </summary>
        private static void TrackAndLog(object obj)
        {
            PageRequest request = obj as PageRequest;
            Application.Current.RestAgent.IVWTracking(request.IVWCountURL);
            Application.Current.RestAgent.IVWTracking(request.IVWFamilyURL);
        }

        private String CurrentPageName
        {
            get
            {
                if (this.Request != null)
                    return this.Request.PageName;

                return null;
            }
        }

        /// <summary>
        /// The list is built once, but each call returns a new array, so callers cannot change the
        /// list through the result.
        /// </summary>
        public string[] DoNotCachePages
        {
            get
            {
                if (_doNotCachePages == null)
                {
                    _doNotCachePages = new List<string>();
                    _doNotCachePages.Add("FullScreenVideoPage");
                    _doNotCachePages.Add("FullScreenTVPage");
                    _doNotCachePages.Add("SharedViewPortPage");
                    _doNotCachePages.Add("NewClient");
                    _doNotCachePages.Add("NewInterface");
                }

                return _doNotCachePages.ToArray();
            }
        }


        public string[] DoNotStopPlayingPages
        {
            get
            {
                return new string[] { "FullScreenVideoPage", "FullScreenTVPage", "SharedViewPortPage", "FullScreenImagePage" };
            }
        }

        /// <summary>
        /// Image broadcasts open FullScreenImagePage and all others open FullScreenVideoPage.
        /// MAKE_BroadcastPage also closes the panes while it builds the request.
        /// </summary>
        public void GoToJALRINOFullScreen(NavigationState NavigationState, BroadcastState BroadcastState)
        {
            if (BroadcastState.Broadcast.IsImageBroadcast)
            {
                GoTo(PageRequest.MAKE_BroadcastPage("resx://LandeRa/LandeRa.Resources/FullScreenImagePage", NavigationState, BroadcastState));
            }
            else
            {
                GoTo(PageRequest.MAKE_BroadcastPage("resx://LandeRa/LandeRa.Resources/FullScreenVideoPage", NavigationState, BroadcastState));
            }
        }

        public void GoToZDFTVFullScreen()
        {
            GoTo(PageRequest.MAKE("resx://LandeRa/LandeRa.Resources/FullScreenTVPage"));
        }

        /// <summary>
        /// BackPage returns false when there is no history left, and in that case the whole
        /// application closes.
        /// </summary>
        public void GoBack()
        {
            if (!BackPage())
                Application.Current.Host.ApplicationContext.CloseApplication();
        }
    }
}
