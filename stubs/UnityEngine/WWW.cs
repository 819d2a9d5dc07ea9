// Stand-in for Unity's WWW and WWWForm: lets the game's code run here; not the real UnityEngine.WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    // Real HTTP GET through one shared HttpClient, started at construction on a background task.
    // Setting UNITY_WWW_BASE (e.g. "http://127.0.0.1:5000") replaces every request's scheme, host and
    // port by it, keeping path and query. While Application.internetReachability is NotReachable the
    // request fails at once with "Cannot resolve destination host".
    public class WWW : CustomYieldInstruction, IDisposable
    {
        sealed class Result { public byte[] bytes = new byte[0]; public string error; }

        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task<Result> task;

        public WWW(string url)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
                task = Task.FromResult(new Result { error = "Cannot resolve destination host" });
            else
            {
                string mapped = MapHost(url);
                task = Task.Run(() => Fetch(mapped));
            }
        }


        // A coroutine waits while this is true. Each check waits up to 50 ms of real time for the
        // answer, so a fast simulated frame loop sees a loopback answer within a frame or two instead
        // of spinning through many frames; a request never blocks a frame longer than that.
        public override bool keepWaiting => !task.Wait(50);

        public byte[] bytes => task.IsCompleted ? task.Result.bytes : new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
        public string error => task.IsCompleted ? task.Result.error : null;

        // Unity's WWW frees its native request here; the stand-in holds nothing to free.
        public void Dispose() { }

        static string MapHost(string url)
        {
            string b = Environment.GetEnvironmentVariable("UNITY_WWW_BASE");
            if (string.IsNullOrEmpty(b) || !Uri.TryCreate(url, UriKind.Absolute, out Uri u)) return url;
            return b.TrimEnd('/') + u.PathAndQuery;
        }

        static async Task<Result> Fetch(string url)
        {
            try
            {
                using (HttpResponseMessage resp = await client.GetAsync(url))
                {
                    var r = new Result { bytes = await resp.Content.ReadAsByteArrayAsync() };
                    if (!resp.IsSuccessStatusCode) r.error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    return r;
                }
            }
            catch (Exception e)
            {
                return new Result { error = Describe(e) };
            }
        }

        static string Describe(Exception e)
        {
            if (e is TaskCanceledException) return "Request timeout";
            for (Exception x = e; x != null; x = x.InnerException)
            {
                if (x is SocketException s)
                    return s.SocketErrorCode == SocketError.HostNotFound || s.SocketErrorCode == SocketError.TryAgain
                        || s.SocketErrorCode == SocketError.NoData
                        ? "Cannot resolve destination host" : "Cannot connect to destination host";
            }
            return e.Message;
        }
    }

    // Form fields; data is url-encoded, or multipart/form-data once binary data was added.
    public class WWWForm
    {
        readonly List<(string name, byte[] value, string file)> fields = new List<(string, byte[], string)>();
        readonly string boundary = "form-" + Guid.NewGuid().ToString("N");
        bool multipart;

        public void AddField(string fieldName, string value)
        {
            fields.Add((fieldName, Encoding.UTF8.GetBytes(value ?? ""), null));
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            fields.Add((fieldName, contents ?? new byte[0], fileName ?? fieldName + ".dat"));
            multipart = true;
        }

        public Dictionary<string, string> headers => new Dictionary<string, string>
        {
            { "Content-Type", multipart ? "multipart/form-data; boundary=\"" + boundary + "\"" : "application/x-www-form-urlencoded" }
        };

        public byte[] data
        {
            get
            {
                var m = new MemoryStream();
                void Put(string s) { byte[] b = Encoding.UTF8.GetBytes(s); m.Write(b, 0, b.Length); }
                for (int i = 0; i < fields.Count; i++)
                {
                    var f = fields[i];
                    if (!multipart)
                    {
                        Put((i > 0 ? "&" : "") + Uri.EscapeDataString(f.name) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(f.value)));
                        continue;
                    }
                    Put("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.name + "\"");
                    Put(f.file != null ? "; filename=\"" + f.file + "\"\r\nContent-Type: application/octet-stream\r\n\r\n"
                                       : "\r\nContent-Type: text/plain; charset=utf-8\r\n\r\n");
                    m.Write(f.value, 0, f.value.Length);
                    Put("\r\n");
                }
                if (multipart) Put("--" + boundary + "--\r\n");
                return m.ToArray();
            }
        }
    }
}
