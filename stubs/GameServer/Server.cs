// Stand-in for the game's web server and time server: HTTP on 127.0.0.1, state in memory seeded from seed.json.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// Answers the paths the game builds (`/api/{app}/{group}/?fn=...&uid=...`, `/timestamp/`, `/pic/N.png`)
    /// with the JSON each caller parses. Requests are handled one at a time; the `sign` is not checked.
    /// </summary>
    public class Server
    {
        static readonly JsonSerializerOptions Json = new JsonSerializerOptions
        {
            IncludeFields = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
            Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };
        static readonly byte[] BlankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGP4DwQACfsD/fteaysAAAAASUVORK5CYII=");

        static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        readonly Seed state;
        HttpListener listener;

        /// <summary>Loads the seed (default: seed.json beside the assembly).</summary>
        public Server(string seedPath = null)
        {
            state = JsonSerializer.Deserialize<Seed>(
                File.ReadAllText(seedPath ?? Path.Combine(AppContext.BaseDirectory, "seed.json")), Json);
            // Times below zero in the seed count back from now, so crates and the energy clock run on any day.
            long now = Now;
            Func<double, double> at = t => t < 0 ? now + t : t;
            Func<string, string> box = b => { string[] s = b.Split('_'); return s[0] + "_" + (long)at(long.Parse(s[1])) + "_" + s[2]; };
            foreach (Player p in state.players)
            {
                p.Energy_Time = at(p.Energy_Time);
                p.Box1 = box(p.Box1);
                p.Box2 = box(p.Box2);
                p.Box3 = box(p.Box3);
                Recount(p);
            }
            foreach (FriendLink f in state.friends)
                f.SendHP_ts = (int)at(f.SendHP_ts);
        }

        /// <summary>Serves on 127.0.0.1:port (0 picks a free port) and returns the bound port.</summary>
        public int Start(int port)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            HttpListener l = listener;
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext ctx;
                    try { ctx = l.GetContext(); } catch (Exception) { return; }
                    Handle(ctx);
                }
            }) { IsBackground = true, Name = "GameServer" }.Start();
            return port;
        }

        public void Stop()
        {
            if (listener == null) return;
            listener.Close();
            listener = null;
        }

        void Handle(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath;
            int status = 200;
            string type = "application/json; charset=utf-8";
            byte[] body;
            try
            {
                if (path.StartsWith("/pic/") && path.EndsWith(".png"))
                {
                    type = "image/png";
                    body = BlankPng;
                }
                else
                {
                    if (path == "/timestamp/") type = "text/plain";
                    body = Encoding.UTF8.GetBytes(Route(path, ctx.Request.QueryString, ctx.Request.Url.Authority));
                }
            }
            catch (Exception e)
            {
                status = e is HttpError h ? h.Status : 400;
                body = Encoding.UTF8.GetBytes(Reply(new { message = e.Message }));
            }
            try
            {
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = type;
                ctx.Response.ContentLength64 = body.Length;
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
            catch (Exception) { }
        }

        string Route(string path, NameValueCollection q, string host)
        {
            if (path == "/timestamp/") return Now.ToString();
            string[] parts = path.Trim('/').Split('/');
            if (parts.Length != 3 || parts[0] != "api") throw new HttpError(404, "no route " + path);
            string group = parts[2], fn = q["fn"];
            if (group == "ver")
            {
                string ver = Environment.GetEnvironmentVariable("GAME_VERSION");
                return Reply(new { ver = string.IsNullOrEmpty(ver) ? "1.0.0" : ver, url = "https://play.google.com/store/apps/details?id=com.SolraVia.KittyGO", total = 1 });
            }
            Player me = Find(Int(q, "uid"));
            switch (group)
            {
                case "userinfo":
                    return PlayerJson(me, 0);
                case "rival":
                    if (fn == "GetRevenge") return GetRevenge(me, Int(q, "rid"));
                    Player rival = state.players.Where(p => p != me).OrderBy(p => Math.Abs(p.Cup - me.Cup)).ThenBy(p => p.UID).First();
                    return PlayerJson(rival, rival.UID);
                case "challenge":
                    return Challenge(me, Find(Int(q, "rival")), fn);
                case "selsteal":
                    var richer = state.players.Where(p => p.GoldCoin > me.GoldCoin).OrderByDescending(p => p.GoldCoin)
                        .Select(p => new { p.UID, p.UserName, p.GoldCoin }).ToArray();
                    return Reply(new { total = richer.Length, rows = richer, fn, stealer = me.UID,
                                       message = richer.Length < 3 ? "fewer than three players are richer" : null });
                case "steal":
                    return Steal(me, Find(Int(q, "rival")), fn);
                case "revenge":
                    var rows = (from r in state.revenge where r.UID == me.UID && !r.Revenge let p = Find(r.Rival)
                                select new { r.ID, r.UID, r.Rival, r.Revenge, p.UserName, p.Cup, p.GoldCoin, r.Datetime }).ToArray();
                    return Reply(new { total = rows.Length, rows, fn, revenger = me.UID, message = rows.Length == 0 ? "no revenge entry" : null });
                case "message":
                    return Message(me, fn, q["mid"]);
                case "formation":
                    me.Fight_Card = q["format"] ?? throw new HttpError(400, "format missing");
                    return Reply(new { fn, uid = me.UID });
                case "UpdBuilding":
                    int n = fn != null && fn.StartsWith("UpdBuilding") ? int.Parse(fn.Substring(11)) : 0, gold = Int(q, "gold");
                    if (n < 1 || n > 3) throw new HttpError(400, "unknown fn " + fn);
                    if (me.GoldCoin >= gold)
                    {
                        me.GoldCoin -= gold;
                        Building(me, n)++;
                        Recount(me);
                    }
                    return Reply(new { fn, uid = me.UID, TowerLv = me.Tower_Level, Star = me.Star });
                case "coin":
                    return Coin(me, fn, Int(q, "coin"));
                case "energy":
                    int energy = Int(q, "energy"), ts = (int)double.Parse(q["ts"], CultureInfo.InvariantCulture);
                    if (fn == "UpdEnergyP" || fn == "UpdEnergyM" && me.Energy >= energy)
                    {
                        me.Energy += fn == "UpdEnergyP" ? energy : -energy;
                        me.Energy_Time = ts;
                    }
                    return Reply(new { fn, uid = me.UID, energy = me.Energy, ts = (int)me.Energy_Time });
                case "ranking":
                    var ranked = (fn == "RankStar" ? state.players.OrderByDescending(p => p.Star) : state.players.OrderByDescending(p => p.Cup))
                        .ThenBy(p => p.UID).Select((p, i) => new { Rank = i + 1, p.UID, p.UserName, p.Cup, p.Star }).ToArray();
                    return Reply(new { total = ranked.Length, rows = ranked, fn, gamer = me.UID });
                case "FBFriends":
                    var friends = (from f in state.friends where f.UID == me.UID let p = Find(f.Friend)
                                   select new { p.UID, Friend_Name = p.UserName, Friend_FBID = p.UID, PictureURL = "http://" + host + "/pic/" + p.UID + ".png",
                                                f.SendHP_ts, f.SendHP, p.Star, p.GoldCoin, p.Cup }).ToArray();
                    return Reply(new { total = friends.Length, rows = friends, fn = "FBFriends" });
                case "sendHP":
                case "receiveHP":
                    return Hp(me, group == "sendHP", fn, fn == "BatHP" ? 0 : Int(q, "fbid"));
            }
            throw new HttpError(404, "no route " + path);
        }

        /// <summary>Win: +1000 gold, +2 cups, +1 steal (max 10), WinY demotes the rival; Lose: +500 gold, -1 cup, demotes the player.</summary>
        string Challenge(Player me, Player rival, string fn)
        {
            bool win = fn == "WinY" || fn == "WinN";
            if (!win && fn != "Lose") throw new HttpError(400, "unknown fn " + fn);
            string bd = "";
            if (win)
            {
                me.GoldCoin += 1000;
                me.Cup += 2;
                me.Steal = Math.Min(10, me.Steal + 1);
                if (fn == "WinY") bd = Demote(rival);
            }
            else
            {
                me.GoldCoin += 500;
                me.Cup = Math.Max(0, me.Cup - 1);
                bd = Demote(me);
            }
            state.revenge.Add(new RevengeEntry
            {
                ID = state.revenge.Count == 0 ? 1 : state.revenge.Max(r => r.ID) + 1,
                UID = win ? rival.UID : me.UID,
                Rival = win ? me.UID : rival.UID,
                Datetime = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss")
            });
            return Reply(new { fn, uid = me.UID, rival = rival.UID, steal = me.Steal, BD = bd });
        }

        /// <summary>Lowers the highest building one level, not below the first level of its group of five (1, 6, 11, ...).</summary>
        string Demote(Player p)
        {
            int n = 1;
            for (int i = 2; i <= 3; i++)
                if (Building(p, i) > Building(p, n)) n = i;
            int level = Building(p, n);
            if (level <= (level - 1) / 5 * 5 + 1) return "";
            Building(p, n)--;
            Recount(p);
            return "Building_" + n + "_Level";
        }

        string GetRevenge(Player me, int rid)
        {
            RevengeEntry entry = state.revenge.Find(r => r.ID == rid && r.UID == me.UID) ?? throw new HttpError(404, "no revenge entry " + rid);
            entry.Revenge = true;
            return PlayerJson(Find(entry.Rival), entry.Rival);
        }

        /// <summary>Moves 10 % of the rival's gold to the player for one steal.</summary>
        string Steal(Player me, Player rival, string fn)
        {
            int gold = 0;
            string refused = me.Steal > 0 ? null : "no steal left";
            if (refused == null)
            {
                gold = rival.GoldCoin / 10;
                rival.GoldCoin -= gold;
                me.GoldCoin += gold;
                me.Steal--;
            }
            return Reply(new { fn, uid = me.UID, rival = rival.UID, YourGoldCoin = me.GoldCoin, StealGoldCoin = gold, message = refused });
        }

        /// <summary>MessageList: the player's reward mails; NoticeList: notices; GetMessage: marks one read.</summary>
        string Message(Player me, string fn, string mid)
        {
            Mail[] rows;
            string refused = null;
            if (fn == "GetMessage")
            {
                Mail mail = state.mails.Find(m => m.ID.ToString() == mid && (m.UID == 0 || m.UID == me.UID));
                if (mail != null) mail.Read = true;
                else refused = "no message " + mid;
                rows = mail == null ? new Mail[0] : new[] { mail };
            }
            else if (fn == "MessageList" || fn == "NoticeList")
                rows = state.mails.Where(m => fn == "NoticeList" ? m.Type == 0 : m.Type == 1 && m.UID == me.UID).ToArray();
            else throw new HttpError(400, "unknown fn " + fn);
            return Reply(new { total = rows.Length, rows, fn, gamer = me.UID, message = refused });
        }

        /// <summary>A refusal answers fn "Null" (the shop takes only "LesCatCoin" as paid).</summary>
        string Coin(Player me, string fn, int coin)
        {
            string refused = null;
            switch (fn)
            {
                case "AddGoldCoin": me.GoldCoin += coin; break;
                case "AddCatCoin": me.CatCoin += coin; break;
                case "LesGoldCoin": if (me.GoldCoin >= coin) me.GoldCoin -= coin; else refused = "not enough gold coin"; break;
                case "LesCatCoin": if (me.CatCoin >= coin) me.CatCoin -= coin; else refused = "not enough cat coin"; break;
                default: refused = "unknown fn " + fn; break;
            }
            return Reply(new { fn = refused == null ? fn : "Null", uid = me.UID, goldcoin = me.GoldCoin, catcoin = me.CatCoin, message = refused });
        }

        /// <summary>Send: marks the gift on the friend's side (once a day); receive: +1 energy per gift waiting.</summary>
        string Hp(Player me, bool send, string fn, int fbid)
        {
            if (fn != "OneHP" && fn != "BatHP") throw new HttpError(400, "unknown fn " + fn);
            long now = Now;
            List<FriendLink> links = state.friends.Where(f => f.UID == me.UID && (fbid == 0 || f.Friend == fbid)
                && (send ? now - f.SendHP_ts >= 86400 : f.SendHP)).ToList();
            foreach (FriendLink f in links)
            {
                if (send)
                {
                    f.SendHP_ts = (int)now;
                    FriendLink back = state.friends.Find(b => b.UID == f.Friend && b.Friend == me.UID);
                    if (back != null) back.SendHP = true;
                }
                else
                {
                    f.SendHP = false;
                    me.Energy++;
                }
            }
            string refused = links.Count > 0 ? null : send ? "already sent today" : "no energy to collect";
            return Reply(new { fn, uid = me.UID, Energy = me.Energy, hp = refused == null, message = refused });
        }

        Player Find(int uid)
        {
            return state.players.Find(p => p.UID == uid) ?? throw new HttpError(404, "no player " + uid);
        }

        static int Int(NameValueCollection q, string name)
        {
            return int.TryParse(q[name], out int v) ? v : throw new HttpError(400, name + " missing");
        }

        static ref int Building(Player p, int n)
        {
            if (n == 1) return ref p.Building_1_Level;
            if (n == 2) return ref p.Building_2_Level;
            return ref p.Building_3_Level;
        }

        /// <summary>Star = sum of the building levels, tower level = 1 + Star / 15.</summary>
        static void Recount(Player p)
        {
            p.Star = p.Building_1_Level + p.Building_2_Level + p.Building_3_Level;
            p.Tower_Level = 1 + p.Star / 15;
        }

        /// <summary>The player as DBPlayerInfo, with Rival set.</summary>
        static string PlayerJson(Player p, int rival)
        {
            JsonObject o = JsonSerializer.SerializeToNode(p, Json).AsObject();
            o["Rival"] = rival;
            return o.ToJsonString(Json);
        }

        static string Reply(object o)
        {
            return JsonSerializer.Serialize(o, Json);
        }

        class HttpError : Exception
        {
            public readonly int Status;
            public HttpError(int status, string message) : base(message) { Status = status; }
        }

        class Seed
        {
            public List<Player> players;
            public List<Mail> mails;
            public List<RevengeEntry> revenge;
            public List<FriendLink> friends;
        }

        /// <summary>DBPlayerInfo's fields.</summary>
        class Player
        {
            public int UID, Rival;
            public string UserName;
            public int Star, Cup, Energy, GoldCoin, CatCoin, Steal, Tower_Level, Building_1_Level, Building_2_Level, Building_3_Level;
            public string Box1, Box2, Box3, Fight_Card;
            public double Energy_Time;
            public List<Card> rows;
        }

        class Card
        {
            public int CID, CardLv, Hold;
        }

        /// <summary>Type 0 a notice to everyone (UID 0), type 1 a reward mail to UID.</summary>
        class Mail
        {
            public int ID;
            public string Title;
            public int Type, UID;
            public string Content;
            public int CatCoin, GoldCoin;
            public bool Read;
            public string Create_Date;
        }

        /// <summary>UID lost to Rival; Revenge is true once taken.</summary>
        class RevengeEntry
        {
            public int ID, UID, Rival;
            public bool Revenge;
            public string Datetime;
        }

        /// <summary>UID's friend Friend: SendHP = a gift from Friend waits, SendHP_ts = when UID last sent one.</summary>
        class FriendLink
        {
            public int UID, Friend;
            public bool SendHP;
            public int SendHP_ts;
        }
    }
}
