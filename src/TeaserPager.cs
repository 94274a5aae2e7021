using System;
using System.Linq;
using Microsoft.MediaCenter.UI;

namespace LandeRa.Code
{
    public class TeaserPager : BasePager
    {
       
        public TeaserPager(Teaser[] teasers, Int32 pagerSize, Int32 currentPage, NavigationState state, String channelTitle, Boolean showLinkToSearch, Boolean isSearchResultPager)
        {
            this.Teasers = teasers;
            this.PagerSize = pagerSize;
            this.CurrentPage = currentPage;
            this.ShowTeasers = true;
            this.ShowBroadcasts = false;
            this.ShowOverlayItems = false;
            this.ChannelTitle = channelTitle;
            this.State = state;
            this.ShowLinkToSearch = showLinkToSearch;
            this.IsSearchResultPager = isSearchResultPager;
        }

        private Teaser[] _teasers;

        public Teaser[] Teasers
        {
            get { return _teasers; }
            set { _teasers = value; }
        }

        private Boolean _isSearchResultPager;

        public override Boolean IsSearchResultPager
        {
            get { return _isSearchResultPager; }
            set { _isSearchResultPager = value; }
        }

        public Teaser[] TeasersToShow
        {
            get
            {
                Teaser[] slots;
                Boolean showSearchTeaser = false;
                // always show the most down allowed number of teasers if there is no paging anchor
                if (DownAllowed)
                {
                    slots = new Teaser[this.PagerSize];
                }
                else // only show the rest at the end of  the list
                {
                    showSearchTeaser = ShowLinkToSearch;

                    Int32 numberOfItemsToShow = this.Teasers.Length - this.CurrentPage * this.PagerSize;
                    slots = new Teaser[numberOfItemsToShow];

                    // always show the search teaser on search result pages
                    if (IsSearchResultPager)
                    {
                        showSearchTeaser = true;
                    }

                    // in case we don't have any results from the JALRINO server
                    if (this.Teasers.Length == 0)
                    {
                        showSearchTeaser = false;
                        slots = new Teaser[0];
                    }
    
                }

                if (!showSearchTeaser)
                {
                    // if no search teaser is shown - use all slots for teaser presentation
                    for (Int32 i = 0; i < slots.Length; i++)
                    {
                        slots[i] = this.Teasers[this.CurrentPage * this.PagerSize + i];
                    }
                }
                else
                {
                    if (slots.Length > 0)
                    {
                        Int32 slotLength = slots.Length;
                        Boolean isLastPage = false;
                        // is this the last page ? reduce the slot length by 1 for the search teaser
                        if (this.Teasers.Length >= 39)
                        {
                            isLastPage = true;
                            slotLength = slots.Length - 1;
                        }

                        // fill the slots with the teasers
                        for (Int32 i = 0; i < slotLength; i++)
                        {
                            slots[i] = this.Teasers[this.CurrentPage * this.PagerSize + i];
                        }


                        // set the search teaser into the last slot
                        if (IsSearchResultPager)
                        {
                            slots[slots.Length - 1] = new Code.SearchTeaser(this.State,
                                             this.ChannelTitle, ConfigurationHelper.GetDictionaryKeyValue("titel_teaser-suche"));
                        }
                        else if (isLastPage)
                        {
                            slots[slots.Length - 1] = new Code.SearchTeaser(this.State,
                                             this.ChannelTitle, ConfigurationHelper.GetDictionaryKeyValue("titel_teaser-reiter"));
                        }

  
                        
                    }
                }

                return slots;
            }
        }

        Boolean _showSearchTeaser = false;

        public override Boolean ShowLinkToSearch
        {
            get
            {
                return _showSearchTeaser;
            }
            set
            {
                _showSearchTeaser = value;
            }
        }

        public override double NumberOfPages
        {
            get
            {

                double number = Math.Ceiling((Double)Teasers.Length / (Double)PagerSize);
             
                // do not allow more then 10 pages in search
                if (number > MAX_PAGER_LENGTH)
                {
                    number = MAX_PAGER_LENGTH;
                }
                return number;
            }
        }
    }
}
