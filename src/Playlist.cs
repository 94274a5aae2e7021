/*
 * Holds an ordered list of teasers or remembered items for navigation and starts playback of one
 * of them. In Play, Type selects the source list: the Merkliste type reads MerklisteItems and
 * every other type reads Teasers. HasNextTrack searches Teasers only for the enum's default type.
 * HasNextTrack turns an ID into the index of the following entry, which can be handed to Play.
 * Play builds a broadcast state through NavigationState and turns failures into error pages.
 */
using System;
using System.Collections.Generic;
using Microsoft.MediaCenter.UI;
using LandeRa.Code.DTO;

namespace LandeRa.Code
{
    public class Playlist : ModelItem
    {
        #region Properties

        private NavigationState _navigationState;
        /// <summary>
        /// Gets or sets NavigationState.
        /// </summary>
        public NavigationState NavigationState
        {
            get { return _navigationState; }
            set { _navigationState = value; }
        }
        
        
        string _searchString = "";

        
        PlaylistType _type;
        /// <summary>
        /// Gets or sets Type.
        /// </summary>
        public PlaylistType Type
        {
            get { return _type; }
            set { _type = value; }
        }
        

        Teaser _mainTeaser;
        /// <summary>
        /// Gets or sets MainTeaser.
        /// </summary>
        public Teaser MainTeaser
        {
            get { return _mainTeaser; }
            set { _mainTeaser = value; }
        }

        /// <summary>
        /// Gets or sets SearchString.
        /// </summary>
        public string SearchString
        {
            get { return _searchString; }
            set { _searchString = value; }
        }

        
        Teaser _einzelSendung;
        /// <summary>
        /// Gets or sets EinzelSendung.
        /// </summary>
        public Teaser EinzelSendung
        {
            get { return _einzelSendung; }
            set { _einzelSendung = value; }
        }

        MerklisteModelItem _merklisteModelItem;
        /// <summary>
        /// Gets or sets MerklisteModelItem.
        /// </summary>
        public MerklisteModelItem MerklisteModelItem
        {
            get { return _merklisteModelItem; }
            set { _merklisteModelItem = value; }
        }

        List<Teaser> _teasers = new List<Teaser>();
        /// <summary>
        /// Gets or sets Teasers.
        /// </summary>
        public List<Teaser> Teasers
        {
            get { return _teasers; }
            set { _teasers = value; }
        }
        /// <summary>
        /// Returns the zero-based position of the first teaser with a matching ID, or Teasers.Count
        /// when none matches, one past the last valid position.
        /// </summary>
        public int GetTeaserPosition(string ID)
        {
            int i = 0;
            foreach (Teaser teaser in Teasers)
            {
                if (teaser.ID == ID)
                {
                    return i;
                }
                i++;
            }
            return i;
        }
        List<MerklisteItem> _merklisteItems = new List<MerklisteItem>();
        public List<MerklisteItem> MerklisteItems
        {
            get { return _merklisteItems; }
            set { _merklisteItems = value; }
        }

        #endregion
        #region ModelItem

        public Playlist(NavigationState state, PlaylistType type, Teaser mainteaser)
        {
            this.NavigationState = state;
            this.Type = type;
            this.MainTeaser = mainteaser;
            
        }
        #endregion

        #region Methods

        /// <summary>
        /// When a following entry exists, index ends on it: with three items and the ID at position
        /// 1, index becomes 2 and the result is true. A match at the last position leaves index
        /// there and returns false. No match leaves index at the list count and returns false.
        /// </summary>
        public bool HasNextTrack(string Id, out int index)
        {
            index = 0;
            bool retVal = false;
            
            if (Type == PlaylistType.Merkliste)
            {
                foreach (MerklisteItem item in MerklisteItems)
                {
                    if (item.ID == Id)
                    {
                        if (index+1 >= MerklisteItems.Count)
                        {
                            break;
                        }
                        retVal = true;
                        index = index + 1;
                        break;
                    }
                    index = index + 1;
                }
            }
            // Teasers are searched only when Type equals the enum's default value, and index is
            // not reset between the two searches.
            if (Type == default(PlaylistType))
            {
                foreach (Teaser teaser in Teasers)
                {
                    if (teaser.ID == Id)
                    {
                        if (index+1 >= Teasers.Count)
                        {
                            break;
                        }
                        retVal = true;
                        index = index + 1;
                        break;
                    }
                    index = index + 1;

                }
            }
            
            return retVal;
        }

        /// <summary>
        /// Plays a playlist item by index
        /// </summary>
        /// <param name="index">playlist item index to play</param>
        public void Play(int index)
        {
            // The Merkliste type plays from MerklisteItems and every other type from Teasers; an
            // empty list does nothing.
            if (this.Type == PlaylistType.Merkliste)
            {
                if (this.MerklisteItems.Count > 0)
                {
                    try
                    {
                        if (NavigationState != null)
                        {
                            // An index outside the list throws from the list indexer and reaches
                            // the general catch, which shows the generic error page and logs the
                            // exception.
                            BroadcastState play = NavigationState.MakeBroadcastState(this.MerklisteItems[index], this);
                            play.Show();
                            // Panes are closed only after the broadcast state was shown without
                            // throwing.
                            Application.Current.PaneState = PaneState.AllClosed;
                        }
                        else
                        {
                            Logger.Log("NavigationState is null");
                        }

                    }
                    catch (ServiceException ex)
                    {
                        // The dictionary key is built from the exception's type, giving one error
                        // title per kind of service failure.
                        Application.Current.Session.GoTo(PageRequest.MAKE_ErrorPage(ConfigurationHelper.GetDictionaryKeyValue("titel_fehler-" + ex.ExceptionType.ToString())));
                    }
                    catch (StreamException)
                    {
                        Application.Current.Session.GoTo(PageRequest.MAKE_ErrorPage(ConfigurationHelper.GetDictionaryKeyValue("titel_fehler-stream-nicht-verfuegbar")));
                    }
                    catch (Exception ex)
                    {
                        Application.Current.Session.GoTo(PageRequest.MAKE_ErrorPage(ConfigurationHelper.GetDictionaryKeyValue("titel_fehler-error")));
                        Logger.Log(ex);
                    }
                }
            }
            else
            {
                if (this.Teasers.Count > 0)
                {
                    try
                    {
                        if (NavigationState != null)
                        {
                            // Same handling as the Merkliste branch, using the teaser at index.
                            BroadcastState play = NavigationState.MakeBroadcastState(this.Teasers[index], this);
                            play.Show();
                            Application.Current.PaneState = PaneState.AllClosed;
                        }
                        else
                        {
                            Logger.Log("NavigationState is null");
                        }
                    }
                    catch (ServiceException ex)
                    {
                        Application.Current.Session.GoTo(PageRequest.MAKE_ErrorPage(ConfigurationHelper.GetDictionaryKeyValue("titel_fehler-" + ex.ExceptionType.ToString())));
                    }
                    catch (StreamException)
                    {
                        Application.Current.Session.GoTo(PageRequest.MAKE_ErrorPage(ConfigurationHelper.GetDictionaryKeyValue("titel_fehler-stream-nicht-verfuegbar")));
                    }
                    catch (Exception ex)
                    {
                        Application.Current.Session.GoTo(PageRequest.MAKE_ErrorPage(ConfigurationHelper.GetDictionaryKeyValue("titel_fehler-error")));
                        Logger.Log(ex);
                    }
                }
            }
        }
        #endregion
    }
}
