/*
 * Stand-in für den XML-Webdienst der Mediathek: startet den Dienst als eigenen Prozess.
 * Aufruf: Mediathekdienst.exe [port] [inhaltsdatei]; beendet wird er, indem man den Prozess beendet.
 */
using System;
using System.IO;
using System.Threading;

namespace Mediathekdienst
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8123;
            string inhalt = args.Length > 1 ? args[1]
                : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "inhalt.xml");

            Dienst dienst = new Dienst(port, inhalt);
            dienst.Start();
            Console.WriteLine("Mediathekdienst läuft auf http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
