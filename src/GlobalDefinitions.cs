namespace LandeRa.Code
{
    /// <summary>
    /// Antwort der Update-Pruefung (mceUpdate des Dienstes).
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
    /// Aus welcher Liste ein Teaser stammt.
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
    /// TEASER ist der Standardwert: die Teaserliste. Die Beitraege einer Einzelsendung laufen wie
    /// eine Teaserliste.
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
    /// Fehlerarten des Dienstes, benannt wie dessen Statuscodes; der Name ergibt den
    /// Woerterbuchschluessel "titel_fehler-...".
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
