/*
 * Holds one level of an overlay menu: its items, level number, page type, visibility and a pager
 * over the items. The constructor gives the pager a page size equal to the item count, so the
 * whole level fits on one page. Setting IsVisible also sets IsLayerVisible to the opposite value
 * and raises notifications for both, keeping the two bindings in step.
 */
using System;
using Microsoft.MediaCenter.UI;

namespace LandeRa.Code
{
    public class OverlayLevel : ModelItem
    {
        private Int32 _levelNumber;
        private Boolean _isVisible;
        private Boolean _isLayerVisible;
        private OverlayItemPager _pager;
        private OverlayItem[] _items;
        private PageType _pageType;
        

        public OverlayLevel(OverlayItem[] items, Boolean isVisible, PageType pageType, Int32 levelNumber)
        {
            this.Items = items;
            this.IsVisible = isVisible;
            this.PageType = pageType;

            this.LevelNumber = levelNumber;

            // Reads items.Length, so items must not be null; the pager keeps this array, and later
            // assignments to Items do not rebuild it.
            this.Pager = new OverlayItemPager(items, items.Length, 0);
        }

        public Int32 LevelNumber
        {
            get { return _levelNumber; }
            set
            {
                _levelNumber = value;
            }
        }
        

        public Boolean IsVisible
        {
            get { return _isVisible; }
            set
            {
                _isVisible = value;
                // IsLayerVisible has no setter and is only changed here, so it is always the
                // opposite of IsVisible.
                _isLayerVisible = !_isVisible;
                this.FirePropertyChanged("IsVisible");
                this.FirePropertyChanged("IsLayerVisible");
            }
        }


        public Boolean IsLayerVisible
        {
            get { return _isLayerVisible; }
        }


        public OverlayItemPager Pager
        {
            get { return _pager; }
            set
            {
                _pager = value;
                this.FirePropertyChanged("Pager");
            }
        }


        public OverlayItem[] Items
        {
            get { return _items; }
            set
            {
                _items = value;
                this.FirePropertyChanged("Items");
            }
        }

        public PageType PageType
        {
            get { return _pageType; }
            set
            {
                // Unlike the other setters, LevelNumber and PageType raise no change notification,
                // so bound views do not see later changes.
                _pageType = value;
            }
        }
    }
}
