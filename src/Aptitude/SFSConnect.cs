/*
 * Wraps one SmartFox client. InitSmartFox must run before Connect or any request, because sfs
 * stays null until then. Update dispatches the client's events once per frame, and each handler
 * forwards to a C# event only if it has subscribers, so an event nobody listens to is skipped. A
 * successful login starts the lag monitor, reports the user name and balance, and joins "Lobby";
 * the first Lobby join after each login starts UDP. The only state kept between events is
 * lobbyJoined and lastLag.
 */
using System;
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

namespace Aptitude
{
    /// <summary>
    /// Owns the connection to the game server and raises each server event as one of the on...
    /// events below. Requests go to the room joined last.
    /// </summary>
    public class SFSConnect : MonoBehaviour
    {
        /// <summary>
        /// Cached after the first lookup; FindObjectOfType runs again only while nothing is cached.
        /// </summary>
        private static SFSConnect sfsConnect = null;
        public static SFSConnect Instance
        {
            get
            {
                if (sfsConnect == null)
                {
                    sfsConnect = FindObjectOfType<SFSConnect>();
                }
                return sfsConnect;
            }
        }

        public static bool IsInitialized
        {
            // True once a component exists and InitSmartFox has run on it.
            get { return Instance != null && Instance.sfs != null; }
        }

        public static bool IsConnected
        {
            get { return IsInitialized && Instance.sfs.IsConnected; }
        }

        public string host = "127.0.0.1";
        public int port = 9933;
        public string zone = "Aptitude";

        // A lag above this many milliseconds counts as a slow connection.
        public int slowLagLimit = 1000;

        public event Action<bool> onConnection;
        public event Action<string> onConnectionLost;
        public event Action onLogout;
        public event Action onUDPInitSuccess;
        public event Action<string> onUDPInitFailure;
        public event Action<string> onError;
        public event Action<string, string> onLoginError;
        public event Action onLoginSuccess;
        public event Action<string, string> onLobbyDataRecieved;
        public event Action<string> onRoomJoined;
        public event Action<string> onConStatusUpdate;
        public event Action onUserLeaveRoom;
        public event Action<string, ISFSObject> onExtensionResponse;
        public event Action<int> onPingPong;

        SmartFox sfs;
        bool lobbyJoined;
        int lastLag;

        public bool IsSlowInternetConnectivity
        {
            // The test is strictly greater: a 1200 ms lag counts as slow and exactly 1000 ms does
            // not. It reads the last ping-pong value, which is zero before any arrives.
            get { return lastLag > slowLagLimit; }
        }

        public void InitSmartFox()
        {
            if (sfs != null)
            {
                // The old client's listeners are removed, so any event it raises late no longer
                // reaches these handlers.
                sfs.RemoveAllEventListeners();
            }

            sfs = new SmartFox();

            sfs.AddEventListener(SFSEvent.CONNECTION, OnConnection);
            sfs.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
            sfs.AddEventListener(SFSEvent.LOGIN, OnLogin);
            sfs.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
            sfs.AddEventListener(SFSEvent.LOGOUT, OnLogout);
            sfs.AddEventListener(SFSEvent.ROOM_JOIN, OnRoomJoin);
            sfs.AddEventListener(SFSEvent.ROOM_JOIN_ERROR, OnRoomJoinError);
            sfs.AddEventListener(SFSEvent.USER_EXIT_ROOM, OnUserExitRoom);
            sfs.AddEventListener(SFSEvent.UDP_INIT, OnUDPInit);
            sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
            sfs.AddEventListener(SFSEvent.PING_PONG, OnPingPong);
        }

        public void Connect()
        {
            // The status is reported before the attempt; the outcome arrives later through
            // OnConnection.
            UpdateStatus("Connecting...");
            sfs.Connect(host, port);
        }

        void Update()
        {
            if (sfs != null)
            {
                // Queued client events are dispatched here, so every handler below runs during a
                // frame.
                sfs.ProcessEvents();
            }
        }

        public void OnApplicationQuit()
        {
            if (sfs != null && sfs.IsConnected)
            {
                // Only an open connection is closed. Host.Main also calls this directly when it
                // exits.
                sfs.Disconnect();
            }
        }

        #region Requests

        public void SendLoginRequest(string username, string password)
        {
            ISFSObject data = new SFSObject();
            // The application version travels with the login as the "version" parameter.
            data.PutUtfString("version", Application.version);

            sfs.Send(new LoginRequest(username, password, zone, data));
        }

