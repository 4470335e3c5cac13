// Replacement for the SmartFox client: events raised to listeners.
using System.Collections;

namespace Sfs2X.Core
{
    public delegate void EventListenerDelegate(BaseEvent evt);

    public class BaseEvent
    {
        public string Type;
        public IDictionary Params;

        public BaseEvent(string type, IDictionary args)
        {
            Type = type;
            Params = args == null ? new Hashtable() : args;
        }
    }

    /// <summary>
    /// Only eleven event names are declared here, unlike Sfs2X's SFSEvent, which defines many more,
    /// such as PUBLIC_MESSAGE and USER_ENTER_ROOM.
    /// </summary>
    public class SFSEvent : BaseEvent
    {
        public const string CONNECTION = "connection";
        public const string CONNECTION_LOST = "connectionLost";
        public const string LOGIN = "login";
        public const string LOGIN_ERROR = "loginError";
        public const string LOGOUT = "logout";
        public const string ROOM_JOIN = "roomJoin";
        public const string ROOM_JOIN_ERROR = "roomJoinError";
        public const string USER_EXIT_ROOM = "userExitRoom";
        public const string EXTENSION_RESPONSE = "extensionResponse";
        public const string PING_PONG = "pingPong";
        public const string UDP_INIT = "udpInit";

        public SFSEvent(string type, IDictionary args) : base(type, args)
        {
        }
    }
}
