/*
 * Defines a serializable bookmark record built from either a broadcast or a teaser, and a wrapper
 * that exposes its fields to the UI and plays it. Show picks a path by item kind: plain broadcasts
 * get a playlist of freshly fetched current teasers, while videos and image galleries go straight
 * to a broadcast state with no playlist. Failures while showing become error pages whose titles
 * come from dictionary keys.
 */
using System;
using System.Xml.Serialization;
using System.Globalization;

using Microsoft.MediaCenter.UI;

namespace LandeRa.Code
{
    [Serializable]
    public class MerklisteItem
    {
        public bool IsVideo;
        public bool IsImageGallery;
        public string ID;
        public string Image;
        public DateTime Airtime;
        public string ChannelID;
        public string ChannelTitle;
        public string Title;
        public string Length;

        /// <summary>
        /// Not written by XmlSerializer, so a record read back from XML starts with false.
        /// </summary>
        [XmlIgnore]
        public bool IsInUserCollection;

        /// <summary>
        /// XmlSerializer needs this constructor to create instances before it fills the public
        /// fields.
        /// </summary>
        public MerklisteItem()
        {
        }

        public MerklisteItem( Broadcast broadcast )
        {
            ID = broadcast.ID;
            Image = broadcast.Image;
            // Parse throws on an airtime string it cannot read, unlike the teaser constructor.
            Airtime = DateTime.Parse( broadcast.Airtime );
            ChannelTitle = broadcast.ChannelTitle;
            Title = broadcast.Title;
            Length = broadcast.Length;
            ChannelID = broadcast.ChannelID;
            // Live and on-demand video both count as video, which sends the item down the
            // playlist-free path in Show.
            IsVideo = broadcast.IsLiveVideoBroadcast || broadcast.IsVideoBroadcast;
            IsImageGallery = broadcast.IsImageBroadcast;
        }

        public MerklisteItem( Teaser teaser )
        {
            ID = teaser.ID;
            Image = teaser.ImageUrl;
            // On a failed parse, TryParse leaves Airtime at DateTime.MinValue instead of throwing.
            DateTime.TryParse( teaser.Airtime, out Airtime );
            ChannelTitle = teaser.ChannelTitle;
            Title = teaser.Title;
            Length = teaser.SearchLength;
            ChannelID = teaser.ChannelID;
            IsVideo = teaser.IsVideo;
            IsImageGallery = teaser.IsImageGallery;
        }
    }

    public class MerklisteModelItem : ModelItem
    {
        private NavigationState _navigationState;
        public NavigationState NavigationState
        {
            get { return _navigationState; }
            set { _navigationState = value; }
        }


        private MerklisteItem _item;

        public MerklisteItem Item
        {
            get { return _item; }
            set { _item = value; }
        }

        public MerklisteModelItem( MerklisteItem item, NavigationState state )
            : base()
        {
            this.Item = item;
            this.NavigationState = state;
        }

        public string ID
        {
            get { return Item.ID; }
        }

        public Image Image
        {
            // Builds a new Image from the stored URL on every read.
            get { return new Image( Item.Image ); }
        }

        public DateTime Airtime
        {
            get { return Item.Airtime; }
        }

        public string AirtimeLabel
        {
            get
            {
                // Uses a fixed day.month.year pattern with German formatting, so the fifth day of
                // the third month shows as 05.03 followed by the four-digit year.
                return Airtime.ToString(
                    "dd.MM.yyyy",
                    new CultureInfo( "DE-de" ).DateTimeFormat );
            }
        }

        public string ChannelTitle
        {
            get { return Item.ChannelTitle; }
        }

        public string Title
        {
            get { return Item.Title; }
        }

        public string Length
        {
            get { return Item.Length; }
        }

        public bool IsInUserCollection
        {
            get { return Item.IsInUserCollection; }
        }

        public void RemoveFromUserCollection()
        {
            // Passes this wrapper, not the underlying record, to the collection.
            Application.Current.UserCollection.RemoveItem( this );
        }

        public void Show()
        {
            try
            {
                // Without a navigation state no broadcast state can be built, so the call only
                // logs and shows nothing.
                if (NavigationState != null)
                {
                    // Items that are neither video nor gallery are treated as broadcasts. Current
                    // broadcasts for the item's ID are fetched, up to 25 from offset 0. The first
                    // teaser seeds the playlist and is the one played, and the playlist keeps a
                    // back-reference to this item.
                    BroadcastState bs = null;

                    // For broadcasts (and not video and image galleries) we create a playlist
                    if (false == Item.IsImageGallery && false == Item.IsVideo)
                    {
                        // Use fresh teasers instead of MerkifyStreamTeaser to make sure we can play
                        Teaser[] teasers = Application.Current.Navigation.GetPageTeasers(Item.ID, TeaserListChoiceType.CurrentBroadcasts, 25, 0, NavigationState, false);

                        // Create playlist       
                        Playlist playlist = new Playlist(NavigationState, PlaylistType.Einzelsendung, teasers[0]);

                        // Add to playlist only streams (no channels/live broadcasts)
                        playlist.MerklisteModelItem = this;
                        foreach (Teaser t in teasers)
                        {
                            if (false == t.IsChannel)
                                playlist.Teasers.Add(t);
                        }

                        // make broadcast                        
                        bs = NavigationState.MakeBroadcastState(teasers[0], playlist);
                    }
                    else // Videos and image galleries pass no playlist
                    {
                        // The stored record itself is handed over with no playlist.
                        bs = NavigationState.MakeBroadcastState(Item, null);
                    }

                    // Play broadcast (including resume support)
                    bs.Show();
                    // Panes close only after Show returns without throwing.
                    Application.Current.PaneState = PaneState.AllClosed;
                }
                else
                {
                    Logger.Log("NavigationState is null");
                }
            }
            catch (ServiceException ex) // Handle service exceptions and show apropriate error page
            {
                // The key is the fixed prefix followed by the exception type's name, so each
                // service error type can carry its own title.
                Application.Current.Session.GoTo(PageRequest.MAKE_ErrorPage(ConfigurationHelper.GetDictionaryKeyValue("titel_fehler-" + ex.ExceptionType.ToString())));
            }
            catch (StreamException) // Handle stream exceptions and show apropriate error page
            {
                Application.Current.Session.GoTo(PageRequest.MAKE_ErrorPage(ConfigurationHelper.GetDictionaryKeyValue("titel_fehler-stream-nicht-verfuegbar")));
            }
            catch (Exception e) // Handle all other exception and show genereic error page
            {
                // This catch comes last because it would also match the service and stream
                // exceptions above. The error is logged after navigation to the error page starts.
                Application.Current.Session.GoTo(PageRequest.MAKE_ErrorPage(ConfigurationHelper.GetDictionaryKeyValue("titel_fehler-error")));
                Logger.Log(e);
            }
        }
    }
}
