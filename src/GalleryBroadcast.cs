/*
 * Presents an image series as a playable broadcast. It wraps an imageseries value and lazily turns
 * each image into a GalleryItem. It exposes two bindable fourteen-slot windows of items around
 * currentIndex: one is filled when the layout is created, the other on every left or right step.
 * Slot 8 holds the image at currentIndex, slots 1 to 7 the seven before it and slots 9 to 14 the
 * six after, with indexes wrapping around the image list. When audio exists, Play starts the track
 * and registers tracker callbacks that move the slider, update the time labels and restart the
 * gallery after the track ends.
 */
using System;
using Microsoft.MediaCenter.UI;
using Microsoft.MediaCenter;
using LandeRa.Code.DTO;
using System.Globalization;

namespace LandeRa.Code
{
    public class GalleryBroadcast : Broadcast
    {
        #region Constants

        /// <summary>
        /// Divided by Total in ScrollImageAmount with integer division, so ten images give a step
        /// of 100 and the remainder of 7 is dropped.
        /// </summary>
        protected const int IMAGE_SLIDER_MAX = 1007; // this value has to match the foreground position of the sliderimage minus 120 px (displayarea of the sliderimage)
        
        #endregion

        #region Fields


        //current gallery items
        GalleryItem _galleryItem1;
        GalleryItem _galleryItem2;
        GalleryItem _galleryItem3;
        GalleryItem _galleryItem4;
        GalleryItem _galleryItem5;
        GalleryItem _galleryItem6;
        GalleryItem _galleryItem7;
        GalleryItem _galleryItem8;
        GalleryItem _galleryItem9;
        GalleryItem _galleryItem10;
        GalleryItem _galleryItem11;
        GalleryItem _galleryItem12;
        GalleryItem _galleryItem13;
        GalleryItem _galleryItem14;

        //center items
        GalleryItem _cgalleryItem1;
        GalleryItem _cgalleryItem2;
        GalleryItem _cgalleryItem3;
        GalleryItem _cgalleryItem4;
        GalleryItem _cgalleryItem5;
        GalleryItem _cgalleryItem6;
        GalleryItem _cgalleryItem7;
        GalleryItem _cgalleryItem8;
        GalleryItem _cgalleryItem9;
        GalleryItem _cgalleryItem10;
        GalleryItem _cgalleryItem11;
        GalleryItem _cgalleryItem12;
        GalleryItem _cgalleryItem13;
        GalleryItem _cgalleryItem14;
        
        /// <summary>
        /// Never clamped: UpdateLeft and UpdateRight move it below zero or past the last image
        /// freely, and GetGalleryItem wraps each window index back into the image list.
        /// </summary>
        int currentIndex;//holds the current index of the gallery item in the list of gallery items
        /// <summary>
        /// Built lazily by the GalleryItems getter and reused afterwards, also when ReplayStream or
        /// the resume callback rebuild the windows.
        /// </summary>
        GalleryItem[] _galleryItems;
        /// <summary>
        /// The wrapped series, the source of images, audio url, details and information texts for
        /// the overrides below.
        /// </summary>
        imageseries _value;
        /// <summary>
        /// Stays zero until the position callback registered in Play stores the resolved track
        /// duration.
        /// </summary>
        TimeSpan _streamDuration;
        /// <summary>
        /// Set by ReplayStream just before PlayStream and cleared by the resume callback; while it
        /// is set, the end callback on Vista continues playback instead of finishing the broadcast.
        /// </summary>
        bool _replayIsInvoked;
        /// <summary>
        /// Last url passed to Play; the one-second wait on Vista is skipped when the same url is
        /// played again.
        /// </summary>
        string lastUrl = "";
        #endregion
        #region ModelItem
        /// <summary>
        /// Leaves Value null, so GalleryItems stays null and IsEmotionalImageGallery is false until
        /// Value is assigned.
        /// </summary>
        public GalleryBroadcast() : base() { }
        public GalleryBroadcast(ModelItem owner, imageseries value)
            : base(owner)
        {
            // Stored first because IsEmotionalImageGallery and GalleryItems both read Value.
            _value = value;
            this.Changer = new ImageChanger(this);
            // Only galleries of the two emotional types get their windows filled here; for other
            // types all 28 slot fields stay null.
            if (this.IsEmotionalImageGallery)
            {
                CreateInitialLayout();
            }



        }


