// Stand-in for the game server and its history web service: logins, rooms, lag pings and the
// timed rounds of TC1, STW1, JJ1 and AB1, on 127.0.0.1. Messages are SFSObjects framed by Sfs2X.Util.WireCodec.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Sfs2X.Entities.Data;
using Sfs2X.Util;

namespace GameServer
{
    public class ServerSettings
    {
        public int Port = 9933;          // SmartFox TCP port (0 picks a free one; see GameServer.Port)
        public int HttpPort = 8029;      // history web service port (0: none)
        public int RoundSeconds = 30;
        public int Lucky = -1;           // fixed lucky number, -1 draws at random
        public string MinVersion = "1.0.0";
        public int Balance = 10000;      // starting balance of a new user
        public int SpinSeconds = 0;      // pause between "lucky" and "reset"; 0 uses each game's own
        public int PongDelayMs = 0;      // delays lag pongs, to make the client see a lag
    }

    public class GameServer
    {
        class Account
        {
            public int Id;
            public string Name, Password;
            public int Balance;
            public Session Online;
        }

        class Session
        {
            public TcpClient Client;
            public Stream Stream;
            public object WriteLock = new object();
            public Account Account;
            public Room Room;
        }

        class Record
        {
            public string User, Game, Lucky;   // User null: a draw of the game
            public int GameId, Played, Win;
            public DateTime Time;
        }

        class Room
        {
            public int Id;
            public string Name;
            public List<Session> Members = new List<Session>();
            public int GameId;
            public string Phase = "betting";   // betting, stopped (after stop_betting), spinning (after lucky)
            public DateTime RoundEnd, SpinEnd;
            public List<string> Results = new List<string>();           // drawn numbers, newest first
            public Dictionary<Account, ISFSArray> Bets = new Dictionary<Account, ISFSArray>();
        }

        // Prize (times the stake) by section = seat length; JJ1 seats are two characters (card value, suit).
        static readonly Dictionary<string, int[]> Prizes = new Dictionary<string, int[]>
        {
            { "TC1", new int[] { 0, 9, 90, 900 } },
            { "AB1", new int[] { 0, 9, 90, 900 } },
            { "STW1", new int[] { 0, 9 } },
            { "JJ1", new int[] { 0, 0, 10 } },
        };

        const int SingleLimit = 5000, DoubleLimit = 2000, TripleLimit = 1000;

        public ServerSettings settings;
        public int Port;

        object state = new object();
        TcpListener listener;
        HttpListener http;
        bool running;
        Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        List<Session> sessions = new List<Session>();
        List<Room> rooms = new List<Room>();
        List<Record> records = new List<Record>();
        Random random = new Random();

