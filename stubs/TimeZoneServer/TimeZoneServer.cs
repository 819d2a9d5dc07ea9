// Working replacement for the timezoneapi.io web API: answers the game's time request from this machine's clock on a loopback port.
using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace TimeZoneServer
{
    // GET /api/ip answers {"meta":{...},"data":{"datetime":{...}}} for the machine's local time zone
    // (the real API takes the zone from the caller's address, which is this machine here); any other
    // path answers a plain 200 "OK". Port: TIMEZONE_SERVER_PORT, else a free one.
    public sealed class TimeZoneServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();

        public string Url { get; }

        TimeZoneServer(int port)
        {
            Url = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            Task.Run(Serve);
        }

        public static TimeZoneServer Start()
        {
            if (!int.TryParse(Environment.GetEnvironmentVariable("TIMEZONE_SERVER_PORT"), out int port))
                port = 0;
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            return new TimeZoneServer(port);
        }

        public void Stop()
        {
            if (listener.IsListening) listener.Stop();
            listener.Close();
        }

        public void Dispose() => Stop();

        async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                try
                {
                    bool api = ctx.Request.Url.AbsolutePath.TrimEnd('/') == "/api/ip";
                    byte[] body = Encoding.UTF8.GetBytes(api ? TimeJson(DateTime.UtcNow, TimeZoneInfo.Local) : "OK");
                    ctx.Response.ContentType = api ? "application/json; charset=utf-8" : "text/plain; charset=utf-8";
                    ctx.Response.ContentLength64 = body.Length;
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
                    ctx.Response.Close();
                }
                catch (Exception) { ctx.Response.Abort(); }
            }
        }

        static string TimeJson(DateTime utc, TimeZoneInfo zone)
        {
            var started = DateTime.UtcNow;
            DateTime t = TimeZoneInfo.ConvertTimeFromUtc(utc, zone);
            TimeSpan off = zone.GetUtcOffset(utc);
            string sign = off < TimeSpan.Zero ? "-" : "+";
            string hhmm = sign + off.Duration().ToString("hhmm", CultureInfo.InvariantCulture);
            string colon = sign + off.Duration().ToString(@"hh\:mm", CultureInfo.InvariantCulture);
            string F(string format) => t.ToString(format, CultureInfo.InvariantCulture);
            var datetime = new JObject
            {
                ["date"] = F("MM/dd/yyyy"),
                ["date_time"] = F("MM/dd/yyyy HH:mm:ss"),
                ["date_time_txt"] = F("dddd, MMMM d, yyyy HH:mm:ss"),
                ["date_time_wti"] = F("ddd, dd MMM yyyy HH:mm:ss ") + hhmm,
                ["date_time_ymd"] = F("yyyy-MM-dd'T'HH:mm:ss") + colon,
                ["time"] = F("HH:mm:ss"),
                ["month"] = F("%M"),
                ["month_days"] = DateTime.DaysInMonth(t.Year, t.Month).ToString(CultureInfo.InvariantCulture),
                ["day"] = F("%d"),
                ["year"] = F("yyyy"),
                ["hour_am_pm"] = t.Hour < 12 ? "am" : "pm",
                ["minutes"] = F("mm"),
                ["seconds"] = F("ss"),
                ["week"] = ISOWeek.GetWeekOfYear(t).ToString(CultureInfo.InvariantCulture),
            };
            double secs = (DateTime.UtcNow - started).TotalSeconds;
            var meta = new JObject
            {
                ["code"] = "200",
                ["execution_time"] = secs.ToString("0.000000", CultureInfo.InvariantCulture) + " seconds",
            };
            return new JObject { ["meta"] = meta, ["data"] = new JObject { ["datetime"] = datetime } }.ToString();
        }
    }
}