        #region Gallery Items
        /// <summary>
        /// Gets or sets GalleryItem1.
        /// </summary>
        public GalleryItem GalleryItem1
        {
            get { return _galleryItem1; }
            set
            {
                _galleryItem1 = value;

                // The name passed must equal the property name for bound views to refresh; every
                // item property below follows the same pattern.
                FirePropertyChanged("GalleryItem1");
            }
        }
        /// <summary>
        /// Gets or sets GalleryItem2.
        /// </summary>
        public GalleryItem GalleryItem2
        {
            get { return _galleryItem2; }
            set
            {
                _galleryItem2 = value;

                FirePropertyChanged("GalleryItem2");
            }
        }
        /// <summary>
        /// Gets or sets GalleryItem3.
        /// </summary>
        public GalleryItem GalleryItem3
        {
            get { return _galleryItem3; }
            set
            {
                _galleryItem3 = value;

                FirePropertyChanged("GalleryItem3");
            }
        }
        /// <summary>
        /// Gets or sets GalleryItem4.
        /// </summary>
        public GalleryItem GalleryItem4
        {
            get { return _galleryItem4; }
            set
            {
                _galleryItem4 = value;

                FirePropertyChanged("GalleryItem4");
            }
        }
        /// <summary>
        /// Gets or sets GalleryItem5.
        /// </summary>
        public GalleryItem GalleryItem5
        {
            get { return _galleryItem5; }
            set
            {
                _galleryItem5 = value;

                FirePropertyChanged("GalleryItem5");
            }
        }
        /// <summary>
        /// Gets or sets GalleryItem6.
        /// </summary>
        public GalleryItem GalleryItem6
        {
            get { return _galleryItem6; }
            set
            {
                _galleryItem6 = value;

                FirePropertyChanged("GalleryItem6");
            }
        }
        /// <summary>
        /// Gets or sets GalleryItem7.
        /// </summary>
        public GalleryItem GalleryItem7
        {
            get { return _galleryItem7; }
            set
            {
                _galleryItem7 = value;

                FirePropertyChanged("GalleryItem7");
            }
        }
        /// <summary>
        /// Gets or sets GalleryItem8.
        /// </summary>
        public GalleryItem GalleryItem8
        {
            get { return _galleryItem8; }
            set
            {
                _galleryItem8 = value;

                FirePropertyChanged("GalleryItem8");
            }
        }
        /// <summary>
        /// Gets or sets GalleryItem9.
        /// </summary>
        public GalleryItem GalleryItem9
        {
            get { return _galleryItem9; }
            set
            {
                _galleryItem9 = value;

                FirePropertyChanged("GalleryItem9");
            }
        }
        /// <summary>
        /// Gets or sets GalleryItem10.
        /// </summary>
        public GalleryItem GalleryItem10
        {
            get { return _galleryItem10; }
            set
            {
                _galleryItem10 = value;

                FirePropertyChanged("GalleryItem10");
            }
        }
        /// <summary>
        /// Gets or sets GalleryItem11.
        /// </summary>
        public GalleryItem GalleryItem11
        {
            get { return _galleryItem11; }
            set
            {
                _galleryItem11 = value;

                FirePropertyChanged("GalleryItem11");
            }
        }
        /// <summary>
        /// Gets or sets GalleryItem12.
        /// </summary>
        public GalleryItem GalleryItem12
        {
            get { return _galleryItem12; }
            set
            {
                _galleryItem12 = value;

                FirePropertyChanged("GalleryItem12");
            }
        }
        /// <summary>
        /// Gets or sets GalleryItem13.
        /// </summary>
        public GalleryItem GalleryItem13
        {
            get { return _galleryItem13; }
            set
            {
                _galleryItem13 = value;

                FirePropertyChanged("GalleryItem13");
            }
        }
        /// <summary>
        /// Gets or sets GalleryItem14.
        /// </summary>
        public GalleryItem GalleryItem14
        {
            get { return _galleryItem14; }
            set
            {
                _galleryItem14 = value;

                FirePropertyChanged("GalleryItem14");
            }
        }

