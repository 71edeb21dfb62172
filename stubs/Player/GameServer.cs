// Stand-in for the game server (SmartFox): it is not the game's server. It accepts the login and
// answers with the user of the player's settings, prints every request the client sends, echoes
// public messages, and delivers the server messages that the run gives through the client's
// event queue, the path a real message takes.
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace Player
{
    public sealed class GameServer : IServer
    {
        readonly Settings settings;
        readonly TextWriter output;
        SmartFox client;
        User user;
        Room lobby;

        public GameServer(Settings settings, TextWriter output)
        {
            this.settings = settings;
            this.output = output;
        }

        public void Connect(SmartFox client, ConfigData config)
        {
            this.client = client;
            output.WriteLine("-> connect " + config.Host + ":" + config.Port);
            // The connection always succeeds whatever the host and port, with no network use.
            client.Dispatch(new SFSEvent(SFSEvent.CONNECTION, new Dictionary<string, object> { { "success", true } }));
        }

        public void Request(SmartFox client, IRequest request)
        {
            switch (request)
            {
                // Any name and zone are accepted and the login never fails, unlike a SmartFox
                // server, which can answer with a login error.
                case LoginRequest login:
                    output.WriteLine("-> login " + login.UserName + " zone " + login.ZoneName);
                    user = new User(settings.sfsId, login.UserName);
                    lobby = new Room(1, login.ZoneName);
                    ISFSObject data = SFSObject.NewFromJsonData(System.Text.Json.JsonSerializer.Serialize(new
                    {
                        uid = settings.userId, chip = settings.chip, gold = settings.gold, vp = settings.vipPoint,
                        avatar = settings.avatar, unread = settings.unreadInbox, promotion = new { value = settings.promotion }, bonus_daily = settings.bonusDaily,
                        @event = settings.events,
                        payment = settings.payment, exchange = settings.exchange,
                        card_payment = new { card = settings.payment, sms = settings.payment, cardMobi = settings.payment, cardVietel = settings.payment, cardVina = settings.payment },
                        config = new { Mobifone = "1", Viettel = "1", Vinaphone = "1" },
                    }));
                    client.Dispatch(new SFSEvent(SFSEvent.LOGIN, new Dictionary<string, object> { { "user", user }, { "data", data } }));
                    client.Dispatch(new SFSEvent(SFSEvent.ROOM_JOIN, new Dictionary<string, object> { { "room", lobby } }));
                    break;
                case LogoutRequest _:
                    output.WriteLine("-> logout");
                    client.Dispatch(new SFSEvent(SFSEvent.LOGOUT, new Dictionary<string, object>()));
                    break;
                case PingPongRequest _:
                    output.WriteLine("-> ping");
                    // The event carries no lagValue here, unlike the SmartFox PING_PONG event,
                    // which reports the measured lag.
                    client.Dispatch(new SFSEvent(SFSEvent.PING_PONG, new Dictionary<string, object>()));
                    break;
                case ExtensionRequest ext:
                    output.WriteLine("-> " + ext.ExtCmd + " " + (ext.Params ?? new SFSObject()).ToJson() + (ext.Room != null ? " (room)" : ""));
                    break;
                case PublicMessageRequest msg:
                    output.WriteLine("-> chat " + msg.Message);
                    client.Dispatch(new SFSEvent(SFSEvent.PUBLIC_MESSAGE, new Dictionary<string, object> { { "message", msg.Message }, { "sender", user } }));
                    break;
            }
        }

        public void Disconnect(SmartFox client) { output.WriteLine("-> disconnect"); }

        bool Connected()
        {
            if (client != null && client.IsConnected) return true;
            output.WriteLine("server: no client is connected");
            return false;
        }

        /// <summary>An extension response: "cmd" and its params.</summary>
        public void Send(string json)
        {
            if (!Connected()) return;
            var all = (JsonObject)JsonNode.Parse(json);
            string cmd = all["cmd"]?.ToString();
            all.Remove("cmd");
            client.Dispatch(new SFSEvent(SFSEvent.EXTENSION_RESPONSE, new Dictionary<string, object> { { "cmd", cmd }, { "params", SFSObject.NewFromJsonData(all.ToJsonString()) } }));
        }

        public void Chat(string text)
        {
            if (Connected()) client.Dispatch(new SFSEvent(SFSEvent.PUBLIC_MESSAGE, new Dictionary<string, object> { { "message", text }, { "sender", new User(0, "server") } }));
        }

        public void Moderator(string json)
        {
            if (Connected()) client.Dispatch(new SFSEvent(SFSEvent.MODERATOR_MESSAGE, new Dictionary<string, object> { { "message", json }, { "sender", new User(0, "server") } }));
        }

        public void Drop()
        {
            // The reason "disconnect" is not one of the SmartFox client's disconnection reasons,
            // such as idle, kick, ban or manual.
            if (Connected()) client.Dispatch(new SFSEvent(SFSEvent.CONNECTION_LOST, new Dictionary<string, object> { { "reason", "disconnect" } }));
        }
    }
}
