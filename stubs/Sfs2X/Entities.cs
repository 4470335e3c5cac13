// Replacement for the SmartFox client: users and rooms.
using System.Collections.Generic;

namespace Sfs2X.Entities
{
    /// <summary>
    /// Only Id and Name are declared here, while the Sfs2X User and Room interfaces also have
    /// members such as IsItMe and IsGame.
    /// </summary>
    public interface User
    {
        int Id { get; }
        string Name { get; }
    }

    public interface Room
    {
        int Id { get; }
        string Name { get; }
    }

    public class SFSUser : User
    {
        int id;
        string name;

        public SFSUser(int id, string name)
        {
            this.id = id;
            this.name = name;
        }

        public int Id { get { return id; } }
        public string Name { get { return name; } }
    }

    public class SFSRoom : Room
    {
        int id;
        string name;

        public SFSRoom(int id, string name)
        {
            this.id = id;
            this.name = name;
        }

        public int Id { get { return id; } }
        public string Name { get { return name; } }
    }
}

namespace Sfs2X
{
    public class UserManager
    {
        Dictionary<int, Sfs2X.Entities.User> users = new Dictionary<int, Sfs2X.Entities.User>();

        internal void Add(Sfs2X.Entities.User user)
        {
            lock (users)
            {
                users[user.Id] = user;
            }
        }

        public Sfs2X.Entities.User GetUserById(int id)
        {
            Sfs2X.Entities.User user;
            lock (users)
            {
                users.TryGetValue(id, out user);
            }
            return user;
        }
    }
}
