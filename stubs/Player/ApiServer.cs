// Stand-in for the game's web API: it is not the game's backend. It serves HTTP on 127.0.0.1,
// prints each request, and answers each call with the JSON file of that call's name from the
// folder of answers that the run names ({answers}/{Method}.json); a call without a file gets 404.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace Player
{
    public sealed class ApiServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly TextWriter output;
        readonly string folder;

        public string Url { get; private set; }

        public ApiServer(string folder, TextWriter output)
        {
            this.folder = folder;
            this.output = output;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException) { return; }
                Answer(ctx);
            }
        }

        void Answer(HttpListenerContext ctx)
        {
            string method = ctx.Request.Url.AbsolutePath.Trim('/');
            string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
            var fields = new System.Collections.Generic.Dictionary<string, string>();
            foreach (string[] p in body.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=', 2)))
                fields[WebUtility.UrlDecode(p[0])] = p.Length > 1 ? WebUtility.UrlDecode(p[1]) : "";
            string file = Path.Combine(folder ?? "", method + ".json");
            bool found = !string.IsNullOrEmpty(folder) && File.Exists(file);
            lock (output) output.WriteLine("api " + method + " " + JsonSerializer.Serialize(fields, new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }) + (found ? "" : " (no answer)"));
            byte[] answer = found ? File.ReadAllBytes(file) : new byte[0];
            ctx.Response.StatusCode = found ? 200 : 404;
            ctx.Response.ContentType = "application/json";
            ctx.Response.OutputStream.Write(answer, 0, answer.Length);
            ctx.Response.Close();
        }

        public void Dispose()
        {
            try { listener.Stop(); listener.Close(); } catch (ObjectDisposedException) { }
        }
    }
}
