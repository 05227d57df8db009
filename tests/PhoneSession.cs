using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Android;
using Newtonsoft.Json.Linq;
using QUAVIVIA.Droid;
using RealtimeDatabase;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QUAVIVIA.Tests
{
    /// <summary>
    /// The app as MainActivity starts it on the phone stand-in, with the realtime-database stand-in
    /// on 127.0.0.1 serving a document of the test's own and a data folder of its own.
    /// </summary>
    public sealed class PhoneSession : IDisposable
    {
        static readonly string Content = Path.Combine(AppContext.BaseDirectory, "content.json");

        public string DataFolder { get; }
        public string DocumentPath { get; }
        public Phone Phone { get; private set; }
        RealtimeDatabaseServer _server;
        readonly int _port = FreePort();

        public PhoneSession(Action<JObject> edit = null)
        {
            DataFolder = Directory.CreateTempSubdirectory("phone").FullName;
            DocumentPath = Path.Combine(DataFolder, "served.json");
            Publish(edit);
            _server = new RealtimeDatabaseServer(_port, DocumentPath);
            Start();
        }

        /// <summary>Writes the served document: the content file, changed by edit.</summary>
        public void Publish(Action<JObject> edit)
        {
            var document = JObject.Parse(File.ReadAllText(Content));
            edit?.Invoke(document);
            File.WriteAllText(DocumentPath, document.ToString());
        }

        public void Start()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataFolder);
            Environment.SetEnvironmentVariable("REALTIME_DATABASE_URL", $"http://127.0.0.1:{_port}/");
            Phone = new Phone(TextWriter.Null);
            Phone.Start(new MainActivity());
        }

        public void Restart()
        {
            Phone.Stop();
            Start();
        }

        public void StopServer()
        {
            _server.Dispose();
        }

        public string WaitFor(string text) => Phone.WaitFor(text);

        /// <summary>Sends a command and waits for a screen, printed after it, that shows text.</summary>
        public string Do(string command, string text)
        {
            Phone.Send(command);
            return Phone.WaitFor(text);
        }

        /// <summary>Taps the first thing on the screen whose line holds text.</summary>
        public string Tap(string text, string then) => Do($"tap {Number(text)}", then);

        public int Number(string text)
        {
            var line = Phone.Screen.Split('\n').FirstOrDefault(l => l.Contains(text))
                ?? throw new InvalidOperationException($"No \"{text}\" on the screen:\n{Phone.Screen}");
            return int.Parse(Regex.Matches(line.Substring(0, line.IndexOf(text, StringComparison.Ordinal) + text.Length), @"\[(\d+)\]").Last().Groups[1].Value);
        }

        public void Dispose()
        {
            Phone.Stop();
            _server.Dispose();
        }

        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
