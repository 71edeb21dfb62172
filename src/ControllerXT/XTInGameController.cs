/*
 * Drives one table of a five-seat card game: it turns server packets into changes to seat state,
 * card faces, bets, buttons and sounds, and turns button presses into room requests. OnSFSResponse
 * handles a few commands at once (room info, the local player leaving, countdowns, start of game,
 * failure, invite list, kick) and queues the rest. Queued packets run one at a time through
 * HandleGamePacketQueue, gated by WorkDone, and each handler ends by calling
 * HandleNextWorkInQueue, sometimes only after a dealing animation finishes. Server seats are
 * turned into client seats so the local player always sits at index 0. Seat arrays, the id-to-seat
 * map, bet totals and the table state are shared by all handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;
using Sfs2X.Util;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using HelperXT;
using ViewXT;
using ConstXT;

namespace ControllerXT
{
    public class XTInGameController : MonoBehaviour
    {

        [SerializeField]
        XTDataHelper DataHelper;

        [SerializeField]
        XTInGameView View;

        [SerializeField]
        XTCardView CardView;

        [SerializeField]
        XTPlayerView[] InfoAllView;

        [SerializeField]
        XTCountDownPickCard CountDownPickCard;

        [SerializeField]
        PopupInviteManager popupInvite;

        [SerializeField]
        PopupAlertManager popupAlert;

        [SerializeField]
        private CountDownManager CountDown;

        /// <summary>
        /// Per-player entry stake; the default is replaced by the room's "bm" value in RspRoomInfo
        /// and is charged to each player when a game starts.
        /// </summary>
        long CASH_IN = 1000;

        /// <summary>
        /// Card ids per client seat, five slots each; the entry is null when the seat is empty,
        /// when its player has folded, or after the seat is cleared.
        /// </summary>
        int[][] HandCardsAll;
        /// <summary>
        /// Player data per client seat; index 0 is the local player. Init fills all five entries,
        /// so later loops can read them without null checks.
        /// </summary>
        BaseUserInfo[] InfoAll;

        /// <summary>
        /// Server seat index of the local player, found in RspRoomInfo and used by PosClient to
        /// rotate every other seat.
        /// </summary>
        int UserPosSV;

        bool isHost = false;
        /// <summary>
        /// Set to 2 after the first two cards are dealt and raised by one for each later card;
        /// ShowBtnActions enables the quarter raise once it passes 3.
        /// </summary>
        int TurnRound;
        /// <summary>
        /// True at the start of each betting round and cleared when the local player raises; it
        /// sets whether the raise-up control is shown.
        /// </summary>
        bool IsFirstRaise;

        TableState State = TableState.Waiting;

        /// <summary>
        /// Maps a player's server id to a client seat. Entries are only added or overwritten here,
        /// so a lookup for an id never seen throws.
        /// </summary>
        Dictionary<int, int> dictIdPos;

        /// <summary>
        /// Number of cards each player holds in the current game, used as the slot index of the
        /// next card dealt.
        /// </summary>
        int CurrentHandCardsCount;

        /// <summary>
        /// Amount of the latest raise in this betting round; it is reset to 0 whenever a card is
        /// dealt.
        /// </summary>
        long BetCurrent;
        /// <summary>
        /// Pot shown on the table: CASH_IN times the player count at the start, then the server's
        /// "ttb" total after each raise.
        /// </summary>
        long BetTotal;

        [SerializeField]
        PopupFullManager popupFull;

        public delegate void CallBack();

        /// <summary>
        /// Packets waiting to be handled in order; only HandleNextWorkInQueue removes them.
        /// </summary>
        Queue<GamePacket> GamePacketQueue = new Queue<GamePacket>();
        private readonly object SyncLock = new object();
        /// <summary>
        /// True while no queued packet is being handled. A handler sets it false when it starts,
        /// and HandleNextWorkInQueue sets it true again before it takes the next packet.
        /// </summary>
        bool WorkDone = true;

        enum TableState
        {
            Waiting,
            CountDown,
            Started,
            Result
        }

        CallBack resultComplete;

        SFS sfs;

        /* Sound */
        private void PlaySound(string _sound = "Sounds/Common/Click")
        {
            // Called with no argument, the default click sound is played.
            SoundManager.PlaySound(_sound);
        }

        /// <summary>
        /// Sound paths for one kind of action. Each PlaySound helper below plays one path from its
        /// array, chosen at random.
        /// </summary>
        string[] SoundAllMoney = new string[] 
        {
            "Sounds/XiTo/AllMoney/ChoiToiBenLuonNe",
            "Sounds/XiTo/AllMoney/ChoiToiBenLuonNeCon",
            "Sounds/XiTo/AllMoney/ToHetLuonNeMay",
        };

        string[] SoundAllIn = new string[] 
        {
            "Sounds/XiTo/AllIn/BacNaoDamTheo",
            "Sounds/XiTo/AllIn/BaiNhoThiUpNhanh",
            "Sounds/XiTo/AllIn/CoGioiThiToTatCaLuonDi",
            "Sounds/XiTo/AllIn/CoNgonThiTheoDi",
            "Sounds/XiTo/AllIn/ToTatCaLuonNe",
        };

        string[] SoundCall = new string[] 
        {
            "Sounds/XiTo/Call/Theo",
            "Sounds/XiTo/Call/TheoLuon",
            "Sounds/XiTo/Call/TheoLuonNeMay",
            "Sounds/XiTo/Call/TheoNe",
        };

        string[] SoundCheck = new string[] 
        {
            "Sounds/XiTo/Check/BacToDiHaha",
            "Sounds/XiTo/Check/NhuongToDo",
        };

        string[] SoundFold = new string[] 
        {
            "Sounds/XiTo/Fold/UpNhe",
            "Sounds/XiTo/Fold/UpThoiBaiXauQua",
        };

        string[] SoundRaise = new string[] 
        {
            "Sounds/XiTo/Raise/To",
            "Sounds/XiTo/Raise/ToNe",
        };

        string[] SoundRaiseDouble = new string[] 
        {
            "Sounds/XiTo/RaiseDouble/GapDoiLuonNe",
            "Sounds/XiTo/RaiseDouble/GapDoiNeCon",
            "Sounds/XiTo/RaiseDouble/ToGapDoiNe",
        };

        string[] SoundRaisePart2 = new string[] 
        {
            "Sounds/XiTo/RaisePart2/MotPhanHaiLuonNe",
            "Sounds/XiTo/RaisePart2/ToMotPhanHaiNe",
        };

        string[] SoundRaisePart4 = new string[] 
        {
            "Sounds/XiTo/RaisePart4/MotPhanTuNhaCacBac",
            "Sounds/XiTo/RaisePart4/ToMotPhanTuNe",
        };

        void PlaySoundAllIn()
        {
            // Random.Range with int arguments excludes the upper bound, so any index from 0 to
            // Length-1 can be chosen.
            int idxRandom = UnityEngine.Random.Range(0, SoundAllIn.Length);
            PlaySound(SoundAllIn[idxRandom]);
        }

        void PlaySoundAllMoney()
        {
            int idxRandom = UnityEngine.Random.Range(0, SoundAllMoney.Length);
            PlaySound(SoundAllMoney[idxRandom]);
        }

        void PlaySoundCall()
        {
            int idxRandom = UnityEngine.Random.Range(0, SoundCall.Length);
            PlaySound(SoundCall[idxRandom]);
        }

        void PlaySoundFold()
        {
            int idxRandom = UnityEngine.Random.Range(0, SoundFold.Length);
            PlaySound(SoundFold[idxRandom]);
        }

        void PlaySoundCheck()
        {
            int idxRandom = UnityEngine.Random.Range(0, SoundCheck.Length);
            PlaySound(SoundCheck[idxRandom]);
        }

        void PlaySoundRaise()
        {
            int idxRandom = UnityEngine.Random.Range(0, SoundRaise.Length);
            PlaySound(SoundRaise[idxRandom]);
        }

        void PlaySoundRaiseDouble()
        {
            int idxRandom = UnityEngine.Random.Range(0, SoundRaiseDouble.Length);
            PlaySound(SoundRaiseDouble[idxRandom]);
        }

        void PlaySoundRaisePart2()
        {
            int idxRandom = UnityEngine.Random.Range(0, SoundRaisePart2.Length);
            PlaySound(SoundRaisePart2[idxRandom]);
        }

        void PlaySoundRaisePart4()
        {
            int idxRandom = UnityEngine.Random.Range(0, SoundRaisePart4.Length);
            PlaySound(SoundRaisePart4[idxRandom]);
        }
        /* END */

        void Awake()
        {
            // Init must run before popupFull.Init, because Init sets up the views and sends the
            // first room request.
            Init();
            popupFull.Init();
        }
        /// <summary>
        /// Set true after any raise in the current betting round and reset when a card is dealt;
        /// RspRaise uses it to tell a call from a first raise.
        /// </summary>
        bool isRaised = false;
        /// <summary>
        /// Seconds left until the next keep-alive ping.
        /// </summary>
        float timePing = 10f;
        void Update()
        {
            // Counts down by frame time and resets to 10 each time it drops below zero, so a ping
            // is sent about every ten seconds whatever the frame rate.
            timePing -= Time.deltaTime;
            if (timePing < 0)
            {
                timePing = 10f;
                sfs.Ping();
            }
        }

        void Init()
        {
            // The views must be initialised before the seat arrays are built, because the loop
            // below calls into CardView and InfoAllView for all five seats.
            sfs = SFS.Instance;
            DataHelper.Init();
            View.Init(this);
            CardView.Init(this);
            isHost = false;
            State = TableState.Waiting;
            HandCardsAll = new int[5][];
            InfoAll = new BaseUserInfo[5];
            dictIdPos = new Dictionary<int, int>();
            View.SetEnableBtnStartGame(false);
            CardView.SetEnablePickCard(false);
            // Fills all five seats with empty user objects so that later code can read InfoAll[i]
            // without null checks.
            for (int i = 0; i < 5; i++)
            {
                CardView.SetEnableHandCards(i, false);
                InfoAll[i] = new BaseUserInfo();
                InfoAll[i].IsJoined = false;
                InfoAllView[i].HideValueHandCards();
                HandCardsAll[i] = null;
            }
            // RemoveAllPlayer depends on the InfoAll entries created just above.
            RemoveAllPlayer();
            // Sends the room-info request; its "10" response fills the seats and unblocks the
            // packet queue.
            RqGetRoomInfo();
            popupAlert.Init();
            popupInvite.Init();

            LoadingManager.Instance.ENABLE = false;
        }

        #region SHOW INFO

        void ShowTableInfo(GamePacket _param)
        {
            // Room id, host id and base stake come from the packet keys "rid", "h" and "bm".
            View.ShowTableInfo(_param.GetInt("rid"),
                _param.GetInt("h"),
                _param.GetLong("bm"));
        }

        public void FoldOnClick()
        {
            PlaySound("Sounds/Common/Click");
            RqActionFold();
        }

        public void CheckOnClick()
        {
            PlaySound("Sounds/Common/Click");
            RqActionCheck();
        }

        public void RaiseOnClick()
        {
            PlaySound("Sounds/Common/Click");
            // Each raise button sends the same request code and differs only in the XTAction value
            // sent as "i".
            RqActionRaise((int)XTAction.Raise);
        }

        public void CallOnClick()
        {
            PlaySound("Sounds/Common/Click");
            RqActionRaise((int)XTAction.Raise);
        }

        public void RaiseMulti2OnClick()
        {
            PlaySound("Sounds/Common/Click");
            RqActionRaise((int)XTAction.RaiseMulti2);
        }

        public void RaisePart4OnClick()
        {
            PlaySound("Sounds/Common/Click");
            RqActionRaise((int)XTAction.RaisePart4);
        }

        public void RaisePart2OnClick()
        {
            PlaySound("Sounds/Common/Click");
            RqActionRaise((int)XTAction.RaisePart2);
        }

        public void RaiseAllOnClick()
        {
            PlaySound("Sounds/Common/Click");
            RqActionRaise((int)XTAction.RaiseAll);
        }

        public void ExitOnClick()
        {
            PlaySound("Sounds/Common/Click");
            // Leaving during a running game while the local player still holds cards asks for
            // confirmation first; the popup runs RqExitRoom if confirmed and popupFull.Hide
            // otherwise.
            if(State == TableState.Started && InfoAll[0].IsReady)
            {
                popupFull.Show("Ván đánh chưa kết thúc. Thoát bàn sẽ coi như \"Úp bài\"", popupFull.Hide, RqExitRoom);
            }
            else
            {
                RqExitRoom();
            }
        }

        /// <summary>
        /// Seconds given to each turn countdown and to the card-pick countdown.
        /// </summary>
        int TIME_COUNT_DOWN = 10;
        #endregion
        #region INVITE
        public void BtnInviteOnClick()
        {
			PlaySound("Sounds/Common/Click");
            // Passes RqInvite and CloseInviteOnClick to the popup, then asks for the player list
            // right away; the "44" response fills the popup through RspGetPlayersInvite.
            popupInvite.Show(RqInvite, CloseInviteOnClick);
            RqInvite();
        }

        public void ItemPlayerInviteOnClick(int _id)
        {
            // Asks the server to invite the player with this id.
            GamePacket gp = new GamePacket("45");
            gp.Put("uid", _id);
            SFS.Instance.SendRoomRequest(gp);
        }

        void RqInvite()
        {
            GamePacket gp = new GamePacket("44");
            SFS.Instance.SendRoomRequest(gp);
        }

        void RspGetPlayersInvite(GamePacket _param)
        {
            popupInvite.ShowItems(_param);
        }

        public void CloseInviteOnClick()
        {
            popupInvite.Hide();
        }
        #endregion
        #region CHAT

        /* CHAT */
        public void BtnChatOnClick()
        {	
			PlaySound("Sounds/Common/Click");
            PopupChatManager.instance.Show();
        }

        public void OnPublicMsg(string _msg)
        {
            // The message must begin with the sender's id followed by '#'. The id picks the seat
            // and the whole string is passed on. An id not in dictIdPos throws here.
            string[] split = _msg.Split('#');
            int id = int.Parse(split[0]);
            int pos = dictIdPos[id];
            PopupChatManager.instance.RspChat(pos, _msg);
        }
        #endregion
        void RspKickUser(GamePacket param)
        {
            // Kick packets are held until OnFinishResult, so this runs after the result screen
            // rather than in the middle of a game.
            int[] userKick = param.GetIntArray("ul");
            foreach (int id in userKick)
            {
                Debug.Log("id KICKED: " + id);
                // The local player is sent back to the game lobby once the alert is closed; other
                // kicked players are removed from their seats.
                if (id == MyInfo.SFS_ID)
                {
                    popupAlert.Show("Thông báo", "Bạn không đủ tiền tham gia ván chơi. Vui lòng nạp thêm!", () =>
                    {
                        sfs.RequestJoinGameLobbyRoom(GameHelper.currentGid);
                    });
                }
                else
                {
                    PlayerExit(dictIdPos[id]);
                }
            }
        }

        #region REQUEST

        /* SEND REQUEST */
        void RqGetRoomInfo()
        {
            // Request codes are strings; responses come back through OnSFSResponse under the same
            // code.
            SFS.Instance.SendRoomRequest(new GamePacket("10"));
        }
        public void RqStartGame()
        {
            SFS.Instance.SendRoomRequest(new GamePacket("8"));
        }

        void RqPickCard(int _idCard)
        {
            GamePacket gp = new GamePacket("111");
            gp.Put("cid", _idCard);
            SFS.Instance.SendRoomRequest(gp);
        }

        void RqActionRaise(int _action)
        {
            GamePacket gp = new GamePacket("112");
            gp.Put("i", _action);
            SFS.Instance.SendRoomRequest(gp);
        }

        void RqActionFold()
        {
            GamePacket gp = new GamePacket("114");
            SFS.Instance.SendRoomRequest(gp);
        }

        void RqActionCheck()
        {
            GamePacket gp = new GamePacket("113");
            SFS.Instance.SendRoomRequest(gp);
        }

        /* NOT USE */
        public void RqMoveCard(int _indexCard1, int _indexCard2)
        {
        }


        public void RqFinishMove()
        {
        }

        public void RqUnFinishMove()
        {
        }
        /* END NOT USE */

        #endregion

        #region PROCESS GAME PACKET

        /* PROCESS */
        public void OnSFSResponse(GamePacket gp)
        {
            // Commands in this switch run as soon as they arrive; any other command goes to
            // GamePacketQueue and waits for the packets ahead of it.
            Debug.Log("XT - " + gp.cmd + " - " + gp.param.ToJson());
            switch (gp.cmd)
            {
                case "10":/* Vao phong */
                    PlaySound("Sounds/Common/VaoPhong");
                    RspRoomInfo(gp);
                    break;
                case "110":/* Roi phong */
                    // When the local player leaves, pending packets are dropped and WorkDone is
                    // cleared so nothing else is processed while the room is left. Another
                    // player's exit is queued so it runs after the animations ahead of it.
                    int idExit = gp.GetInt("uid");
                    if (idExit == MyInfo.SFS_ID)
                    {
                        GamePacketQueue = new Queue<GamePacket>();
                        WorkDone = false;

                        RspExitGame(gp);
                        PlaySound("Sounds/Common/RoiPhong");
                    }
                    else
                    {
                        GamePacketQueue.Enqueue(gp);
                    }
                    break;
                case "CountDownAtStartGame":
                    RspCountDown(gp);
                    break;
                case "8": /* StartGame OK */
                    RspStartGame(gp);
                    break;
                case "5":
                    //Fail Request -> Back To Lobby
                    GameHelper.ChangeScene(GameScene.WaitingRoom);
                    break;
                case "44":
                    RspGetPlayersInvite(gp);
                    break;
                case "46":
                    // The kick is only stored here; OnFinishResult applies it after the current
                    // result is shown.
                    packetKick = gp;
                    isKick = true;
                    break;
                default:
                    GamePacketQueue.Enqueue(gp);
                    break;
            }

            // Starts the queue only when no handler is busy; a busy handler will pull the next
            // packet itself when it finishes.
            if (WorkDone)
            {
                HandleNextWorkInQueue();
            }
        }

        void HandleNextWorkInQueue()
        {
            // Setting WorkDone true before the dequeue lets HandleGamePacketQueue pass its busy
            // check for the packet it is handed.
            WorkDone = true;
            if (GamePacketQueue.Count > 0)
            {
                HandleGamePacketQueue(GamePacketQueue.Dequeue());
            }
        }

        void HandleGamePacketQueue(GamePacket gp)
        {
            // Until room info has arrived, seats and dictIdPos are empty, so other packets are
            // dropped here. WorkDone stays true, so the next incoming response restarts the queue.
            if(!IsGettedGameRoomInfo && gp.cmd != "WatcherGetGameRoomInfoOK" && gp.cmd != "10")
            {
                Debug.Log("Chua lay thong tin room!");
                return;
            }
            if (!WorkDone)
                return;
            // Every case below must lead to HandleNextWorkInQueue, either directly or from an
            // animation callback; if one does not, the queue stops.
            WorkDone = false;
            switch (gp.cmd)
            {
                case "6": /* Push Them */
                    PlaySound("Sounds/Common/VaoPhong");
                    PushJoinGame(gp);
                    break;
                case "111": /* Chon bai Up len */
                    PlaySound("Sounds/Common/ChonBai");
                    RspPickCard(gp);
                    break;
                case "115": /* Chia bai */
                    PlaySound("Sounds/Common/Chia1La");
                    RspDealACard(gp);
                    break;
                case "116": /* Chia bai */
                    PlaySound("Sounds/Common/Chia1La");
                    RspDealFinalCard(gp);
                    break;
                case "114": /* Upbai */
                    PlaySoundFold();
                    RspFold(gp);
                    break;
                case "113": /* Nhuong */
                    PlaySoundCheck();
                    RspCheck(gp);
                    break;
                case "112": /* Tat ca */
                    RspRaise(gp);
                    break;
                case "15": /* Ket thuc */
                    PushFinishGame(gp);
                    break;
                case "110": /* Roi phong */
                    PlaySound("Sounds/Common/RoiPhong");
                    RspExitGame(gp);
                    break;
                default:
                    // Unknown commands are skipped so the queue keeps moving.
                    HandleNextWorkInQueue();
                    break;
            }
        }

        void RspCountDown(GamePacket param)
        {
            int secondUntilStart = param.GetInt("SecondsUntilStartGame");
            // The timer is always set up, but it is hidden while a result is on screen;
            // OnFinishResult shows it once the result is cleared.
            CountDown.InitNew(secondUntilStart);
            if (State != TableState.Result)
            {
                CountDown.Show();
            }
        }

        public void OnModeratorMessage(string _msg)
        {
            // Expects a JSON object; when "is_level_up" is 1, the local player's level label is
            // set to "cur_level".
            var data = SimpleJSON.JSONNode.Parse(_msg);
            if (data["is_level_up"].AsInt == 1)
            {
                InfoAllView[0].txtLevel.text = data["cur_level"];
            }
        }

        void RspRoomInfo(GamePacket param)
        {
            Debug.LogError("rsp room info ne");
            // Holds the queue while the seats are rebuilt, so no queued packet reads a half-filled
            // dictIdPos.
            WorkDone = false;
            ShowTableInfo(param);

            CASH_IN = param.GetLong("bm");

            // "ui" holds five '$'-separated slots, one per server seat and empty if the seat is
            // free. Each slot has '#'-separated fields: id, user id, name, chip, avatar, ready
            // flag, VIP point, level. At least five slots are expected.
            string[] userAll = param.GetString("ui").Split('$');

            /* Tinh pos client - pos SV */
            for (int i = 0; i < 5; i++)
            {
                if (!String.IsNullOrEmpty(userAll[i]) && int.Parse(userAll[i].Split('#')[0]) == MyInfo.SFS_ID)
                {
                    UserPosSV = i;
                    break;
                }
            }

            bool countDown = false;

            for (int i = 0; i < 5; i++)
            {
                if (!String.IsNullOrEmpty(userAll[i]))
                {
                    BaseUserInfo user = CastUserInfoRsp(userAll[i], i);
                    user.IsReady = userAll[i].Split('#')[5].Equals("1");
                    dictIdPos[user.IdSFS] = user.ClientPos;
                    if (user.IdSFS == MyInfo.SFS_ID)
                    {
                        AddPlayer(0, user);
                    }
                    else
                    {
                        AddPlayer(user.ClientPos, user);
                    }
                    if (user.IsReady)
                    {
                        // Becomes true if any seated player is already ready, which means a game
                        // is in progress when the local player arrives.
                        countDown = user.IsReady;
                    }
                }
            }
            int id = param.GetInt("h");
            // The local player is host when the room's host id matches the user at seat 0.
            isHost = id == InfoAll[0].IdSFS;
            View.SetEnableBtnStartGame(isHost);
            if (countDown)
            {
                State = TableState.Started;
                View.ShowTableState(GetMsgState(State));
            }
            else
            {
                State = TableState.Waiting;
                View.ShowTableState(GetMsgState(State));
            }

            // Marks the room as loaded, which lets HandleGamePacketQueue accept all commands, then
            // resumes the queue.
            IsGettedGameRoomInfo = true;
            WorkDone = true;
            HandleNextWorkInQueue();
        }

        string GetMsgState(TableState _state)
        {
            switch (_state)
            {
                case TableState.Waiting:
                    return "Đang chờ ván mới bắt đầu.";
                case TableState.Started:
                    return "Bàn đang chơi, vui lòng chờ giây lát.";
                case TableState.Result:
                    return "Đang hiển thị kết quả, sắp bắt đầu ván mới.";
            }
            // Returned for states with no message, such as CountDown.
            return "Noname";
        }

        void PushJoinGame(GamePacket _param)
        {
            // "ui" is a single '#'-separated user record and "ps" is the server seat of the
            // joining player.
            string userJoin = _param.GetString("ui");
            int idx = _param.GetInt("ps");
            BaseUserInfo user = CastUserInfoPush(userJoin, idx);
            if (State == TableState.Started || State == TableState.Result)
            {
                user.IsReady = true;
            }
            user.IsReady = false;
            user.IsJoined = true;

            idAnother = user.IdSFS;
            Debug.LogError("add user join game " + user.IdSFS);
            // The new player is mapped and seated before the start button is enabled, so a host
            // can start only once a second player is present.
            dictIdPos[user.IdSFS] = user.ClientPos;
            AddPlayer(user.ClientPos, user);
            if (isHost && State == TableState.Waiting)
            {
                View.SetEnableBtnStartGame(true);
            }
            HandleNextWorkInQueue();
        }

        void RspStartGame(GamePacket _param)
        {
            // Stops the pre-game countdown, resets the card count and hides the table-state text
            // before dealing.
            CountDown.Stop();
            CurrentHandCardsCount = 0;
            State = TableState.Started;
            View.HideTableState();
            // "ul" lists the server ids of the players in this game, separated by '#'. Ids not yet
            // in dictIdPos are skipped, and their slot in userPlayingClient stays 0.
            int[] userPlayingSV = CastInt(_param.GetString("ul").Split('#'));
            int[] userPlayingClient = new int[userPlayingSV.Length];
            for (int i = 0; i < userPlayingSV.Length; i++)
            {
                if (!dictIdPos.ContainsKey(userPlayingSV[i]))
                {
                    continue;
                }
                int posClient = dictIdPos[userPlayingSV[i]];
                InfoAll[posClient].IsJoined = true;
                // The entry stake is taken from each player's shown chips on the client side; the
                // server's final balances replace this in ShowResultState.
                InfoAll[posClient].Chip -= CASH_IN;
                InfoAllView[posClient].UpdateChip(InfoAll[posClient].Chip);
                InfoAllView[posClient].ShowPlayer(InfoAll[posClient]);
                userPlayingClient[i] = posClient;
                HandCardsAll[posClient] = new int[5];
                if (posClient == 0)
                {
                    // Only the local player's cards are sent, as comma-separated ids in "cl";
                    // other seats keep zero-filled arrays until cards are revealed.
                    string handCardId = _param.GetString("cl");
                    int[] handCard = CastInt(handCardId.Split(','));
                    for (int j = 0; j < handCard.Length; j++)
                    {
                        HandCardsAll[0][j] = handCard[j];
                    }
                }
                InfoAll[posClient].IsReady = true;
            }
            BetCurrent = 0;
            // For example, three players with a 1000 stake give a pot of 3000.
            BetTotal = CASH_IN * userPlayingSV.Length;
            View.ShowBetGameCurrent(BetTotal, BetCurrent);
            DealCard(userPlayingClient);
            View.SetEnableBtnStartGame(false);
            // Action buttons stay hidden until the first betting turn, which is announced by a
            // deal packet.
            ShowBtnActions(false);
        }

        void RspPickCard(GamePacket param)
        {
            int id = param.GetInt("uid");
            int idCard = param.GetInt("cid");
            if (!dictIdPos.ContainsKey(id))
            {
                HandleNextWorkInQueue();
                return;
            }
            int pos = dictIdPos[id];
            // For the local player the chosen card is moved to index 1, so index 1 always holds
            // the card shown to others. For example, a hand of [12, 30] with 12 picked becomes
            // [30, 12].
            if (pos == 0)
            {
                CardView.SetEnablePickCard(false);
                int id1 = HandCardsAll[0][0];
                int id2 = HandCardsAll[0][1];
                if (idCard == id1)
                {
                    HandCardsAll[0][0] = id2;
                    HandCardsAll[0][1] = id1;
                }
                CardView.ShowHandCardPlayer(pos, 0, HandCardsAll[0][0]);
                CardView.ShowHandCardPlayer(pos, 1, HandCardsAll[0][1]);
                CardView.ShowDarkLightCard(pos, 0, true);
                CardView.SetEnableBackCard(pos, 0, false);
                CardView.SetEnableBackCard(pos, 1, false);
            }
            else
            {
                // For another player only the picked card is known; it is stored in slot 1 and
                // turned face up.
                CardView.SetEnableBackCard(pos, 1, false);
                HandCardsAll[pos][1] = idCard;
                CardView.ShowHandCardPlayer(pos, 1, idCard);
            }
            HandleNextWorkInQueue();
        }
        
        void RspDealACard(GamePacket _param)
        {
            isRaised = false;
            HideActionAll();
            // The new card goes into slot CurrentHandCardsCount-1. After the two-card deal the
            // first card dealt here is the third, at index 2.
            CurrentHandCardsCount++;
            BetCurrent = 0;
            string userStrId = _param.GetString("ul");
            string cardStrId = _param.GetString("cl");
            int auid = _param.GetInt("auid");
            int[] userPlayingId = CastInt(userStrId.Split('#'));
            // "ul" and "cl" are parallel '#'-separated lists, so the i-th card belongs to the i-th
            // player id. "auid" is the id of the player to act next.
            int[] cardPlayingId = CastInt(cardStrId.Split('#'));
            int[] posClients = new int[userPlayingId.Length];
            for (int i = 0; i < userPlayingId.Length; i++)
            {
                if (!dictIdPos.ContainsKey(userPlayingId[i]))
                {
                    continue;
                }
                posClients[i] = dictIdPos[userPlayingId[i]];
                HandCardsAll[posClients[i]][CurrentHandCardsCount - 1] = cardPlayingId[i];
            }
            // The queue stays held until the deal animation finishes; then the next player's
            // countdown and buttons are shown and the next packet is handled.
            CardView.StartCoroutine(CardView.DealACard(posClients, CurrentHandCardsCount, () =>
            {
                DealACardComplete(posClients, auid);
                ShowBtnActions(auid == MyInfo.SFS_ID);
                HandleNextWorkInQueue();
            }));
            View.ShowBetGameCurrent(BetTotal, BetCurrent);
        }

        void RspDealFinalCard(GamePacket _param)
        {
            isRaised = false;
            HideActionAll();
            string userStrId = _param.GetString("ul");
            int userFirstRaise = _param.GetInt("auid");
            // The last card is always slot index 4.
            CurrentHandCardsCount = 5;
            BetCurrent = 0;
            int[] userPlayingId = CastInt(userStrId.Split('#'));
            int[] posClients = new int[userPlayingId.Length];
            for (int i = 0; i < userPlayingId.Length; i++)
            {
                if (!dictIdPos.ContainsKey(userPlayingId[i]))
                {
                    continue;
                }
                posClients[i] = dictIdPos[userPlayingId[i]];
            }
            // "cid" is present only when the local player is still in the game, and it carries
            // only that player's final card.
            bool isJoinGame = _param.param.ContainsKey("cid");
            if (isJoinGame)
            {
                int cardPlaying = _param.GetInt("cid");
                HandCardsAll[0][CurrentHandCardsCount - 1] = cardPlaying;
            }
            CardView.StartCoroutine(CardView.DealACard(posClients, CurrentHandCardsCount, () =>
            {
                DealACardComplete(posClients, -1, true);
                // An "auid" of -1 means no one bets after the last card, so no buttons or
                // countdown are shown.
                if (userFirstRaise != -1)
                {
                    ShowBtnActions(userFirstRaise == MyInfo.SFS_ID);
                    ShowCountDown(dictIdPos[userFirstRaise]);
                }

				if (isJoinGame) 
				{
                    // Lets the local player drag their own last card open.
                    CardView.handleDragOpenCard(0, CurrentHandCardsCount - 1, true);
                }
                HandleNextWorkInQueue();
            }));
            View.ShowBetGameCurrent(BetTotal, BetCurrent);
        }

        void DealACardComplete(int[] _poss, int _idNextTurn = -1, bool isFinalCard = false)
        {
            for (int i = 0; i < _poss.Length; i++)
            {
                int pos = _poss[i];
                if (HandCardsAll[pos] != null)
                {
                    // Only the newest card of each seat is shown. A seat with a null hand (empty
                    // or folded) is logged and skipped.
                    int idxLast = CurrentHandCardsCount - 1;
                    CardView.ShowHandCardPlayer(pos, idxLast, HandCardsAll[pos][idxLast]);
                    if (State == TableState.Started)
                    {
                        // The && binds before ||, so the card is face down for every seat when
                        // isFinalCard is set, and otherwise only on the fifth card of another
                        // player.
                        CardView.SetEnableBackCard(pos, idxLast, idxLast == 4 && pos != 0 || isFinalCard == true);
                    }
                    CardView.SetEnableCardDeal(pos, false);
                }
                else
                {
                    Debug.Log("Player NULL ___ " + pos);
                }
            }
            if (_idNextTurn != -1)
            {
                ShowCountDown(dictIdPos[_idNextTurn]);
            }
            // Each dealt card starts a new betting round, so the round counter advances and the
            // local raise-up option is offered again.
            TurnRound++;
            IsFirstRaise = true;
        }

        void RspFold(GamePacket _param)
        {
            int id = _param.GetInt("uid");
            int idTurn = _param.GetInt("auid");
            View.HideRaiseParent();
            if (!dictIdPos.ContainsKey(id))
            {
                HandleNextWorkInQueue();
                return;
            }
            int posClient = dictIdPos[id];
            // Clearing IsReady and nulling the hand take the folded seat out of card display and
            // later deals.
            InfoAll[posClient].IsReady = false;
            HideCountDown(posClient);
            if (idTurn != -1)
            {
                // The next player gets the Check option only when nobody has raised yet in this
                // round.
                ShowBtnActions(idTurn == MyInfo.SFS_ID, false, !isRaised);
                ShowCountDown(dictIdPos[idTurn]);
            }
            HandCardsAll[posClient] = null;
            InfoAllView[posClient].ShowAction(XTAction.Fold);
            CardView.SetEnableBackCard(posClient, true);
            HandleNextWorkInQueue();
        }

        void RspCheck(GamePacket _param)
        {
            int id = _param.GetInt("uid");
            int idTurn = _param.GetInt("auid");
            if (dictIdPos.ContainsKey(id))
            {
                int posClient = dictIdPos[id];
                HideCountDown(posClient);
                InfoAllView[posClient].ShowAction(XTAction.Check);
            }
            if (dictIdPos.ContainsKey(idTurn))
            {
                int posClient = dictIdPos[idTurn];
                ShowCountDown(posClient);
            }
            // After a check the next player may check again, so the second-raise flag is passed as
            // true.
            ShowBtnActions(idTurn == MyInfo.SFS_ID, false, true);
            View.HideRaiseParent();
            HandleNextWorkInQueue();
        }

        void RspRaise(GamePacket _param)
        {
            int uid = _param.GetInt("uid");
            int idTurn = _param.GetInt("auid");
            int typeRaise = _param.GetInt("i");
            long betCurrent = _param.GetLong("bm");
            long betTotal = _param.GetLong("ttb");

            // The server's "bm" and "ttb" replace the local bet figures, so the pot shown always
            // matches the server after each raise.
            BetCurrent = betCurrent;
            BetTotal = betTotal;
            View.ShowBetGameCurrent(BetTotal, BetCurrent);

            if (dictIdPos.ContainsKey(uid))
            {
                int posClient = dictIdPos[uid];
                if (posClient == 0)
                {
                    IsFirstRaise = false;
                }
                // The raise amount is taken from the raiser's shown chips; a result of exactly
                // zero means the raise used all their chips, and the all-money sound plays.
                InfoAll[posClient].Chip -= BetCurrent;

                // A plain Raise counts as a call when someone has already raised in this round,
                // and as a raise otherwise.
                if (typeRaise == (int)XTAction.Raise)
                {
                    if (isRaised)
                    {
                        if (InfoAll[posClient].Chip == 0)
                            PlaySoundAllMoney();
                        else
                            PlaySoundCall();
                        InfoAllView[posClient].ShowAction(XTAction.Call);
                    }
                    else
                    {
                        if (InfoAll[posClient].Chip == 0)
                            PlaySoundAllMoney();
                        else
                            PlaySoundRaise();
                        InfoAllView[posClient].ShowAction(XTAction.Raise);
                    }
                }
                else
                {
                    XTAction xtAction = (XTAction)typeRaise;
                    InfoAllView[posClient].ShowAction(xtAction);
                    if (InfoAll[posClient].Chip == 0)
                        PlaySoundAllMoney();
                    else
                    {
                        switch (xtAction)
                        {
                            case (XTAction.RaiseAll):
                                PlaySoundAllIn();
                                break;
                            case (XTAction.RaiseMulti2):
                                PlaySoundRaiseDouble();
                                break;
                            case (XTAction.RaisePart2):
                                PlaySoundRaisePart2();
                                break;
                            case (XTAction.RaisePart4):
                                PlaySoundRaisePart4();
                                break;
                        }
                    }
                }
                InfoAllView[posClient].UpdateChip(InfoAll[posClient].Chip);
                HideCountDown(posClient);
            }
            // Set after the checks above, so only raises after the first one are treated as calls.
            isRaised = true;
            if (idTurn != -1)
            {
                // After a raise the next player is offered Call rather than Check.
                ShowBtnActions(idTurn == MyInfo.SFS_ID, false, false);
                ShowCountDown(dictIdPos[idTurn]);
            }
            else
            {
                ShowBtnActions(false, false, false);
            }
            View.HideRaiseParent();
            HandleNextWorkInQueue();
        }

        void HideActionAll()
        {
            for (int i = 0; i < 5; i++)
            {
                InfoAllView[i].HideAction();
            }
        }

        void PushFinishGame(GamePacket _param)
        {
            View.SetEnableBtnActions(false);
            CardView.SetEnablePickCard(false);
            CardView.SetEnableCardDeal(false);
            HideActionAll();
            string userStrId = _param.GetString("ul");
            int[] userPlayingId = CastInt(userStrId.Split('#'));
            string groupStrID = _param.GetString("grs");
            // "grs" holds three '#'-separated groups of '$'-separated values, in order: player
            // ids, chip change this game, and final chip balance.
            string[] groups = groupStrID.Split('#');
            int[] ids = CastInt(groups[0].Split('$'));
            long[] chips = CastLong(groups[1].Split('$'));
            long[] chipsFinal = CastLong(groups[2].Split('$'));
            // When only one player is left, the others have folded; no cards are revealed and the
            // result stays on screen for 5 seconds instead of 10.
            if (userPlayingId.Length == 1)
            {
                InfoAllView[0].OnCompleteCountDown();
                ShowResultState(ids, chips, chipsFinal);
                Wait(true, OnFinishResult, 5f);
            }
            else
            {
                string cardStrId = _param.GetString("cl");
                // "cl" holds one '#'-separated entry per player, in the same order as "ul", each
                // made of five '$'-separated card ids.
                string[] cardPlaying = cardStrId.Split('#');
                ShowResultState(ids, chips, chipsFinal);
                int[] userPosPlaying = new int[userPlayingId.Length];
                for (int i = 0; i < userPlayingId.Length; i++)
                {
                    if (!dictIdPos.ContainsKey(userPlayingId[i]))
                    {
                        continue;
                    }
                    int pos = dictIdPos[userPlayingId[i]];
                    InfoAllView[pos].OnCompleteCountDown();
                    userPosPlaying[i] = pos;
                    for (int j = 0; j < 5; j++)
                    {
                        // Writes into the existing array for the seat, so the seat must still hold
                        // a non-null hand here.
                        HandCardsAll[pos][j] = int.Parse(cardPlaying[i].Split('$')[j]);
                    }                   
                    CardView.ShowHandCardsPlayer(HandCardsAll[pos], pos); 
                    CardView.SetEnableBackCard(pos, false);
                    CardView.SetEnableBackCard(pos, false);
                    string cardString = "Pos " + pos + ": ";
                    for (int k = 0; k < 5; k++)
                    {
                        cardString += (MBGameHelper.GoodID(HandCardsAll[pos][k]) + " _");
                    }
                    Debug.Log("HandCard pos " + pos + " - " + cardString);
                    // The hand's rank is worked out on the client from the revealed cards;
                    // GetIndexSuccess gives one flag per card, which drives the dark and light
                    // card display.
                    XTType cardType = XTUtils.getCardsType(GetHandCards(HandCardsAll[pos]));
                    InfoAllView[pos].ShowValueHandCards(cardType);
                    bool[] cardDarkLight = XTUtils.GetIndexSuccess(cardType, GetHandCards(HandCardsAll[pos]));
                    CardView.ShowDarkLightCard(pos, cardDarkLight);
                }
                Wait(true, OnFinishResult, 10f);
            }
            // State is set to Result after the wait is scheduled; OnFinishResult sets it back to
            // Waiting when the delay ends.
            State = TableState.Result;
        }

        void ShowResultState(int[] _ids, long[] _chips, long[] _chipsFinal)
        {
            for (int i = 0; i < _ids.Length; i++)
            {
                if(!dictIdPos.ContainsKey(_ids[i]))
                {
                    continue;
                }
                int pos = dictIdPos[_ids[i]];
                // A change of zero counts as a win.
                bool isWin = _chips[i] >= 0;
                InfoAllView[pos].ShowChipResult(isWin, _chips[i]);
                InfoAllView[pos].SetEnableWin(isWin);
                InfoAllView[pos].SetEnableLose(!isWin);
                if (pos == 0)
                {
                    PlaySound(isWin ? "Sounds/Common/Win" : "Sounds/Common/Lose");
                }
                // Final balances are applied only to seats still joined; a player who left during
                // the game keeps the stale figure until the seat is cleared.
                if (InfoAll[pos].IsJoined)
                {
                    InfoAll[pos].Chip = _chipsFinal[i];
                    InfoAllView[pos].UpdateChip(InfoAll[pos].Chip);    
                }
            }
            // Keeps the shared chip balance in step with the local player's seat.
            MyInfo.CHIP = InfoAll[0].Chip;
        }
        /// <summary>
        /// Callback for the pending ActionDelay. It is a single shared field, so a later Wait
        /// replaces the callback any earlier wait will call.
        /// </summary>
        BaseCallBack.onCallBack onFinishPhase;

        void OnFinishResult()
        {
            State = TableState.Waiting;
            // A kick received during the game is applied only now that the result has been shown.
            if (isKick)
            {
                RspKickUser(packetKick);
                isKick = false;
            }
            int userJoinClient = 0;
            for (int i = 0; i < 5; i++)
            {
                // Seat 0 is never cleared here; the other seats lose their ready flag, and seats
                // whose player left during the game are emptied.
                if (i != 0)
                {
                    if (InfoAll[i] != null)
                    {
                        InfoAll[i].IsReady = false;
                        if (!InfoAll[i].IsJoined)
                        {
                            InfoAll[i].IsJoined = false;                            
                            HandCardsAll[i] = null;
                            InfoAllView[i].HidePlayer();
                        }
                        else
                        {
                            userJoinClient++;
                        }
                    }
                }
                CardView.SetEnableHandCards(i, false);
                InfoAllView[i].HideValueHandCards();
                InfoAllView[i].SetEnableWin(false);
                InfoAllView[i].SetEnableLose(false);
                // Resets all five cards of every seat to the lit state for the next game.
                CardView.ShowDarkLightCard(i, new bool[] { true, true, true, true, true });
            }
            // The start countdown is shown only if at least one other player is still seated.
            if (userJoinClient > 0)
            {
                CountDown.Show();
            }
            View.SetEnableBtnStartGame(isHost);
            View.HideBetGameCurrent();
            HandleNextWorkInQueue();
        }

        void DealCard(int[] _poss)
        {
            // The opening deal gives two cards, so later deals start from slot index 2.
            CurrentHandCardsCount = 2;
            CardView.StartCoroutine(CardView.DealCard(_poss, DealCardComplete));
        }

        /* Chuyen xuong buoc chon bai */
        void DealCardComplete()
        {
            CountDownPickCard.Show(TIME_COUNT_DOWN, null);
            CardView.SetEnableCardDeal(false);
            CardView.SetEnableHandCards(0, false);
            for (int i = 0; i < InfoAll.Length; i++)
            {
                // Shows the first two cards of every player in the game, face down, before the
                // pick step begins.
                if (HandCardsAll[i] != null && InfoAll[i].IsReady)
                {
                    int pos = InfoAll[i].ClientPos;
                    for (int j = 0; j < 2; j++)
                    {
                        CardView.SetEnableBackCard(pos, j, true);
                        CardView.ShowHandCardPlayer(pos, j, HandCardsAll[pos][j]);
                    }
                }
            }
            CardView.SetEnablePickCard(true);
            CardView.ShowPickCards(HandCardsAll[0]);
            if (HandCardsAll[0] != null)
            {
                CountDownPickCard.Show(TIME_COUNT_DOWN, null);
            }

            // Puts the round counter in line with the two cards now held.
            TurnRound = 2;
            IsFirstRaise = true;
            HandleNextWorkInQueue();
        }

        void RqExitRoom()
        {
            sfs.SendRoomRequest(new GamePacket("110"));
            // Turns on the loading overlay until the exit response arrives; Init turns it off
            // again when a table scene starts.
            LoadingManager.Instance.ENABLE = true;
        }
        bool isKick = false;
        GamePacket packetKick;
        bool IsGettedGameRoomInfo;
        int idAnother;

        void RspExitGame(GamePacket _param)
        {
            int idhost = _param.GetInt("h");
            // Host rights may move when a player leaves, so the host flag is worked out again from
            // "h".
            isHost = idhost == MyInfo.SFS_ID;
            if (State == TableState.Waiting)
            {
                View.SetEnableBtnStartGame(isHost);
            }
            int id = _param.GetInt("uid");
            if (dictIdPos.ContainsKey(id))
            {
                int pos = dictIdPos[id];
                PlayerExit(pos);
            }
            else
            {
                // An id not in the map is treated as the local player leaving, which sends the
                // client back to the lobby.
                PlayerExit(0);
            }

            HandleNextWorkInQueue();
            // Stops the start countdown when no other seat is occupied.
            for (int i = 1; i < 5; i++)
            {
                if (InfoAll[i].IsJoined)
                {
                    return;
                }
            }
            CountDown.Stop();
        }

        void PlayerExit(int _position)
        {
            // For the local player only the lobby request is made; the seat data is left as it is.
            if (_position == 0)
            {
                /* Update Client */
                sfs.RequestJoinGameLobbyRoom(GameHelper.currentGid);
            }
            else
            {
                InfoAll[_position].IsJoined = false;
                // During the result screen only the flags are cleared, so the leaving player stays
                // visible until OnFinishResult hides seats that are no longer joined.
                if (State != TableState.Result)
                {
                    if (State == TableState.Started && InfoAll[_position].IsReady)
                    {
                        InfoAllView[_position].ShowAction(XTAction.Fold);
                    }
                    InfoAll[_position].IsJoined = false;
                    HandCardsAll[_position] = null;
                    InfoAllView[_position].HidePlayer();
                    View.HideRaiseParent();
                    CardView.SetEnableBackCard(_position, true);
                }
                InfoAll[_position].IsReady = false;
            }
        }

        /// <summary>
        /// The flags choose the button set. With neither flag set, Call and the quarter raise are
        /// shown. With either flag set, Check is shown, and it is interactable only on a first
        /// raise. The Raise button's second argument is true when either flag is set, and the
        /// quarter raise also appears once TurnRound is over 3.
        /// </summary>
        void ShowBtnActions(bool _enable, bool _firstRaise = true, bool _secondRaise = false)
        {
            View.SetEnableBtnActions(_enable);
            if (_enable)
            {
                View.SetActiveBtnCall(!_firstRaise && !_secondRaise, true);
                View.SetActiveBtnCheck(_firstRaise || _secondRaise, _firstRaise && !_secondRaise);
                View.SetActiveBtnRaise(_enable, _firstRaise || _secondRaise);

                View.SetActiveBtnPart4(!_firstRaise && !_secondRaise || TurnRound > 3);
                View.SetActiveRaiseUp(IsFirstRaise);
            }
        }

        public void ShowValueHandCards(int _position, int _status)
        {
            CardView.SetEnablePickCard(false);
            CardView.SetEnableHandCards(_position, true);
            CardView.ShowHandCardsPlayer(HandCardsAll[_position], _position);
        }

        public void ShowPickCards()
        {
            CardView.SetEnablePickCard(true);
            CardView.SetEnableHandCards(0, false);
            CardView.ShowPickCards(HandCardsAll[0]);
        }

        public void PickCard(int _index)
        {
            // Sends the id of the card at this index of the local hand, not the index itself.
            RqPickCard(HandCardsAll[0][_index]);
        }

        void AddPlayer(int _position, BaseUserInfo _user)
        {
            InfoAll[_position] = _user;
            InfoAll[_position].IsJoined = true;
            InfoAllView[_position].ShowPlayer(_user);
            // A joining seat gets an empty five-card hand, ready for RspStartGame to replace.
            HandCardsAll[_position] = new int[5];
        }

        void RemovePlayer(int _position)
        {
            InfoAll[_position].IsJoined = false;
            HandCardsAll[_position] = null;
            InfoAllView[_position].HidePlayer();
        }

        void RemoveAllPlayer()
        {
            for (int i = 0; i < 5; i++)
            {
                InfoAll[i].IsJoined = false;
                InfoAllView[i].HidePlayer();
                HandCardsAll[i] = null;
            }
        }

        void ShowCountDown(int _pos)
        {
            InfoAllView[_pos].ShowCountDown(TIME_COUNT_DOWN);
        }

        void HideCountDown(int _pos)
        {
            InfoAllView[_pos].OnCompleteCountDown();
        }
        #endregion
        #region FUNCTION
        /* TOOLS */
        int[] CastInt(string[] _arr)
        {
            // Any value that fails to parse makes the whole result null rather than a partial
            // array.
            try
            {
                return Array.ConvertAll(_arr, int.Parse);
            }
            catch (Exception e)
            {
                return null;
            }
        }

        long[] CastLong(string[] _arr)
        {
            try
            {
                return Array.ConvertAll(_arr, long.Parse);
            }
            catch (Exception e)
            {
                return null;
            }
        }

        void ExchangeCardUser(int _indexFirst, int _indexSecond)
        {
            // Swaps two cards of the local hand in place and logs both cards after the swap.
            int tmp = HandCardsAll[0][_indexFirst];
            HandCardsAll[0][_indexFirst] = HandCardsAll[0][_indexSecond];
            HandCardsAll[0][_indexSecond] = tmp;
            BaseCardInfo card2 = BaseCardInfo.Get(HandCardsAll[0][_indexSecond]);
            BaseCardInfo card1 = BaseCardInfo.Get(HandCardsAll[0][_indexFirst]);
            Debug.Log("Card1: " + card1.Value + " - " + card1.Type);
            Debug.Log("Card2: " + card2.Value + " - " + card2.Type);
        }
        /* User Info */
        BaseUserInfo CastUserInfoRsp(string _param, int _posSV)
        {
            BaseUserInfo user = new BaseUserInfo();
            string[] d = _param.Split('#');
            user.IdSFS = int.Parse(d[0]);
            user.IdUser = d[1];
            user.Name = d[2];
            user.Chip = long.Parse(d[3]);
            user.Avatar = d[4];
            user.ClientPos = PosClient(_posSV);
            if (user.ClientPos == 0)
            {
                user.VipPoint = int.Parse(d[6]);
            }
            user.Level = int.Parse(d[7]);
            return user;
        }

        BaseUserInfo CastUserInfoPush(string _param, int _posSV)
        {
            BaseUserInfo user = new BaseUserInfo();
            string[] d = _param.Split('#');
            user.IdSFS = int.Parse(d[0]);
            user.IdUser = d[1];
            user.Name = d[2];
            user.Chip = long.Parse(d[3]);
            user.Avatar = d[4];
            user.ClientPos = PosClient(_posSV);
            // Join records have no ready flag, so VIP point and level sit one field earlier than
            // in room-info records.
            user.VipPoint = int.Parse(d[5]);
            user.Level = int.Parse(d[6]);
            return user;
        }

        int PosClient(int _posSV)
        {
            // Rotates server seats so the local player is at client seat 0. With UserPosSV 3,
            // server seat 1 becomes (1+5-3)%5 = 3 and server seat 3 becomes 0; adding 5 keeps the
            // sum from going negative.
            return (_posSV + 5 - UserPosSV) % 5;
        }
        /* XITO */
        List<BaseCardInfo> GetHandCards(int[] _handCards)
        {
            List<BaseCardInfo> handCards = new List<BaseCardInfo>();
            // Reads exactly five ids, so the array passed in must hold at least five.
            for (int i = 0; i < 5; i++)
            {
                handCards.Add(BaseCardInfo.Get(_handCards[i]));
            }
            return handCards;
        }

        private void Wait(bool _isDelay, BaseCallBack.onCallBack _onFinish = null, float _time = 3f)
        {
            StartCoroutine(ActionDelay(_isDelay, _onFinish, _time));
        }

        IEnumerator ActionDelay(bool _isDelay, BaseCallBack.onCallBack _onFinish = null, float _time = 3f)
        {
            // With no delay requested, the callback runs after a zero-second wait, which still
            // defers it to a later frame.
            if (!_isDelay)
            {
                _time = 0;
            }
            onFinishPhase = _onFinish;
            yield return new WaitForSeconds(_time);
            if (onFinishPhase != null)
            {
                onFinishPhase();
            }
        }

        //Doi id card
        int Card(int _newID)
        {
            // Splits the id into tens and units and combines them; for example 23 gives 3*13 + 2 -
            // 1 = 40.
            int tye = _newID / 10;
            int value = _newID % 10;
            int id = value * 13 + (tye % 14) - 1;
            return id;
        }


        void LogValue(List<BaseCardInfo> _cards)
        {
            // Builds one debug line with the row type of the cards followed by each card id.
            string debug = "Value : " + MBUtils.getTypeRow(_cards).ToString();
            for (int i = 0; i < _cards.Count; i++)
            {
                debug = debug + " - " + _cards[i].Id;
            }
            Debug.Log(debug);
        }
        #endregion
        public void OnConnectionLost()
        {
            // Any lost connection shows an alert; closing it returns to the login scene.
            popupAlert.Show("Thông báo", "Mất kết nối với máy chủ.", () =>
            {
                GameHelper.ChangeScene(GameScene.LoginScene);
            });
        }
    }
}
