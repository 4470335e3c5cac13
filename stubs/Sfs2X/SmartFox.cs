// Replacement for the SmartFox client: one TCP connection to the stand-in game server.
// Messages are framed by WireCodec; an SFSObject's "t" names the message (login, logout, join, ext, ping, udp / login, loginError, logout, roomJoin, roomJoinError, userExitRoom, ext, pong, udpInit).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace Sfs2X
{
    public class SmartFox
    {
        TcpClient client;
        NetworkStream stream;
        object sendLock = new object();
        List<BaseEvent> queue = new List<BaseEvent>();
        Dictionary<string, List<EventListenerDelegate>> listeners = new Dictionary<string, List<EventListenerDelegate>>();
        /// <summary>
        /// Rooms live only in this map and are made on the first mention of an id; unlike the
        /// SmartFox client, there is no RoomManager or JoinedRooms list, and a Room is never
        /// dropped from the map.
        /// </summary>
        Dictionary<int, Room> rooms = new Dictionary<int, Room>();
        UserManager userManager = new UserManager();
        User mySelf;
        Room lastJoinedRoom;
        bool connected;
        bool manualDisconnect;
        Timer lagTimer;
        int lagQueueSize = 10;
        List<int> lagValues = new List<int>();

        public bool IsConnected { get { return connected; } }
        public User MySelf { get { return mySelf; } }
        public Room LastJoinedRoom { get { return lastJoinedRoom; } }
        public UserManager UserManager { get { return userManager; } }

        public void AddEventListener(string eventType, EventListenerDelegate listener)
        {
            lock (listeners)
            {
                if (!listeners.ContainsKey(eventType))
                {
                    listeners[eventType] = new List<EventListenerDelegate>();
                }
                listeners[eventType].Add(listener);
            }
        }

        public void RemoveAllEventListeners()
        {
            lock (listeners)
            {
                listeners.Clear();
            }
        }

        public void Connect(string host, int port)
        {
            manualDisconnect = false;
            Thread t = new Thread(delegate ()
            {
                TcpClient c = new TcpClient();
                try
                {
                    c.Connect(host, port);
                }
                catch (Exception e)
                {
                    c.Dispose();
                    Hashtable fail = new Hashtable();
                    fail["success"] = false;
                    fail["errorMessage"] = e.Message;
                    Enqueue(SFSEvent.CONNECTION, fail);
                    return;
                }
                client = c;
                stream = c.GetStream();
                connected = true;
                Hashtable ok = new Hashtable();
                ok["success"] = true;
                ok["errorMessage"] = "";
                Enqueue(SFSEvent.CONNECTION, ok);
                ReadLoop(c, stream);
            });
            t.IsBackground = true;
            t.Start();
        }

        public void Disconnect()
        {
            if (!connected)
            {
                return;
            }
            manualDisconnect = true;
            Close();
            Hashtable args = new Hashtable();
            args["reason"] = "manual";
            Enqueue(SFSEvent.CONNECTION_LOST, args);
        }

        void Close()
        {
            connected = false;
            EnableLagMonitor(false, 0, 0);
            if (client != null)
            {
                client.Close();
            }
            mySelf = null;
            lastJoinedRoom = null;
        }

        public void Send(IRequest request)
        {
            Write(request.ToMessage());
        }

        public void InitUDP()
        {
            SFSObject msg = new SFSObject();
            msg.PutText("t", "udp");
            Write(msg);
        }

        public void EnableLagMonitor(bool enabled, int interval, int queueSize)
        {
            if (lagTimer != null)
            {
                lagTimer.Dispose();
                lagTimer = null;
            }
            if (!enabled)
            {
                return;
            }
            lagQueueSize = queueSize > 0 ? queueSize : 1;
            lock (lagValues)
            {
                lagValues.Clear();
            }
            lagTimer = new Timer(delegate (object state)
            {
                SFSObject ping = new SFSObject();
                ping.PutText("t", "ping");
                ping.PutText("sent", DateTime.UtcNow.Ticks.ToString());
                Write(ping);
            }, null, interval * 1000, interval * 1000);
        }

        public void ProcessEvents()
        {
            List<BaseEvent> events;
            lock (queue)
            {
                events = new List<BaseEvent>(queue);
                queue.Clear();
            }
            foreach (BaseEvent evt in events)
            {
                List<EventListenerDelegate> list = null;
                lock (listeners)
                {
                    if (listeners.ContainsKey(evt.Type))
                    {
                        list = new List<EventListenerDelegate>(listeners[evt.Type]);
                    }
                }
                if (list == null)
                {
                    continue;
                }
                foreach (EventListenerDelegate listener in list)
                {
                    listener(evt);
                }
            }
        }

        void Enqueue(string type, Hashtable args)
        {
            lock (queue)
            {
                queue.Add(new SFSEvent(type, args));
            }
        }

        void Write(SFSObject msg)
        {
            NetworkStream s = stream;
            if (!connected || s == null)
            {
                return;
            }
            try
            {
                WireCodec.Write(s, msg, sendLock);
            }
            catch (Exception)
            {
                // the reader notices the lost socket
            }
        }

        void ReadLoop(TcpClient c, NetworkStream s)
        {
            try
            {
                while (true)
                {
                    SFSObject msg = WireCodec.Read(s);
                    if (msg == null)
                    {
                        break;
                    }
                    Handle(msg);
                }
            }
            catch (Exception)
            {
            }
            if (client == c && connected && !manualDisconnect)
            {
                Close();
                Hashtable args = new Hashtable();
                args["reason"] = "unknown";
                Enqueue(SFSEvent.CONNECTION_LOST, args);
            }
        }

        Room GetRoom(int id, string name)
        {
            lock (rooms)
            {
                if (!rooms.ContainsKey(id))
                {
                    rooms[id] = new SFSRoom(id, name);
                }
                return rooms[id];
            }
        }

        // Server message "t" -> event type; the other keys of the message become the event's params.
        static readonly Dictionary<string, string> EventTypes = new Dictionary<string, string>
        {
            { "login", SFSEvent.LOGIN }, { "loginError", SFSEvent.LOGIN_ERROR }, { "logout", SFSEvent.LOGOUT },
            { "roomJoin", SFSEvent.ROOM_JOIN }, { "roomJoinError", SFSEvent.ROOM_JOIN_ERROR }, { "userExitRoom", SFSEvent.USER_EXIT_ROOM },
            { "ext", SFSEvent.EXTENSION_RESPONSE }, { "pong", SFSEvent.PING_PONG }, { "udpInit", SFSEvent.UDP_INIT },
        };

        void Handle(SFSObject msg)
        {
            string t = msg.GetText("t");
            if (t == null || !EventTypes.ContainsKey(t))
            {
                return;
            }
            Hashtable args = new Hashtable();
            foreach (string key in msg.GetKeys())
            {
                if (key != "t")
                {
                    args[key] = key == "errorCode" ? (object)(short)msg.GetInt(key) : msg.Get(key);
                }
            }
            if (t == "login")
            {
                User user = new SFSUser(msg.GetInt("id"), msg.GetText("user"));
                userManager.Add(user);
                mySelf = user;
                args["user"] = user;
            }
            else if (t == "logout")
            {
                mySelf = null;
                lastJoinedRoom = null;
            }
            else if (t == "roomJoin")
            {
                lastJoinedRoom = GetRoom(msg.GetInt("id"), msg.GetText("name"));
                args["room"] = lastJoinedRoom;
            }
            else if (t == "userExitRoom")
            {
                User user = userManager.GetUserById(msg.GetInt("uid"));
                if (user == null)
                {
                    user = new SFSUser(msg.GetInt("uid"), msg.GetText("uname"));
                    userManager.Add(user);
                }
                Room room = GetRoom(msg.GetInt("rid"), msg.GetText("rname"));
                if (user == mySelf && room == lastJoinedRoom)
                {
                    lastJoinedRoom = null;
                }
                args["user"] = user;
                args["room"] = room;
            }
            else if (t == "pong")
            {
                int lag = (int)((DateTime.UtcNow.Ticks - long.Parse(msg.GetText("sent"))) / TimeSpan.TicksPerMillisecond);
                int sum = 0;
                lock (lagValues)
                {
                    lagValues.Add(lag);
                    while (lagValues.Count > lagQueueSize)
                    {
                        lagValues.RemoveAt(0);
                    }
                    foreach (int v in lagValues)
                    {
                        sum += v;
                    }
                    args["lagValue"] = sum / lagValues.Count;
                }
            }
            Enqueue(EventTypes[t], args);
        }
    }
}
