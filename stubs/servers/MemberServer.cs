// Stand-in for the SollaLia SDK's web server: member actions (member/V1/MemberAction.php), the
// "Satellite" login API (Login/Login.php/GameLogin/*), payment verification (game/Payment/*.php) and
// the analytics log (log/<version>/log.php). Answers are built from what it is sent and what it keeps;
// signed requests are checked the way the client signs them. Paths are matched by their ending, so
// MemberUrl and SatelliteURL may both point at http://127.0.0.1:<port>/ (or a sub-path of it).
// Answers are compact JSON.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace Servers
{
    /// <summary>
    /// Each request is read on a pool thread, then recorded in Requests and answered by Answer
    /// while the server object is locked, so account, session and order state change one request at
    /// a time; a path it does not handle gets a 404. Member, Satellite and payment requests are
    /// first checked by recomputing the MD5 or SHA1 code from the sent fields and a key. They then
    /// create, find or bind accounts, and each sign-in gives the account a new token and time and
    /// makes it the device's session. Payment checks answer from the test-set PaidOrders and record
    /// each delivery in DeliveredOrders.
    /// </summary>
    public class MemberServer
    {
        public class Bind
        {
            public string Uid, Title, Channel;
        }

        public class Account
        {
            public int Guid;
            public string Email = string.Empty, Password = string.Empty, Token = string.Empty;
            public long Time;
            public string GameAccount => Guid.ToString();
            // Open ids bound to the account, by LoginSociety name ("Facebook", "Google", ...).
            public readonly Dictionary<string, Bind> Binds = new Dictionary<string, Bind>();
        }

        // LoginSociety names by number; the Satellite API sends the number (SID), the member API the name.
        private static readonly string[] Societies = { "Guest", "Facebook", "Google", "GameCenter", "Quick" };
        // Receipt fields in the order the client puts them into each store's CheckCode.
        private static readonly string[] StoreReceipt = { "PlatformTransactionID", "PackageName", "PriceType", "ItemID", "ItemPrice", "PurchaseToken", "PurchaseTime" };
        private static readonly Dictionary<string, string[]> PaymentFields = new Dictionary<string, string[]>
        {
            { "google", StoreReceipt }, { "apple", StoreReceipt },
            { "yoe", new[] { "PackageName", "CardID", "CardPwd" } },
            { "gash", new[] { "SandBox", "PayType" } },
        };

        public string HashKey = "YOUR_HASH_KEY";    // SollaLiaMember.HashKey (member and payment requests)
        public string SatelliteHashKey = string.Empty;  // SatelliteData.SatelliteHashKey (Satellite requests)
        // Server state; lock the server object while reading it from a test.
        public readonly List<Account> Accounts = new List<Account>();
        public readonly Dictionary<string, Account> GuestAccounts = new Dictionary<string, Account>();   // by device id
        public readonly Dictionary<string, Account> Sessions = new Dictionary<string, Account>();        // device id -> last signed in
        // Orders a test has made paid (Google/Apple: PlatformTransactionID, Yoe: CardID, Gash: CustomData);
        // an order verifies once (Status 0), again it answers -1 (already delivered), unpaid 1.
        public readonly HashSet<string> PaidOrders = new HashSet<string>();
        public readonly HashSet<string> DeliveredOrders = new HashSet<string>();
        public readonly List<string> Logs = new List<string>();
        public readonly List<KeyValuePair<string, string>> Requests = new List<KeyValuePair<string, string>>();  // path, body

        private HttpListener _listener;
        public int Port { get; private set; }
        public string Url => "http://127.0.0.1:" + Port + "/";

        public int Start(int port = 0)
        {
            for (int attempt = 0; ; attempt++)
            {
                int p = port != 0 ? port : FreePort();
                HttpListener listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + p + "/");
                try
                {
                    listener.Start();
                    _listener = listener;
                    Port = p;
                    break;
                }
                catch (HttpListenerException) when (port == 0 && attempt < 5) { }
            }
            HttpListener l = _listener;
            new Thread(() => Loop(l)) { IsBackground = true, Name = "MemberServer" }.Start();
            return Port;
        }

        public void Stop()
        {
            _listener?.Close();
            _listener = null;
        }

        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private void Loop(HttpListener listener)
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }   // stopped
                ThreadPool.QueueUserWorkItem(_ => Serve(context));
            }
        }

        private void Serve(HttpListenerContext context)
        {
            try
            {
                string path = context.Request.Url.AbsolutePath, body;
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                string answer;
                lock (this)
                {
                    Requests.Add(new KeyValuePair<string, string>(path, body));
                    answer = Answer(path, body);
                }
                byte[] bytes = Encoding.UTF8.GetBytes(answer ?? "not found");
                context.Response.StatusCode = answer == null ? 404 : 200;
                context.Response.ContentType = answer == null ? "text/plain" : "application/json; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception) { context.Response.Abort(); }
        }

        private string Answer(string path, string body)
        {
            JsonElement q = default;
            try { q = JsonDocument.Parse(body).RootElement; }
            catch (JsonException) { }
            int at;
            if (path.EndsWith("/log.php") && path.Contains("log/"))
            {
                Logs.Add(body);
                return Json(O("Status", 0));
            }
            if (path.EndsWith("member/V1/MemberAction.php"))
                return q.ValueKind == JsonValueKind.Object ? Member(q) : MemberAnswer(-10, "bad request", null);
            if ((at = path.IndexOf("game/Payment/")) >= 0 && path.EndsWith(".php"))
            {
                string store = path.Substring(at + 13, path.Length - at - 17);
                if (!PaymentFields.ContainsKey(store)) return null;
                return Json(q.ValueKind == JsonValueKind.Object ? Payment(store, q) : O("Status", 2, "ErrorMessage", "bad request"));
            }
            if ((at = path.IndexOf("Login/Login.php/GameLogin/")) >= 0)
                return Json(q.ValueKind == JsonValueKind.Object ? Satellite(path.Substring(at + 26), q) : O("Status", 2, "ErrorMessage", "bad request"));
            return null;
        }

        // SollaLiaMember: Status >= 0 carries UserInfo, -8 carries the game_account already bound to the open id.
        private string Member(JsonElement q)
        {
            string ev = S(q, "EventName"), device = S(q, "device_id"), account = S(q, "user_account"), password = S(q, "user_passwd");
            string openId = S(q, "openid"), platform = S(q, "platform");
            string signed = ev == "Reg" || ev == "Login" ? account + password : ev.StartsWith("Openid") ? openId + platform : string.Empty;
            if (Md5(HashKey + device + signed + S(q, "game_guid") + S(q, "time")) != S(q, "token"))
                return MemberAnswer(-9, "token error", null);
            Sessions.TryGetValue(device, out Account current);
            Account a;
            int status;
            switch (ev)
            {
                case "AppBoot":
                    return current == null ? MemberAnswer(-1, "no account on this device", null) : MemberAnswer(0, string.Empty, current);
                case "DeviceLogin":
                    a = Guest(device);
                    status = 1;
                    break;
                case "Reg":
                    if (Accounts.Any(x => x.Email == account)) return MemberAnswer(-5, "account exists", null);
                    a = NewAccount();
                    a.Email = account;
                    a.Password = password;
                    status = 0;
                    break;
                case "Login":
                    a = Accounts.Find(x => x.Email != string.Empty && x.Email == account && x.Password == password);
                    if (a == null) return MemberAnswer(-4, "wrong account or password", null);
                    status = 0;
                    break;
                case "OpenidLogin":
                    a = BoundTo(platform, openId);
                    if (a == null) AddBind(a = NewAccount(), platform, openId, string.Empty, string.Empty);
                    status = 1;
                    break;
                case "OpenidBind":
                    if (current == null) return MemberAnswer(-1, "no account on this device", null);
                    a = BoundTo(platform, openId);
                    if (a != null && a != current) return MemberAnswer(-8, "open id is bound to another account", a);
                    if (current.Binds.TryGetValue(platform, out Bind b) && b.Uid != openId)
                        return MemberAnswer(-6, "account already bound to " + platform, null);
                    AddBind(current, platform, openId, string.Empty, string.Empty);
                    return MemberAnswer(0, string.Empty, current);
                default:
                    return MemberAnswer(-10, "unknown event", null);
            }
            SignIn(device, a);
            return MemberAnswer(status, string.Empty, a);
        }

        private static string MemberAnswer(int status, string message, Account a)
        {
            if (a == null) return Json(O("Status", status, "Msg", message));
            if (status == -8) return Json(O("Status", status, "Msg", message, "UserInfo", O("game_account", a.GameAccount)));
            string bound = a.Binds.Keys.FirstOrDefault();
            return Json(O("Status", status, "Msg", message, "UserInfo", O("user_guid", a.Guid, "user_account", a.Email,
                "game_account", a.GameAccount, "time", a.Time, "token", a.Token, "is_bind", bound != null ? 1 : 0,
                "platform", bound != null ? Array.IndexOf(Societies, bound) : 0)));
        }

        // SatelliteLoginAPI: CheckCode = SHA1(PlatformCode + GameCode + ID + each Data value in order + RequestTime + key).
        private object[] Satellite(string action, JsonElement q)
        {
            JsonElement data = q.TryGetProperty("Data", out JsonElement d) && d.ValueKind == JsonValueKind.Object ? d : default;
            StringBuilder seed = new StringBuilder(S(q, "PlatformCode") + S(q, "GameCode") + S(q, "ID"));
            if (data.ValueKind == JsonValueKind.Object)
                foreach (JsonProperty p in data.EnumerateObject()) seed.Append(Text(p.Value));
            seed.Append(S(q, "RequestTime")).Append(SatelliteHashKey);
            if (Sha1(seed.ToString()) != S(q, "CheckCode")) return O("Status", 1, "ErrorMessage", "CheckCode error");
            string device = S(q, "ID"), uid = S(data, "UID");
            int sid = int.TryParse(S(data, "SID"), out int n) && n > 0 && n < Societies.Length ? n : 0;
            string society = Societies[sid];
            Sessions.TryGetValue(device, out Account current);
            Account a;
            switch (action)
            {
                case "EnterGame":   // LoginType 1: the device's guest account, 2: a new one for the device
                    a = S(data, "LoginType") == "2" ? (GuestAccounts[device] = NewAccount()) : Guest(device);
                    break;
                case "ThirdPartyLogin":
                case "SwitchAccount":
                    if (sid == 0 || uid == string.Empty) return O("Status", 3, "ErrorMessage", "no third-party account");
                    a = BoundTo(society, uid);
                    if (a == null && action == "SwitchAccount") return O("Status", 3, "ErrorMessage", "no account bound to this " + society + " user");
                    if (a == null) AddBind(a = NewAccount(), society, uid, Title(data), S(data, "Channel"));
                    break;
                case "BindAccount":
                    if (current == null) return O("Status", 6, "ErrorMessage", "not signed in");
                    if (sid == 0 || uid == string.Empty) return O("Status", 3, "ErrorMessage", "no third-party account");
                    a = BoundTo(society, uid);
                    if (a != null && a != current) return O("Status", 4, "ErrorMessage", "bound to another account");
                    AddBind(current, society, uid, Title(data), S(data, "Channel"));
                    return O("Status", 0, "ErrorMessage", string.Empty);
                case "UnBindAccount":
                    if (current == null) return O("Status", 6, "ErrorMessage", "not signed in");
                    if (!current.Binds.Remove(society)) return O("Status", 5, "ErrorMessage", "not bound");
                    return O("Status", 0, "ErrorMessage", string.Empty);
                default:
                    return O("Status", 2, "ErrorMessage", "unknown action");
            }
            SignIn(device, a);
            List<object> binding = new List<object>();
            for (int i = 1; i < Societies.Length; i++)
            {
                a.Binds.TryGetValue(Societies[i], out Bind b);
                binding.Add(O("ThirdPartyName", Societies[i], "Binding", b != null ? 1 : 0, "Title", b?.Title ?? string.Empty, "Channel", b?.Channel ?? string.Empty));
            }
            return O("Status", 0, "ErrorMessage", string.Empty, "AccountUID", a.GameAccount, "Token", a.Token, "BindingInfo", binding);
        }

        private static string Title(JsonElement data)
        {
            string name = S(data, "UserName");
            return name != string.Empty ? name : S(data, "Email");
        }

        // Google/Apple/Yoe/Gash: CheckCode = SHA1(PlatformCode + UserGuid + GameCode + ServerID + AccountID
        // + CharID + CustomData + the store's Data fields + RequestTime + HashKey).
        private object[] Payment(string store, JsonElement q)
        {
            JsonElement data = q.TryGetProperty("Data", out JsonElement d) ? d : default;
            string seed = S(q, "PlatformCode") + S(q, "UserGuid") + S(q, "GameCode") + S(q, "ServerID") + S(q, "AccountID")
                + S(q, "CharID") + S(q, "CustomData") + string.Concat(PaymentFields[store].Select(f => S(data, f))) + S(q, "RequestTime") + HashKey;
            if (Sha1(seed) != S(q, "CheckCode")) return O("Status", 2, "ErrorMessage", "CheckCode error");
            string order = store == "yoe" ? S(data, "CardID") : store == "gash" ? S(q, "CustomData") : S(data, "PlatformTransactionID");
            if (!PaidOrders.Contains(order)) return O("Status", 1, "ErrorMessage", "order not paid");
            if (!DeliveredOrders.Add(order)) return O("Status", -1, "ErrorMessage", "order already delivered");
            return O("Status", 0, "ErrorMessage", string.Empty);
        }

        private Account NewAccount()
        {
            Account a = new Account { Guid = 1001 + Accounts.Count };
            Accounts.Add(a);
            return a;
        }

        private Account Guest(string device)
        {
            if (!GuestAccounts.TryGetValue(device, out Account a)) GuestAccounts[device] = a = NewAccount();
            return a;
        }

        private Account BoundTo(string society, string uid)
        {
            return Accounts.Find(x => x.Binds.TryGetValue(society, out Bind b) && b.Uid == uid);
        }

        private static void AddBind(Account a, string society, string uid, string title, string channel)
        {
            a.Binds[society] = new Bind { Uid = uid, Title = title, Channel = channel };
        }

        private void SignIn(string device, Account a)
        {
            a.Time = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            a.Token = System.Guid.NewGuid().ToString("N");
            Sessions[device] = a;
        }

        // A property's text as the client concatenated it: a string's value, a number's digits.
        private static string S(JsonElement e, string name)
        {
            return e.ValueKind == JsonValueKind.Object && e.TryGetProperty(name, out JsonElement v) ? Text(v) : string.Empty;
        }

        private static string Text(JsonElement v)
        {
            return v.ValueKind == JsonValueKind.String ? v.GetString() : v.ValueKind == JsonValueKind.Undefined ? string.Empty : v.GetRawText();
        }

        private static string Md5(string s) => Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(s)));
        private static string Sha1(string s) => Convert.ToHexStringLower(SHA1.HashData(Encoding.ASCII.GetBytes(s)));

        // An object as name/value pairs in order.
        private static object[] O(params object[] pairs) => pairs;

        // Compact JSON: strings escape only \\ \" \n \t.
        private static string Json(object v)
        {
            switch (v)
            {
                case null: return "null";
                case string s:
                    StringBuilder sb = new StringBuilder("\"");
                    foreach (char c in s)
                    {
                        if (c == '"' || c == '\\') sb.Append('\\').Append(c);
                        else if (c == '\n') sb.Append("\\n");
                        else if (c == '\t') sb.Append("\\t");
                        else if (c >= ' ') sb.Append(c);
                    }
                    return sb.Append('"').ToString();
                case bool b: return b ? "true" : "false";
                case object[] o:
                    return "{" + string.Join(",", Enumerable.Range(0, o.Length / 2).Select(i => Json(o[2 * i]) + ":" + Json(o[2 * i + 1]))) + "}";
                case List<object> list: return "[" + string.Join(",", list.Select(Json)) + "]";
                default: return Convert.ToString(v, CultureInfo.InvariantCulture);
            }
        }
    }
}