        #endregion
        #region CenterItems

        /// <summary>
        /// Gets or sets CGalleryItem1.
        /// </summary>
        public GalleryItem CGalleryItem1
        {
            get { return _cgalleryItem1; }
            set
            {
                _cgalleryItem1 = value;

                FirePropertyChanged("CGalleryItem1");
            }
        }
        /// <summary>
        /// Gets or sets CGalleryItem2.
        /// </summary>
        public GalleryItem CGalleryItem2
        {
            get { return _cgalleryItem2; }
            set
            {
                _cgalleryItem2 = value;

                FirePropertyChanged("CGalleryItem2");
            }
        }
        /// <summary>
        /// Gets or sets CGalleryItem3.
        /// </summary>
        public GalleryItem CGalleryItem3
        {
            get { return _cgalleryItem3; }
            set
            {
                _cgalleryItem3 = value;

                FirePropertyChanged("CGalleryItem3");
            }
        }
        /// <summary>
        /// Gets or sets CGalleryItem4.
        /// </summary>
        public GalleryItem CGalleryItem4
        {
            get { return _cgalleryItem4; }
            set
            {
                _cgalleryItem4 = value;

                FirePropertyChanged("CGalleryItem4");
            }
        }
        /// <summary>
        /// Gets or sets CGalleryItem5.
        /// </summary>
        public GalleryItem CGalleryItem5
        {
            get { return _cgalleryItem5; }
            set
            {
                _cgalleryItem5 = value;

                FirePropertyChanged("CGalleryItem5");
            }
        }
        /// <summary>
        /// Gets or sets CGalleryItem6.
        /// </summary>
        public GalleryItem CGalleryItem6
        {
            get { return _cgalleryItem6; }
            set
            {
                _cgalleryItem6 = value;

                FirePropertyChanged("CGalleryItem6");
            }
        }
        /// <summary>
        /// Gets or sets CGalleryItem7.
        /// </summary>
        public GalleryItem CGalleryItem7
        {
            get { return _cgalleryItem7; }
            set
            {
                _cgalleryItem7 = value;

                FirePropertyChanged("CGalleryItem7");
            }
        }
        /// <summary>
        /// Gets or sets CGalleryItem8.
        /// </summary>
        public GalleryItem CGalleryItem8
        {
            get { return _cgalleryItem8; }
            set
            {
                _cgalleryItem8 = value;

                FirePropertyChanged("CGalleryItem8");
            }
        }
        /// <summary>
        /// Gets or sets CGalleryItem9.
        /// </summary>
        public GalleryItem CGalleryItem9
        {
            get { return _cgalleryItem9; }
            set
            {
                _cgalleryItem9 = value;

                FirePropertyChanged("CGalleryItem9");
            }
        }
        /// <summary>
        /// Gets or sets CGalleryItem10.
        /// </summary>
        public GalleryItem CGalleryItem10
        {
            get { return _cgalleryItem10; }
            set
            {
                _cgalleryItem10 = value;

                FirePropertyChanged("CGalleryItem10");
            }
        }
        /// <summary>
        /// Gets or sets CGalleryItem11.
        /// </summary>
        public GalleryItem CGalleryItem11
        {
            get { return _cgalleryItem11; }
            set
            {
                _cgalleryItem11 = value;

                FirePropertyChanged("CGalleryItem11");
            }
        }
        /// <summary>
        /// Gets or sets CGalleryItem12.
        /// </summary>
        public GalleryItem CGalleryItem12
        {
            get { return _cgalleryItem12; }
            set
            {
                _cgalleryItem12 = value;

                FirePropertyChanged("CGalleryItem12");
            }
        }
        /// <summary>
        /// Gets or sets CGalleryItem13.
        /// </summary>
        public GalleryItem CGalleryItem13
        {
            get { return _cgalleryItem13; }
            set
            {
                _cgalleryItem13 = value;

                FirePropertyChanged("CGalleryItem13");
            }
        }
        /// <summary>
        /// Gets or sets CGalleryItem14.
        /// </summary>
        public GalleryItem CGalleryItem14
        {
            get { return _cgalleryItem14; }
            set
            {
                _cgalleryItem14 = value;

                FirePropertyChanged("CGalleryItem14");
            }
        }