        public void SendLogoutRequest()
        {
            sfs.Send(new LogoutRequest());
        }

        public void JoinRoom(string roomName)
        {
            sfs.Send(new JoinRoomRequest(roomName));
        }

        public void SendExtensionRequest(string cmd, ISFSObject data)
        {
            // The request goes to the room joined last: Lobby right after login, and a game room
            // once one has been joined.
            sfs.Send(new ExtensionRequest(cmd, data, sfs.LastJoinedRoom));
        }

        public User GetUserById(int id)
        {
            return sfs.UserManager.GetUserById(id);
        }

        #endregion

        #region Server events

        void OnConnection(BaseEvent evt)
        {
            bool success = (bool)evt.Params["success"];

            UpdateStatus(success ? "Connected" : "Connection failed");

            if (onConnection != null)
            {
                onConnection(success);
            }
        }

        void OnConnectionLost(BaseEvent evt)
        {
            string reason = (string)evt.Params["reason"];

            UpdateStatus("Connection lost: " + reason);

            if (onConnectionLost != null)
            {
                onConnectionLost(reason);
            }
        }

        void OnLogin(BaseEvent evt)
        {
            User user = (User)evt.Params["user"];
            ISFSObject data = (ISFSObject)evt.Params["data"];

            // The lobby is joined after every login, and UDP is set up when it is.
            lobbyJoined = false;
            // The lag monitor is turned on with interval 2 and queue size 3, and it drives
            // OnPingPong. OnLogout switches it off.
            sfs.EnableLagMonitor(true, 2, 3);

            if (onLoginSuccess != null)
            {
                onLoginSuccess();
            }

            if (onLobbyDataRecieved != null)
            {
                // The balance is read as an int and passed on as text, so 500 arrives as "500".
                onLobbyDataRecieved(user.Name, data.GetInt("balance").ToString());
            }

            // The lobby join is requested last, after the listeners have heard of the login.
            JoinRoom("Lobby");
        }

        void OnLoginError(BaseEvent evt)
        {
            if (onLoginError != null)
            {
                // The error code is passed on as text through ToString.
                onLoginError((string)evt.Params["errorMessage"], evt.Params["errorCode"].ToString());
            }
        }

        void OnLogout(BaseEvent evt)
        {
            sfs.EnableLagMonitor(false, 2, 3);

            if (onLogout != null)
            {
                onLogout();
            }
        }

        void OnRoomJoin(BaseEvent evt)
        {
            Room room = (Room)evt.Params["room"];

            if (onRoomJoined != null)
            {
                onRoomJoined(room.Name);
            }

            // Only the first Lobby join per login starts UDP, so later returns to the lobby do
            // not. onRoomJoined has already fired for every room before this check.
            if (room.Name == "Lobby" && !lobbyJoined)
            {
                lobbyJoined = true;
                sfs.InitUDP();
            }
        }

        void OnRoomJoinError(BaseEvent evt)
        {
            if (onError != null)
            {
                onError((string)evt.Params["errorMessage"]);
            }
        }

        void OnUserExitRoom(BaseEvent evt)
        {
            User user = (User)evt.Params["user"];

            // Only the user's own exit raises onUserLeaveRoom. MySelf is null before login, so
            // nothing fires then.
            if (sfs.MySelf != null && user.Id == sfs.MySelf.Id && onUserLeaveRoom != null)
            {
                onUserLeaveRoom();
            }
        }

        void OnUDPInit(BaseEvent evt)
        {
            if ((bool)evt.Params["success"])
            {
                if (onUDPInitSuccess != null)
                {
                    onUDPInitSuccess();
                }
            }
            else if (onUDPInitFailure != null)
            {
                // The message is fixed; the event passes on no reason from the client.
                onUDPInitFailure("UDP initialization failed");
            }
        }

        void OnExtensionResponse(BaseEvent evt)
        {
            if (onExtensionResponse != null)
            {
                onExtensionResponse((string)evt.Params["cmd"], (ISFSObject)evt.Params["params"]);
            }
        }

        void OnPingPong(BaseEvent evt)
        {
            // The value is stored before listeners run, so IsSlowInternetConnectivity already sees
            // it inside their handlers.
            lastLag = (int)evt.Params["lagValue"];

            if (onPingPong != null)
            {
                onPingPong(lastLag);
            }
        }

        void UpdateStatus(string message)
        {
            if (onConStatusUpdate != null)
            {
                onConStatusUpdate(message);
            }
        }

        #endregion
    }
}
