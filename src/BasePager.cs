/*
 * Abstract paging model. CurrentPage is zero-based, NumberOfPages comes from a subclass, and
 * SetPager moves by a signed step only when the target page stays in range. After a move it raises
 * change events for the list properties the UI binds to, so those lists refresh for the new page.
 * The Show flags, ChannelTitle and State are plain settings that raise no events.
 */
using System;
using Microsoft.MediaCenter.UI;

namespace LandeRa.Code
{
    public abstract class BasePager : ModelItem
    {
        public const int MAX_PAGER_LENGTH = 10;
        private string _channelTitle;
        private NavigationState _state;
        private Teaser _chosenChannel;

        public string ChannelTitle
        {
            get { return _channelTitle; }
            set { _channelTitle = value; }
        }

        public NavigationState State
        {
            get { return _state; }
            set { _state = value; }
        }

        public Teaser ChosenChannel
        {
            get { return _chosenChannel; }
            set
            {
                _chosenChannel = value;
                FirePropertyChanged("ChosenChannel");
            }
        }

        public bool ShowTeasers
        {
            get { return _showTeasers; }
            set { _showTeasers = value; }
        }

        public bool ShowTextObjects
        {
            get { return _showTextObjects; }
            set { _showTextObjects = value; }
        }

        public bool ShowBroadcasts
        {
            get { return _showBroadcasts; }
            set { _showBroadcasts = value; }
        }

        public bool ShowOverlayItems
        {
            get { return _showOverlayItems; }
            set { _showOverlayItems = value; }
        }

        /// <summary>
        /// Throws unless a subclass overrides it, both for reading and for writing.
        /// </summary>
        public virtual bool IsSearchResultPager
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public virtual bool ShowLinkToSearch
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public bool UpAllowed
        {
            // UpAllowed is false only on the first page, page 0.
            get { return CurrentPage > 0; }
        }

        public bool DownAllowed
        {
            // For example, with NumberOfPages 3.0 on page 2, 2 + 1 < 3 is false, so Down is
            // disabled on the last page. NumberOfPages is a double, so a count of 2.5 still lets
            // page 2 be reached.
            get { return CurrentPage + 1 < NumberOfPages; }
        }

        public int PagerSize
        {
            get { return _pagerSize; }
            set { _pagerSize = value; }
        }


        public int CurrentPage
        {
            get { return _currentPage; }
            set
            {
                // The setter does no range check. Only SetPager keeps the page within 0 to
                // NumberOfPages.
                _currentPage = value;
                FirePropertyChanged("CurrentPage");
                FirePropertyChanged("DownAllowed");
                FirePropertyChanged("UpAllowed");
            }
        }

        public virtual double NumberOfPages
        {
            get { throw new NotImplementedException(); }
        }

        public void SetPager(int moveAmount)
        {
            // Out-of-range moves are ignored, not clamped. For example, moving -1 on page 0, or +3
            // from page 1 with 3 pages, leaves the page unchanged.
            if (CurrentPage + moveAmount < 0)
            {
                return;
            }
            if (CurrentPage + moveAmount >= NumberOfPages)
            {
                return;
            }

            // Going through the setter already notifies CurrentPage, DownAllowed and UpAllowed.
            CurrentPage += moveAmount;

            // Notifies the page-dependent lists by name so bound views re-read the items for the
            // new page.
            FirePropertyChanged("TeasersToShow");
            FirePropertyChanged("BroadcastsAsArrayListDataSet");
            FirePropertyChanged("MerklisteModelItemsAsArrayListDataSet");
            FirePropertyChanged("OverlayItemsToShow");
            FirePropertyChanged("TextObjectsToShow");
            FirePropertyChanged("DownAllowed");
            FirePropertyChanged("UpAllowed");
        }

        private bool _showTeasers = false;
        private bool _showTextObjects = false;
        private bool _showBroadcasts = false;
        private bool _showOverlayItems = false;
        /// <summary>
        /// _pagerSize is 0 until it is set.
        /// </summary>
        private int _pagerSize;

        public BasePager()
        {
        }

        private int _currentPage;
    }
}
