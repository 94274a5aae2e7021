/*
 * Pages an array of MerklisteModelItem for display. The constructor stores the items and paging
 * settings and then pushes the NavigationState into every item. MerklisteModelItemsToShow slices
 * out the current page, and MerklisteModelItemsAsArrayListDataSet wraps that slice for UI binding.
 * NumberOfPages rounds up and is capped at MAX_PAGER_LENGTH.
 */
using System;
using Microsoft.MediaCenter.UI;

namespace LandeRa.Code
{
    public class MerklisteItemPager : BasePager
    {


        private MerklisteModelItem[] _merklisteModelItems;

        public MerklisteItemPager(MerklisteModelItem[] merklisteModelItems, int pagerSize, int currentPage, NavigationState state)
        {
            MerklisteModelItems = merklisteModelItems;
            PagerSize = pagerSize;
            CurrentPage = currentPage;
            ShowTeasers = false;
            ShowBroadcasts = true;
            ShowOverlayItems = false;

            State = state;
            UpdateItemsState();
        }

        /// <summary>
        /// Copies only the current State; items assigned later through MerklisteModelItems don't
        /// receive it unless this method runs again.
        /// </summary>
        public void UpdateItemsState()
        {
            foreach (MerklisteModelItem model in MerklisteModelItems)
            {
                model.NavigationState = State;
            }
        }

        public MerklisteModelItem[] MerklisteModelItems
        {
            get
            {
                return _merklisteModelItems;
            }
            set
            {
                _merklisteModelItems = value;
            }
        }
        private bool _isSearchResultPager = false;
        public override bool IsSearchResultPager
        {
            get { return _isSearchResultPager; }
            set { _isSearchResultPager = value; }
        }

        public MerklisteModelItem[] MerklisteModelItemsToShow
        {
            get
            {
                MerklisteModelItem[] array;
                // Example: with 23 items and PagerSize 10, pages 0 and 1 get full arrays of 10.
                // Page 2 gets 23 - 20 = 3 items, taken from indices 20 to 22.
                if (MerklisteModelItems.Length >= (CurrentPage + 1) * PagerSize)
                {
                    array = new MerklisteModelItem[PagerSize];
                }
                else
                {
                    array = new MerklisteModelItem[MerklisteModelItems.Length - (CurrentPage * PagerSize)];
                }
                for (int i = 0; i < array.Length; i++)
                {
                    array[i] = MerklisteModelItems[(CurrentPage * PagerSize) + i];
                }
                return array;
            }
        }

        public ArrayListDataSet MerklisteModelItemsAsArrayListDataSet
        {
            get
            {
                // Each read builds a new data set over a freshly sliced array.
                ArrayListDataSet myCustomDataSet = new ArrayListDataSet(this);
                myCustomDataSet.Source = this.MerklisteModelItemsToShow;
                return myCustomDataSet;
            }
        }

        public override double NumberOfPages
        {
            get
            {
                // Example: 23 items with PagerSize 10 gives 2.3, which rounds up to 3 pages before
                // the cap is applied.
                double ret = Math.Ceiling((double)MerklisteModelItems.Length / (double)PagerSize);

                if (ret > MAX_PAGER_LENGTH)
                    ret = MAX_PAGER_LENGTH;

                return ret;
            }
        }
    }

}
