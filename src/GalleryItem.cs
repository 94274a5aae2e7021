#region Using directives

using System;
using System.Web;
using Microsoft.MediaCenter.UI;
using LandeRa.Code.DTO;

#endregion

namespace LandeRa.Code
{
    public class GalleryItem : ModelItem
    {
        /// <summary>
        /// The image DTO; when it is null the string properties return "", but Duration still reads
        /// it.
        /// </summary>
        private imageseriesImage _value;

        private int _total;
        /// <summary>
        /// Zero-based; Counter adds one before display.
        /// </summary>
        private int _index;

        private bool _showCounterRight = false;
        private bool _isFrontCard = false;

        /// <summary>
        /// Gets or sets the item's value.
        /// </summary>
        public imageseriesImage Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public int Total
        {
            get { return _total; }
            set { _total = value; }
        }

        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }

        public bool ShowCounterRight
        {
            get { return _showCounterRight; }
            set 
            { 
                _showCounterRight = value;
                this.FirePropertyChanged("ShowCounterRight");
            }
        }

        public bool IsFrontCard
        {
            get { return _isFrontCard; }
            set 
            { 
                _isFrontCard = value;
                this.FirePropertyChanged("IsFrontCard");
            }
        }

        /// <summary>
        /// Chains to the owner constructor with a null owner.
        /// </summary>
        public GalleryItem() : this(null) {}

        public GalleryItem(ModelItem owner)
        {
            Owner = owner;
        }

        /// <summary>
        /// Returns the same instance so the call can be chained. The Origin notification fires only
        /// when isFrontCard is true; otherwise views bound to Origin or Source are not told to
        /// refresh.
        /// </summary>
        public GalleryItem SetPosition(bool showCounterRight, bool isFrontCard)
        {
            this.ShowCounterRight = showCounterRight;
            this.IsFrontCard = isFrontCard;

            if (IsFrontCard)
            {
                this.FirePropertyChanged("Origin");
            }

            return this;
        }

        public string GraphicUrl
        {
            get 
            {
                if (Value != null)
                {
                    return Value.url;
                }
                else
                {
                    return "";
                }
            }
        }

        public TimeSpan Duration
        {
            // Parses displayDuration as a TimeSpan string, e.g. "00:00:05" gives five seconds.
            get { return TimeSpan.Parse(Value.displayDuration); }
        }

        public string Content
        {
            get
            {
                if (Value != null)
                {
                    return HttpUtility.HtmlDecode(Value.description);
                }
                else
                {
                    return "";
                }
            }
        }

        public string JumperLabel
        {
            get { return "BILD " + Counter; }
        }

        public string Counter
        {
            // Example: Index 2 and Total 10 give "3/10", and JumperLabel then yields "BILD 3/10".
            get { return (Index + 1) + "/" + Total;}
        }

        public string DescriptionSource
        {
            get
            {
                //Added Extra-Space for Konfetti-design
                return HttpUtility.HtmlDecode(Content + " " + Source);
            }
        }

        public string Source
        {
            get
            {
                // A null or empty origin yields ""; an origin "Agency" yields "(Quelle: Agency)".
                if (Origin != "" && Origin != null)
                {
                    return "(Quelle: " + Origin + ")";
                }
                else
                {
                    return "";
                }
            }
        }

        public string Origin
        {
            get 
            {
                if (Value != null)
                {
                    // Unlike the other text properties, origin is returned without HTML decoding.
                    return Value.origin;
                }
                else
                {
                    return "";
                }
            }
        }

        public string OriginDetails
        {
            get 
            {
                if (Value != null)
                {
                    return HttpUtility.HtmlDecode(Value.originDetails);
                }
                else
                {
                    return "";
                }
            }
        }

        public string Copyright
        {
            get
            {
                if (Value != null)
                {
                    return HttpUtility.HtmlDecode(Value.copyright);
                }
                else
                {
                    return "";
                }
            }
        }
    }
}
