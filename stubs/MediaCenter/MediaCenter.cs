/*
 * Stand-in for Windows Media Center's add-in API (Microsoft.MediaCenter): the environment that
 * plays media and shows dialogs, and the transport of what plays. PlayMedia records what it was
 * asked to play and starts the transport (nothing to play is an error); Dialog records its text. The transport follows the
 * add-in's convention: play rate 2 plays, 1 pauses, 0 stops, 3 and more winds. Its change events
 * arrive on the UI thread.
 */
using System;
using System.Collections.Generic;
using Microsoft.MediaCenter.UI;

namespace Microsoft.MediaCenter
{
    public enum PlayState
    {
        Undefined,
        Stopped,
        Paused,
        Playing,
        Buffering,
        Finished,
        Error
    }

    public enum MediaType
    {
        Unknown,
        Audio,
        TV,
        Video
    }

    [Flags]
    public enum DialogButtons
    {
        None = 0,
        Ok = 1,
        Cancel = 2
    }

    public class MediaCenterEnvironment
    {
        private readonly MediaExperience _mediaExperience = new MediaExperience();

        public MediaCenterEnvironment()
        {
            Version = new Version(6, 1, 7600, 16385);
        }

        public MediaExperience MediaExperience
        {
            get { return _mediaExperience; }
        }

        public System.Drawing.Color BackgroundColor { get; set; }

        public Version Version { get; set; }

        public object PlayedMedia { get; private set; }

        public MediaType PlayedMediaType { get; private set; }

        public string DialogText { get; private set; }

        public bool PlayMedia(MediaType mediaType, object media, bool addToQueue)
        {
            PlayedMedia = media;
            PlayedMediaType = mediaType;
            _mediaExperience.Transport.Position = TimeSpan.Zero;
            if (media == null || media.ToString() == "")
            {
                _mediaExperience.Transport.PlayState = PlayState.Error;
                return false;
            }
            _mediaExperience.Transport.PlayRate = 2;
            return true;
        }

        public void Dialog(string text, string caption, DialogButtons buttons, int timeout, bool isModal)
        {
            DialogText = text;
        }
    }

    public class MediaExperience
    {
        private readonly MediaTransport _transport = new MediaTransport();
        private readonly Dictionary<string, object> _mediaMetadata = new Dictionary<string, object>();

        public MediaTransport Transport
        {
            get { return _transport; }
        }

        public bool IsFullScreen { get; set; }

        public IDictionary<string, object> MediaMetadata
        {
            get { return _mediaMetadata; }
        }
    }

    public class MediaTransport : IPropertyObject
    {
        private PlayState _playState = PlayState.Stopped;
        private float _playRate;

        public event PropertyChangedEventHandler PropertyChanged;

        public TimeSpan Position { get; set; }

        /// <summary>Set by the host, e.g. to Finished when the stream ends.</summary>
        public PlayState PlayState
        {
            get { return _playState; }
            set
            {
                if (_playState != value)
                {
                    _playState = value;
                    FirePropertyChanged("PlayState");
                }
            }
        }

        public float PlayRate
        {
            get { return _playRate; }
            set
            {
                if (_playRate != value)
                {
                    _playRate = value;
                    FirePropertyChanged("PlayRate");
                }
                PlayState = value >= 2 ? PlayState.Playing : value >= 1 ? PlayState.Paused : PlayState.Stopped;
            }
        }

        private void FirePropertyChanged(string property)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                UiThread.Post(delegate { handler(this, property); });
            }
        }
    }
}
