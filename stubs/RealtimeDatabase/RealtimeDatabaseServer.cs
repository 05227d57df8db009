// Stands in for the hosted realtime database: GET /<node>/.json or /<node>/<index>/.json answers
// that part of a JSON document, and null for a path that isn't there. The document is a file read
// at each request, so a new version can be published while the app runs.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace RealtimeDatabase
{
    public sealed class RealtimeDatabaseServer : IDisposable
    {
        readonly HttpListener _listener = new HttpListener();
        readonly string _documentPath;

        public RealtimeDatabaseServer(int port, string documentPath)
        {
            _documentPath = documentPath;
            _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public static void Main(string[] args)
        {
            var port = int.Parse(args[0]);
            var document = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "content.json");
            using (new RealtimeDatabaseServer(port, document))
            {
                Console.Error.WriteLine($"Realtime database on http://127.0.0.1:{port}/ serving {document}");
                Thread.Sleep(Timeout.Infinite);
            }
        }

        public static JToken Find(JToken document, string path)
        {
            JToken node = document;
            foreach (var segment in path.Split('/', StringSplitOptions.RemoveEmptyEntries).Where(segment => segment != ".json"))
            {
                node = node is JObject obj ? obj[segment]
                    : node is JArray array && int.TryParse(segment, out var index) && index >= 0 && index < array.Count ? array[index]
                    : null;
                if (node == null)
                {
                    break;
                }
            }
            return node ?? JValue.CreateNull();
        }

        void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                try
                {
                    // Every request is answered as a read whatever its method, and the query
                    // string is dropped because only AbsolutePath is looked up, whereas the hosted
                    // database writes on PUT, PATCH, POST and DELETE and honours query parameters
                    // such as orderBy and shallow.
                    var body = Encoding.UTF8.GetBytes(Find(JToken.Parse(File.ReadAllText(_documentPath)), context.Request.Url.AbsolutePath).ToString(Newtonsoft.Json.Formatting.None));
                    context.Response.ContentType = "application/json";
                    context.Response.ContentLength64 = body.Length;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
                catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException || ex is IOException)
                {
                    Console.Error.WriteLine($"[realtime database] {ex.Message}");
                }
            }
        }

        public void Dispose() => _listener.Close();
    }
}
