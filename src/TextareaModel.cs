/*
 * Holds a text area's selection flag; setting it raises no change notification.
 */
namespace LandeRa.Code
{
    public class TextareaModel : Microsoft.MediaCenter.UI.ModelItem
    {


        private bool _isSelected;

        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; }
        }
    }
}