        #endregion
        /// <summary>
        /// CGalleryItemN receives the image at currentIndex + N - 8. With 20 images and
        /// currentIndex 0, CGalleryItem1 gets image 13 (index -7 wrapped), CGalleryItem8 gets image
        /// 0 and CGalleryItem14 gets image 6. With fewer than 14 images the same GalleryItem object
        /// appears in several slots.
        /// </summary>
        public void UpdateCenterItems()
        {

            CGalleryItem1 = GetGalleryItem(currentIndex-7);
            CGalleryItem2 = GetGalleryItem(currentIndex - 6);
            CGalleryItem3 = GetGalleryItem(currentIndex - 5);
            CGalleryItem4 = GetGalleryItem(currentIndex - 4);
            CGalleryItem5 = GetGalleryItem(currentIndex - 3);
            CGalleryItem6 = GetGalleryItem(currentIndex - 2);
            CGalleryItem7 = GetGalleryItem(currentIndex - 1);
            CGalleryItem8 = GetGalleryItem(currentIndex);
            CGalleryItem9 = GetGalleryItem(currentIndex+1);
            CGalleryItem10 = GetGalleryItem(currentIndex + 2);
            CGalleryItem11 = GetGalleryItem(currentIndex + 3);
            CGalleryItem12 = GetGalleryItem(currentIndex + 4);
            CGalleryItem13 = GetGalleryItem(currentIndex + 5);
            CGalleryItem14 = GetGalleryItem(currentIndex + 6);
        }

        /// <summary>
        /// Uses the same offsets as UpdateCenterItems; within this class it is called only from
        /// CreateInitialLayout, so left and right steps leave this window unchanged.
        /// </summary>
        public void UpdateItems()
        {

            GalleryItem1 = GetGalleryItem(currentIndex - 7);
            GalleryItem2 = GetGalleryItem(currentIndex - 6);
            GalleryItem3 = GetGalleryItem(currentIndex - 5);
            GalleryItem4 = GetGalleryItem(currentIndex - 4);
            GalleryItem5 = GetGalleryItem(currentIndex - 3);
            GalleryItem6 = GetGalleryItem(currentIndex - 2);
            GalleryItem7 = GetGalleryItem(currentIndex - 1);
            GalleryItem8 = GetGalleryItem(currentIndex);
            GalleryItem9 = GetGalleryItem(currentIndex + 1);
            GalleryItem10 = GetGalleryItem(currentIndex + 2);
            GalleryItem11 = GetGalleryItem(currentIndex + 3);
            GalleryItem12 = GetGalleryItem(currentIndex + 4);
            GalleryItem13 = GetGalleryItem(currentIndex + 5);
            GalleryItem14 = GetGalleryItem(currentIndex + 6);
        }

        /// <summary>
        /// With 5 images, five calls from index 0 bring image 0 back into slot 8 although
        /// currentIndex is then 5.
        /// </summary>
        public void UpdateRight()
        {
            currentIndex++;

            UpdateCenterItems();
        }

        /// <summary>
        /// currentIndex may go negative: one step back from 0 puts image Length - 1 into slot 8.
        /// </summary>
        public void UpdateLeft()
        {
            currentIndex--;

            UpdateCenterItems();
        }

        /// <summary>
        /// Rebuilds both windows around the present currentIndex; callers that start over set
        /// currentIndex to 0 first.
        /// </summary>
        private void CreateInitialLayout()
        {
            UpdateItems();
            this.UpdateCenterItems();
        }

