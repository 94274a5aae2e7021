/*
 * Calls a handler with a media transport on a repeating UI timer, so the caller can read the
 * playback position at a fixed interval. WatchPosition starts a new timer only for a transport it
 * is not already watching. StopWatching clears the transport and stops and drops the timer.
 */
using System;
using Microsoft.MediaCenter;
using Microsoft.MediaCenter.UI;
using Microsoft.MediaCenter.Hosting;
using LandeRa.Code;

namespace LandeRa.Code
{
    public class MediaPositionTracker : ModelItem
    {
        private MediaTransport _transport;
        private Microsoft.MediaCenter.UI.Timer _timer;

        public MediaStatusHandler OnTick;

        public MediaPositionTracker(ModelItem owner)
        {
        }

        public void WatchPosition(MediaTransport transport, MediaStatusHandler onTick, int interval)
        {
            // Passing the transport that is already being watched keeps the running timer,
            // interval and handler. In that case the new onTick and interval are ignored.
            if (_transport != transport)
            {
                StopWatching();
                _transport = transport;
                OnTick = onTick;
                _timer = new Timer(this);
                _timer.Interval = interval;
                _timer.AutoRepeat = true;
                _timer.Tick += new EventHandler(_timer_Tick);
                _timer.Start();
            }
        }

        private void _timer_Tick(object sender, EventArgs e)
        {
            Timer t = sender as Timer;
            // A tick from any timer other than the current one calls StopWatching. That also
            // clears whatever watch is current at that moment.
            if (t != _timer)
            {
                StopWatching();
            }
            else if (OnTick != null)
            {
                OnTick(_transport);
            }
        }

        public void StopWatching()
        {
            _transport = null;
            if (_timer != null)
            {
                _timer.Stop();
            }
            _timer = null;
        }
    }
}
