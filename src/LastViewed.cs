/*
 * Keeps a most-recent-first list of watched programmes, built from broadcast states, for binding
 * in the view. AddBroadcast skips live streams, removes any earlier entry with the same ID and
 * inserts the new one at the front, so each ID appears once; PositionFor and the data-set property
 * read that same list.
 */
using System;
using System.Collections.Generic;
using Microsoft.MediaCenter.UI;
using Microsoft.MediaCenter;
using Microsoft.MediaCenter.Hosting;

namespace LandeRa.Code
{
    public class LastViewed : BasePageModel
    {
        private List<MerklisteModelItem> _merklisteItems = new List<MerklisteModelItem>();

        public LastViewed(ModelItem owner)
        {
            Owner = owner;
        }

        public List<MerklisteModelItem> Items
        {
            get { return _merklisteItems; }
            // Only replacing the whole list raises "Items"; AddBroadcast edits the list in place
            // and raises no notification.
            set
            {
                _merklisteItems = value;
                FirePropertyChanged("Items");
            }
        }

        public void AddBroadcast(BroadcastState b)
        {
            if (b.Broadcast.IsLiveVideoBroadcast)
            {
                return;
            }
            MerklisteModelItem item = CreateMerklisteModelItemFromBroadcastState(b);
            // Matching by ID rather than by reference removes the older wrapper of the same
            // programme, so re-watching moves it to the top instead of duplicating it.
            Items.RemoveAll(delegate(MerklisteModelItem t) { return t.ID == item.ID; });
            Items.Insert(0, item);
        }

        private MerklisteModelItem CreateMerklisteModelItemFromBroadcastState(BroadcastState b)
        {
            return new MerklisteModelItem(new MerklisteItem(b.Broadcast), State);
        }


        public string PositionFor(MerklisteModelItem item)
        {
            // With five items, the second gives "2/5"; an item not in the list has IndexOf -1 and
            // gives "0/5".
            return (Items.IndexOf(item) + 1) + "/" + Items.Count;
        }

        public ArrayListDataSet BroadcastsAsArrayListDataSet
        {
            // Each read builds a new data set wrapping the current list.
            get { return new ArrayListDataSet(this) { Source = this.Items }; }
        }

        
    }
}