        public void Start(ServerSettings settings)
        {
            this.settings = settings;
            string[] names = { "Lobby", "TC1", "STW1", "JJ1", "AB1" };
            for (int i = 0; i < names.Length; i++)
            {
                Room room = new Room();
                room.Id = i + 1;
                room.Name = names[i];
                room.GameId = (i + 1) * 10000 + 1;
                room.RoundEnd = DateTime.UtcNow.AddSeconds(settings.RoundSeconds);
                rooms.Add(room);
            }
            running = true;
            listener = new TcpListener(IPAddress.Loopback, settings.Port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            StartThread(AcceptLoop);
            StartThread(RoundLoop);
            if (settings.HttpPort > 0)
            {
                http = new HttpListener();
                http.Prefixes.Add("http://127.0.0.1:" + settings.HttpPort + "/");
                http.Start();
                StartThread(HttpLoop);
            }
            Log("listening on 127.0.0.1:" + Port + ", history service on port " + settings.HttpPort + ", rounds of " + settings.RoundSeconds + " s");
        }

        public void Stop()
        {
            running = false;
            listener.Stop();
            if (http != null)
            {
                http.Close();
            }
            lock (state)
            {
                foreach (Session s in sessions.ToArray())
                {
                    s.Client.Close();
                }
            }
            Log("stopped");
        }

        // Sends "stop" to everyone in the room: the client tears the game down.
        public void SendStop(string roomName)
        {
            lock (state)
            {
                Room room = FindRoom(roomName);
                if (room != null)
                {
                    SendAll(room, "stop", new SFSObject());
                }
            }
        }

        // Sends one extension response to the user, as the game extension would.
        public void SendToUser(string name, string cmd, ISFSObject data)
        {
            lock (state)
            {
                if (accounts.ContainsKey(name) && accounts[name].Online != null)
                {
                    Send(accounts[name].Online, Obj("t", "ext", "cmd", cmd, "params", data));
                }
            }
        }

        // Closes the user's socket, as a lost connection.
        public void DropUser(string name)
        {
            lock (state)
            {
                if (accounts.ContainsKey(name) && accounts[name].Online != null)
                {
                    accounts[name].Online.Client.Close();
                }
            }
        }

        public int GetBalance(string name)
        {
            lock (state)
            {
                return accounts.ContainsKey(name) ? accounts[name].Balance : 0;
            }
        }

        // Builds an SFSObject from key, value pairs (int, bool, string, ISFSArray or ISFSObject values).
        static SFSObject Obj(params object[] pairs)
        {
            SFSObject o = new SFSObject();
            for (int i = 0; i + 1 < pairs.Length; i += 2)
            {
                string key = (string)pairs[i];
                object v = pairs[i + 1];
                if (v is int) o.PutInt(key, (int)v);
                else if (v is bool) o.PutBool(key, (bool)v);
                else if (v is ISFSArray) o.PutSFSArray(key, (ISFSArray)v);
                else if (v is ISFSObject) o.PutSFSObject(key, (ISFSObject)v);
                else o.PutText(key, (string)v);
            }
            return o;
        }

        void Log(string text)
        {
            Console.WriteLine("[server " + DateTime.Now.ToString("HH:mm:ss") + "] " + text);
        }

        static void StartThread(ThreadStart run)
        {
            Thread t = new Thread(run);
            t.IsBackground = true;
            t.Start();
        }

        Room FindRoom(string name)
        {
            foreach (Room room in rooms)
            {
                if (room.Name == name)
                {
                    return room;
                }
            }
            return null;
        }

        void AcceptLoop()
        {
            while (running)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                Session s = new Session();
                s.Client = client;
                s.Stream = client.GetStream();
                lock (state)
                {
                    sessions.Add(s);
                }
                Log("connection from " + client.Client.RemoteEndPoint);
                StartThread(delegate () { ReadLoop(s); });
            }
        }

        void ReadLoop(Session s)
        {
            try
            {
                while (true)
                {
                    SFSObject msg = WireCodec.Read(s.Stream);
                    if (msg == null)
                    {
                        break;
                    }
                    lock (state)
                    {
                        Handle(s, msg);
                    }
                }
            }
            catch (Exception e)
            {
                if (running)
                {
                    Log("connection error: " + e.Message);
                }
            }
            lock (state)
            {
                if (s.Account != null)
                {
                    Log("connection lost: " + s.Account.Name + " logged out");
                }
                Logout(s);
                sessions.Remove(s);
            }
            s.Client.Close();
        }

        void Send(Session s, SFSObject msg)
        {
            try
            {
                WireCodec.Write(s.Stream, msg, s.WriteLock);
            }
            catch (Exception)
            {
                // the reader notices the lost socket
            }
        }

        void SendExt(Session s, string cmd, SFSObject data)
        {
            Send(s, Obj("t", "ext", "cmd", cmd, "params", data));
        }

        void SendAll(Room room, string cmd, SFSObject data)
        {
            foreach (Session s in room.Members)
            {
                SendExt(s, cmd, data);
            }
        }

