/*
 * Pages an array of overlay menu items. The constructor stores the items, page size and current
 * page and sets the base pager's flags so that only overlay items are shown. OverlayItemsToShow
 * copies the current page out of the array, and NumberOfPages counts pages but reports ten at
 * most.
 */
using System;
using Microsoft.MediaCenter.UI;
using Microsoft.MediaCenter.Hosting;

namespace LandeRa.Code
{
    public class OverlayItemPager : BasePager
    {
        private OverlayItem[] _overlayItems;
        private bool _isSearchResultPager;

        public OverlayItemPager(OverlayItem[] items, int pagerSize, int currentPage)
        {
            this.OverlayItems = items;
            this.PagerSize = pagerSize;
            this.CurrentPage = currentPage;

            this.ShowTeasers = false;
            this.ShowBroadcasts = false;
            this.ShowOverlayItems = true;
        }

        public OverlayItem[] OverlayItems
        {
            get 
            {
            return _overlayItems;
            }
            set
            {
            _overlayItems = value;
            }
        }

        public override bool IsSearchResultPager
        {
            get
            {
                return _isSearchResultPager;
            }
            set
            {
                _isSearchResultPager = value;
            }
        }

        public OverlayItem[] OverlayItemsToShow
        {
            get
            {
                OverlayItem[] tempItems;
                // A full page is used when the array reaches the end of the current page,
                // otherwise only the remainder; with 10 items and size 4, page 1 copies indexes 4
                // to 7 and page 2 copies 8 and 9.
                if (this.OverlayItems.Length >= (this.CurrentPage + 1) * this.PagerSize)
                {
                    tempItems = new OverlayItem[this.PagerSize];
                }
                else
                {
                    // Requires CurrentPage * PagerSize to be no larger than the item count.
                    tempItems = new OverlayItem[this.OverlayItems.Length - this.CurrentPage * this.PagerSize];
                }
                for (int i = 0; i < tempItems.Length; ++i)
                {
                    tempItems[i] = this.OverlayItems[this.CurrentPage * this.PagerSize + i];
                }
                return tempItems;
            }
        }

        public override double NumberOfPages
        {
            get
            {
                // The casts keep the fraction, so 10 items at size 4 give 2.5, rounded up to 3.
                double dblRetVal = Math.Ceiling((Double)this.OverlayItems.Length / (Double)this.PagerSize);

                // With 50 items at size 4 the count of 13 is reported as 10.
                if (dblRetVal > MAX_PAGER_LENGTH) dblRetVal = MAX_PAGER_LENGTH;

                return dblRetVal;
            }
        }
    }
}
