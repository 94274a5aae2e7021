/*
 * Holds a checkbox's checked flag as a plain property with no change notification.
 */
using Microsoft.MediaCenter.UI;

namespace LandeRa.Code
{
    public class CheckboxModel : ModelItem
    {
        private bool _isChecked;
        public bool IsChecked
        {
            get { return _isChecked; }
            set { _isChecked = value; }
        }
    }
}