        void Handle(Session s, SFSObject msg)
        {
            string t = msg.GetText("t");
            if (t == "login")
            {
                Login(s, msg.GetText("user"), msg.GetText("pass"), msg.GetSFSObject("params"));
            }
            else if (t == "logout")
            {
                Log("logout " + (s.Account != null ? s.Account.Name : "?"));
                Logout(s);
                Send(s, Obj("t", "logout"));
            }
            else if (t == "join")
            {
                Join(s, msg.GetText("room"));
            }
            else if (t == "ping")
            {
                SFSObject pong = Obj("t", "pong", "sent", msg.GetText("sent"));
                // When PongDelayMs is above zero, the pong goes out later on a thread-pool task,
                // outside the state lock, so the client sees a lag; SmartFoxServer itself answers
                // a lag ping at once.
                if (settings.PongDelayMs > 0)
                {
                    Task.Delay(settings.PongDelayMs).ContinueWith(delegate (Task done) { Send(s, pong); });
                }
                else
                {
                    Send(s, pong);
                }
            }
            else if (t == "udp")
            {
                // Reports UDP initialisation as successful without opening any UDP socket, whereas
                // SmartFoxServer sets up a real UDP channel for the client.
                Send(s, Obj("t", "udpInit", "success", true));
            }
            else if (t == "ext")
            {
                Extension(s, msg.GetText("cmd"), msg.GetSFSObject("params"));
            }
        }

        void LoginError(Session s, string user, int code, string text)
        {
            Log("login refused for " + user + ": " + code + " " + text);
            Send(s, Obj("t", "loginError", "errorCode", code, "errorMessage", text));
        }

        void Login(Session s, string user, string pass, ISFSObject parameters)
        {
            Version version, min;
            string sent = parameters != null ? parameters.GetText("version") : null;
            if (sent == null || !Version.TryParse(sent, out version) || !Version.TryParse(settings.MinVersion, out min) || version < min)
            {
                LoginError(s, user, 204, "Client version " + sent + " is outdated, please update to " + settings.MinVersion);
                return;
            }
            if (string.IsNullOrEmpty(user))
            {
                LoginError(s, user, 1, "User name required");
                return;
            }
            Account acc;
            if (accounts.ContainsKey(user))
            {
                acc = accounts[user];
                if (acc.Password != pass)
                {
                    LoginError(s, user, 2, "Wrong password");
                    return;
                }
                if (acc.Online != null && acc.Online != s)
                {
                    LoginError(s, user, 206, "User " + user + " is already logged in");
                    return;
                }
            }
            else
            {
                acc = new Account();
                acc.Id = accounts.Count + 1;
                acc.Name = user;
                acc.Password = pass;
                acc.Balance = settings.Balance;
                accounts[user] = acc;
                Log("new user " + user + " with balance " + acc.Balance);
            }
            Logout(s);
            acc.Online = s;
            s.Account = acc;
            Log("login " + user + " (id " + acc.Id + ", balance " + acc.Balance + ")");
            Send(s, Obj("t", "login", "id", acc.Id, "user", user, "data", Obj("balance", acc.Balance)));
        }

        void Logout(Session s)
        {
            if (s.Room != null)
            {
                s.Room.Members.Remove(s);
                s.Room = null;
            }
            if (s.Account != null)
            {
                s.Account.Online = null;
                s.Account = null;
            }
        }

        void Join(Session s, string name)
        {
            Room room = FindRoom(name);
            if (s.Account == null || room == null)
            {
                Send(s, Obj("t", "roomJoinError", "errorMessage", s.Account == null ? "Not logged in" : "Room " + name + " does not exist"));
                return;
            }
            if (s.Room != null)
            {
                s.Room.Members.Remove(s);
            }
            s.Room = room;
            room.Members.Add(s);
            Log(s.Account.Name + " joined " + name);
            Send(s, Obj("t", "roomJoin", "id", room.Id, "name", room.Name));
        }

