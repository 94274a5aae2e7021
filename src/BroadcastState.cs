/*
 * Holds the view state of one playing broadcast: the broadcast, its navigation state, the playlist
 * it came from, and a subtitle toggle. Show opens the broadcast page, records it as last viewed
 * and starts tracking on a background thread. HandleFinished moves on to the next playlist entry,
 * or invokes the separator command when there is none. Collection membership, cue points and
 * played and total durations are recomputed on every read from CurrentPlaylist and Broadcast.ID,
 * so those two must agree. Only Broadcast and ShowSubtitles raise property-change notifications.
 */
using System;
using System.Threading;

using Microsoft.MediaCenter.UI;

namespace LandeRa.Code
{
    public class BroadcastState : ModelItem, ICloneable
    {
        private Broadcast _broadcast;
        /// <summary>
        /// Defaults to true. When it is false, HandleFinished returns at once, so the end of
        /// playback neither advances the playlist nor shows the separator.
        /// </summary>
        public bool DoHandleFinished
        {
            get { return _doHandleFinished; }
            set { _doHandleFinished = value; }
        }
        private bool _doHandleFinished = true;

        private TeaserListChoiceType _teaserListChoiceType;
        private NavigationState _teaserNavigationState;

        private Command _onMerklisteCommand;

        private Playlist _currentPlaylist;

        public BroadcastState()
		{
			_broadcast = new Broadcast();
            // The command is owned by this model. AddToUserCollection and RemoveFromUserCollection
            // invoke it after changing the collection, so listeners can refresh the bookmark
            // state.
            OnMerklisteCommand = new Command(this);
        }

        public Command OnMerklisteCommand
        {
            get { return _onMerklisteCommand; }
            set { _onMerklisteCommand = value; }
        }

        public Broadcast Broadcast
        {
            get { return _broadcast; }
            set 
            { 
                _broadcast = value;
                FirePropertyChanged("Broadcast");
            }
        }

        private bool _showSubtitles = false;
        public bool ShowSubtitles
        {
            get { return _showSubtitles; }
            set
            {
                _showSubtitles = value;
                FirePropertyChanged("ShowSubtitles");
            }
        }

        public NavigationState TeaserNavigationState
        {
            get { return _teaserNavigationState; }
            set { _teaserNavigationState = value; }
        }

        #region ICloneable Members

        /// <summary>
        /// MemberwiseClone makes a shallow copy. The clone shares the same Broadcast, Playlist,
        /// NavigationState and command objects, so a change made to any of them through one copy is
        /// seen through the other.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        #endregion

        public TeaserListChoiceType TeaserListChoiceType
        {
            get { return _teaserListChoiceType; }
            set { _teaserListChoiceType = value; }
        }

        public Playlist CurrentPlaylist
        {
            get { return _currentPlaylist; }
            set { _currentPlaylist = value; }
        }



        public void Show()
        {
            // Navigation happens first, then the last-viewed list is updated. Tracking goes last
            // with a null image index, which makes the worker count a whole-broadcast view.
            Application.Current.Session.GoTo(PageRequest.MAKE_BroadcastPage(Broadcast.MyPage, TeaserNavigationState, this));
            Application.Current.LastViewed.AddBroadcast(this);
            TrackAndLog(Broadcast, null);
        }

        /// <summary>
        /// Starts one new thread per call and returns without waiting for it. Only failures while
        /// creating or starting the thread reach this catch block.
        /// </summary>
        public static void TrackAndLog(Broadcast broadcast, int? imageIndex)
        {
            try
            {
                Thread t = new Thread(TrackAndLogWorker);
                // The thread start accepts a single object, so both arguments are packed into an
                // array. A null imageIndex stays null inside it.
                object[] parameters = { broadcast, imageIndex };
                t.Start(parameters);
            }
            catch (Exception e)
            {
                Logger.Log(e);
            }
        }

        private static void TrackAndLogWorker(object obj)
        {
            object[] parameters = obj as object[];
            Broadcast broadcast = parameters[0] as Broadcast;
            // Unboxing with "as int?" yields the number when one was passed and null when it was
            // not.
            int? imageIndex = parameters[1] as int?;

            // The ID-based tracking call is made only for a whole-broadcast view, never for an
            // image view.
            if (imageIndex == null)
            {
                Application.Current.RestAgent.Tracking(broadcast.ID);
            }
            // The IVW URLs are fetched once and cached on the broadcast. If the fetch throws, the
            // field stays null and the next call tries again.
            if (broadcast.IVWTrackingUrls == null)
            {
                try
                {
                    broadcast.IVWTrackingUrls = Application.Current.RestAgent.TrackingIVW(ConfigurationHelper.GetTrackingIVWServiceUrl(), broadcast.ID, broadcast.ChannelID);
                }
                catch (Exception e)
                {
                    Logger.Log(e);
                }
            }
            if (broadcast.IVWTrackingUrls != null)
            {
                foreach (Code.DTO.value iValue in broadcast.IVWTrackingUrls.value)
                {
                    // With a null index, the keys "count", "family" and "family1" are requested.
                    // With an index, only "family" plus index+1 is requested: index 2 gives
                    // "family3", and index 0 gives "family1".
                    if (imageIndex == null && (iValue.key == "count" || iValue.key == "family" || iValue.key == "family1")
                        || imageIndex != null && iValue.key == "family" + (imageIndex + 1))
                    {
                        // Each request has its own try block, so one failing URL does not stop the
                        // remaining ones.
                        try
                        {
                            Application.Current.RestAgent.DoRequest(iValue.Value);
                        }
                        catch (Exception e)
                        {
                            Logger.Log(e);
                        }
                    }
                }
            }
        }

