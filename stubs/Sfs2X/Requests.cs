// Replacement for the SmartFox client: requests sent to the server.
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
    public interface IRequest
    {
        SFSObject ToMessage();
    }

    public class LoginRequest : IRequest
    {
        string userName, password, zoneName;
        ISFSObject parameters;

        public LoginRequest(string userName, string password, string zoneName, ISFSObject parameters)
        {
            this.userName = userName;
            this.password = password;
            this.zoneName = zoneName;
            this.parameters = parameters;
        }

        public SFSObject ToMessage()
        {
            SFSObject msg = new SFSObject();
            msg.PutText("t", "login");
            msg.PutText("user", userName);
            msg.PutText("pass", password);
            msg.PutText("zone", zoneName);
            msg.PutSFSObject("params", parameters == null ? new SFSObject() : parameters);
            return msg;
        }
    }

    public class LogoutRequest : IRequest
    {
        public SFSObject ToMessage()
        {
            SFSObject msg = new SFSObject();
            msg.PutText("t", "logout");
            return msg;
        }
    }

    public class JoinRoomRequest : IRequest
    {
        string roomName;

        /// <summary>
        /// Only a room name is taken; the SmartFox client's JoinRoomRequest also accepts a Room or
        /// a numeric id, plus a password, a room to leave and a spectator flag.
        /// </summary>
        public JoinRoomRequest(string roomName)
        {
            this.roomName = roomName;
        }

        public SFSObject ToMessage()
        {
            SFSObject msg = new SFSObject();
            msg.PutText("t", "join");
            msg.PutText("room", roomName);
            return msg;
        }
    }

    public class ExtensionRequest : IRequest
    {
        string extCmd;
        ISFSObject parameters;
        Room room;

        public ExtensionRequest(string extCmd, ISFSObject parameters, Room room)
        {
            this.extCmd = extCmd;
            this.parameters = parameters;
            this.room = room;
        }

        public SFSObject ToMessage()
        {
            SFSObject msg = new SFSObject();
            msg.PutText("t", "ext");
            msg.PutText("cmd", extCmd);
            msg.PutInt("room", room == null ? -1 : room.Id);
            msg.PutSFSObject("params", parameters == null ? new SFSObject() : parameters);
            return msg;
        }
    }
}
