using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.MediaCenter.UI;
using System.Timers;
using Microsoft.MediaCenter;

namespace LandeRa.Code
{
    public class ImageChanger : ModelItem
    {


        GalleryBroadcast _broadcast;
        bool _autoScrolling = true;
        
        int _virtualIndex; // Amount of steps made by the user. Can become negative.
        
        readonly int SCROLLING_TIME = 500;

        Command _onGalleryItemIndexDecremented;
        public Command OnGalleryItemIndexDecremented
        {
            get { return _onGalleryItemIndexDecremented; }
            set { _onGalleryItemIndexDecremented = value; }
        }
        
        Command _onGalleryItemIndexIncremented;
        public Command OnGalleryItemIndexIncremented
        {
            get { return _onGalleryItemIndexIncremented; }
            set { _onGalleryItemIndexIncremented = value; }
        }



        public ImageChanger(GalleryBroadcast owner)
            : base()
        {
            this.Owner = owner;
            _broadcast = owner;

            _onGalleryItemIndexDecremented = new Command(this);
            _onGalleryItemIndexIncremented = new Command(this);
        }

        public int ScrollStep
        {
            get
            {
                int count = _broadcast.GalleryItems.Length - 1;
                if (count < 1) count = 1; // Failsafe if items have length 0 for some reason. Division by 0 must be avoided anyway.
                return Settings.SLIDER_MAX / count;
            }
        }

        public int InitialScrollAmount
        {
            get
            {
                // Gallery items scroll from right to left in the list. So if the last shown item has the index 0, it will starts at the beginning of the list.
                int count = _broadcast.GalleryItems.Length - this.GalleryItemIndex-1;
                if (count < 1) count = 1; // Failsafe if items have length 0 for some reason.
                return ScrollStep * count;
            }
        }

        public void Reset()
        {
            _virtualIndex = 0;
            AutoScrolling = true;
        }
        
        public bool AutoScrolling
        {
            get
            {
                return _autoScrolling;
            }
            set
            {
                if (_autoScrolling != value)
                {
                    _autoScrolling = value;
                    FirePropertyChanged("AutoScrolling");
                    
                    if (IsAudio)
                    {
                        if (value)
                        {
                            Application.Current.ContinuePlaying();
                        }
                        else
                        {
                            Application.Current.PausePlaying();
                        }
                    }
                }

                if (value) // Force update if the auto-scroll is turned on and VirtualIndex hasn't changed at all.
                    FirePropertyChanged("GalleryItemIndex");
            }
        }
        
        public int GalleryItemIndex
        {
            get
            {
                if (VirtualIndex >= 0)
                    return VirtualIndex % Count;
                else
                    return (Count - 1) + ((VirtualIndex + 1) % Count);
            }
        }
        
        public int GalleryLastItemIndex
        {
            get
            {
                // last item index without teaser
                return (_broadcast.GalleryItems.Length - 1);
            }
        }

        public bool LeftAllowed
        {
            get
            {
                return GalleryItemIndex > 0;
            }
        }

        public bool RightAllowed
        {
            get
            {
                return GalleryItemIndex + 1 < Count;
            }
        }

        public void RefreshState()
        {
            FirePropertyChanged("LeftAllowed");
            FirePropertyChanged("RightAllowed");
        }

        public int VirtualIndex
        {
            get
            {
                return _virtualIndex;
            }
            
            set
            {
                if (_virtualIndex != value)
                {
                    FirePropertyChanged("GalleryItemIndex");
                }
                _virtualIndex = value;
            }
        }

        public int Count
        {
            get
            {
                return _broadcast.GalleryItems.Length;
            }
        }

        public void AutoIncrementGalleryIndex() // Automatically happens after x s, as opposed to a user pressing a button
        {
            // The Audio gallery gets incremented by itself automatically, so in this case the gallery incrementing needs to be stopped at some point.
            if (IsAudio && VirtualIndex == (Count - 1))
                return;
            
            VirtualIndex += 1;
            
            if (GalleryItemIndex == 0 && AutoScrolling) // For some reason an auto-increment needs to go back to the start after having finished a round.
            {
                if (!IsAudio) // Audio galleries remain on their last page even after the music is finished.
                {                    
                    _broadcast.OnBroadcastFinished.Invoke();
                    AutoScrolling = false;
                }
            }
            else
            {
                OnGalleryItemIndexIncremented.Invoke();
            }

            RefreshState();
        }

