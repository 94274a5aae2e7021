using System;
using Microsoft.MediaCenter;
using Microsoft.MediaCenter.UI;

namespace LandeRa.Code
{
    public delegate void MediaStatusHandler(MediaTransport transport);

    public class MediaStatusTracker : ModelItem
    {


        private MediaTransport _transport;

        private Timer _updateTimer;
        private Timer _pollingTimer;

        public MediaStatusHandler OnFinished;
        public MediaStatusHandler OnPaused;
        public MediaStatusHandler OnPlaying;
        public MediaStatusHandler OnWinding;

        public MediaStatusTracker(ModelItem owner) : base()
        {
            _updateTimer = new Timer(this);
            _updateTimer.Interval = 60000;
            _updateTimer.AutoRepeat = true;

            _pollingTimer = new Timer(this);
            _pollingTimer.Interval = 3000;
            _pollingTimer.AutoRepeat = true;
        }

        public void WatchWhenStreamEnds(MediaTransport transport, MediaStatusHandler onFinished, MediaStatusHandler onPaused, MediaStatusHandler onPlaying, MediaStatusHandler onWinding)
        {
            // Don't stop watching if the transport is the same, otherwise we lose our OnPlaying etc handlers.
            if (_transport != transport)
            {
                StopWatching();
                _transport = transport;
                
                OnFinished = onFinished;
                OnPaused = onPaused;
                OnPlaying = onPlaying;
                OnWinding = onWinding;
                
                _transport.PropertyChanged += new PropertyChangedEventHandler(Transport_PropertyChanged);
                Transport_PropertyChanged(_transport, "PlayState");

                if (!_updateTimer.Enabled)
                    _updateTimer.Start();

                if (!_pollingTimer.Enabled)
                    _pollingTimer.Start();
            }
        }

        void Transport_PropertyChanged(IPropertyObject sender, string property)
        {
            Logger.Log("sender != _transport is" + (sender != _transport).ToString());
            if (sender != _transport)
            {
                // We're no longer watching the stream's property. We must have already been unsubscribed.
                StopWatching(sender as MediaTransport);
                return;
            }

            if (property == "PlayState" || property == "PlayRate")
            {
                UpdateStatus();
            }
        }

        private void UpdateStatus()
        {
            PlayState state = PlayState.Stopped;
            float rate = 0.0f;
            try
            {
                // Will error if there is no media playing.
                state = _transport.PlayState;
                rate = _transport.PlayRate;
            }
            catch (Exception)
            {
                // Ignore errors. Hopefully play_state isn't important.
            }
            Logger.Log(state + " - " + rate);

            // Reason for finish: Stream just plain ended, or you pressed stop.
            if (state == PlayState.Finished || state == PlayState.Stopped)
            {
                if (OnFinished != null)
                {
                    OnFinished(_transport);
                }
            }

            // Reason for paused: Stream is paused. You pressed pause.
            if (state == PlayState.Paused || state == PlayState.Buffering)
            {
                if (OnPaused != null)
                {
                    OnPaused(_transport);
                }
            }
            // Reason for playing
            if (state == PlayState.Playing && rate == 2)
            {
                if (OnPlaying != null)
                {
                    OnPlaying(_transport);
                }
            }
            // Reason for winding: You've pushed a fast forward/rewind button
            if (rate >= 3)
            {
                if (OnWinding != null)
                {
                    OnWinding(_transport);
                }
            }
        }

        public void StopWatching()
        {
            StopWatching(_transport);
        }

        public void StopWatching(MediaTransport transport)
        {
            Logger.Log("MediaStatusHandler Stopwatching()");
            if (transport != null)
            {
                transport.PropertyChanged -= new PropertyChangedEventHandler(Transport_PropertyChanged);
                try
                {
                    transport.PlayRate = 0;
                }
                catch (Exception)
                {
                    // happens quite often, because the stream might stop by itself
                    // without telling the MediaExperience transport object.
                }
                if (_transport == transport)
                    _transport = null;
            }
            _updateTimer.Stop();
            _pollingTimer.Stop();
        }
    }
}