        void Extension(Session s, string cmd, ISFSObject data)
        {
            Room room = s.Room;
            if (s.Account == null || room == null || !Prizes.ContainsKey(room.Name))
            {
                Log("extension " + cmd + " ignored: not in a game room");
                return;
            }
            if (cmd == "spawnMe")
            {
                Log(s.Account.Name + " spawned in " + room.Name);
                SendExt(s, "init", InitData(room, s.Account));
            }
            else if (cmd == "bet")
            {
                Bet(s, room, data.GetSFSArray("bets"));
            }
            else if (cmd == "close_game")
            {
                Log(s.Account.Name + " left " + room.Name);
                room.Members.Remove(s);
                s.Room = null;
                Send(s, Obj("t", "userExitRoom", "uid", s.Account.Id, "uname", s.Account.Name, "rid", room.Id, "rname", room.Name));
            }
            else
            {
                Log("extension " + cmd + " from " + s.Account.Name + " ignored");
            }
        }

        // Keys that "init" and "reset" share.
        SFSObject RoundData(Room room, int sec)
        {
            SFSArray chips = new SFSArray();
            int[] prizes = Prizes[room.Name];
            for (int section = 1; section < prizes.Length; section++)
            {
                if (prizes[section] > 0)
                {
                    chips.AddSFSObject(Obj("section", section, "prize", prizes[section]));
                }
            }
            return Obj("rules", Rules(room.Name), "single_bet_limit", SingleLimit, "double_bet_limit", DoubleLimit, "triple_bet_limit", TripleLimit,
                "spin_no", room.GameId, "sec", sec, "prize_chips", chips);
        }

        static string Rules(string game)
        {
            if (game == "STW1")
            {
                return "One number 0-9 is drawn. It pays 9 times the stake.";
            }
            if (game == "JJ1")
            {
                return "One of twelve cards is drawn. It pays 10 times the stake, shared by the cards of a group bet.";
            }
            return "A number 000-999 is drawn. Its last digit pays 9, its last two digits 90, all three 900 times the stake.";
        }

        SFSArray ResultArray(Room room)
        {
            int count = room.Name == "TC1" || room.Name == "AB1" ? 6 : 10;
            SFSArray arr = new SFSArray();
            for (int i = 0; i < room.Results.Count && i < count; i++)
            {
                arr.AddSFSObject(Obj("lucky_no", room.Results[i], "bonus", 1));
            }
            return arr;
        }

        SFSObject InitData(Room room, Account acc)
        {
            int sec = 0;
            if (room.Phase != "spinning")
            {
                sec = Math.Max(0, (int)Math.Ceiling((room.RoundEnd - DateTime.UtcNow).TotalSeconds));
            }
            SFSObject data = RoundData(room, sec);
            data.PutInt("id", acc.Id);
            data.PutInt("balance", acc.Balance);
            data.PutInt("inPlay", room.Bets.ContainsKey(acc) ? Stake(room.Bets[acc]) : 0);
            data.PutSFSArray("result", ResultArray(room));
            data.PutBool("power_spin_mode", false);
            data.PutBool("started", room.Phase != "spinning");
            return data;
        }

        static int Stake(ISFSArray bets)
        {
            int total = 0;
            foreach (ISFSObject bet in bets)
            {
                total += bet.GetInt("bet");
            }
            return total;
        }

        // Seats of a bet: [{seat, bet}] (TC1, STW1, AB1) or [{group_id, seats: [{seat}], bet}] (JJ1).
        static List<string> Seats(ISFSObject bet)
        {
            List<string> seats = new List<string>();
            ISFSArray group = bet.GetSFSArray("seats");
            if (group == null)
            {
                seats.Add(bet.GetText("seat"));
            }
            else
            {
                foreach (ISFSObject seat in group)
                {
                    seats.Add(seat.GetText("seat"));
                }
            }
            return seats;
        }

        static bool ValidSeat(string game, string seat)
        {
            int[] prizes = Prizes[game];
            if (string.IsNullOrEmpty(seat) || seat.Length >= prizes.Length || prizes[seat.Length] == 0)
            {
                return false;
            }
            foreach (char c in seat)
            {
                if (c < '0' || c > '9')
                {
                    return false;
                }
            }
            return game != "JJ1" || (seat[0] <= '2' && seat[1] <= '3');
        }

