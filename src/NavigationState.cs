/*
 * Keeps the navigation path as an array whose first element is the current top item, and never
 * edits a state in place: each New... method returns a shallow clone that the caller uses from
 * then on. The MakeBroadcastState overloads turn a chosen teaser or watch-list item into a
 * BroadcastState that points back to this state as its origin. The playlist overloads also set the
 * application-wide current playlist.
 */
using Microsoft.MediaCenter.UI;

namespace LandeRa.Code
{
    public class NavigationState : ModelItem
    {
        /// <summary>
        /// Index 0 is the top-level item. Null or empty means no top item has been chosen yet.
        /// </summary>
        private INavigationItem[] _currentNavigationPath;

        public NavigationState()
        {
        }

        public NavigationState(IModelItemOwner owner)
        {
            Owner = owner;
        }

        #region IModelItem

        public INavigationItem CurrentTop
        {
            get
            {
                // Checks for both an unset array and an empty one, so callers get null instead of
                // an exception.
                if (_currentNavigationPath == null || _currentNavigationPath.Length < 1)
                {
                    return null;
                }

                return _currentNavigationPath[0];
            }
        }

        #endregion

        public NavigationState NewCloned()
        {
            // MemberwiseClone copies the array reference, so the clone shares the path array with
            // this state until a New... method gives it a fresh array.
            return (NavigationState) MemberwiseClone();
        }

        public NavigationState NewForTopNavigation(TopLevelNavigationItem top)
        {
            NavigationState result = NewCloned();

            // A fresh array is needed here because writing into the shared one would also change
            // the state this one was cloned from.
            result._currentNavigationPath = new INavigationItem[1];
            result._currentNavigationPath[0] = top;

            return result;
        }

        public NavigationState NewForPageBoundTopNavigation(TopLevelNavigationItem top)
        {
            // Unlike NewForTopNavigation, the top argument is not applied, so the result keeps
            // this state's path.
            return NewCloned();
        }


        public BroadcastState MakeBroadcastState(Teaser teaser)
        {
            var result = new BroadcastState();
            // Records the state the teaser was chosen from, so the broadcast state can refer back
            // to it.
            result.TeaserNavigationState = this;
            result.TeaserListChoiceType = teaser.TeaserListChoiceType;
            // The new BroadcastState is passed as owner of the Broadcast. MakeBroadcast may throw
            // StreamException for a video with no formats, and then no state is returned.
            result.Broadcast = Broadcast.MakeBroadcast(result, teaser);
            return result;
        }

        public BroadcastState MakeBroadcastState(Teaser teaser, Playlist playlist)
        {
            var result = new BroadcastState();
            result.TeaserNavigationState = this;
            result.TeaserListChoiceType = teaser.TeaserListChoiceType;
            result.Broadcast = Broadcast.MakeBroadcast(result, teaser);
            result.CurrentPlaylist = playlist;
            // The global playlist is set as well as the state's own, so both point to the same
            // playlist object.
            Application.Current.CurrentPlaylist = playlist;
            return result;
        }

        public BroadcastState MakeBroadcastState(MerklisteItem item, Playlist playlist)
        {
            // TeaserListChoiceType is left unset here, unlike the teaser overloads.
            var result = new BroadcastState();
            result.TeaserNavigationState = this;
            result.Broadcast = Broadcast.MakeBroadcast(result, item);
            result.CurrentPlaylist = playlist;
            Application.Current.CurrentPlaylist = playlist;
            return result;
        }
    }
}
