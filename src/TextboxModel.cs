/*
 * Holds a textbox's selection flag as a plain property with no change notification.
 */
using Microsoft.MediaCenter.UI;

namespace LandeRa.Code
{
    public class TextboxModel : ModelItem
    {
        private bool _isSelected;

        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; }
        }
    }
}
