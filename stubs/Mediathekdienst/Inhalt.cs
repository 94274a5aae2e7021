/*
 * Stand-in für den XML-Webdienst der Mediathek: der Inhalt, aus dem der Dienst jede Antwort
 * berechnet. Er steht in einer Datei (inhalt.xml); Sendezeiten stehen dort als Tag relativ zu
 * heute plus Uhrzeit und werden erst bei der Anfrage zu Datum und Zeit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Mediathekdienst
{
    /// <summary>Ein Kanal: Sendung, Rubrik, Thema oder Topthema.</summary>
    public class Kanal
    {
        public string Id, Typ, Titel, Kurztitel, Detail, Rubrik, LogoAlttext;
        public bool Tipp, Startseitenthema;
    }

    /// <summary>
    /// Ein Beitrag: Video, Livestream oder Bildergalerie. Texte, Formitaeten, Untertitel, Kapitel
    /// und Bilder liest der Dienst bei Bedarf aus dem Element der Datei (Daten).
    /// </summary>
    public class Beitrag
    {
        public string Id, Typ, KanalId, Dauer;
        public string[] WeitereKanaele;
        public int Tag, Verfuegbar, Aufrufe;
        public TimeSpan Zeit;
        public bool Tipp, GanzeSendung;
        public XElement Daten;

        public DateTime Sendezeit { get { return DateTime.Today.AddDays(Tag) + Zeit; } }

        public bool IstLive { get { return Typ == "livevideo"; } }

        public bool IstGalerie { get { return Typ.StartsWith("imageseries"); } }

        public IEnumerable<XElement> Formitaeten { get { return Daten.Elements("formitaet"); } }

        /// <summary>Ein Text des Beitrags; "{datum}" wird zum Sendedatum (fuer Folgen einer Serie).</summary>
        public string Text(string name)
        {
            XElement text = Daten.Element(name);
            return text == null ? null : text.Value.Replace("{datum}", Sendezeit.ToString("dd.MM.yyyy"));
        }
    }

    public class Inhalt
    {
        public readonly XElement Wurzel;
        public readonly List<Kanal> Kanaele;
        public readonly List<Beitrag> Beitraege = new List<Beitrag>();

        public Inhalt(string pfad)
        {
            Wurzel = XDocument.Load(pfad).Root;
            Kanaele = Wurzel.Element("kanaele").Elements("kanal").Select(k => new Kanal
            {
                Id = (string)k.Attribute("id"), Typ = (string)k.Attribute("typ"), Titel = (string)k.Attribute("titel"),
                Kurztitel = (string)k.Attribute("kurztitel"), Detail = (string)k.Element("detail"), Rubrik = (string)k.Attribute("rubrik"),
                LogoAlttext = (string)k.Attribute("logoAlttext"), Tipp = (bool?)k.Attribute("tipp") ?? false,
                Startseitenthema = (bool?)k.Attribute("startseitenthema") ?? false,
            }).ToList();

            int verfuegbar = (int)Wurzel.Attribute("verfuegbar");
            foreach (XElement e in Wurzel.Element("beitraege").Elements())
            {
                if (e.Name == "serie")
                {
                    // Eine Folge je Tag, von heute an rueckwaerts; jede n-te ist nur eine Kurzfassung.
                    int kurzfassungAlle = (int)e.Attribute("kurzfassungAlle");
                    for (int n = 0; n < (int)e.Attribute("tage"); n++)
                    {
                        Beitrag folge = Lies(e, verfuegbar);
                        folge.Id = folge.Id.Replace("{n}", n.ToString());
                        folge.Tag = -n;
                        folge.GanzeSendung = n % kurzfassungAlle != kurzfassungAlle - 1;
                        folge.Aufrufe -= n * (int)e.Attribute("abnahme");
                        Beitraege.Add(folge);
                    }
                }
                else
                {
                    Beitraege.Add(Lies(e, verfuegbar));
                }
            }
        }

        private static Beitrag Lies(XElement e, int verfuegbar)
        {
            string weitere = (string)e.Attribute("weitereKanaele") ?? "";
            return new Beitrag
            {
                Id = (string)e.Attribute("id"), Typ = (string)e.Attribute("typ"), KanalId = (string)e.Attribute("kanal"),
                WeitereKanaele = weitere.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries),
                Tag = (int?)e.Attribute("tag") ?? 0, Zeit = TimeSpan.Parse((string)e.Attribute("zeit")), Dauer = (string)e.Attribute("dauer"),
                Verfuegbar = (int?)e.Attribute("verfuegbar") ?? verfuegbar, Aufrufe = (int)e.Attribute("aufrufe"),
                Tipp = (bool?)e.Attribute("tipp") ?? false, GanzeSendung = (bool?)e.Attribute("ganzeSendung") ?? false, Daten = e,
            };
        }

        public Kanal Kanal(string id)
        {
            return Kanaele.FirstOrDefault(k => k.Id == id) ?? throw new Fehler("notfound", "Kanal " + id + " unbekannt");
        }

        public Beitrag FindeBeitrag(string id)
        {
            return Beitraege.FirstOrDefault(b => b.Id == id);
        }

        public Beitrag Beitrag(string id)
        {
            return FindeBeitrag(id) ?? throw new Fehler("notfound", "Beitrag " + id + " unbekannt");
        }

        /// <summary>Ein Beitrag oder Kanal zur Id.</summary>
        public object Eintrag(string id)
        {
            return (object)FindeBeitrag(id) ?? Kanal(id);
        }

        /// <summary>
        /// Die Beitraege eines Kanals: seine eigenen, die ihm zusaetzlich zugeordneten und bei einer
        /// Rubrik die ihrer Sendungen. Die Id alle steht fuer alle Beitraege.
        /// </summary>
        public IEnumerable<Beitrag> BeitraegeVon(string id, string alle)
        {
            if (id == alle) { return Beitraege; }
            Kanal kanal = Kanal(id);
            return Beitraege.Where(b => b.KanalId == id || b.WeitereKanaele.Contains(id)
                || kanal.Typ == "rubrik" && Kanal(b.KanalId).Rubrik == id);
        }

        public IEnumerable<Kanal> SendungenDer(string rubrik)
        {
            return Kanaele.Where(k => k.Typ == "sendung" && k.Rubrik == rubrik)
                .OrderBy(k => k.Titel, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>Wie viele Beitraege der Kanal hat, bei einer Rubrik die ihrer Sendungen.</summary>
        public int AnzahlTeaser(Kanal kanal)
        {
            return BeitraegeVon(kanal.Id, null).Count();
        }
    }
}