        /// <summary>
        /// Maps an unwrapped index to a GalleryItem. SetPosition gets whether that raw index is
        /// non-negative and whether it is exactly zero, so the flags describe the unwrapped
        /// position, not the wrapped one.
        /// </summary>
        private GalleryItem GetGalleryItem(int index )
        {
            GalleryItem result = null;
            // A one-image gallery does not wrap: only index 0 yields the item and every other slot
            // gets null, so each window has at most one filled slot.
            if (GalleryItems.Length == 1)
            {
                if (index == 0)
                {
                    return GalleryItems[index].SetPosition(index >= 0, index == 0);  
                }

                return result;
            }


            if (index < GalleryItems.Length && index >= 0)
            {
                return GalleryItems[index].SetPosition(index >= 0, index == 0);
            }

            // Adding Length after the remainder turns C#'s negative remainders positive. With 10
            // images, index -3 gives (-3 + 10) % 10 = 7 and index 23 gives (3 + 10) % 10 = 3.
            int wrappedIndex = (index % GalleryItems.Length + GalleryItems.Length) % GalleryItems.Length;

            if (wrappedIndex < GalleryItems.Length)
            {
                return GalleryItems[wrappedIndex].SetPosition(index >= 0, index == 0);
            }

            return result;
        }

        
        
        /// <summary>
        /// Access to GalleryItems
        /// </summary>
        public GalleryItem[] GalleryItems
        {
            get
            {
                // Built on the first read once Value is set; each item receives its image, its
                // zero-based position and the image count. Later changes to Value do not rebuild
                // the array; only the setter replaces it.
                if (_galleryItems == null && Value != null)
                {
                    _galleryItems = new GalleryItem[Value.images.Length];
                    for (int i = 0; i < _galleryItems.Length; i++)
                    {
                        _galleryItems[i] = new GalleryItem(this);
                        _galleryItems[i].Value = Value.images[i];
                        _galleryItems[i].Index = i;
                        _galleryItems[i].Total = _galleryItems.Length;
                     
                    }
                }
                return _galleryItems;
            }
            set { _galleryItems = value; }
        }

