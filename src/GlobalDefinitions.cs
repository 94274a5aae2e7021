namespace LandeRa.Code
{
    /// <summary>
    /// Result of the update check (the service's mceUpdate).
    /// </summary>
    public enum Update
    {
        Current,
        NewClient,
        NewInterface
    }

    public enum PaneState
    {
        AllClosed,
        PlayerOpened
    }

    public enum CuePointType
    {
        Video,
        Teaser
    }

    /// <summary>
    /// The list a teaser comes from.
    /// </summary>
    public enum TeaserListChoiceType
    {
        None,
        MainTeaser,
        EditorsChoice,
        MostViewed,
        CurrentBroadcasts,
        FullBroadcast,
        MissedProgram,
        SendungenAZ,
        ThemenRubriken,
        Live,
        Separator,
        Search
    }

    /// <summary>
    /// TEASER is the default value: the teaser list. The broadcasts of an Einzelsendung play like
    /// a teaser list.
    /// </summary>
    public enum PlaylistType
    {
        TEASER,
        Merkliste,
        Einzelsendung = TEASER
    }

    public enum SortOption
    {
        Date,
        Channel,
        Title,
        Length,
        Merkliste
    }

    public enum OverlayItemType
    {
        Overview,
        Teaser
    }

    public enum PageType
    {
        None,
        StartPage,
        NewsPage,
        SendungenVerpasst,
        Live,
        Themen,
        Rubriken,
        SendungenAZ,
        Event
    }

    /// <summary>
    /// Error kinds of the service, named like its status codes. The name gives the dictionary
    /// key "titel_fehler-...".
    /// </summary>
    public enum ServiceExceptionType
    {
        error,
        notfound,
        wrongparameter
    }

    public enum HtmlElementType
    {
        Paragraph
    }

    public interface INavigationItem
    {
        string Key { get; }
    }

    public class TextObject
    {
        private string _title;
        private string _text;

        public string Title { get { return _title; } set { _title = value; } }

        public string Text { get { return _text; } set { _text = value; } }
    }
}

namespace LandeRa.Code.GlobalDefinitions
{
}
