/*
 * Owns one SmartFox client for the whole session. Instance creates it lazily on a GameObject that
 * survives scene loads, Awake registers listeners that turn server events into controller
 * messages, and Update pumps the client's event queue. Login connects when needed and sends the
 * login from the connect event, keeping the credentials and callbacks in between. OnLogin copies
 * the login data into MyInfo and GameHelper before calling back. Later extension answers reach the
 * current scene's controller through Notify, and requests go either to the zone or to the last
 * joined room.
 */
using System;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;
using SimpleJSON;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The game server connection, kept across scene loads. It logs in, sends the game's requests to the zone or
/// to the room the user is in, and hands every message from the server to the active scene's controller.
/// </summary>
public class SFS : MonoBehaviour
{
    /// <summary>Where the game server is; the player's stand-in answers on this machine.</summary>
    public static string Host = "127.0.0.1";
    public static int Port = 9933;
    public static string Zone = "Game";

    /// <summary>The controller that takes the server's messages, by scene.</summary>
    private static readonly Dictionary<string, string> controllers = new Dictionary<string, string>
    {
        { GameScene.HomeSceneV2.ToString(), "HomeControllerV2" },
        { GameScene.WaitingRoom.ToString(), "LobbyController" },
        { GameScene.TLMNScene.ToString(), "TLMNRoomController" },
        { GameScene.PhomScene.ToString(), "PhomRoomController" },
        { GameScene.XTScene.ToString(), "ControllerXT.XTInGameController" }
    };

    private static SFS instance;
    private SmartFox sfs;
    private string userName, password;
    private BaseCallBack.onCallBack onLoggedIn;
    private BaseCallBack.onCallBackString onLoginError;
    private float pingTime;