        public imageseries Value
        {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// True only for the two emotional series types; other image series and a null Value give
        /// false.
        /// </summary>
        public bool IsEmotionalImageGallery
        {
            get
            {
                if (Value != null)
                {
                    if (Value.type == type.imageseries_emotional ||  Value.type == type.imageseries_emotionalaudio)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        #endregion
        #region Broadcast Implementations

        public override string MyPage
        {
            get
            {
                // Resource address of the page that displays this broadcast.
                return @"resx://LandeRa/LandeRa.Resources/GalleryPage";

            }
        }
        
        
        public override bool IsVideoBroadcast
        {
            get { return false; }
        }
        public override bool IsLiveVideoBroadcast
        {
            get { return false; }
        }
        public override string Image
        {
            get
            {
                // Returns the first teaser image whose key matches exactly, or an empty string
                // when none matches.
                foreach (teaserimagesTeaserimage image in Value.teaserimages)
                {
                    if (image.key == "116x54")
                    {
                        return image.Value;
                    }
                }

                return "";
            }
        }

        public override bool IsImageBroadcast
        {
            get
            {
                return true;
            }
        }

        public override TimeSpan StreamDuration
        {
            get { return _streamDuration; }
        }
        public override string ID
        {
            get
            {
                return Value.details.assetId;
            }
        }
        public override string Length
        {
            get
            {
                int length = 0;
                // A failed parse leaves length at 0, so non-numeric text falls to the plural
                // branch and is shown unchanged.
                int.TryParse(Value.details.length, out length);
                if (length == 1)
                {
                    return "1 Bild";
                }
                else
                {
                    return Value.details.length + " Bilder";
                }
            }
        }
        public int ScrollImageAmount
        {
            get { return GalleryBroadcast.IMAGE_SLIDER_MAX / this.Total; }
        }

        public override string Counter
        {
            get
            {
                // GalleryItemIndex is zero-based, hence the + 1: index 4 of 12 images shows 5 /
                // 12.
                return (this.Changer.GalleryItemIndex + 1) + " / " + this.Total;
            }
        }
        

        public int Total
        {
            // Counts Value.images directly, matching the length of the array the GalleryItems
            // getter builds.
            get { return Value.images.Length; }
        }


        public override bool HasStream
        {
            get
            {
                // True only when both the audio part and a non-empty url exist; ReplayStream uses
                // this to decide whether to play.
                if (Value != null && Value.audio != null)
                {
                    if (Value.audio.url != null && Value.audio.url != "")
                    {
                        return true;
                    }
                }
                
                return false;
            }
        }


        public override string ChannelTitle
        {
            get { return Value.details.originChannelTitle.ToUpper(); }
        }
        
        
        public override string Title
        {
            get { return Value.information.title; }
        }
        
        
        public override string ChannelID
        {
            get
            {
                return Value.details.originChannelId; 
            }
        }
        
        
        public override bool HasCaption
        {
            get { return false; }
        }
        
        
        public override bool HasDownload
        {
            get { return false; }
        }
        
        
        public override bool HasHD
        {
            get { return false; }
        }
        
        
        public override string AdditionalChannelID
        {
            get {
                string ret = "";
                if (Value != null && Value.details != null && Value.details.otherChannels != null)
                {
                    // Only the first entry of the semicolon-separated list is used: a;b gives a,
                    // and text without a semicolon is returned whole.
                    string[] channels = Value.details.otherChannels.Split(new char[] { ';' });
                    ret = channels[0];
                }
                return ret;
            }
        }
        
        
        public override string Details
        {
            get { return Value.information.detail; }
        }
        
        
        public override string Airtime
        {
            get
            {
                DateTime d;
                // When parsing fails, d stays at DateTime.MinValue and is formatted like any other
                // date, always as day.month.year.
                DateTime.TryParse(Value.details.airtime, out d);
                return d.ToString("dd.MM.yyyy", new CultureInfo(@"DE-de").DateTimeFormat);
            }
        }

        public override string TimeToLive
        {
            get
            {
                DateTime d;
                DateTime.TryParse(Value.details.timetolive, out d);
                DateTime n = DateTime.Now;
                // t is the time left until expiry. A failed parse leaves d at DateTime.MinValue,
                // so t is negative and the result is empty.
                TimeSpan t = d.Subtract(n);

                // Nothing is shown once the item has expired or while more than seven days remain.
                if (t.TotalDays < 0 || t.TotalDays > 7)
                    return "";

                if (t.TotalDays <= 7)
                {
                    // The branches test the Hours component, not TotalHours. 50 minutes left gives
                    // 50 minutes, and 1 h 40 min (Hours 1) gives 100 minutes. 5 h 50 min gives 5
                    // hours. Between 13 and 23 hours, or from 1 to 7 days, the expiry date is
                    // shown.
                    if (t.TotalDays < 1 && t.Hours <= 1)
                        return "NOCH " + (int)t.TotalMinutes + " MINUTEN SICHTBAR";
                    else if (t.TotalDays < 1 && t.Hours <= 12 && t.Hours > 1)
                        return "NOCH " + t.Hours + " STUNDEN SICHTBAR";
                    else
                        return "ONLINE SICHTBAR BIS " + d.ToString("dd.MM.yyyy", new CultureInfo(@"DE-de").DateTimeFormat);
                }
                return "";

            }
        }

        #endregion

        #region Handling of Broadcast Player

        public override void PausePlaying()
        {
            // Base pausing is skipped when already paused, but auto scrolling is turned off on
            // every call.
            if (!PlayingIsPaused)
            {
                base.PausePlaying();
            }
            this.Changer.AutoScrolling = false;
            
        }

        public override void ContinuePlaying()
        {
            // Playback resumes first; auto scrolling is switched back on afterwards.
            base.ContinuePlaying();
            this.Changer.AutoScrolling = true;
         
        }

        public override void PlayStream()
        {
            // Any failure, a missing audio part included, is caught and ignored, so nothing plays
            // and no error reaches the caller.
            try
            {
                string url = Value.audio.url;

                Play(url, MediaType.Audio);
            }
            catch
            {
            }
        }

        public override void ReplayStream()
        {

            //ugly hack
            //sets the current stream to null
            //to avoid setting the cursor to the value stored in current stream while replaying
            //the value has to be rested after each replay because it should be remenbered for each stream the page control was shown once
            Application.Current.CurrentStream = null;
            // Reset together with the changer so that both windows are rebuilt around the first
            // image.
            currentIndex = 0;
            this.Changer.Reset();
            CreateInitialLayout();
            if (HasStream)
            {
                // Set before PlayStream so that the end callback registered by that call can see
                // it.
                _replayIsInvoked = true;
                PlayStream();
            }
           
        }

        /// <summary>
        /// Starts the track, then registers a position callback that drives the slider and time
        /// labels, plus status callbacks for end, pause and resume; it finishes by raising
        /// OnSliderReset.
        /// </summary>
        void Play(string url, MediaType mediaType)
        {
            
            
            Application.Current.PlayMedia(url, mediaType);
            
            this.PlayingIsPaused = false;

            // The slider starts at its maximum, and the position callback moves it toward zero as
            // playback advances.
            ScrollAmount = this.SLIDER_MAX;

            //Vista Bug: Replay a stream gives error, so wait until song is finished
            if (Application.Current.IsVista)
            {
                if (!url.Equals(lastUrl))
                {
                    System.Threading.Thread.Sleep(1000);
                }
            }
            
            lastUrl = url;
            
            // Track duration may be unknown right after PlayMedia. A missing or unparsable
            // TrackDuration entry, read as seconds, throws and leaves the flag false, so the
            // position callback retries.
            TimeSpan currentStreamDuration = new TimeSpan();
            bool streamDurationIsKnown = false;

            try
            {
                string currentDuration = Application.Current.Host.MediaCenterEnvironment.MediaExperience.MediaMetadata["TrackDuration"].ToString();
                currentStreamDuration = TimeSpan.FromSeconds(double.Parse(currentDuration));
                streamDurationIsKnown = true;
            }
            catch (Exception)
            {
                streamDurationIsKnown = false;
            }


            // A defined TotalLength overrides the metadata duration; if it cannot be parsed,
            // TryParse sets the duration to zero, which makes the callback look it up again.
            if (TotalLengthDefined)
            {
                TimeSpan.TryParse(TotalLength, out currentStreamDuration);
            }

            // If the transport lookup throws, the error is logged and null is handed to both
            // trackers.
            MediaTransport transport = null;

            try
            {
                transport = Application.Current.Host.MediaCenterEnvironment.MediaExperience.Transport;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }


            // Registered with 250 as its interval argument; each call recomputes positions,
            // duration, slider and labels.
            Application.Current.MediaPositionTracker.WatchPosition(transport,
                delegate(MediaTransport t)
                {



                    TimeSpan streamPosition = t.Position;


                    CurrentPosition = streamPosition;


                    // CurrentPosition keeps the raw transport position for the time label, while
                    // sp adds AddedPosition and feeds the slider.
                    TimeSpan sp = t.Position + AddedPosition;

                    CurrentTimePosition = sp;


                    // Retried on every tick until a non-zero duration has been read.
                    if (!streamDurationIsKnown || currentStreamDuration.Ticks == 0)
                    {
                        try
                        {
                            string currentDuration = Application.Current.Host.MediaCenterEnvironment.MediaExperience.MediaMetadata["TrackDuration"].ToString();
                            currentStreamDuration = TimeSpan.FromSeconds(double.Parse(currentDuration));
                            streamDurationIsKnown = true;
                        }
                        catch (Exception ex)
                        {
                            Logger.Log(ex);
                        }
                    }

                    // If the duration is still zero after the retry, it falls back to the length
                    // the changer computes for the whole gallery.
                    if (currentStreamDuration.Ticks == 0)
                    {
                        currentStreamDuration = this.Changer.GetTotalGalleryLength();
                    }
                    


                    this._streamDuration = currentStreamDuration;


                    // The slider shows the remaining fraction of SLIDER_MAX: at 30 s of a 120 s
                    // stream, streamAmount is 0.25 and scrollPos is three quarters of SLIDER_MAX.
                    // ScrollDelta is the rounded gap to the current ScrollAmount, which is added
                    // below so ScrollAmount lands on scrollPos.
                    double streamAmount = sp.TotalMilliseconds / this._streamDuration.TotalMilliseconds;
                    double scrollPos = this.SLIDER_MAX - streamAmount * this.SLIDER_MAX;
                    ScrollDelta = (int)Math.Round(scrollPos - ScrollAmount);

                    // Hours appear only when present: 1 h 5 min 3 s gives 01:05:03, and 4 min 7 s
                    // gives 04:07.
                    if (CurrentPosition.Hours > 0)
                    {
                        PlayingPosition = String.Format("{0}:{1}:{2}", CurrentPosition.Hours.ToString("00"), CurrentPosition.Minutes.ToString("00"), CurrentPosition.Seconds.ToString("00"));
                    }
                    else
                    {
                        PlayingPosition = String.Format("{0}:{1}", CurrentPosition.Minutes.ToString("00"), CurrentPosition.Seconds.ToString("00"));
                    }

                    //Hack for Vista to move the slider while playing
                    ScrollAmount = ScrollAmount + ScrollDelta;

                    //if TotalLength is not specified use stream duration
                    if (!TotalLengthDefined)
                    {
                        // Same format rule as PlayingPosition, applied to the resolved duration
                        // when no TotalLength was supplied.
                        if (this._streamDuration.Hours > 0)
                        {
                            TotalLength = String.Format("{0}:{1}:{2}", this._streamDuration.Hours.ToString("00"), this._streamDuration.Minutes.ToString("00"), this._streamDuration.Seconds.ToString("00"));
                        }
                        else
                        {
                            TotalLength = String.Format("{0}:{1}", this._streamDuration.Minutes.ToString("00"), this._streamDuration.Seconds.ToString("00"));
                        }
                    }


                }, 250);

            // Captured by both the end and the resume callbacks: it is set when the track
            // finishes, so the next resume restarts the gallery.
            bool playingIsStopped = false;

            // The four delegates, in order, finish the broadcast, mark playback paused, mark it
            // resumed and do nothing.
            Application.Current.MediaStatusTracker.WatchWhenStreamEnds(transport,

                delegate(MediaTransport t)
                {
                    this.PlayingIsPaused = false;
                     

                    //Bugfix
                    //auto scroll still true, because the dictionary is delayed in updating
                    if (Changer.AutoScrolling)
                    {
                        Changer.AutoScrolling = false;
                    }

                    if (Application.Current.IsVista)
                    {

                        // On Vista, a replay that reaches the end continues playing instead;
                        // returning here skips both the stopped flag and OnBroadcastFinished.
                        if (this._replayIsInvoked)
                        {

                            ContinuePlaying();
                            return;
                        }
                    }


                    playingIsStopped = true;

                    this.OnBroadcastFinished.Invoke();
                    
                },

            delegate(MediaTransport t)
            {
                this.PlayingIsPaused = true;
            },
            
            delegate(MediaTransport t)
            {
                this.PlayingIsPaused = false;

                // Resuming after the end resets the changer and maps the stream back to a gallery
                // index. It then rebuilds both windows from image 0 and raises OnHideTrenner, once
                // per end.
                if (playingIsStopped)
                {
                    this.Changer.Reset();
                    this.Changer.MapStreamToGalleryIndex();
                    currentIndex = 0;
                    CreateInitialLayout();
                    Application.Current.OnHideTrenner.Invoke();
                    playingIsStopped = false;
                }

                // The replay phase is over once playback resumes, so a later end on Vista finishes
                // the broadcast normally.
                if (_replayIsInvoked)
                {
                    _replayIsInvoked = false;
                }

                if (!this.Changer.AutoScrolling)
                {
                    this.Changer.AutoScrolling = true;
                }
                
                //Bugfix for hiding the trenner because the last stream is playing but not the gallery itself
                if (Application.Current.IsTrennerVisible)
                {
                    Application.Current.IsTrennerVisible = false;
                }
            },

            delegate(MediaTransport t)
            {
            });


            // Raised after both trackers are registered, just before Play returns.
            OnSliderReset.Invoke();
        }

        #endregion
    }
}
