/*
 * Represents one video broadcast, live or on demand, built from a video DTO. It turns the DTO's
 * details into display strings (length, air date, remaining availability, channel, teaser image)
 * and lazily loads timed-text subtitles from the caption URL. Playback picks a WMV format URL by
 * quality, resolves .asx playlists to the referenced media, hands it to the Media Center player
 * and registers callbacks that update the position slider and time labels every 250 ms. On Vista a
 * stream-end event starts a background thread that waits for stop events to settle, then finishes
 * the broadcast or resumes depending on whether HandleOnBackFromFullScreen was called meanwhile.
 * The stop flags and timestamp are shared between the media callbacks and that thread.
 */
using System;
using Microsoft.MediaCenter;
using Microsoft.MediaCenter.UI;
using LandeRa.Code.DTO;
using System.Web;
using System.IO;
using System.Xml;
using System.Threading;
using System.Globalization;

namespace LandeRa.Code
{
    public class StreamBroadcast : Broadcast
    {
        /// <summary>
        /// Most overrides read Value.details directly, so Value must be set before they are used.
        /// </summary>
        private video _value;
        /// <summary>
        /// Filled on the first read of SubtitleItems; the setter replaces the cached set.
        /// </summary>
        private ArrayListDataSet _subtitleItems;

        /// <summary>
        /// Thread running HandleStopProcess after a Vista stream-end event.
        /// </summary>
        Thread _thr = null;
        /// <summary>
        /// Set by HandleOnBackFromFullScreen while a stop is pending; decides between finishing and
        /// continuing.
        /// </summary>
        bool _backFromFullScreenInvoked = false;
        /// <summary>
        /// True from a Vista stream-end event until HandleStopProcess or a later media callback
        /// resolves it.
        /// </summary>
        bool _streamIsStopped = false;
        /// <summary>
        /// Time of the latest stream-end event; HandleStopProcess acts only after 500 ms without a
        /// newer one.
        /// </summary>
        DateTime _streamLastStoppedOn;

        public StreamBroadcast() : base() { }
        public StreamBroadcast(ModelItem owner, video value) : base(owner) { _value = value; }
        public StreamBroadcast(ModelItem owner, video value, Playlist playlist) : base(owner) { _value = value; }

