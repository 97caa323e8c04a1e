// Stand-in for the fiscal device (and the OpenTelemetry collector), written for this project's
// tests and tries. This file is the HTTP side: one HttpListener serves the device's JSON API under
// /api/{method} and the collector's OTLP/HTTP endpoints /v1/metrics and /v1/traces.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;

namespace ValrilinDevice
{
    public sealed partial class DeviceServer : IDisposable
    {
        public DeviceServer(int port)
        {
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            handlers = CreateHandlers();
        }

        /// <summary>Where one line per request is printed.</summary>
        public TextWriter Log { get; set; } = Console.Out;

        /// <summary>A snapshot of every distinct name seen in collector exports so far.</summary>
        public IReadOnlyCollection<string> TelemetryNames
        {
            get
            {
                lock (sync)
                {
                    return telemetryNames.ToArray();
                }
            }
        }

        public void Start()
        {
            listener.Start();
            new Thread(AcceptLoop) { IsBackground = true, Name = "DeviceServer" }.Start();
        }

        public void Dispose()
        {
            lock (sync)
            {
                if (disposed)
                {
                    return;
                }
                disposed = true;
            }

            if (listener.IsListening)
            {
                listener.Stop();
            }
            listener.Close();
        }

        void AcceptLoop()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException || ex is InvalidOperationException)
                {
                    return; // stopped
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(context));
            }
        }

        void Serve(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            var path = request.Url.AbsolutePath;
            try
            {
                var body = ReadBody(request);
                if (path == "/v1/metrics" || path == "/v1/traces")
                {
                    Collect(path, body);
                    response.StatusCode = 200;
                    response.ContentType = "application/x-protobuf";
                    response.ContentLength64 = 0;
                }
                else if (path.StartsWith("/api/", StringComparison.Ordinal) && handlers.ContainsKey(path.Substring(5)))
                {
                    if (request.HttpMethod != "POST")
                    {
                        WriteLine($"{request.HttpMethod} {path} -> 405");
                        response.StatusCode = 405;
                        return;
                    }
                    WriteJson(response, HandleApi(path.Substring(5), Encoding.UTF8.GetString(body)));
                }
                else
                {
                    WriteLine($"{request.HttpMethod} {path} -> 404");
                    response.StatusCode = 404;
                }
            }
            catch (Exception ex)
            {
                WriteLine($"{request.HttpMethod} {path} -> 500 ({ex.GetType().Name}: {ex.Message})");
                try
                {
                    response.StatusCode = 500;
                }
                catch (InvalidOperationException)
                {
                    // headers already sent
                }
            }
            finally
            {
                try
                {
                    response.Close();
                }
                catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException)
                {
                    // the client went away or the server stopped
                }
            }
        }

        static byte[] ReadBody(HttpListenerRequest request)
        {
            using var buffer = new MemoryStream();
            request.InputStream.CopyTo(buffer);
            return buffer.ToArray();
        }

        static void WriteJson(HttpListenerResponse response, JsonObject json)
        {
            var bytes = Encoding.UTF8.GetBytes(json.ToJsonString(JsonOptions));
            response.StatusCode = 200;
            response.ContentType = "application/json; charset=utf-8";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// The OpenTelemetry collector stand-in: remembers and prints the names it finds. Protobuf
        /// keeps strings as plain UTF-8 after a length byte, so the printable runs of the body, cut
        /// to that length where a printable field tag follows, are the metric names, span names and
        /// attribute keys and values (such as "operation.name" or "DoCheque").
        /// </summary>
        void Collect(string path, byte[] body)
        {
            var text = Encoding.Latin1.GetString(body);
            var names = Regex.Matches(text, "[A-Za-z0-9_][A-Za-z0-9_.: /-]{2,}")
                .Select(m => m.Index > 0 && text[m.Index - 1] > 2 && text[m.Index - 1] < m.Length ? m.Value.Substring(0, text[m.Index - 1]) : m.Value)
                .Distinct().ToList();
            lock (sync)
            {
                foreach (var name in names)
                {
                    if (!telemetryNames.Contains(name))
                    {
                        telemetryNames.Add(name);
                    }
                }
                var list = names.Count > 0 ? string.Join(", ", names) : "(no names)";
                WriteLine($"collector {path}: {body.Length} bytes: {list}");
            }
        }

        void WriteLine(string line)
        {
            lock (sync)
            {
                Log?.WriteLine(line);
                Log?.Flush();
            }
        }

        /// <summary>Keeps non-ASCII text (such as Cyrillic names) readable in replies and logs.</summary>
        static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        readonly HttpListener listener = new HttpListener();

        /// <summary>Guards the device state, the telemetry names and the log.</summary>
        readonly object sync = new object();

        readonly List<string> telemetryNames = new List<string>();

        bool disposed;
    }
}
