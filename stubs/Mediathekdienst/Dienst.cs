/*
 * Stand-in für den XML-Webdienst der Mediathek: beantwortet die Anfragen des Add-ins auf
 * http://127.0.0.1:{port}/. Jede Antwort wird aus der Anfrage und dem Inhalt (inhalt.xml)
 * berechnet; Dateien (Playlists, Untertitel, Videos) liegen unter /dateien/.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml;
using System.Xml.Linq;

namespace Mediathekdienst
{
    /// <summary>Ein Fehler, den der Dienst als Status (notfound, wrongparameter, error) meldet.</summary>
    public class Fehler : Exception
    {
        public readonly string Code;

        public Fehler(string code, string text) : base(text)
        {
            Code = code;
        }

        public static void Wenn(bool bedingung, string code, string text)
        {
            if (bedingung) { throw new Fehler(code, text); }
        }
    }

    public class Dienst
    {
        private const string Basistyp = "wmv3_wma9_asf_mms_asx_http";
        private const string Iso = "yyyy-MM-ddTHH:mm:ss";

        /// <summary>Die Anfangsbuchstaben von Sendungen A-Z, "0-9" zuerst.</summary>
        private static readonly string[] Buchstaben =
            new[] { "0-9" }.Concat(Enumerable.Range('A', 26).Select(c => ((char)c).ToString())).ToArray();

        /// <summary>Dienste ohne eigenen Systemwert "url_..." in der Konfiguration.</summary>
        private static readonly string[] OhneSystemwert = { "konfiguration", "istMCEUpdateVerfuegbar", "ivw" };

        private readonly string _basis;
        private readonly Inhalt _inhalt;
        private readonly Dictionary<string, Func<Parameter, XElement>> _dienste;
        private readonly List<string> _anfragen = new List<string>();
        private volatile HttpListener _listener;

        public Dienst(int port, string inhaltPfad)
        {
            _basis = "http://127.0.0.1:" + port + "/";
            _inhalt = new Inhalt(inhaltPfad);
            _dienste = new Dictionary<string, Func<Parameter, XElement>>
            {
                { "konfiguration", p => Konfiguration() },
                { "istMCEUpdateVerfuegbar", Update },
                { "hauptnavigation", p => Hauptnavigation() },
                { "aktuellste", Aktuellste },
                { "meistGesehen", p => Liste(p, _inhalt.BeitraegeVon(p.Pflicht("id"), "_GLOBAL")
                    .OrderByDescending(b => b.Aufrufe).ThenByDescending(b => b.Sendezeit)) },
                { "tipps", Tipps },
                { "ganzeSendungen", p => Liste(p, Neueste(_inhalt.BeitraegeVon(p.Pflicht("id"), "_STARTSEITE").Where(b => b.GanzeSendung))) },
                { "sendungVerpasst", SendungVerpasst },
                { "sendungenAbisZ", SendungenAbisZ },
                { "themen", p => Liste(p, _inhalt.Kanaele.Where(k => k.Typ == "thema" || k.Typ == "topthema")
                    .OrderBy(k => k.Typ == "topthema" ? 0 : 1).ThenBy(k => k.Titel, StringComparer.OrdinalIgnoreCase)) },
                { "rubriken", p => Liste(p, _inhalt.Kanaele.Where(k => k.Typ == "rubrik")
                    .OrderBy(k => k.Titel, StringComparer.OrdinalIgnoreCase)) },
                { "live", p => Liste(p, Neueste(_inhalt.Beitraege.Where(b => b.IstLive))) },
                { "beitragsTrenner", p => { p.Pflicht("id");
                    return Liste(p, Neueste(_inhalt.BeitraegeVon(p.Pflicht("channelId"), null)).Take(3)); } },
                { "weitereBeitraege", p => Liste(p, Neueste(_inhalt.BeitraegeVon(p.Pflicht("id"), null))) },
                { "teaser", Teaser },
                { "suche", Suche },
                { "beitragsDetails", BeitragsDetails },
                { "inhaltsseite", Inhaltsseite },
                { "skinDetails", SkinDetails },
                { "trackingIVW", TrackingIVW },
                { "tracking", p => { _inhalt.Beitrag(p.Pflicht("id")).Aufrufe++; return null; } },
                { "ivw", p => { p.Pflicht("code"); return null; } },
            };
        }

        /// <summary>Pfad und Query jeder bisher empfangenen Anfrage, in der Reihenfolge ihres Eingangs.</summary>
        public string[] Anfragen { get { lock (_anfragen) { return _anfragen.ToArray(); } } }

        public void Start()
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(_basis);
            listener.Start();
            _listener = listener;
            Thread schleife = new Thread(() => Schleife(listener));
            schleife.IsBackground = true;
            schleife.Start();
        }

        public void Stop()
        {
            HttpListener listener = _listener;
            _listener = null;
            if (listener != null) { listener.Close(); }
        }

        private void Schleife(HttpListener listener)
        {
            // Mono meldet nach Close weiter IsListening; die Schleife endet, sobald Stop gerufen wurde.
            while (_listener == listener)
            {
                try
                {
                    Beantworte(listener.GetContext());
                }
                catch (Exception e)
                {
                    if (_listener == listener) { Console.Error.WriteLine(e.Message); }
                }
            }
        }

        private void Beantworte(HttpListenerContext kontext)
        {
            string roh = kontext.Request.RawUrl;
            lock (_anfragen) { _anfragen.Add(roh); }
            int frage = roh.IndexOf('?');
            string pfad = (frage < 0 ? roh : roh.Substring(0, frage)).TrimStart('/');
            Parameter parameter = new Parameter(frage < 0 ? "" : roh.Substring(frage + 1));

            if (pfad.StartsWith("dateien/"))
            {
                byte[] datei = Datei(pfad.Substring("dateien/".Length));
                string typ = pfad.EndsWith(".asx") || pfad.EndsWith(".ttml") ? "text/xml; charset=utf-8" : "application/octet-stream";
                Sende(kontext.Response, datei == null ? 404 : 200, typ, datei ?? Encoding.UTF8.GetBytes("nicht gefunden"));
                return;
            }

            XElement antwort;
            Func<Parameter, XElement> dienst;
            try
            {
                Fehler.Wenn(!_dienste.TryGetValue(pfad, out dienst), "error", "Unbekannter Dienst: /" + pfad);
                antwort = Antwort("ok", roh, dienst(parameter));
            }
            catch (Fehler f)
            {
                antwort = Antwort(f.Code, f.Message, null);
            }
            catch (Exception e)
            {
                antwort = Antwort("error", e.Message, null);
            }
            Sende(kontext.Response, 200, "text/xml; charset=utf-8", Xml(antwort));
        }

        private static void Sende(HttpListenerResponse antwort, int status, string typ, byte[] daten)
        {
            antwort.StatusCode = status;
            antwort.ContentType = typ;
            antwort.ContentLength64 = daten.Length;
            antwort.OutputStream.Write(daten, 0, daten.Length);
            antwort.Close();
        }

        private static XElement Antwort(string statuscode, string debuginfo, XElement element)
        {
            return new XElement("response",
                new XElement("status", new XElement("statuscode", statuscode), new XElement("debuginfo", debuginfo)), element);
        }

        private static byte[] Xml(XElement wurzel)
        {
            XmlWriterSettings einstellungen = new XmlWriterSettings { Encoding = new UTF8Encoding(false) };
            using (MemoryStream puffer = new MemoryStream())
            {
                using (XmlWriter schreiber = XmlWriter.Create(puffer, einstellungen))
                {
                    new XDocument(wurzel).Save(schreiber);
                }
                return puffer.ToArray();
            }
        }

        // ---- Dienste ----

        private XElement Konfiguration()
        {
            IEnumerable<XElement> system = _dienste.Keys.Except(OhneSystemwert)
                .Select(name => Wert("url_" + name, _basis + name))
                .Concat(_inhalt.Wurzel.Element("ivw").Value.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)
                    .SelectMany(bereich => new[]
                    {
                        Wert("ivw_count_" + bereich, _basis + "ivw?code=count_" + bereich),
                        Wert("ivw_family_" + bereich, _basis + "ivw?code=family_" + bereich),
                    }));
            IEnumerable<XElement> woerterbuch = _inhalt.Wurzel.Element("woerterbuch").Elements("text")
                .Select(t => Wert((string)t.Attribute("key"), t.Value));
            return new XElement("configuration", new XElement("system", system), new XElement("dictionary", woerterbuch));
        }

        /// <summary>
        /// 0: aktuell, 1: neuer Client (gleiches major.minor, kleinerer Build), 2: neue Schnittstelle.
        /// </summary>
        private XElement Update(Parameter p)
        {
            Version client, eigene = new Version((string)_inhalt.Wurzel.Attribute("version"));
            Fehler.Wenn(!Version.TryParse(p.Pflicht("version"), out client) || client.Build < 0 || client.Revision >= 0,
                "wrongparameter", "version ungültig (major.minor.build)");
            bool gleicheSchnittstelle = client.Major == eigene.Major && client.Minor == eigene.Minor;
            int ergebnis = client.Major < eigene.Major || client.Major == eigene.Major && client.Minor < eigene.Minor ? 2
                : gleicheSchnittstelle && client.Build < eigene.Build ? 1 : 0;
            return new XElement("mceUpdate", ergebnis);
        }

        private XElement Hauptnavigation()
        {
            return new XElement("mainnavigation", _inhalt.Wurzel.Element("navigation").Elements().Select(e =>
            {
                if (e.Name == "trenner") { return new XElement("mainnaviitem", new XAttribute("delimiter", true)); }
                string kanal = (string)e.Attribute("kanal");
                return new XElement("mainnaviitem", new XAttribute("key", (string)e.Attribute("key")), new XAttribute("delimiter", false),
                    kanal == null ? null : new XAttribute("eventId", kanal), kanal == null ? e.Value : _inhalt.Kanal(kanal).Titel);
            }));
        }

        /// <summary>Die neuesten Beitraege eines Kanals ("_STARTSEITE": aller); bei einer Rubrik ihre Sendungen.</summary>
        private XElement Aktuellste(Parameter p)
        {
            string id = p.Pflicht("id");
            bool nurGanze = p.Schalter("ganzeSendungen");
            if (id != "_STARTSEITE" && _inhalt.Kanal(id).Typ == "rubrik") { return Liste(p, _inhalt.SendungenDer(id)); }
            return Liste(p, Neueste(_inhalt.BeitraegeVon(id, "_STARTSEITE").Where(b => b.GanzeSendung || !nurGanze)));
        }

        private XElement Tipps(Parameter p)
        {
            bool ohneKanaele = p.Schalter("noChannels");
            string id = ohneKanaele ? p.Text("id") ?? "_STARTSEITE" : p.Pflicht("id");
            IEnumerable<object> tipps = Neueste(_inhalt.BeitraegeVon(id, "_STARTSEITE").Where(b => b.Tipp));
            if (!ohneKanaele) { tipps = tipps.Concat(_inhalt.Kanaele.Where(k => k.Tipp && (id == "_STARTSEITE" || k.Rubrik == id))); }
            return Liste(p, tipps);
        }

        private XElement SendungVerpasst(Parameter p)
        {
            DateTime von = p.Datum("startdate"), bis = p.Datum("enddate");
            return Liste(p, Neueste(_inhalt.Beitraege.Where(b => !b.IstLive
                && b.Sendezeit.Date >= von && b.Sendezeit.Date <= bis)));
        }

        private XElement SendungenAbisZ(Parameter p)
        {
            List<Kanal> sendungen = _inhalt.Kanaele.Where(k => k.Typ == "sendung").ToList();
            if (p.Text("characterRangeStart") == null && p.Text("characterRangeEnd") == null)
            {
                return new XElement("channellist", Buchstaben.Select(b => new XElement("channel",
                    new XAttribute("initialLetter", b), sendungen.Any(k => Anfangsbuchstabe(k.Titel) == b))));
            }
            int von = Array.IndexOf(Buchstaben, p.Pflicht("characterRangeStart").ToUpperInvariant());
            int bis = Array.IndexOf(Buchstaben, p.Pflicht("characterRangeEnd").ToUpperInvariant());
            Fehler.Wenn(von < 0 || bis < 0, "wrongparameter", "characterRange ungültig");
            return Liste(p, sendungen.Where(k =>
            {
                int i = Array.IndexOf(Buchstaben, Anfangsbuchstabe(k.Titel));
                return i >= von && i <= bis;
            }).OrderBy(k => k.Titel, StringComparer.OrdinalIgnoreCase));
        }

        private static string Anfangsbuchstabe(string titel)
        {
            char c = char.ToUpperInvariant(titel[0]);
            return char.IsDigit(c) ? "0-9" : c.ToString();
        }

        private XElement Teaser(Parameter p)
        {
            string id = p.Pflicht("id");
            if (id == "_STARTSEITENTHEMEN") { return Liste(p, _inhalt.Kanaele.Where(k => k.Startseitenthema)); }
            return Liste(p, Element("gruppen", id).Elements("teaser").Select(t => _inhalt.Eintrag((string)t.Attribute("id"))));
        }

        /// <summary>Eine Teasergruppe oder Inhaltsseite der Datei.</summary>
        private XElement Element(string liste, string id)
        {
            XElement element = _inhalt.Wurzel.Element(liste).Elements().FirstOrDefault(e => (string)e.Attribute("id") == id);
            return element ?? throw new Fehler("notfound", liste + ": " + id + " unbekannt");
        }

        private XElement Suche(Parameter p)
        {
            string begriff = p.Pflicht("searchString");
            Func<string, string, bool> passt = (titel, detail) =>
                (titel ?? "").IndexOf(begriff, StringComparison.OrdinalIgnoreCase) >= 0
                || (detail ?? "").IndexOf(begriff, StringComparison.OrdinalIgnoreCase) >= 0;
            IEnumerable<object> treffer = _inhalt.Kanaele.Where(k => passt(k.Titel, k.Detail)).Cast<object>()
                .Concat(Neueste(_inhalt.Beitraege.Where(b => passt(b.Text("titel"), b.Text("detail")))));
            return Liste(p, treffer, true);
        }

        private XElement BeitragsDetails(Parameter p)
        {
            Beitrag b = _inhalt.Beitrag(p.Pflicht("id"));
            XElement d = b.Daten;
            if (b.IstGalerie)
            {
                return new XElement("imageseries",
                    new XElement("type", b.Typ), Information(b), Details(b), Teaserbilder(b.Id, b.Text("titel")),
                    new XElement("images", d.Elements("bild").Select((bild, i) => new XElement("image",
                        new XElement("url", _basis + "bilder/" + b.Id + "_" + (i + 1) + ".jpg"),
                        new XElement("displayDuration", (string)bild.Attribute("dauer")),
                        Kind("description", bild.Value), Kind("origin", (string)bild.Attribute("herkunft")),
                        Kind("originDetails", (string)bild.Attribute("herkunftDetails")), Kind("copyright", (string)bild.Attribute("copyright"))))),
                    b.Typ.EndsWith("audio") ? new XElement("audio", new XElement("url", _basis + "dateien/" + b.Id + ".mp3")) : null);
            }
            XElement untertitel = d.Element("untertitel");
            return new XElement("video",
                new XElement("type", b.Typ), Information(b), Details(b), Teaserbilder(b.Id, b.Text("titel")),
                // immer ausgeben, auch leer: ohne Formitaeten meldet der Client "Stream nicht verfuegbar"
                new XElement("formitaeten", b.Formitaeten.Select(f => new XElement("formitaet",
                    new XAttribute("basetype", Basistyp), new XElement("quality", (string)f.Attribute("qualitaet")),
                    new XElement("url", _basis + "dateien/" + b.Id
                        + ((bool?)f.Attribute("asx") == true ? ".asx" : "_" + (string)f.Attribute("qualitaet") + ".wmv")),
                    new XElement("isDownload", (bool?)f.Attribute("download") ?? false)))),
                untertitel == null ? null : new XElement("caption", new XElement("url", _basis + "dateien/" + b.Id + ".ttml"),
                    new XElement("offset", (string)untertitel.Attribute("versatz"))),
                d.Element("kapitel") == null ? null : new XElement("cuepoints", d.Elements("kapitel")
                    .Select(k => Wert((string)k.Attribute("zeit"), k.Value))),
                Verweis("moreInfos", d.Element("mehrInfos")), Verweis("liveChat", d.Element("liveChat")),
                Kind("copyright", b.Text("copyright")));
        }

        private XElement Inhaltsseite(Parameter p)
        {
            return new XElement("page", Element("seiten", p.Pflicht("id")).Elements("element").Select(e => new XElement("pageElement",
                new XElement("title", (string)e.Attribute("titel")), new XElement("text", e.Value))));
        }

        private XElement SkinDetails(Parameter p)
        {
            Kanal kanal = _inhalt.Kanal(p.Pflicht("id"));
            Fehler.Wenn(kanal.LogoAlttext == null, "notfound", "Kanal " + kanal.Id + " hat keine Skin-Details");
            return new XElement("skindetails", Wert("logo_alttext", kanal.LogoAlttext));
        }

        private XElement TrackingIVW(Parameter p)
        {
            Beitrag b = _inhalt.Beitrag(p.Pflicht("id"));
            string kanal = p.Text("channelId") ?? b.KanalId;
            IEnumerable<XElement> bilder = b.IstGalerie
                ? b.Daten.Elements("bild").Select((bild, i) => Wert("family" + (i + 1), _basis + "ivw?code=family_" + b.Id + "_bild" + (i + 1)))
                : Enumerable.Empty<XElement>();
            return new XElement("ivwUrls",
                Wert("count", _basis + "ivw?code=count_" + kanal), Wert("family", _basis + "ivw?code=family_" + b.Id), bilder);
        }

        // ---- Dateien ----

        private byte[] Datei(string name)
        {
            string endung = Path.GetExtension(name);
            string id = Path.GetFileNameWithoutExtension(name);
            string qualitaet = null;
            if (endung == ".wmv" && id.LastIndexOf('_') > 0)
            {
                qualitaet = id.Substring(id.LastIndexOf('_') + 1);
                id = id.Substring(0, id.LastIndexOf('_'));
            }
            Beitrag b = _inhalt.FindeBeitrag(id);
            if (b == null) { return null; }
            XElement asx = b.Formitaeten.FirstOrDefault(f => (bool?)f.Attribute("asx") == true);
            if (endung == ".asx" && asx != null)
            {
                return Xml(new XElement("ASX", new XAttribute("version", "3.0"), new XElement("Entry", new XElement("Ref",
                    new XAttribute("href", _basis + "dateien/" + b.Id + "_" + (string)asx.Attribute("qualitaet") + ".wmv")))));
            }
            if (endung == ".ttml" && b.Daten.Element("untertitel") != null)
            {
                return Xml(new XElement("tt", new XElement("body", new XElement("div",
                    b.Daten.Element("untertitel").Elements("zeile").Select(z => new XElement("p",
                        new XAttribute("begin", (string)z.Attribute("beginn")), new XAttribute("end", (string)z.Attribute("ende")),
                        z.Nodes()))))));
            }
            bool gibtEs = endung == ".mp3" && b.Typ.EndsWith("audio")
                || qualitaet != null && b.Formitaeten.Any(f => (string)f.Attribute("qualitaet") == qualitaet);
            // For .mp3 and .wmv requests this stub answers with a single ASCII line naming the
            // requested file, not with audio or video data as a real media service would send.
            return gibtEs ? Encoding.ASCII.GetBytes("Testinhalt " + name + "\n") : null;
        }

        // ---- Bausteine der Antworten ----

        private static IEnumerable<object> Neueste(IEnumerable<Beitrag> beitraege)
        {
            return beitraege.OrderByDescending(b => b.Sendezeit).Cast<object>();
        }

        /// <summary>Eine Teaserliste: batch ist die Anzahl vor dem Blaettern (offset, maxLength).</summary>
        private XElement Liste(Parameter p, IEnumerable<object> eintraege, bool suche = false)
        {
            List<object> alle = eintraege.ToList();
            IEnumerable<object> seite = alle.Skip(p.Zahl("offset", 0)).Take(p.Zahl("maxLength", int.MaxValue));
            return new XElement("teaserlist",
                new XElement("batch", alle.Count),
                suche ? new XElement("searchResult", new XElement("batch", alle.Count)) : null,
                seite.Select(e => e is Beitrag ? BeitragTeaser((Beitrag)e) : KanalTeaser((Kanal)e)).ToList());
        }

        private XElement BeitragTeaser(Beitrag b)
        {
            return new XElement("teaser", new XElement("type", b.Typ), Teaserbilder(b.Id, b.Text("titel")), Information(b), Details(b));
        }

        private XElement KanalTeaser(Kanal k)
        {
            return new XElement("teaser", new XElement("type", k.Typ), Teaserbilder(k.Id, k.Titel),
                new XElement("information", Kind("title", k.Titel), Kind("shortTitle", k.Kurztitel ?? k.Titel), Kind("detail", k.Detail)),
                new XElement("details",
                    new XElement("assetId", k.Id), new XElement("originChannelId", k.Id), new XElement("originChannelTitle", k.Titel),
                    new XElement("numberOfChannelTeasers", _inhalt.AnzahlTeaser(k)),
                    new XElement("hasCaption", false), new XElement("hasHD", false)));
        }

        private XElement Teaserbilder(string id, string alt)
        {
            return new XElement("teaserimages", new XElement("teaserimage",
                new XAttribute("key", "116x54"), new XAttribute("alt", alt ?? ""), _basis + "bilder/" + id + ".jpg"));
        }

        private static XElement Information(Beitrag b)
        {
            return new XElement("information",
                Kind("title", b.Text("titel")), Kind("shortTitle", b.Text("kurztitel") ?? b.Text("titel")), Kind("detail", b.Text("detail")));
        }

        private XElement Details(Beitrag b)
        {
            Kanal kanal = _inhalt.Kanal(b.KanalId);
            DateTime sendezeit = b.Sendezeit;
            return new XElement("details",
                new XElement("assetId", b.Id), new XElement("originChannelId", kanal.Id), new XElement("originChannelTitle", kanal.Titel),
                b.WeitereKanaele.Length == 0 ? null : new XElement("otherChannels", string.Join(";", b.WeitereKanaele)),
                new XElement("length", b.IstGalerie ? b.Daten.Elements("bild").Count().ToString() : b.Dauer ?? ""),
                new XElement("airtime", sendezeit.ToString(Iso, CultureInfo.InvariantCulture)),
                new XElement("timetolive", sendezeit.AddDays(b.Verfuegbar).ToString(Iso, CultureInfo.InvariantCulture)),
                new XElement("member", Tageszeit(b.Zeit)), new XElement("hasCaption", b.Daten.Element("untertitel") != null),
                new XElement("hasHD", b.Formitaeten.Any(f => (string)f.Attribute("qualitaet") == "hd")));
        }

        private static string Tageszeit(TimeSpan zeit)
        {
            int stunde = zeit.Hours;
            return stunde < 5 ? "nachts" : stunde < 11 ? "morgens" : stunde < 14 ? "mittags"
                : stunde < 18 ? "nachmittags" : stunde < 23 ? "abends" : "nachts";
        }

        private static XElement Verweis(string name, XElement verweis)
        {
            return verweis == null ? null : new XElement(name,
                new XElement("url", (string)verweis.Attribute("url")), new XElement("title", (string)verweis.Attribute("titel")));
        }

        private static XElement Wert(string key, string text)
        {
            return new XElement("value", new XAttribute("key", key), text);
        }

        private static XElement Kind(string name, string text)
        {
            return text == null ? null : new XElement(name, text);
        }
    }

    /// <summary>
    /// Die Parameter einer Anfrage; fehlt ein Pflichtparameter oder ist einer ungueltig, meldet
    /// der Dienst wrongparameter.
    /// </summary>
    public class Parameter
    {
        private readonly NameValueCollection _werte;

        public Parameter(string query)
        {
            _werte = HttpUtility.ParseQueryString(query, Encoding.UTF8);
        }

        public string Text(string name)
        {
            string wert = _werte[name];
            return string.IsNullOrWhiteSpace(wert) ? null : wert.Trim();
        }

        public string Pflicht(string name)
        {
            return Text(name) ?? throw new Fehler("wrongparameter", "Parameter " + name + " fehlt");
        }

        public int Zahl(string name, int vorgabe)
        {
            string wert = Text(name);
            int zahl = vorgabe;
            Fehler.Wenn(wert != null && !int.TryParse(wert, NumberStyles.None, CultureInfo.InvariantCulture, out zahl),
                "wrongparameter", "Parameter " + name + " ist keine Zahl");
            return zahl;
        }

        public bool Schalter(string name)
        {
            string wert = Text(name);
            bool schalter = false;
            Fehler.Wenn(wert != null && !bool.TryParse(wert, out schalter), "wrongparameter", "Parameter " + name + " ist kein Wahrheitswert");
            return schalter;
        }

        public DateTime Datum(string name)
        {
            DateTime datum;
            Fehler.Wenn(!DateTime.TryParseExact(Pflicht(name), "ddMMyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out datum),
                "wrongparameter", "Parameter " + name + " ist kein Datum (ddMMyy)");
            return datum;
        }
    }
}
