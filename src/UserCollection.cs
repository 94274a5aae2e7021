/*
 * Holds the watch list as model items keyed by broadcast ID, shown both to the UI and to the file.
 * The constructor refills the list from the file without saving, so loading raises no change.
 * Every public add or remove reduces to the private Add or Remove by ID and then to Save. Save
 * rewrites the whole file and notifies the application. The NavigationState arguments play no part
 * in the lookups.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace LandeRa.Code
{
    /// <summary>
    /// The user's watch list (Merkliste). It is kept as XML in Settings.MerklisteFilePath, read
    /// at start and written after each change. Each change invokes the application's
    /// UserCollectionChanged.
    /// </summary>
    public class UserCollection
    {
        /// <summary>
        /// Static and shared by all instances; it reads and writes a whole array of MerklisteItem.
        /// </summary>
        private static readonly XmlSerializer _serializer = new XmlSerializer(typeof(MerklisteItem[]));

        private Application _application;
        private List<MerklisteModelItem> _items = new List<MerklisteModelItem>();

        public UserCollection(Application application)
        {
            // Loading below calls Add, not Change, so nothing is saved and no change is signalled
            // during construction.
            _application = application;

            try
            {
                if (File.Exists(Settings.MerklisteFilePath))
                {
                    using (StreamReader reader = new StreamReader(Settings.MerklisteFilePath))
                    {
                        foreach (MerklisteItem item in (MerklisteItem[])_serializer.Deserialize(reader))
                        {
                            // Items loaded from the file get no navigation state, and entries with
                            // a repeated ID are dropped.
                            Add(item, null);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A read or parse error is only logged, and the collection keeps whatever was
                // added before it.
                Logger.Log(e);
            }
        }

        public List<MerklisteModelItem> Items { get { return _items; } }

        public bool BroadcastIsInCollection(string id)
        {
            return _items.Exists(delegate(MerklisteModelItem item) { return item.ID == id; });
        }

        /// <summary>
        /// Identity is the broadcast ID alone; the navigation state is not consulted.
        /// </summary>
        public bool BroadcastIsInCollection(BroadcastState broadcastState, NavigationState state)
        {
            return BroadcastIsInCollection(broadcastState.Broadcast.ID);
        }

        public bool TeaserIsInCollection(Teaser teaser, NavigationState state)
        {
            return BroadcastIsInCollection(teaser.ID);
        }

        public void AddBroadcast(BroadcastState broadcastState, NavigationState state)
        {
            Change(new MerklisteItem(broadcastState.Broadcast), state);
        }

        public void AddTeaser(Teaser teaser, NavigationState state)
        {
            Change(new MerklisteItem(teaser), state);
        }

        public void RemoveBroadcast(BroadcastState broadcastState, NavigationState state)
        {
            Remove(broadcastState.Broadcast.ID);
        }

        public void RemoveTeaser(Teaser teaser, NavigationState state)
        {
            Remove(teaser.ID);
        }

        public void RemoveItem(MerklisteModelItem item)
        {
            Remove(item.ID);
        }

        private void Add(MerklisteItem item, NavigationState state)
        {
            // A duplicate ID is ignored here, yet Change still saves and signals a change.
            if (!BroadcastIsInCollection(item.ID))
            {
                item.IsInUserCollection = true;
                _items.Add(new MerklisteModelItem(item, state));
            }
        }

        private void Remove(string id)
        {
            // Removes every item with this ID and saves even when none matched.
            _items.RemoveAll(delegate(MerklisteModelItem item) { return item.ID == id; });
            Save();
        }

        private void Change(MerklisteItem item, NavigationState state)
        {
            Add(item, state);
            Save();
        }

        private void Save()
        {
            try
            {
                // The file is rewritten with the full current list each time, in list order.
                MerklisteItem[] items = _items.ConvertAll(delegate(MerklisteModelItem item) { return item.Item; }).ToArray();
                using (StreamWriter writer = new StreamWriter(Settings.MerklisteFilePath))
                {
                    _serializer.Serialize(writer, items);
                }
            }
            catch (Exception e)
            {
                Logger.Log(e);
            }

            // Invoked after every save attempt, including one whose write failed and was only
            // logged.
            _application.UserCollectionChanged.Invoke();
        }
    }
}