        void Bet(Session s, Room room, ISFSArray bets)
        {
            Account acc = s.Account;
            int available = acc.Balance + (room.Bets.ContainsKey(acc) ? Stake(room.Bets[acc]) : 0);
            bool valid = bets != null && room.Phase != "spinning";
            if (valid)
            {
                foreach (ISFSObject bet in bets)
                {
                    List<string> seats = Seats(bet);
                    valid = valid && bet.GetInt("bet") >= 0 && seats.Count > 0;
                    foreach (string seat in seats)
                    {
                        valid = valid && ValidSeat(room.Name, seat);
                    }
                }
            }
            if (!valid || Stake(bets) > available)
            {
                Log("bets of " + acc.Name + " in " + room.Name + " not saved");
                SendExt(s, "bet_not_saved", Obj("balance", acc.Balance));
                return;
            }
            acc.Balance = available - Stake(bets);
            room.Bets[acc] = bets;
            Log("bets of " + acc.Name + " in " + room.Name + ": " + bets.Count + " for " + Stake(bets) + ", balance " + acc.Balance);
            SendExt(s, "bet", Obj("balance", acc.Balance, "inplay", Stake(bets)));
        }

        string Draw(string game)
        {
            int n = settings.Lucky >= 0 ? settings.Lucky : random.Next(1000);
            if (game == "STW1")
            {
                return (n % 10).ToString();
            }
            if (game == "JJ1")
            {
                // card value from the tens digit mod 3, suit from the units digit mod 4 (as the client's wheel reduces them)
                return ((n / 10 % 10) % 3).ToString() + (n % 10 % 4).ToString();
            }
            return (n % 1000).ToString("D3");
        }

        // Wins by kind: [0] single, [1] double, [2] triple. A seat wins when the drawn number ends with it.
        static int[] Wins(string game, string lucky, ISFSArray bets)
        {
            int[] wins = new int[3];
            int[] prizes = Prizes[game];
            foreach (ISFSObject bet in bets)
            {
                List<string> seats = Seats(bet);
                foreach (string seat in seats)
                {
                    if (lucky.EndsWith(seat))
                    {
                        int win = bet.GetInt("bet") * prizes[seat.Length] / seats.Count;
                        int kind = game == "JJ1" ? (seats.Count == 1 ? 0 : 1) : seat.Length - 1;
                        wins[kind] += win;
                    }
                }
            }
            return wins;
        }

        void RoundLoop()
        {
            while (running)
            {
                lock (state)
                {
                    foreach (Room room in rooms)
                    {
                        if (Prizes.ContainsKey(room.Name))
                        {
                            Tick(room, DateTime.UtcNow);
                        }
                    }
                }
                Thread.Sleep(100);
            }
        }

        void Tick(Room room, DateTime now)
        {
            if (room.Phase == "betting" && now >= room.RoundEnd.AddSeconds(-5))
            {
                room.Phase = "stopped";
                SendAll(room, "stop_betting", new SFSObject());
            }
            else if (room.Phase == "stopped" && now >= room.RoundEnd)
            {
                Finish(room, now);
            }
            else if (room.Phase == "spinning" && now >= room.SpinEnd)
            {
                room.Phase = "betting";
                room.GameId++;
                room.RoundEnd = now.AddSeconds(settings.RoundSeconds);
                room.Bets.Clear();
                SendAll(room, "reset", RoundData(room, settings.RoundSeconds));
            }
        }