        public void IncrementGalleryIndex() // Queued version; is executed manually after x ms, otherwise it wouldn't be queued.
        {
            DeferredQueuer.Queue("ImageChanger", DoIncrementGalleryIndex, SCROLLING_TIME);
        }

        public void DecrementGalleryIndex() // Queued version; is executed manually after x ms, otherwise it wouldn't be queued.
        {
            DeferredQueuer.Queue("ImageChanger", DoDecrementGalleryIndex, SCROLLING_TIME);
        }

        public void DoIncrementGalleryIndex(object notused)
        {
            // look new index is in the array
            if (VirtualIndex == (Count - 1))
                return;

            VirtualIndex += 1;
            OnGalleryItemIndexIncremented.Invoke();
            _broadcast.PausePlaying();

            if (IsAudio)
            {
                MapStreamToGalleryIndex();
            }

            BroadcastState.TrackAndLog(_broadcast, this.GalleryItemIndex);

            RefreshState();
        }

        public void DoDecrementGalleryIndex(object notused)
        {
            // look new index is in the array
            if (VirtualIndex == 0)
                return;

            VirtualIndex -=1;
            OnGalleryItemIndexDecremented.Invoke();
            _broadcast.PausePlaying();

            if (IsAudio)
            {
                MapStreamToGalleryIndex();
            }

            BroadcastState.TrackAndLog(_broadcast, this.GalleryItemIndex);

            RefreshState();
        }
        
        public GalleryItem GetCurrentGalleryItem
        {
            get
            {
                return _broadcast.GalleryItems[GalleryItemIndex];
            }
        }

        public int CalculateDistance(int myIndex)
        {
            return myIndex - this.GalleryItemIndex;
        }

        public bool IsAudio
        {
            get
            {
                return ((_broadcast.Value != null) // Make sure it has a value
                    && (_broadcast.Value.audio != null) // Make sure it's an Audio broadcast before accessing anything related to it
                    && (_broadcast.Value.audio.url != null) 
                    && (_broadcast.Value.audio.url != "")); // Check if it's an Audio broadcast now that it is clear Audio is not null.
            }
        }

        public TimeSpan GetStartingMarkOfItem(int itemIndex)
        {
            // look for date in which the item starts
            TimeSpan date = new TimeSpan(0);

            for (int i = 0; i < itemIndex; i++)
            {
                date = date.Add(_broadcast.GalleryItems[i].Duration);
            }

            return date;
        }

        public void MapStreamToGalleryIndex()
        {
            // calculate the starting mark
            TimeSpan date = GetStartingMarkOfItem(GalleryItemIndex);

            // check if the calculated position is still inside the stream
            // if the new given date is outside the audio stream duration
            // do nothing
            if (date >= _broadcast.StreamDuration)
                return;

            try
            {
                if (Application.Current.Host.MediaCenterEnvironment.MediaExperience.Transport.Position.Subtract(date).Duration().TotalSeconds > 3)
                {
                    Application.Current.Host.MediaCenterEnvironment.MediaExperience.Transport.Position = date;
                }
            }
            catch (Exception ex)
            {
                Logger.Log("Cannot set new position " + date.ToString() + ": " + ex.ToString());
                throw;
            }
        }

        public int GetInterval()
        {
            // base value for the interval
            int interv = (int)GetCurrentGalleryItem.Duration.TotalMilliseconds;

            if (IsAudio && !Application.Current.IsPlayingStopped)
            {
                // calculate remaining due to the stream position
                // if an exception happens, use the base value
                try
                {
                    // get the current position in the stream
                    TimeSpan streamPosition = Application.Current.Host.MediaCenterEnvironment.MediaExperience.Transport.Position;

                    // calculate the next position in the stream
                    TimeSpan position = GetStartingMarkOfItem(GalleryItemIndex + 1);

                    // calculate the left time
                    TimeSpan interval = position.Subtract(streamPosition);

                    // set the maximum for interval
                    // interval will be calculated from the streaming position
                    interv = Math.Max((int)interval.TotalMilliseconds, 10);
                }
                catch { }
            }

            return interv;
        }

        public TimeSpan GetTotalGalleryLength()
        {
            // TimeSpan that represents the sum of the length of all GalleryItems
            TimeSpan date = new TimeSpan(0);

            for (int i = 0; i < _broadcast.GalleryItems.Length; i++)
            {
                date = date.Add(_broadcast.GalleryItems[i].Duration);
            }

            return date;
        }
    }
}