    public static SFS Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("SFS");
                DontDestroyOnLoad(go);
                // AddComponent runs Awake at once, so the SmartFox client and its listeners exist
                // before Instance returns.
                instance = go.AddComponent<SFS>();
            }
            return instance;
        }
    }

    void Awake()
    {
        sfs = new SmartFox();
        sfs.AddEventListener(SFSEvent.CONNECTION, OnConnection);
        sfs.AddEventListener(SFSEvent.CONNECTION_LOST, evt => Notify("OnConnectionLost", null));
        sfs.AddEventListener(SFSEvent.LOGIN, OnLogin);
        sfs.AddEventListener(SFSEvent.LOGIN_ERROR, evt => onLoginError((string)evt.Params["errorMessage"]));
        // Each extension answer becomes a GamePacket of its command and parameters and goes to
        // OnSFSResponse on the scene's controller.
        sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, evt => Notify("OnSFSResponse", new GamePacket((string)evt.Params["cmd"], (ISFSObject)evt.Params["params"])));
        sfs.AddEventListener(SFSEvent.PUBLIC_MESSAGE, evt => Notify("OnPublicMsg", evt.Params["message"]));
        sfs.AddEventListener(SFSEvent.MODERATOR_MESSAGE, evt => Notify("OnModeratorMessage", evt.Params["message"]));
        // Milliseconds since Ping, with ties rounded to even. For example, an answer 0.0376 s
        // after the request shows "38 ms".
        sfs.AddEventListener(SFSEvent.PING_PONG, evt => { if (PingPongManager.instance != null) PingPongManager.instance.Show((int)System.Math.Round((Time.realtimeSinceStartup - pingTime) * 1000) + " ms"); });
    }

    void Update()
    {
        // Handlers registered in Awake fire only inside this call, so they run on Unity's main
        // thread.
        sfs.ProcessEvents();
    }

    public void Login(string _userName, string _password, BaseCallBack.onCallBack _onLoggedIn, BaseCallBack.onCallBackString _onError)
    {
        userName = _userName;
        password = _password;
        onLoggedIn = _onLoggedIn;
        onLoginError = _onError;
        // The credentials and callbacks are stored because, when there is no connection yet, the
        // login is sent later from OnConnection.
        if (sfs.IsConnected)
            sfs.Send(new LoginRequest(userName, password, Zone));
        else
            sfs.Connect(new ConfigData { Host = Host, Port = Port, Zone = Zone });
    }

    private void OnConnection(BaseEvent evt)
    {
        if ((bool)evt.Params["success"])
            sfs.Send(new LoginRequest(userName, password, Zone));
        else
            onLoginError("Mất kết nối với máy chủ.");
    }

    /// <summary>The login answer: the user, and the data that fills MyInfo and the server's flags.</summary>
    private void OnLogin(BaseEvent evt)
    {
        User user = (User)evt.Params["user"];
        ISFSObject data = (ISFSObject)evt.Params["data"];
        MyInfo.SFS_ID = user.Id;
        MyInfo.NAME = user.Name;
        MyInfo.ID = data.GetUtfString("uid");
        MyInfo.CHIP = data.GetLong("chip");
        MyInfo.GOLD = data.GetLong("gold");
        MyInfo.VIPPOINT = data.GetInt("vp");
        MyInfo.AvatarName = data.GetUtfString("avatar");
        MyInfo.UNREAD_INBOX = data.GetInt("unread");
        // Missing promotion or event data parse as an empty JSON object or array, so later readers
        // get a node rather than null.
        MyInfo.PROMOTION_IN_APP = JSONNode.Parse(data.ContainsKey("promotion") ? data.GetSFSObject("promotion").ToJson() : "{}");
        GameHelper.IsHaveBonusDaily = data.GetInt("bonus_daily");
        GameHelper.nodeEventData = JSONNode.Parse(data.ContainsKey("event") ? data.GetSFSArray("event").ToJson() : "[]");
        GameHelper.EnablePayment = data.GetBool("payment");
        GameHelper.EnableExchange = data.GetBool("exchange");
        // A missing card_payment or config falls back to an empty object, so the reads below need
        // no null checks.
        ISFSObject card = data.GetSFSObject("card_payment") ?? new SFSObject();
        GameHelper.CardPayment = new GameHelper.CardPaymentConfig { card = card.GetBool("card"), sms = card.GetBool("sms"), cardMobi = card.GetBool("cardMobi"), cardVietel = card.GetBool("cardVietel"), cardVina = card.GetBool("cardVina") };
        ISFSObject config = data.GetSFSObject("config") ?? new SFSObject();
        // Keys are written one at a time, so entries already in dicConfig that the server omits
        // keep their values.
        foreach (string key in config.GetKeys())
            GameHelper.dicConfig[key] = config.GetUtfString(key);
        // The callback runs last, so it sees MyInfo and GameHelper fully set.
        onLoggedIn();
    }

    /// <summary>Calls the active scene's controller, where it has that method.</summary>
    private void Notify(string method, object value)
    {
        string name;
        // Scenes missing from the table, LoginScene among them, get no message.
        if (!controllers.TryGetValue(SceneManager.GetActiveScene().name, out name))
            return;
        Type type = Type.GetType(name);
        // Type.GetType needs the full type name, which is why XTInGameController is listed with
        // its namespace. FindObjectOfType then looks for an active instance of that type.
        MonoBehaviour controller = type == null ? null : FindObjectOfType(type) as MonoBehaviour;
        if (controller != null)
            controller.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
    }

    public void SendZoneRequest(GamePacket gp)
    {
        sfs.Send(new ExtensionRequest(gp.cmd, gp.param));
    }

    public void SendRoomRequest(GamePacket gp)
    {
        // The target is whichever room the client joined last, so a room must be joined before
        // this is called.
        sfs.Send(new ExtensionRequest(gp.cmd, gp.param, sfs.LastJoinedRoom));
    }

    public void RequestJoinGameLobbyRoom(int gid)
    {
        GamePacket gp = new GamePacket("5");
        gp.Put("gid", gid);
        SendZoneRequest(gp);
    }

    /// <summary>Asks the server to send the user's data again; it answers "122".</summary>
    public void SendZoneRefreshData()
    {
        SendZoneRequest(new GamePacket("122"));
    }

    /// <summary>Measures the time the server takes to answer; PingPongManager shows it.</summary>
    public void Ping()
    {
        pingTime = Time.realtimeSinceStartup;
        sfs.Send(new PingPongRequest());
    }

    public void SendPublicMsg(string msg)
    {
        sfs.Send(new PublicMessageRequest(msg));
    }

    /// <summary>Logs out, forgets the saved password and goes back to the LoginScene.</summary>
    public void LogOut()
    {
        sfs.Send(new LogoutRequest());
        // After the disconnect IsConnected is false, so the next Login connects afresh through
        // OnConnection.
        sfs.Disconnect();
        PlayerPrefs.DeleteKey("password");
        GameHelper.ChangeScene(GameScene.LoginScene);
    }
}