        void Finish(Room room, DateTime now)
        {
            string lucky = Draw(room.Name);
            room.Results.Insert(0, lucky);
            room.Phase = "spinning";
            int spin = settings.SpinSeconds > 0 ? settings.SpinSeconds : (room.Name == "STW1" ? 17 : 16);
            room.SpinEnd = now.AddSeconds(spin);
            Log(room.Name + " game " + room.GameId + ": lucky number " + lucky);
            AddRecord(null, room, lucky, 0, 0);
            Dictionary<Account, int[]> wins = new Dictionary<Account, int[]>();
            foreach (KeyValuePair<Account, ISFSArray> pair in room.Bets)
            {
                int[] won = Wins(room.Name, lucky, pair.Value);
                int total = won[0] + won[1] + won[2];
                pair.Key.Balance += total;
                if (total > 0)
                {
                    wins[pair.Key] = won;
                }
                AddRecord(pair.Key.Name, room, lucky, Stake(pair.Value), total);
                Log(pair.Key.Name + " played " + Stake(pair.Value) + ", won " + total + ", balance " + pair.Key.Balance);
            }
            foreach (Session s in room.Members)
            {
                SFSObject data = Obj("tc", lucky, "psv", 1, "gid", room.GameId, "lucky_nos", ResultArray(room));
                if (wins.ContainsKey(s.Account))
                {
                    int[] won = wins[s.Account];
                    data.PutInt("win", won[0] + won[1] + won[2]);
                    data.PutInt("single_bet_won", won[0]);
                    data.PutInt("double_bet_won", won[1]);
                    data.PutInt("triple_bet_won", won[2]);
                    data.PutInt("balance", s.Account.Balance);
                }
                SendExt(s, "lucky", data);
            }
        }

        void AddRecord(string user, Room room, string lucky, int played, int win)
        {
            Record rec = new Record();
            rec.User = user;
            rec.Game = room.Name;
            rec.GameId = room.GameId;
            rec.Lucky = lucky;
            rec.Played = played;
            rec.Win = win;
            rec.Time = DateTime.Now;
            records.Add(rec);
        }

        void HttpLoop()
        {
            while (running)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = http.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string body;
                lock (state)
                {
                    body = HistoryJson(ctx.Request.Url.AbsolutePath, ctx.Request.QueryString);
                }
                Log("GET " + ctx.Request.Url.PathAndQuery + (body == null ? " -> 404" : ""));
                ctx.Response.StatusCode = body == null ? 404 : 200;
                ctx.Response.ContentType = "application/json";
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(body == null ? "{}" : body);
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        // gameHistoryREST/index: the user's rounds of one game, newest first, 100 from the offset.
        // printerGameResultREST/listTodayGames: today's drawn numbers of one game, newest first, without chips, with the time.
        string HistoryJson(string path, System.Collections.Specialized.NameValueCollection query)
        {
            bool history = path == "/gameserver/gameHistoryREST/index";
            if (!history && path != "/gameserver/printerGameResultREST/listTodayGames")
            {
                return null;
            }
            string game = history ? query["gameName"] : query["game"];
            int offset;
            int.TryParse(query["offset"], out offset);
            List<Record> found = new List<Record>();
            for (int i = records.Count - 1; i >= 0; i--)
            {
                Record rec = records[i];
                if (rec.Game == game && (history ? rec.User != null && rec.User == query["username"] : rec.User == null && rec.Time.Date == DateTime.Today))
                {
                    found.Add(rec);
                }
            }
            System.Text.Json.Nodes.JsonArray data = new System.Text.Json.Nodes.JsonArray();
            for (int i = Math.Max(0, offset); i < found.Count && i < offset + 100; i++)
            {
                System.Text.Json.Nodes.JsonObject item = new System.Text.Json.Nodes.JsonObject();
                if (history)
                {
                    item["playedChips"] = found[i].Played;
                    item["winChips"] = found[i].Win;
                }
                item["gameId"] = found[i].GameId;
                item["bonusSpinVal"] = 1;
                item["luckyNo"] = found[i].Lucky;
                if (!history)
                {
                    item["time"] = found[i].Time.ToString("HH:mm:ss");
                }
                data.Add(item);
            }
            System.Text.Json.Nodes.JsonObject result = new System.Text.Json.Nodes.JsonObject();
            result["totalCount"] = found.Count;
            result["data"] = data;
            return result.ToJsonString();
        }
    }
}
