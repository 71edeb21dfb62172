// Stand-in for the SmartFox client (Sfs2X): the calls the game's SFS makes. It talks to no network:
// requests go to SmartFox.Server, the game-server stand-in that the player plugs in, and what that
// server sends back is queued and handed to the listeners when the game calls ProcessEvents.
using System.Collections.Generic;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace Sfs2X
{
    /// <summary>The server side of the stand-in, plugged in by the player.</summary>
    public interface IServer
    {
        void Connect(SmartFox client, ConfigData config);
        void Request(SmartFox client, IRequest request);
        void Disconnect(SmartFox client);
    }

    public class SmartFox
    {
        public static IServer Server;

        readonly Dictionary<string, List<EventListenerDelegate>> listeners = new Dictionary<string, List<EventListenerDelegate>>();
        readonly Queue<BaseEvent> queue = new Queue<BaseEvent>();

        public bool IsConnected { get; private set; }
        public User MySelf { get; private set; }
        public Room LastJoinedRoom { get; private set; }

        public void AddEventListener(string eventType, EventListenerDelegate listener)
        {
            if (!listeners.TryGetValue(eventType, out List<EventListenerDelegate> list)) listeners[eventType] = list = new List<EventListenerDelegate>();
            list.Add(listener);
        }

        /// <summary>
        /// Unlike the real client, which opens a socket to config.Host and config.Port, this one
        /// never touches the network. With no Server plugged in it queues a failed CONNECTION
        /// event; otherwise it hands the config to Server, which must queue the CONNECTION event
        /// itself through Dispatch.
        /// </summary>
        public void Connect(ConfigData config)
        {
            if (Server == null) { Dispatch(new SFSEvent(SFSEvent.CONNECTION, new Dictionary<string, object> { { "success", false } })); return; }
            Server.Connect(this, config);
        }

        public void Send(IRequest request)
        {
            if (!IsConnected) return;
            Server.Request(this, request);
        }

        public void Disconnect()
        {
            if (!IsConnected) return;
            IsConnected = false;
            MySelf = null;
            LastJoinedRoom = null;
            Server?.Disconnect(this);
        }

        /// <summary>Queues an event from the server; the client's own state changes when it is processed.</summary>
        public void Dispatch(BaseEvent evt) { queue.Enqueue(evt); }

        public void ProcessEvents()
        {
            while (queue.Count > 0)
            {
                BaseEvent evt = queue.Dequeue();
                switch (evt.Type)
                {
                    case SFSEvent.CONNECTION: IsConnected = (bool)evt.Params["success"]; break;
                    case SFSEvent.CONNECTION_LOST: IsConnected = false; MySelf = null; LastJoinedRoom = null; break;
                    case SFSEvent.LOGIN: MySelf = (User)evt.Params["user"]; break;
                    case SFSEvent.ROOM_JOIN: LastJoinedRoom = (Room)evt.Params["room"]; break;
                }
                if (listeners.TryGetValue(evt.Type, out List<EventListenerDelegate> list))
                    foreach (EventListenerDelegate l in list.ToArray()) l(evt);
            }
        }
    }
}

namespace Sfs2X.Util
{
    public class ConfigData
    {
        public string Host = "127.0.0.1";
        public int Port = 9933;
        public string Zone = "";
    }
}

namespace Sfs2X.Core
{
    public delegate void EventListenerDelegate(BaseEvent evt);

    public class BaseEvent
    {
        public string Type { get; private set; }
        public IDictionary<string, object> Params { get; private set; }

        public BaseEvent(string type, IDictionary<string, object> args)
        {
            Type = type;
            Params = args ?? new Dictionary<string, object>();
        }
    }

    public class SFSEvent : BaseEvent
    {
        public const string CONNECTION = "connection";
        public const string CONNECTION_LOST = "connectionLost";
        public const string LOGIN = "login";
        public const string LOGIN_ERROR = "loginError";
        public const string LOGOUT = "logout";
        public const string ROOM_JOIN = "roomJoin";
        public const string EXTENSION_RESPONSE = "extensionResponse";
        public const string PUBLIC_MESSAGE = "publicMessage";
        public const string MODERATOR_MESSAGE = "moderatorMessage";
        public const string PING_PONG = "pingPong";

        public SFSEvent(string type, IDictionary<string, object> args) : base(type, args) { }
    }
}

namespace Sfs2X.Entities
{
    public class User
    {
        public int Id { get; private set; }
        public string Name { get; private set; }
        public User(int id, string name) { Id = id; Name = name; }
    }

    public class Room
    {
        public int Id { get; private set; }
        public string Name { get; private set; }
        public Room(int id, string name) { Id = id; Name = name; }
    }
}

namespace Sfs2X.Requests
{
    public interface IRequest { }

    public class LoginRequest : IRequest
    {
        public string UserName { get; private set; }
        public string Password { get; private set; }
        public string ZoneName { get; private set; }
        public ISFSObject Params { get; private set; }

        public LoginRequest(string userName, string password, string zoneName, ISFSObject parameters = null)
        {
            UserName = userName; Password = password; ZoneName = zoneName; Params = parameters;
        }
    }

    public class LogoutRequest : IRequest { }

    public class PingPongRequest : IRequest { }

    public class ExtensionRequest : IRequest
    {
        public string ExtCmd { get; private set; }
        public ISFSObject Params { get; private set; }
        public Room Room { get; private set; }

        public ExtensionRequest(string extCmd, ISFSObject parameters, Room room = null) { ExtCmd = extCmd; Params = parameters; Room = room; }
    }

    public class PublicMessageRequest : IRequest
    {
        public string Message { get; private set; }
        public PublicMessageRequest(string message) { Message = message; }
    }
}
