/*
 * Shows the user's saved collection: a lazily built pager over a copy of its items, a headline
 * with the item count, and a command that plays all items. Because the pager holds only the copied
 * array, UpdateDataSource must run after the collection changes.
 */
using System;
using Microsoft.MediaCenter.UI;
using LandeRa.Code.GlobalDefinitions;
namespace LandeRa.Code
{
    public class Merkliste : BasePageModel
    {

        public Merkliste()
        {

        }


        private MerklisteItemPager _pager;
        public MerklisteItemPager Pager
        {
            get
            {
                if (_pager == null)
                {

                    _pager = new MerklisteItemPager(Application.Current.UserCollection.Items.ToArray(), 7, 0, State);
                }
                return _pager;
            }
            set
            {
                _pager = value;
                FirePropertyChanged("Pager");
            }
        }


        public void UpdateDataSource()
        {
            // Headline is notified as well, since its count reads the same collection.
            Pager = new MerklisteItemPager(Application.Current.UserCollection.Items.ToArray(), 7, 0, State);
            FirePropertyChanged("Headline");
        }

        public String Headline
        {
            get
            {
                // RTF text whose colour table defines one colour; \cf1 switches to it, so only the
                // count in parentheses, e.g. "(3)", is coloured.
                return @"{\rtf1{\colortbl ;\red250\green125\blue25;} " + GetKeyValue("titel_merkliste") + @" \cf1 (" + Application.Current.UserCollection.Items.Count + ") }";
            }
        }


        public String PlayAllLabel
        {
            get
            {
                return GetKeyValue("titel_headline-merkliste-alle-abspielen");
            }
        }

        public void PlayAll()
        {
            Playlist playlist = new Playlist(State, PlaylistType.Merkliste, null);
            foreach (MerklisteModelItem item in Application.Current.UserCollection.Items)
            {
                playlist.MerklisteItems.Add(item.Item);
            }
            playlist.Play(0);
        }
    }
}