        public video Value
        {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// URL of the previous Play call; on Vista a different URL triggers the five-second wait.
        /// </summary>
        private string lastUrl = "";

        /// <summary>
        /// Scans subtitles in order and returns the first one whose time range contains the
        /// position, converted by HtmlParser; "" when none matches. The first call triggers the
        /// subtitle load.
        /// </summary>
        public string GetSubtitleText(TimeSpan position)
        {
            foreach (SubtitleMetadataItem item in SubtitleItems)
            {
                if (item.CheckTime(position))
                {
                    return HtmlParser.ParseRichTextFormat(item.Text);
                }
            }

            return "";
        }

        public ArrayListDataSet SubtitleItems
        {
            get
            {
                // Loaded only once: if there is no caption, an empty set is cached and later reads
                // do not retry.
                if (_subtitleItems == null)
                {
                    _subtitleItems = new ArrayListDataSet(this);

                    if (Value != null && Value.caption != null)
                    {
                        int offset = 0;
                        // Offset stays 0 when the caption offset is missing or not an integer.
                        int.TryParse(Value.caption.offset, out offset);

                        XmlDocument doc = new XmlDocument();
                        XmlReaderSettings readerSettings = new XmlReaderSettings();
                        readerSettings.DtdProcessing = DtdProcessing.Ignore;
                        // The caption document is fetched synchronously on the thread that first
                        // reads SubtitleItems, with DTDs ignored instead of processed.
                        using (XmlReader reader = XmlReader.Create(Value.caption.url, readerSettings))
                        {
                            doc.Load(reader);
                        }

                        if (doc != null)
                        {
                            // Every <p> element becomes one subtitle, and each must carry begin
                            // and end attributes.
                            XmlNodeList nodeList = doc.GetElementsByTagName("p");

                            SubtitleMetadataItem[] subtitleList = new SubtitleMetadataItem[] { };

                            if (nodeList != null)
                            {
                                subtitleList = new SubtitleMetadataItem[nodeList.Count];
                                int i = 0;

                                foreach (XmlNode node in nodeList)
                                {
                                    subtitleList[i] = new SubtitleMetadataItem(node.InnerXml,
                                                                               node.Attributes["begin"].Value,
                                                                               node.Attributes["end"].Value,
                                                                               offset);
                                    i++;
                                }
                            }

                            _subtitleItems.Source = subtitleList;
                        }
                    }
                }

                return _subtitleItems;
            }
            set { _subtitleItems = value; }
        }

        /// <summary>
        /// Builds a new data set on every read from the DTO cue point key/value pairs; an empty set
        /// when there are none.
        /// </summary>
        public ArrayListDataSet CuePoints
        {
            get
            {
                ArrayListDataSet cuePoints = new ArrayListDataSet(this);

                if (Value != null && Value.cuepoints != null)
                {
                    CuePoint[] source = new CuePoint[Value.cuepoints.Length];

                    for (int i = 0; i < source.Length; i++)
                    {
                        source[i] = new CuePoint(Value.cuepoints[i].key, Value.cuepoints[i].Value);
                    }

                    cuePoints.Source = source;
                }

                return cuePoints;
            }
        }

        public override string MyPage
        {
            get { return @"resx://LandeRa/LandeRa.Resources/VideoPage"; }
        }

        public override bool IsVideoBroadcast
        {
            get { return true; }
        }

        public override bool IsImageBroadcast
        {
            get { return false; }
        }

        public override TimeSpan StreamDuration
        {
            get
            {
                TimeSpan duration;

                // First tries TimeSpan format, e.g. "00:45:30"; otherwise " min" is stripped and
                // the rest read as minutes, so "45 min" gives 45 minutes and unparseable text
                // gives zero.
                if (!TimeSpan.TryParse(Value.details.length, out duration))
                {
                    int minutes;
                    int.TryParse(Value.details.length.Replace(" min",""), out minutes);
                    duration = TimeSpan.FromMinutes(minutes);
                }

                return duration;
            }
        }

        public override string ID
        {
            get { return Value.details.assetId; }
        }

        public override string Length
        {
            get
            {
                // IndexOf must be above 0, so text starting with "min" is not matched; "30 min" is
                // returned unchanged.
                bool hasMinute = Value.details.length.IndexOf("min") > 0;

                if (hasMinute)
                {
                    return Value.details.length;
                }
                else
                {
                    DateTime d;
                    // Otherwise the text is read as a time: "01:05:00" shows as "01:05:00",
                    // "00:45:30" as "45:30", and unparseable text leaves DateTime.MinValue, shown
                    // as "00:00".
                    DateTime.TryParse(Value.details.length, out d);

                    if (d.Hour > 0)
                    {
                        return d.ToString("HH:mm:ss", new CultureInfo("DE-de").DateTimeFormat);
                    }
                    else
                    {
                        return d.ToString("mm:ss", new CultureInfo("DE-de").DateTimeFormat);
                    }
                }
            }
        }

        public override string Airtime
        {
            get
            {
                DateTime d;
                // Unparseable airtime leaves DateTime.MinValue, formatted as "01.01.0001".
                DateTime.TryParse(Value.details.airtime, out d);

                return d.ToString("dd.MM.yyyy", new CultureInfo("DE-de").DateTimeFormat);
            }
        }

        public override string TimeToLive
        {
            get
            {
                DateTime ttl;
                DateTime.TryParse(Value.details.timetolive, out ttl);

                DateTime now = DateTime.Now;
                // Remaining availability; an unparseable timetolive gives MinValue, so the span is
                // negative and "" is returned.
                TimeSpan span = ttl.Subtract(now);

                if (span.TotalDays < 0 || span.TotalDays > 7)
                {
                    return "";
                }

                if (span.TotalDays <= 7)
                {
                    // Within one day and Hours at most 1, whole minutes are shown: 1 h 30 min left
                    // has Hours 1 and gives "NOCH 90 MINUTEN SICHTBAR".
                    if (span.TotalDays < 1 && span.Hours <= 1)
                    {
                        return "NOCH " + (int)span.TotalMinutes + " MINUTEN SICHTBAR";
                    }

                    // Two to twelve hours show the hour count, e.g. 5 h 30 min gives "NOCH 5
                    // STUNDEN SICHTBAR"; 13 hours or more fall through to the date text.
                    if (span.TotalDays < 1 && span.Hours <= 12 && span.Hours > 1)
                    {
                        return "NOCH " + span.Hours + " STUNDEN SICHTBAR";
                    }

                    return "ONLINE SICHTBAR BIS " + 
                            ttl.ToString("dd.MM.yyyy",
                            new CultureInfo("DE-de").DateTimeFormat);
                }

                return "";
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

        public string MoreInfosTitle
        {
            get { return HttpUtility.HtmlDecode(Value.moreInfos.title); }
        }

        public string Copyright
        {
            get { return HttpUtility.HtmlDecode(Value.copyright); }
        }

        public string LiveChatTitle
        {
            get { return HttpUtility.HtmlDecode(Value.liveChat.title); }
        }

        public override string ChannelID
        {
            get { return Value.details.originChannelId; }
        }

        public override string AdditionalChannelID
        {
            get
            {
                string result = "";

                if (Value != null
                    && Value.details != null
                    && Value.details.otherChannels != null)
                {
                    // Only the first entry of the semicolon list is used: "a;b" gives "a".
                    string[] channels = Value.details.otherChannels.Split(';');
                    result = channels[0];
                }
                
                return result;
            }
        }

        public override string Counter
        {
            get { return ""; }
        }

        public override string Image
        {
            get
            {
                // Returns the first teaser image keyed "116x54", or "" if none has that key.
                foreach(teaserimagesTeaserimage image in Value.teaserimages)
                {
                    if (image.key == "116x54")
                    {
                        return image.Value;
                    }
                }
                return "";
            }
        }

        public override bool HasCaption
        {
            get { return Value.details.hasCaption; }
        }

        public override bool HasDownload
        {
            get
            {
                // True as soon as one format with either WMV basetype is marked for download.
                if (Value != null && Value.formitaeten != null)
                {
                    foreach (videoFormitaet formitaet in Value.formitaeten)
                    {
                        if (formitaet.basetype == "wmv3_wma9_asf_mms_asx_http"
                            || formitaet.basetype == "wmv3_wma9_na_mms_asx_http")
                        {
                            if (formitaet.isDownload)
                            {
                                return true;
                            }
                        }
                    }
                }

                return false;
            }
        }

        public override bool HasHD
        {
            get
            {
                return Value.details.hasHD;
            }
        }

        public override string Details
        {
            get { return Value.information.detail; }
        }

        public override bool HasStream
        {
            get
            {
                return Value.type == type.livevideo
                        || Value.type == type.video
                        || Value.type == type.imageseries_emotionalaudio
                        || Value.type == type.imageseries_informativaudio;
            }
        }

        public override bool IsLiveVideoBroadcast
        {
            get
            {
                if (Value != null && Value.type == type.livevideo)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Walks formats in order; for each of the two WMV basetypes it keeps the URL, resolving
        /// .asx playlists, and stops at the first matching quality. A veryhigh request also accepts
        /// the two obsolete veryhigh values. With no match the last WMV URL seen is returned, and
        /// "" if there is none. Each candidate's playlist is fetched even when its quality does not
        /// match.
        /// </summary>
        string GetStreamUrl(LandeRa.Code.DTO.videoFormitaetQuality quality)
        {
            string result = "";

            foreach (videoFormitaet formitaet in Value.formitaeten)
            {
                if (formitaet.basetype == "wmv3_wma9_asf_mms_asx_http")
                {
                    result = formitaet.url;

                    if (result.EndsWith(".asx"))
                    {
                        result = ExtractVideoFromPlaylist(result);
                    }

                    if (formitaet.quality == quality ||
                        (
                         quality == LandeRa.Code.DTO.videoFormitaetQuality.veryhigh
                         &&
                         (
                          formitaet.quality == LandeRa.Code.DTO.videoFormitaetQuality.OBSOLETE_veryhigh 
                          || 
                          formitaet.quality == LandeRa.Code.DTO.videoFormitaetQuality.OBSOLETE_veryhigh2
                          )
                         )
                       )
                    {
                        break;
                    }
                }

                if (formitaet.basetype == "wmv3_wma9_na_mms_asx_http")
                {
                    result = formitaet.url;

                    if (result.EndsWith(".asx"))
                    {
                        result = ExtractVideoFromPlaylist(result);
                    }

                    if (formitaet.quality == quality ||
                        (
                         quality == LandeRa.Code.DTO.videoFormitaetQuality.veryhigh
                         &&
                         (
                          formitaet.quality == LandeRa.Code.DTO.videoFormitaetQuality.OBSOLETE_veryhigh
                          ||
                          formitaet.quality == LandeRa.Code.DTO.videoFormitaetQuality.OBSOLETE_veryhigh2
                          )
                         )
                       )
                    {
                        break;
                    }
                }
            }

            return result;
        }

        public void DownloadFile()
        {
            string result = "";

            // Same walk as GetStreamUrl but only over formats marked for download, preferring any
            // veryhigh variant; otherwise the last downloadable URL, possibly "", is passed on.
            foreach (videoFormitaet formitaet in Value.formitaeten)
            {
                if (formitaet.basetype == "wmv3_wma9_asf_mms_asx_http"
                    || formitaet.basetype == "wmv3_wma9_na_mms_asx_http")
                {
                    if (formitaet.isDownload)
                    {
                        result = formitaet.url;

                        if (result.EndsWith(".asx"))
                        {
                            result = ExtractVideoFromPlaylist(result);
                        }

                        if (formitaet.quality == 
                                LandeRa.Code.DTO.videoFormitaetQuality.veryhigh 
                            || 
                                formitaet.quality == 
                                    LandeRa.Code.DTO.videoFormitaetQuality.OBSOLETE_veryhigh
                            ||
                                formitaet.quality ==
                                    LandeRa.Code.DTO.videoFormitaetQuality.OBSOLETE_veryhigh2)
                        {
                            break;
                        }
                    }
                }
            }

            Application.Current.DownloadFile(result);
        }

        private void Play(string url, MediaType mediaType)
        {
            if (Settings.DoLogging)
            {
                Logger.Log("StreamBroadcast playstream() started ..");
            }

            Application.Current.PlayMedia(url, mediaType);
            PlayingIsPaused = false;
            ScrollAmount = SLIDER_MAX;

            // On Vista, playing a URL different from the previous one blocks the calling thread
            // for five seconds; replaying the same URL skips the wait.
            if (Application.Current.IsVista)
            {
                if (url.Equals(lastUrl) == false)
                {
                    Thread.Sleep(5000);
                }
            }
            lastUrl = url;
        
            MediaTransport transport = null;
            
            // If the transport cannot be read, the error is logged and a null transport is passed
            // to the trackers.
            try
            {
                transport = Application.Current.Host.MediaCenterEnvironment.MediaExperience.Transport;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }

            // Captured by the position callback so the slider is resized only once per Play call.
            bool sliderSizeIsNotDefined = true;

            Application.Current.MediaPositionTracker.WatchPosition(transport, delegate(MediaTransport t)
            {
                TimeSpan pos = t.Position;
                CurrentPosition = pos;

                // AddedPosition is added to the player position to give the shown time;
                // CurrentPosition keeps the raw value.
                TimeSpan trackingPos = t.Position + AddedPosition;
                CurrentTimePosition = trackingPos;

                TimeSpan totalLength = StreamDuration;

                // Once TotalLength has been set, that text replaces StreamDuration as the total.
                if (TotalLengthDefined)
                {
                    TimeSpan.TryParse(TotalLength, out totalLength);

                    if (sliderSizeIsNotDefined)
                    {
                        ResizeTheSlider(totalLength.Hours);
                        sliderSizeIsNotDefined = false;
                    }
                }

                // The slider counts down from SLIDER_MAX: with SLIDER_MAX 900 at 25% progress
                // scrollPos is 675. The delta to the current ScrollAmount is then added back, so
                // ScrollAmount follows the position. A zero total keeps the current amount.
                double scrollPos = totalLength.Ticks > 0 ? (SLIDER_MAX - (trackingPos.TotalMilliseconds /totalLength.TotalMilliseconds * SLIDER_MAX)) : ScrollAmount;
                ScrollDelta = (int)Math.Round(scrollPos - ScrollAmount);

                // hh:mm:ss from one hour upward, otherwise mm:ss.
                PlayingPosition = CurrentTimePosition.Hours > 0 ? string.Format("{0}:{1}:{2}", CurrentTimePosition.Hours.ToString("00"), CurrentTimePosition.Minutes.ToString("00"), CurrentTimePosition.Seconds.ToString("00"))
                                                                : string.Format("{0}:{1}", CurrentTimePosition.Minutes.ToString("00"), CurrentTimePosition.Seconds.ToString("00"));

                ScrollAmount += ScrollDelta;

                // While no total length text exists, it is written from StreamDuration in the same
                // format.
                if (TotalLengthDefined == false)
                {
                    if (sliderSizeIsNotDefined)
                    {
                        ResizeTheSlider(totalLength.Hours);
                        sliderSizeIsNotDefined = false;
                    }

                    if (totalLength.Hours > 0)
                    {
                        TotalLength = string.Format("{0}:{1}:{2}", totalLength.Hours.ToString("00"), totalLength.Minutes.ToString("00"), totalLength.Seconds.ToString("00"));
                    }
                    else
                    {
                        TotalLength = string.Format("{0}:{1}", totalLength.Minutes.ToString("00"), totalLength.Seconds.ToString("00"));
                    }
                }
            }, 250);

            // Both flags are cleared before the new status callbacks are registered.
            _streamIsStopped = 
            _backFromFullScreenInvoked = false;

            // The first callback handles stream end: on Vista it records the time and starts the
            // stop thread once per stop; elsewhere it finishes the broadcast directly.
            Application.Current.MediaStatusTracker.WatchWhenStreamEnds(transport, delegate(MediaTransport t)
            { 
                PlayingIsPaused = false;

                if (Application.Current.IsVista)
                {
                    // Every end event refreshes the timestamp, but only the first one starts a
                    // thread.
                    _streamLastStoppedOn = System.DateTime.Now;

                    if (!_streamIsStopped)
                    {
                        _streamIsStopped = true;
                        _backFromFullScreenInvoked = false;

                        try
                        {
                            _thr = new Thread(
                                new ThreadStart(HandleStopProcess));
                            _thr.Start();
                        }
                        catch (Exception ex)
                        {
                            Logger.Log(ex);
                        }
                    }
                }
                else
                {
                    OnBroadcastFinished.Invoke();
                }
            }, delegate(MediaTransport t) 
            {
                // On Vista this event cancels a pending stop, so the stop thread ends without
                // finishing or continuing.
                PlayingIsPaused = true;

                if (Application.Current.IsVista && _streamIsStopped)
                {
                    _streamIsStopped = false;
                    _backFromFullScreenInvoked = false;
                    return;
                }
            }, delegate(MediaTransport t) 
            {
                // Also cancels a pending Vista stop and hides the Trenner if it is shown.
                PlayingIsPaused = false;

                if (Application.Current.IsVista && _streamIsStopped)
                {
                    _streamIsStopped = false;
                    _backFromFullScreenInvoked = false;
                }

                if (Application.Current.IsTrennerVisible)
                {
                    Application.Current.IsTrennerVisible = false;
                }
            }, delegate(MediaTransport t) { });

            // Raised after every callback is registered, once per Play call.
            OnSliderReset.Invoke();
        }

        /// <summary>
        /// Shrinks the slider for streams of an hour or more in 27-unit steps. Example: with a
        /// caption and width 972, SLIDER_MAX becomes 873, ScrollAmount drops by 54 and the width
        /// becomes 918. Without a caption it shrinks only when HasHD is true and the width is 972.
        /// Under an hour, widths 945 or 918 go back to 972 with Settings.SLIDER_MAX, adding back 27
        /// or 54. Other widths are left unchanged.
        /// </summary>
        void ResizeTheSlider(int hours)
        {
            if (hours > 0)
            {
                if (HasCaption == true)
                {
                    if (SliderMaxSize == new Size(972, 0))
                    {
                        SLIDER_MAX = 873;
                        ScrollAmount -= 54;
                        SliderMaxSize = new Size(918, 0);
                    }
                    else if (SliderMaxSize == new Size(945, 0))
                    {
                        SLIDER_MAX = 873;
                        ScrollAmount -= 27;
                        SliderMaxSize = new Size(945 - 27, 0);
                    }
                }
                else
                {
                    if (HasHD == true && SliderMaxSize == new Size(972, 0))
                    {
                        SLIDER_MAX = 900;
                        ScrollAmount -= 27;
                        SliderMaxSize = new Size(945, 0);
                    }
                }
            }
            else
            {
                if (hours < 1 && SliderMaxSize == new Size(945, 0))
                {
                    SLIDER_MAX = Settings.SLIDER_MAX;
                    ScrollAmount += 27;
                    SliderMaxSize = new Size(972, 0);
                }
                else if (hours < 1 && SliderMaxSize == new Size(918, 0))
                {
                    SLIDER_MAX = Settings.SLIDER_MAX;
                    ScrollAmount += 54;
                    SliderMaxSize = new Size(972, 0);
                }
            }
        }

        void HandleStopProcess()
        {
            // Spins until 500 ms pass after the latest end event, or until a media callback clears
            // the flag first.
            while (_streamIsStopped)
            {
                DateTime now = System.DateTime.Now;

                if ((now - _streamLastStoppedOn).TotalMilliseconds > 500)
                {
                    if (!_backFromFullScreenInvoked)
                    {
                       // No return from full screen was signalled, so the broadcast counts as
                       // finished.
                       OnBroadcastFinished.Invoke();
                    }
                    else
                    {
                        // After a return from full screen, playback continues unless the Trenner
                        // is visible, in which case it stays paused.
                        if (!Application.Current.IsTrennerVisible)
                        {
                            ContinuePlaying();
                        }
                        else
                        {
                            PlayingIsPaused = true;
                        }
                    }

                    _streamIsStopped = false;
                }
            }
        }

        public void HandleOnBackFromFullScreen()
        {
            // Records the return only while a stop is pending; otherwise it clears the flag.
            _backFromFullScreenInvoked = _streamIsStopped;
        }

        public void JumpToTheFirstCuePoint(BroadcastState broadcastState)
        {
            // CuePoints is rebuilt on each read; index 0 is the first cue point in DTO order.
            if (CuePoints.Count > 0)
            {
                ((CuePoint)CuePoints[0]).JumpTo(broadcastState);
            }
        }

        public override void PlayStream()
        {
            Play(GetStreamUrl(LandeRa.Code.DTO.videoFormitaetQuality.veryhigh), MediaType.Video);
        }

        public void PlayStreamInHD()
        {
            // Same as PlayStream but requests the hd quality instead of veryhigh.
            Play(GetStreamUrl(LandeRa.Code.DTO.videoFormitaetQuality.hd), MediaType.Video);
        }

        public override void ReplayStream()
        {
            //hack: damit bei der Wiedergabe im Vista-Endlos-Loop
            //      .. auch von Anfang der Vid gestartet wird
            //      .. statt nur fortgesetzt zu werden

            Application.Current.CurrentStream = null;
            Play(GetStreamUrl(LandeRa.Code.DTO.videoFormitaetQuality.veryhigh), MediaType.Video);
        }

        /// <summary>
        /// Loads the .asx playlist as XML and returns the href of the first /ASX/Entry/Ref element;
        /// the path is case-sensitive. Any failure, such as a network or parse error or a missing
        /// node, returns the original URL.
        /// </summary>
        private static string ExtractVideoFromPlaylist(string url)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlReaderSettings readerSettings = new XmlReaderSettings();
                readerSettings.DtdProcessing = DtdProcessing.Ignore;
                using (XmlReader reader = XmlReader.Create(url, readerSettings))
                {
                    doc.Load(reader);
                }
                XmlNode node = doc.DocumentElement.SelectSingleNode("/ASX/Entry/Ref");

                return node.Attributes["href"].Value;
            }
            catch
            {
                return url;
            }
        }
    }
}