        public void TurnSubtitlesOnOff()
        {
            ShowSubtitles = !ShowSubtitles;
        }

        /// <summary>
        /// Wird aufgerufen, wenn ein Video beim Streamen in der Player im vollständigen Vollbildmodus angehalten oder beendet wird.
        /// </summary>
        /// <param name="NavigationState"></param>
        public void HandleFinished(NavigationState NavigationState)
        {
            // The flow depends on CurrentPlaylist. It can jump to the next teaser, play the next
            // track, or show the separator when there is no playlist or nothing follows.
            if (!DoHandleFinished)
            {
                return;
            }

            Playlist playlist = CurrentPlaylist;

            int nextTrack = 0;
            // HasNextTrack looks up the current Broadcast.ID and returns the next index through
            // nextTrack. A teaser playlist jumps to that teaser through the cue point list; any
            // other playlist plays that track directly.
            if (playlist != null && playlist.HasNextTrack(Broadcast.ID, out nextTrack))
            {
                if (playlist.Type == PlaylistType.TEASER)
                {
                    Teaser teaser = playlist.Teasers[nextTrack];

                    JumpTo(teaser);
                }
                else
                {
                    playlist.Play(nextTrack);
                }
            }
            else
            {
                Application.Current.OnShowTrenner.Invoke();
            }
        }

        public bool IsInUserCollection
        {
            get
            {
                // For a teaser playlist, membership is checked by the containing item's ID, with
                // EinzelSendung taking precedence over MerklisteModelItem. Otherwise the check
                // uses this state together with its navigation state.
                if (CurrentPlaylist != null && CurrentPlaylist.Type == PlaylistType.TEASER)
                {
                    if (CurrentPlaylist.EinzelSendung != null)
                    {
                        return Application.Current.UserCollection.BroadcastIsInCollection(CurrentPlaylist.EinzelSendung.ID);
                    }
                    if (CurrentPlaylist.MerklisteModelItem != null)
                    {
                        return Application.Current.UserCollection.BroadcastIsInCollection(CurrentPlaylist.MerklisteModelItem.ID);
                    }
                }
                return Application.Current.UserCollection.BroadcastIsInCollection(this, TeaserNavigationState);
            }
        }

        public void AddToUserCollection()
        {
            Application.Current.UserCollection.AddBroadcast(this, TeaserNavigationState);
            OnMerklisteCommand.Invoke();
        }

        public void RemoveFromUserCollection()
        {
            Application.Current.UserCollection.RemoveBroadcast(this, TeaserNavigationState);
            OnMerklisteCommand.Invoke();
        }

        public ArrayListDataSet CuePoints
        {
            get
            {
                // A new data set is built on every read. Without a playlist it is returned empty.
                ArrayListDataSet arrayListDataSource = new ArrayListDataSet(this);

                if (CurrentPlaylist != null)
                {
                    CuePoint[] cuepoints = new CuePoint[CurrentPlaylist.Teasers.Count];

                    for (int i = 0; i < CurrentPlaylist.Teasers.Count; i++)
                    {
                        cuepoints[i] = new CuePoint(CurrentPlaylist.Teasers[i]);
                        // Every teaser whose ID equals the current broadcast's ID is marked
                        // active, so duplicate IDs mark more than one cue point.
                        cuepoints[i].IsActiveCuePoint = Broadcast.ID == CurrentPlaylist.Teasers[i].ID;
                    }

                    arrayListDataSource.Source = cuepoints;
                }

                return arrayListDataSource;
            }
        }

        public void JumpTo(Teaser teaser)
        {
            try
            {
                teaser.JumpInCuePointList();

                Application.Current.PaneState = PaneState.PlayerOpened;
            }
            catch (Exception e)
            {
                Logger.Log(e);
            }
        }

        public void JumpToTheFirstCuePoint(BroadcastState broadcastState)
        {
            // Each access to CuePoints builds a fresh list. The jump is made with the passed
            // state, not with this one.
            if (CuePoints.Count > 0)
            {
                CuePoint cuePoint = CuePoints[0] as CuePoint;
                cuePoint.JumpTo(broadcastState);
            }
        }

        //wieviel vom cuepoints insgesamt wurde schon abgespielt
        public TimeSpan CuePointsPlayedAmount
        {
            get
            {
                TimeSpan played = new TimeSpan();

                // Sums the VideoLength of the teasers before the current teaser's position. For
                // example, lengths 2:00, 3:00 and 1:30 with the current teaser at position 2 give
                // 5:00. Without a playlist the loop is skipped and zero is returned.
                int currPos = CurrentPlaylist == null ? 0 : CurrentPlaylist.GetTeaserPosition(Broadcast.ID);

                for (int i = 0; i < currPos; i++)
                {
                    played += CurrentPlaylist.Teasers[i].VideoLength;
                }

                return played;
            }
        }
 
        public string CuePointsTotalLength
        {
            get
            {
                string result = "";
                if (CurrentPlaylist != null)
                {
                    TimeSpan cuePointsTotalLength = new TimeSpan();

                    for (int i = 0; i < CurrentPlaylist.Teasers.Count; i++)
                    {
                        cuePointsTotalLength += CurrentPlaylist.Teasers[i].VideoLength;
                    }

                    // TimeSpan.ToString gives "hh:mm:ss", so teasers totalling six and a half
                    // minutes produce "00:06:30". Without a playlist the result is an empty
                    // string.
                    return cuePointsTotalLength.ToString();
                }
                return result;
            }
        }
 
    }
}
