/*
 * Plain data item for one overlay menu entry. It carries an ID, a title, an event ID, a teaser, an
 * item type, a menu level and whether a deeper level exists, plus the page type and teaser-list
 * type the entry belongs to. None of the setters calls FirePropertyChanged.
 */
using System;
using Microsoft.MediaCenter.UI;


namespace LandeRa.Code
{
    public class OverlayItem : ModelItem
    {
        string _id;
        string _title;
        /// <summary>
        /// Unlike the other fields, the event ID is not set by the constructor. It stays null until
        /// it is assigned through EventID.
        /// </summary>
        string _eventId;
        OverlayItemType _type;
        int _level;
        bool _hasNextLevel;

        PageType _pageType;
        Teaser _teaser;
        TeaserListChoiceType _teaserListType;

        public string ID 
        { 
            get { return _id; }
            set { _id = value; }
        }

        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public string EventID
        {
            get { return _eventId; }
            set { _eventId = value; }
        }

        public OverlayItemType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public int Level
        {
            get { return _level; }
            set { _level = value; }
        }

        public bool HasNextLevel
        {
            get { return _hasNextLevel; }
            set { _hasNextLevel = value; }
        }

        public PageType PageType
        {
            get { return _pageType; }
            set { _pageType = value; }
        }

        public Teaser Teaser
        {
            get { return _teaser; }
            set { _teaser = value; }
        }

        public TeaserListChoiceType TeaserListType
        {
            get { return _teaserListType; }
            set { _teaserListType = value; }
        }

        /// <summary>
        /// Every argument is assigned through its property, so a setter that later gains logic also
        /// applies during construction.
        /// </summary>
        public OverlayItem(string id, string title, Teaser teaser, OverlayItemType type, bool hasNextLevel, 
            TeaserListChoiceType teaserListType, PageType pageType, int level)
        {
            ID = id;
            Title = title;
            Teaser = teaser;
            Type = type;
            HasNextLevel = hasNextLevel;
            TeaserListType = teaserListType;
            PageType = pageType;
            Level = level;
        }
    }
}
