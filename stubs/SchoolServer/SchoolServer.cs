// Stand-in for the school's web server and its WebSocket push server, and for WeChat's scan of the
// sign-in QR code. Not the real service: it keeps in memory only what RenbeVio calls, on 127.0.0.1
// at the port of homeurl in src/App.config, with the same apisecret. A phone's scan is
// GET /stub/weixin/scan?state=TOKEN&username=NAME. Billing answers unpaid: every balance is 0 unless
// a test, in its own process, calls SetMoney.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace RenbeVio.Stubs
{
    public class SchoolServer
    {
        public const double price = 2;
        static readonly string apisecret = ConfigurationManager.AppSettings["apisecret"];
        // Read once: Mono has given null settings to a later read on another thread.
        static readonly Uri home = new Uri(ConfigurationManager.AppSettings["homeurl"]);
        static readonly Uri push = new Uri(ConfigurationManager.AppSettings["websocketserver"]);
        static readonly object sync = new object();
        static readonly Dictionary<string, JObject> users = new Dictionary<string, JObject>();
        static readonly Dictionary<string, double> money = new Dictionary<string, double>();
        static readonly Dictionary<string, List<string[]>> history = new Dictionary<string, List<string[]>>();
        // WebSocket session id -> { room_id, room_token }
        static readonly Dictionary<string, string[]> clients = new Dictionary<string, string[]>();

        HttpServer server;
        WebSocketServiceHost host;
        Timer pinger;
        byte[] placeholder;

        public static void Main()
        {
            new SchoolServer().Start();
            Console.WriteLine("school server stand-in on " + ConfigurationManager.AppSettings["homeurl"]);
            Thread.Sleep(Timeout.Infinite);
        }

        // For tests only: the balance of a user, who is made if unknown.
        public static void SetMoney(string username, double amount)
        {
            lock (sync)
            {
                find_user(username);
                money[username] = amount;
            }
        }

        public void Start()
        {
            using (Bitmap image = new Bitmap(200, 200))
            using (MemoryStream stream = new MemoryStream())
            {
                using (Graphics g = Graphics.FromImage(image)) { g.Clear(Color.White); }
                image.Save(stream, ImageFormat.Png);
                placeholder = stream.ToArray();
            }
            server = new HttpServer(IPAddress.Loopback, home.Port);
            server.AddWebSocketService<LoginRoom>(push.AbsolutePath);
            server.OnGet += (sender, e) => reply(e.Request, e.Response);
            server.OnPost += (sender, e) => reply(e.Request, e.Response);
            server.Start();
            host = server.WebSocketServices[push.AbsolutePath];
            pinger = new Timer(state => host.Sessions.Broadcast("{\"type\":\"ping\"}"), null, 20000, 20000);
        }

        // For tests only: the server goes away, as in a restart, until Start is called again.
        public void Stop()
        {
            pinger.Dispose();
            server.Stop();
        }

        void reply(WebSocketSharp.Net.HttpListenerRequest req, WebSocketSharp.Net.HttpListenerResponse res)
        {
            string path = req.Url.AbsolutePath;
            string username = req.QueryString["username"] ?? "";
            if (path == "/winapi/weixin/qrcode" || path == "/public/images/user.png" || path == "/public/images/ok.png")
            {
                if (path == "/winapi/weixin/qrcode")
                {
                    Console.WriteLine("QR code shown; to scan it: /stub/weixin/scan?state=" + req.QueryString["state"] + "&username=NAME");
                }
                res.ContentType = "image/png";
                res.WriteContent(placeholder);
                return;
            }
            if (path == "/stub/weixin/scan")
            {
                write_json(res, scan(req.QueryString["state"] ?? "", username));
                return;
            }
            lock (sync)
            {
                bool signed = users.ContainsKey(username) && req.QueryString["token"] == md5(username + apisecret);
                if (path == "/winapi/luping/getparams")
                {
                    write_json(res, signed
                        ? new JObject { ["code"] = "success", ["data"] = new JObject { ["price"] = price, ["money"] = money[username] } }
                        : new JObject { ["code"] = "token_error", ["msg"] = "用户或签名不正确" });
                }
                else if (path == "/winapi/lupinghistory/saveok" && signed)
                {
                    string body = new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd();
                    var form = HttpUtility.ParseQueryString(body);
                    history[username].Add(new[] { form["filepath"], form["fileext"], form["filesize"], DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });
                    money[username] -= price;
                    write_json(res, new JObject { ["code"] = "success" });
                }
                else if (path == "/winapi/autologin/index" && signed && req.QueryString["hudong"] == "lupinghistory")
                {
                    StringBuilder html = new StringBuilder("<html><head><meta charset=\"utf-8\"><title>录屏历史记录</title></head><body><table>");
                    html.Append("<tr><th>文件</th><th>类型</th><th>大小</th><th>时间</th></tr>");
                    foreach (string[] row in history[username])
                    {
                        html.Append("<tr><td>" + string.Join("</td><td>", row.Select(WebUtility.HtmlEncode)) + "</td></tr>");
                    }
                    html.Append("</table></body></html>");
                    res.ContentType = "text/html; charset=utf-8";
                    res.WriteContent(Encoding.UTF8.GetBytes(html.ToString()));
                }
                else
                {
                    res.StatusCode = signed ? 404 : 403;
                    res.Close();
                }
            }
        }

        // WeChat's callback: the user who scanned is made or found, and the clients in the room that
        // the state token joined are told.
        JObject scan(string state, string username)
        {
            if (username == "")
            {
                return new JObject { ["code"] = "user_error", ["msg"] = "缺少用户名" };
            }
            JObject msg;
            string[] room;
            lock (sync)
            {
                msg = new JObject(find_user(username));
                room = clients.Values.FirstOrDefault(c => c[1] == state);
            }
            msg["type"] = "login_weixin_ok";
            msg["state"] = state;
            if (room != null)
            {
                string data = msg.ToString(Formatting.None);
                string[] ids;
                lock (sync) { ids = clients.Where(c => c.Value[0] == room[0]).Select(c => c.Key).ToArray(); }
                foreach (string id in ids)
                {
                    host.Sessions.SendTo(data, id);
                }
            }
            return new JObject { ["code"] = "success" };
        }

        static JObject find_user(string username)
        {
            if (!users.ContainsKey(username))
            {
                int userid = users.Count + 1;
                users[username] = new JObject
                {
                    ["userid"] = userid,
                    ["username"] = username,
                    ["wxnickname"] = username,
                    ["wxopenid"] = "o" + md5("openid" + username).Substring(0, 27),
                    ["wxheadimgurl"] = ""
                };
                money[username] = 0;
                history[username] = new List<string[]>();
            }
            return users[username];
        }

        static void write_json(WebSocketSharp.Net.HttpListenerResponse res, JObject obj)
        {
            // Non-ASCII as \uXXXX: the recorder decodes the reply as ASCII.
            string json = JsonConvert.SerializeObject(obj, new JsonSerializerSettings { StringEscapeHandling = StringEscapeHandling.EscapeNonAscii });
            res.ContentType = "application/json";
            res.WriteContent(Encoding.UTF8.GetBytes(json));
        }

        static string md5(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
            }
        }

        // One connection of the push server; a login window joins a room under its token.
        public class LoginRoom : WebSocketBehavior
        {
            protected override void OnMessage(MessageEventArgs e)
            {
                JObject msg = JObject.Parse(e.Data);
                if (msg["type"].ToString() == "login_weixin")
                {
                    lock (sync) { clients[ID] = new[] { msg["room_id"].ToString(), msg["room_token"].ToString() }; }
                }
            }

            protected override void OnClose(CloseEventArgs e)
            {
                lock (sync) { clients.Remove(ID); }
            }
        }
    }
}
