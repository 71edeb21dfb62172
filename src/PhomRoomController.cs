/*
 * Runs one table of the Phom card game on the client: button handlers check the local card
 * selection and send room requests through SFS, and server replies arrive through OnSFSResponse.
 * Replies are queued and replayed one at a time. Each handler coroutine waits until WorkDone is
 * true, clears it while it animates, then sets it again and calls HandleNextWorkInQueue to pull
 * the next packet. Until a room-info packet ("10" for a seated player, "WatcherGetGameRoomInfoOK"
 * for a watcher) has been handled, other queued packets are discarded. Per-seat state such as
 * hands, discards, eaten and laid-down cards, and money lives in PlayerSlot and EnemySlots and is
 * found by SFS id through GetSlotById. CurrentRound and PreviousSlotId, set by turn packets, feed
 * later outgoing requests and the meld check.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using System.Diagnostics;
using System;
using DG.Tweening;

/// <summary>
/// Scene-level singleton. Awake publishes the component through Instance, so code that reads
/// Instance before Awake has run gets null.
/// </summary>
public class PhomRoomController : MonoBehaviour {

    /// <summary>
    /// Backed by the static field at the end of the class, which Awake assigns.
    /// </summary>
    public static PhomRoomController Instance {
        get {
            return instance;
        }
    }

    private SFS sfs;

    /// <summary>
    /// Copied from the room-info packet's TurnTime field.
    /// </summary>
    public long TurnTime;

    public GameObject DeckCardBack;
    public GameObject SingleCardBack;
    public Text NumOfCardsLeft;

    public PhomPlayerSlot PlayerSlot;
    public List<PhomEnemySlot> EnemySlots;

    public PhomDeck Deck;

    public GameObject MessageZone;
    public Text Message;

    public List<GameObject> DiscardZones;

    public Text SecondsUntilStartGameText;

    public GameObject EndGameStatusZone;

    public GameObject ScorePanel;

    public GameObject DeckZone;

    public List<Text> StartCardSets;

    public Text NextCardInDeck;

    /// <summary>
    /// RoomId, HostId, StartSlotId and BetMoney are filled from the room-info packet. StartSlotId
    /// is refreshed again when a game ends.
    /// </summary>
    public int RoomId {
        get;
        set;
    }

    public int HostId {
        get;
        set;
    }

    public int StartSlotId {
        get;
        set;
    }

    public long BetMoney {
        get;
        set;
    }

    public Text RoomIdText;
    public Text BetMoneyText;
    public Text BoardInfoText;

    /// <summary>
    /// Set by every StartTurnOK. OnMeldClick takes the last discarded card of this slot as the card
    /// to be eaten, so a meld attempt before the first turn packet has no slot to read.
    /// </summary>
    private int PreviousSlotId;

    private List<PhomSlot> OldSlots;

    private bool IsGameStarted;

    private bool IsShowHand;

    public bool IsAutoPickingCard {
        get;
        set;
    }

    /// <summary>
    /// True when no handler coroutine holds the packet queue. A handler that sets it false must set
    /// it back and call HandleNextWorkInQueue, or later packets wait until a new response arrives.
    /// </summary>
    private bool WorkDone = true;
    /// <summary>
    /// Server packets waiting to be handled in arrival order. OnSFSResponse fills it and
    /// HandleNextWorkInQueue drains it.
    /// </summary>
    private Queue<GamePacket> GamePackets = new Queue<GamePacket>();
    /// <summary>
    /// Guards the dequeue in HandleNextWorkInQueue.
    /// </summary>
    private readonly object SyncLock = new object();

    /// <summary>
    /// Restarted when a CountDownAtStartGame packet arrives. It measures how long that packet
    /// waited in the queue, so the displayed countdown can be shortened by the same amount.
    /// </summary>
    private Stopwatch StopWatch = new Stopwatch();

    /// <summary>
    /// Handle of the running countdown animation, kept so a newer countdown packet can stop the old
    /// one first.
    /// </summary>
    private Coroutine countDownAtStartGameCoroutine;

    /// <summary>
    /// True while the watcher room-info routine runs the player room-info routine as a nested step.
    /// It tells the inner routine not to wait on or release WorkDone itself.
    /// </summary>
    private bool RunningSubCoroutine;
    /// <summary>
    /// Gate for HandleGamePacketQueue. While false, only room-info packets are handled. It is
    /// static, so its value outlives this component and is reset in Start.
    /// </summary>
    static bool IsGettedGameRoomInfo;
    [SerializeField]
    private PopupInviteManager popupInvite;
    [SerializeField]
    private PopupAlertManager popupAlert;
    [SerializeField]
    private PopupFullManager popupFull;
    #region
    [SerializeField]
    private Dictionary<int, int> dictIdPos;
    #endregion

    /// <summary>
    /// Round number from the last StartTurnOK (1 after StartGameOK). It is sent with discard, draw,
    /// meld, lay-down and send-card requests.
    /// </summary>
    private int CurrentRound;

    void Awake() {
        instance = this;
        // Caches the SFS connection singleton used by every Send method.
        sfs = SFS.Instance;
        SoundManager.PlaySound("Sounds/Common/VaoPhong");
    }

    /// <summary>
    /// Popups are initialized before the room-info request is sent, because replies such as kicks
    /// or invites may need them. The static gate is cleared so packets from an earlier room visit
    /// are not handled before this room's info arrives.
    /// </summary>
    void Start() {
        popupInvite.Init();

        popupAlert.Init();

        popupFull.Init();

        LoadingManager.Instance.ENABLE = false;

        IsGettedGameRoomInfo = false;

        SendGetGameRoomInfoRequest();
    }

    private void SendGetGameRoomInfoRequest() {
        GamePacket gp = new GamePacket("GetGameRoomInfo");
        sfs.SendRoomRequest(gp);
    }

    private void SendHackDealRequest(string strCardSets) {
        GamePacket gp = new GamePacket("HackDeal");
        gp.Put("scss", strCardSets);
        sfs.SendRoomRequest(gp);
    }

    private void SendHackDrawRequest(int nextCardId) {
        GamePacket gp = new GamePacket("HackDraw");
        gp.Put("NextCardId", nextCardId);
        sfs.SendRoomRequest(gp);
    }

    private void SendStartGameRequest() {
        GamePacket gp = new GamePacket("8");
        sfs.SendRoomRequest(gp);
    }

    /// <summary>
    /// CurrentRound is sent alongside the card id so each request carries the round it was made in.
    /// </summary>
    private void SendDiscardRequest(int discardedCardId) {
        GamePacket gp = new GamePacket("Discard");
        gp.Put("DiscardedCardId", discardedCardId);
        gp.Put("Round", CurrentRound);
        sfs.SendRoomRequest(gp);
    }

    private void SendDrawCardRequest() {
        GamePacket gp = new GamePacket("DrawCard");
        gp.Put("Round", CurrentRound);
        sfs.SendRoomRequest(gp);
    }

    /// <summary>
    /// The ids are only the hand cards the player selected. OnMeldClick checks the discarded card
    /// together with them but does not add it to this list.
    /// </summary>
    private void SendMeldCardsRequest(List<PhomCard> eatenCards) {
        List<int> eatenCardIds = PhomUtil.ConvertCardsToIds(eatenCards);
        GamePacket gp = new GamePacket("MeldCards");
        gp.Put("EatenCardIds", eatenCardIds.ToArray());
        gp.Put("Round", CurrentRound);
        sfs.SendRoomRequest(gp);
    }

    /// <summary>
    /// Reads the selection at send time. OnLayDownClick clears the selection only after this call,
    /// so the order of those two calls matters.
    /// </summary>
    private void SendLayDownRequest() {
        List<int> selectedCardIds = PhomUtil.ConvertCardsToIds(PlayerSlot.CurrentSelectedCards);
        GamePacket gp = new GamePacket("LayDown");
        gp.Put("SelectedCardIds", selectedCardIds.ToArray());
        gp.Put("Round", CurrentRound);
        sfs.SendRoomRequest(gp);
    }

    /// <summary>
    /// Like the lay-down request, this sends the current selection with the round number. The
    /// caller clears the selection afterwards.
    /// </summary>
    private void SendSendCardsRequest() {
        List<int> selectedCardIds = PhomUtil.ConvertCardsToIds(PlayerSlot.CurrentSelectedCards);
        GamePacket gp = new GamePacket("SendCards");
        gp.Put("SelectedCardIds", selectedCardIds.ToArray());
        gp.Put("Round", CurrentRound);
        sfs.SendRoomRequest(gp);
    }

    /// <summary>
    /// Unlike the turn actions, this request carries no round number.
    /// </summary>
    private void SendChangeComboRequest(List<int> ids) {
        GamePacket gp = new GamePacket("ChangeCombo");
        gp.Put("SelectedCardIds", ids.ToArray());
        sfs.SendRoomRequest(gp);
    }

    private void SendExitRoomRequest() {
        GamePacket gp = new GamePacket("110");
        sfs.SendRoomRequest(gp);
    }

    private void SendInviteRequest() {
        GamePacket gp = new GamePacket("44");
        sfs.SendRoomRequest(gp);
    }

    /// <summary>
    /// Decides whether a slot's score is shown at game end. It returns false for null input, fewer
    /// than two slots, or a checking slot whose EndGameStatusInfo is "2". Otherwise it returns true
    /// as soon as another non-watcher slot has a status other than "2". Example: three slots where
    /// the other two both have status "2" gives false.
    /// </summary>
    private bool CanShowScore(PhomSlot checkingSlot, List<PhomSlot> slots) {
        if (checkingSlot == null || slots == null || slots.Count < 2) {
            return false;
        }
        if (checkingSlot.EndGameStatusInfo.Equals("2")) {
            return false;
        }
        // Watchers are skipped, so they never count as the other player that allows a score.
        foreach (PhomSlot s in slots) {
            if (s.IsWatcher) {
                continue;
            }
            if (s.SfsId != checkingSlot.SfsId && !s.EndGameStatusInfo.Equals("2")) {
                return true;
            }
        }
        return false;
    }

    #region PUBLIC FUNCTIONS ------------------------------------------------------

    public void OnStartGameClick() {
        SoundManager.PlaySound("Sounds/Common/Click");
        SendStartGameRequest();
    }

    /// <summary>
    /// The Discard button is hidden before validation so a second tap cannot send twice. On
    /// failure, the button and the message filled in by CanDiscard are shown again.
    /// </summary>
    public void OnDiscardClick() {
        SoundManager.PlaySound("Sounds/Common/Click");
        PlayerSlot.HideButton(PhomButton.DISCARD);
        MessageZone.SetActive(false);
        if (CanDiscard(PlayerSlot, Message)) {
            // CanDiscard has already ensured exactly one selected card, so index 0 is the card to
            // send.
            int selectedCardId = PlayerSlot.CurrentSelectedCards[0].Id;
            SendDiscardRequest(selectedCardId);
        } else {
            PlayerSlot.ShowButton(PhomButton.DISCARD);
            MessageZone.SetActive(true);
        }
    }

    /// <summary>
    /// Drawing clears any selection and notice marks before the request. The drawn card arrives
    /// later through DrawCardOK.
    /// </summary>
    public void OnDrawClick() {
        SoundManager.PlaySound("Sounds/Common/Click");
        HideAllCardNoticeMarks();
        MessageZone.SetActive(false);
        PlayerSlot.HideButton(PhomButton.DRAW);
        PlayerSlot.CurrentSelectedCards.Clear();
        SendDrawCardRequest();
    }

    /// <summary>
    /// Validates a meld from the selected hand cards plus the card the previous player discarded
    /// last. On failure it re-sorts the hand and restores the Meld button with the error message.
    /// </summary>
    public void OnMeldClick() {
        SoundManager.PlaySound("Sounds/Common/Click");
        HideAllCardNoticeMarks();
        MessageZone.SetActive(false);
        PlayerSlot.HideButton(PhomButton.MELD);
        PhomSlot previousDiscardedSlot = GetSlotById(PreviousSlotId);
        PhomCard discardedCard = previousDiscardedSlot.DiscardedCards.Last();
        if (CanMeld(PlayerSlot.CurrentSelectedCards, discardedCard, Message)) {
            List<PhomCard> selectedCards = PlayerSlot.CurrentSelectedCards;
            SendMeldCardsRequest(selectedCards);
        } else {
            MessageZone.SetActive(true);
            PlayerSlot.AnimateSortHandZone();
            PlayerSlot.ShowButton(PhomButton.MELD);
        }
        // The selection is cleared in both branches. SendMeldCardsRequest has already converted
        // the cards to ids, so clearing afterwards does not change what was sent.
        PlayerSlot.CurrentSelectedCards.Clear();
    }

    public void OnLayDownClick() {
        SoundManager.PlaySound("Sounds/Common/Click");
        PlayerSlot.HideButton(PhomButton.LAY_DOWN);
        // Meld borders are hidden before sending. The laid-down cards are then drawn again when
        // LayDownOK arrives.
        PlayerSlot.HideMeldBorders();
        SendLayDownRequest();
        PlayerSlot.CurrentSelectedCards.Clear();
    }

    public void OnSendCardClick() {
        SoundManager.PlaySound("Sounds/Common/Click");
        PlayerSlot.HideButton(PhomButton.SEND_CARD);
        SendSendCardsRequest();
        PlayerSlot.CurrentSelectedCards.Clear();
    }

    /// <summary>
    /// A selection that passes PhomUtil.IsMeld is sent to the server. Otherwise a local packet with
    /// CanChangeCombo = false is built and passed straight to ChangeCombo, which shows the refusal
    /// message without any server round trip.
    /// </summary>
    public void OnChangeComboClick() {
        SoundManager.PlaySound("Sounds/Common/Click");
        PlayerSlot.HideButton(PhomButton.CHANGE_COMBO);
        if (PhomUtil.IsMeld(PlayerSlot.CurrentSelectedCards)) {
            List<int> ids = PhomUtil.ConvertCardsToIds(PlayerSlot.CurrentSelectedCards);
            PlayerSlot.CurrentSelectedCards.Clear();
            SendChangeComboRequest(ids);
        } else {
            PlayerSlot.CurrentSelectedCards.Clear();
            GamePacket gp = new GamePacket("ChangeCombo");
            gp.Put("CanChangeCombo", false);
            // Runs outside the packet queue. ChangeCombo never touches WorkDone.
            StartCoroutine(ChangeCombo(gp));
        }
    }

    /// <summary>
    /// During a game, exiting needs confirmation through a popup that warns of being counted as a
    /// loser. Outside a game, the exit request is sent at once and the loading overlay is shown.
    /// </summary>
    public void OnExitClick() {
        SoundManager.PlaySound("Sounds/Common/Click");
        if (IsGameStarted) {
            // The third argument (hide popup) is the cancel action and the fourth (send exit) is
            // the confirm action.
            popupFull.Show("Thoát", "Ván đánh chưa kết thúc. Thoát bàn sẽ bị xử thua cháy.", this.popupFull.Hide, SendExitRoomRequest);
        } else {
            SendExitRoomRequest();
            LoadingManager.Instance.ENABLE = true;
        }
    }

    /// <summary>
    /// Shows the invite popup with a refresh callback and sends the first player-list request. The
    /// "44" reply fills the list through RspGetPlayersInvite.
    /// </summary>
    public void OnInviteClick() {
        SoundManager.PlaySound("Sounds/Common/Click");
        popupInvite.Show(SendInviteRequest, OnCloseInviteClick);
        SendInviteRequest();
    }

    /// <summary>
    /// Asks the server to invite the user with the given id.
    /// </summary>
    public void ItemPlayerInviteOnClick(int _id) {
        SoundManager.PlaySound("Sounds/Common/Click");
        GamePacket gp = new GamePacket("45");
        gp.Put("uid", _id);
        SFS.Instance.SendRoomRequest(gp);
    }

    public void OnCloseInviteClick() {
        popupInvite.Hide();
    }

    public void OnChatClick() {
        SoundManager.PlaySound("Sounds/Common/Click");
        PopupChatManager.instance.Show();
    }

    /// <summary>
    /// Expects the message to start with the sender's SFS id before the first '#'. The sender is
    /// mapped to a chat bubble position: the local player is 0, EnemySlots[0] is 3, EnemySlots[1]
    /// is 2, and any later enemy is 1. int.Parse throws if the prefix is not a number.
    /// </summary>
    public void OnPublicMsg(string _msg) {
        int _sfsId = int.Parse(_msg.Split('#')[0]);

        int _enemyIndex = -1;

        if (this.PlayerSlot.SfsId == _sfsId) {
            _enemyIndex = 0;
        } else {
            for (int i = 0; i < this.EnemySlots.Count; i++) {
                // Only active enemy slots match, so chat from a seat that has emptied is ignored
                // by the return below.
                if (this.EnemySlots[i].IsActive && this.EnemySlots[i].SfsId == _sfsId) {
                    if (i == 0) _enemyIndex = 3;
                    else if (i == 1) _enemyIndex = 2;
                    else _enemyIndex = 1;
                }
            }
        }

        if (_enemyIndex == -1) return; // not at the table
        PopupChatManager.instance.RspChat(_enemyIndex, _msg);
    }

    #endregion

    #region
    public void OnModuleClick() {

    }
    #endregion

    /// <summary>
    /// Entry point for room responses. Two commands bypass the normal order, and everything else
    /// waits its turn.
    /// </summary>
    public void OnSFSResponse(GamePacket gp) {
        switch (gp.cmd) {
            case "CountDownAtStartGame": { // Can cut off animation on any case.
                    // The stopwatch restarts on arrival so the handler can subtract the queueing
                    // delay. WorkDone is forced true so the countdown is handled even if an
                    // animation still holds the queue.
                    StopWatch = new Stopwatch();
                    StopWatch.Start();
                    GamePackets.Enqueue(gp);
                    WorkDone = true;
                } break;
            case "110": {
                    // An exit reply drops all pending packets and is handled immediately rather
                    // than queued.
                    GamePackets.Clear();
                    WorkDone = true;
                    RspExitGame(gp);
                } break;
            default: {
                    GamePackets.Enqueue(gp); // Enqueue all responses to the end of the queue.
                } break;
        }

        // If a handler is still running, the packet just waits. That handler pulls it when it
        // finishes.
        if (WorkDone) {
            HandleNextWorkInQueue();
        }
    }

    /// <summary>
    /// Dequeues at most one packet. Draining continues through the WorkDone check in
    /// HandleGamePacketQueue or through each handler's own call back into this method.
    /// </summary>
    private void HandleNextWorkInQueue() {
        lock (SyncLock) {
            if (GamePackets.Count != 0) {
                HandleGamePacketQueue(GamePackets.Dequeue());
            }
        }
    }

    private void HandleGamePacketQueue(GamePacket gp) {
        // Before room info has been handled, any other packet is discarded, and this return skips
        // the pull of the next packet too. The rest of the queue then waits until another response
        // arrives.
        if (!IsGettedGameRoomInfo) {
            if (!gp.cmd.Equals("WatcherGetGameRoomInfoOK") &&
                !gp.cmd.Equals("10")) {
                return;
            }
        }
        switch (gp.cmd) {
            // Most handlers are coroutines. They claim WorkDone synchronously on their first step
            // when it is free, so the check at the end of this method usually finds it false and
            // leaves draining to the coroutine.
            case "WatcherGetGameRoomInfoOK": { // Watcher
                    StartCoroutine(AnimateWatcherGetGameRoomInfoOK(gp));
                } break;
            case "10": { // Player
                    StartCoroutine(AnimatePlayerGetGameRoomInfoOK(gp));
                } break;
            case "6": {
                    StartCoroutine(AnimatePlayerNoticeJoinRoomOK(gp));
                } break;

            case "StartGameOK": {
                    StartCoroutine(AnimateStartGameOK(gp));
                } break;

            case "DiscardNG": {
                    StartCoroutine(AnimateDiscardNG(gp));
                } break;

            case "DiscardOK": {
                    StartCoroutine(AnimateDiscardOK(gp));
                } break;

            case "StartTurnOK": {
                    StartCoroutine(AnimateStartTurnOK(gp));
                } break;

            case "DrawCardOK": {
                    StartCoroutine(AnimateDrawCardOK(gp));
                } break;

            case "MeldCardsOK": {
                    StartCoroutine(AnimateMeldCardsOK(gp));
                } break;

            case "LayDownOK": {
                    StartCoroutine(AnimateLayDownOK(gp));
                } break;

            case "SendCardsOK": {
                    StartCoroutine(AnimateSendCardsOK(gp));
                } break;

            case "PlayerEndGameOK": {
                    StartCoroutine(AnimatePlayerEndGameOK(gp));
                } break;

            case "NoticeExit": {
                    StartCoroutine(AnimatePlayerNoticeExit(gp));
                } break;

            // Leaves the room scene for the waiting-room scene.
            case "5": {
                    GameHelper.ChangeScene(GameScene.WaitingRoom);
                } break;

            // Handled synchronously without claiming WorkDone, so the queue continues right away.
            case "44": {
                    RspGetPlayersInvite(gp);
                } break;

            case "CountDownAtStartGame": {
                    StartCoroutine(CountDownAtStartGame(gp));
                } break;
            // ChangeCombo does not claim WorkDone, so the next packet is pulled at once even while
            // its one-second message is still showing.
            case "ChangeCombo": {
                    StartCoroutine(ChangeCombo(gp));
                }
                break;
            case "46": {
                    StartCoroutine(KickUser(gp));
                } break;
            default: break;
        }
        if (WorkDone) HandleNextWorkInQueue(); // handled at once: the queue goes on
    }

    /// <summary>
    /// Stores the chip balance from the reply and asks to join the lobby room of the current game
    /// id.
    /// </summary>
    void RspExitGame(GamePacket gp) {
        MyInfo.CHIP = gp.GetLong("chip");
        sfs.RequestJoinGameLobbyRoom(GameHelper.currentGid);
        SoundManager.PlaySound("Sounds/Common/RoiPhong");
    }

    void RspGetPlayersInvite(GamePacket _param) {
        popupInvite.ShowItems(_param);
    }

    /// <summary>
    /// Sets up the pre-game countdown from the server value, shortened by the time the packet spent
    /// queued.
    /// </summary>
    private IEnumerator CountDownAtStartGame(GamePacket gp) {
        while (!WorkDone) {
            yield return null;
        }

        WorkDone = false;

        StopWatch.Stop();
        // Whole seconds spent queued, plus one. Example: 2400 ms becomes 2 + 1 = 3, so a server
        // value of 15 displays from 12.
        int elapsedTime = (int)(StopWatch.ElapsedMilliseconds / 1000) + 1;

        DeckZone.SetActive(false);

        int seconds = gp.GetInt("SecondsUntilStartGame");

        // Only one countdown animation may run, so the previous one is stopped before a new one
        // starts.
        if (countDownAtStartGameCoroutine != null) {
            StopCoroutine(countDownAtStartGameCoroutine);
        }

        seconds -= elapsedTime;
        // The countdown is shown only with at least two active seats, the local player included.
        // Otherwise the queue is released without showing it.
        if (GetAllActiveSlots().Count > 1) {
            BoardInfoText.text = "Đang chờ ván mới bắt đầu...";
            countDownAtStartGameCoroutine = StartCoroutine(AnimateCountDownAtStartGame(seconds));
        }
        WorkDone = true;
        HandleNextWorkInQueue();
    }

    /// <summary>
    /// A watcher joins a running game. It first replays the seated-player room setup, then restores
    /// each enemy's visible discards, eaten cards and laid-down cards from the Slots string, and
    /// sets the deck count.
    /// </summary>
    private IEnumerator AnimateWatcherGetGameRoomInfoOK(GamePacket gp) {
        while (!WorkDone) {
            yield return null;
        }
        WorkDone = false;
        RunningSubCoroutine = true;

        // The nested routine skips its own WorkDone handling because RunningSubCoroutine is true.
        // This routine keeps the queue until its own end.
        yield return StartCoroutine(AnimatePlayerGetGameRoomInfoOK(gp));
        RunningSubCoroutine = false;
        
        BoardInfoText.text = "Bàn đang chơi, vui lòng chờ giây lát...";

        string strSlots = gp.GetString("Slots");
        int currentTurnPlayerId = gp.GetInt("CurrentTurnPlayerId");
        int deckSize = gp.GetInt("DeckSize");

        DeckZone.SetActive(true);
        PlayerSlot.IsWatcher = true;

        List<PhomSlot> tempSlots = PhomUtil.ConvertStringToSlots(strSlots);

        // The local slot is skipped because a watcher has no table cards of its own. Seats unknown
        // to EnemySlots are skipped as well.
        foreach (PhomSlot s in tempSlots) {
            if (s == null || PlayerSlot == null) {
                continue;
            } else if (s.SfsId != PlayerSlot.SfsId) {
                // The cast assumes every id other than the local one belongs to an enemy slot.
                PhomEnemySlot enemySlot = (PhomEnemySlot)GetSlotById(s.SfsId);
                if (enemySlot == null) {
                    continue;
                }
                enemySlot.DiscardedCards = s.DiscardedCards;
                enemySlot.EatenCards = s.EatenCards;
                enemySlot.UpperLaidDownCards = s.UpperLaidDownCards;
                enemySlot.LowerLaidDownCards = s.LowerLaidDownCards;
                enemySlot.AnimateSortDiscardZone();
                enemySlot.AnimateSortEatenZone();
                enemySlot.AnimateSortLayDownZone(enemySlot.UpperLaidDownCards, enemySlot.UpperLayDownZone);
                enemySlot.AnimateSortLayDownZone(enemySlot.LowerLaidDownCards, enemySlot.LowerLayDownZone);
            }
        }

        NumOfCardsLeft.text = deckSize.ToString();

        PhomSlot currentTurnPlayer = GetSlotById(currentTurnPlayerId);

        // The gate opens only here, after the enemy zones are restored. The nested routine left it
        // false on purpose.
        IsGettedGameRoomInfo = true;
        WorkDone = true;
        HandleNextWorkInQueue();
    }

    /// <summary>
    /// Parses a moderator message as JSON. When is_level_up is 1, the level label shows cur_level.
    /// </summary>
    public void OnModeratorMessage (string _msg) {
        SimpleJSON.JSONNode node = SimpleJSON.JSONNode.Parse(_msg);
        if (node["is_level_up"].AsInt == 1) {
            PlayerSlot.txtLevel.text = node["cur_level"];
        }
    }

    /// <summary>
    /// Applies room info for a seated player. Slots is split on '$', and its index is the server
    /// seat position. Each non-empty slot starts with an SFS id before the first '|'.
    /// </summary>
    private IEnumerator AnimatePlayerGetGameRoomInfoOK(GamePacket gp) {
        // When run nested by the watcher routine, the caller already holds WorkDone, so waiting
        // here would never end.
        if (!RunningSubCoroutine) {
            while (!WorkDone) {
                yield return null;
            }
            WorkDone = false;
        }

        TurnTime = gp.GetLong("TurnTime");
        RoomId = gp.GetInt("rid");
        HostId = gp.GetInt("HostId");
        StartSlotId = gp.GetInt("StartSlotId");
        BetMoney = gp.GetLong("BetMoney");

        string strSlots = gp.GetString("Slots");
        string[] slots = strSlots.Split('$');

        #region NEW CODE
        // Room id and formatted bet are shown before seats are filled.
        RoomIdText.text = RoomId.ToString();

        BetMoneyText.text = Utilities.GetStringMoneyByLong(BetMoney, false);

        //MyIndex
        for (int i = 0; i < slots.Length; i++) {
            // The local seat must be found first. Its ServerPosition is needed by the enemy loop
            // below to map server positions onto the on-screen EnemySlots.
            string slot = slots[i];
            if (!String.IsNullOrEmpty(slot)) {
                int SFSId = int.Parse(slot.Split('|')[0]);
                if (SFSId == MyInfo.SFS_ID) {
                    this.PlayerSlot.ServerPosition = i;
                    PlayerSlot.ProcessSetInfo(slot);
                    PlayerSlot.AnimateSetInfo(slot);
                    break;
                }
            }
        }

        //EnemyIndex
        for (int i = 0; i < slots.Length; i++) {
            string slot = slots[i];
            if (!String.IsNullOrEmpty(slot)) {
                int SFSId = int.Parse(slot.Split('|')[0]);
                if (SFSId != MyInfo.SFS_ID) {
                    // Enemy seats are placed relative to the local player's ServerPosition, so
                    // each player sees themselves in the same screen spot.
                    PhomEnemySlot enemySlot = PhomUtil.GetEnemySlotByPosition(EnemySlots, this.PlayerSlot.ServerPosition, i);
                    enemySlot.SlotIndex = PhomUtil.GetEnemySlotIndexByPosition(this.PlayerSlot.ServerPosition, i);
                    enemySlot.ServerPosition = i;
                    enemySlot.ProcessSetInfo(slot);
                    enemySlot.AnimateSetInfo(slot);
                }
            }
        }
        #endregion

        // Marks the round starter. GetSlotById returns null for an empty seat, and
        // AnimateMarkRoundStarter then only clears the marks.
        AnimateMarkRoundStarter(GetSlotById(StartSlotId));

        // Nested runs leave the gate closed and the queue held. The watcher routine opens both
        // once it has finished its own steps.
        if (RunningSubCoroutine) {
            IsGettedGameRoomInfo = false;
            yield break; // the watcher's routine goes on holding the queue
        } else {
            IsGettedGameRoomInfo = true;
        }

        WorkDone = true;
        HandleNextWorkInQueue();
    }

    /// <summary>
    /// A new player sat down. Every non-local seat is re-applied from the Slots string with the
    /// same position mapping used for room info.
    /// </summary>
    private IEnumerator AnimatePlayerNoticeJoinRoomOK(GamePacket gp) {
        while (!WorkDone) {
            yield return null;
        }
        WorkDone = false;

        SoundManager.PlaySound("Sounds/Common/VaoPhong");
        string strSlots = gp.GetString("Slots");
        string[] slots = strSlots.Split('$');
        #region NEW CODE
        for (int i = 0; i < slots.Length; i++) {
            string slot = slots[i];
            if (!String.IsNullOrEmpty(slot)) {
                int SFSId = int.Parse(slot.Split('|')[0]);
                if (SFSId != MyInfo.SFS_ID) {
                    PhomEnemySlot enemySlot = PhomUtil.GetEnemySlotByPosition(EnemySlots, this.PlayerSlot.ServerPosition, i);
                    enemySlot.SlotIndex = PhomUtil.GetEnemySlotIndexByPosition(this.PlayerSlot.ServerPosition, i);
                    enemySlot.ServerPosition = i;
                    enemySlot.ProcessSetInfo(slot);
                    enemySlot.AnimateSetInfo(slot);
                }
            }
        }
        #endregion

        WorkDone = true;
        HandleNextWorkInQueue();
    }

    /// <summary>
    /// Starts a game: resets active slots and buttons, marks the starter, and hands the queue on to
    /// the dealing animation.
    /// </summary>
    private IEnumerator AnimateStartGameOK(GamePacket gp) {
        while (!WorkDone) {
            yield return null;
        }
        WorkDone = false;

        IsGameStarted = true;
        CurrentRound = 1;
        DeckZone.SetActive(true);
        HideAllCardNoticeMarks();

        // Reset runs on active slots only, and GetAllActiveSlots always includes the local slot.
        foreach (PhomSlot s in GetAllActiveSlots()) {
            s.Reset();
        }

        PlayerSlot.HideButton(PhomButton.DRAW);
        PlayerSlot.HideButton(PhomButton.MELD);
        PlayerSlot.HideButton(PhomButton.DISCARD);
        PlayerSlot.HideButton(PhomButton.LAY_DOWN);
        PlayerSlot.HideButton(PhomButton.SEND_CARD);
        PlayerSlot.HideButton(PhomButton.CHANGE_COMBO);
        int startSlotId = gp.GetInt("StartSlotId");
        PhomSlot startSlot = GetSlotById(startSlotId);
        AnimateMarkRoundStarter(startSlot);
        SecondsUntilStartGameText.text = string.Empty;
        BoardInfoText.text = string.Empty;

        // This also stops the countdown and any notice-mark animations still running. The deal
        // coroutine is started after this call, so it is not stopped by it.
        StopAllCoroutines();

        // Seats without a visible avatar are marked inactive, so later active-slot counts and
        // dealing skip them.
        foreach (PhomSlot slot in GetAllSlots()) {
            if (!slot.Avatar.gameObject.activeSelf) {
                ((PhomEnemySlot)slot).IsActive = false;
            }
        }

        // WorkDone stays false here. AnimateDealCard releases the queue when dealing ends.
        StartCoroutine(AnimateDealCard(gp));
    }

    /// <summary>
    /// The server refused the discard. The message is shown and the Discard button comes back so
    /// the player can choose again.
    /// </summary>
    private IEnumerator AnimateDiscardNG(GamePacket gp) {
        while (!WorkDone) {
            yield return null;
        }
        WorkDone = false;

        Message.text = "Không được đánh bài phá phỏm này.";
        MessageZone.SetActive(true);
        PlayerSlot.ShowButton(PhomButton.DISCARD);

        WorkDone = true;
        HandleNextWorkInQueue();
    }

    /// <summary>
    /// Adds the discarded card to the discarder's zone. It also highlights only the newest discard
    /// and, for the local player, refreshes the hand grouping from the Combination string.
    /// </summary>
    private IEnumerator AnimateDiscardOK(GamePacket gp) {
        while (!WorkDone) {
            yield return null;
        }
        WorkDone = false;

        SoundManager.PlaySound("Sounds/Common/Danh1La");
        MessageZone.SetActive(false);

        int discardSlotId = gp.GetInt("DiscardSlotId");
        int discardedCardId = gp.GetInt("DiscardedCardId");
        string strCombination = gp.GetString("Combination");

        PhomSlot discardSlot = GetSlotById(discardSlotId);
        PhomCard discardedCard = PhomUtil.getCardById(discardedCardId);

        discardSlot.DiscardedCards.Add(discardedCard);
        discardSlot.AnimateSortDiscardZone();

        // Child 7 of each card is its color mask. Every discard on the table is reset first so
        // that only the card below keeps the last-discard color.
        foreach (PhomSlot s in GetAllActiveSlots()) {
            foreach (Transform child in s.DiscardZone.transform) {
                child.GetChild(7).gameObject.GetComponent<Image>().color = PhomColor.DiscardedCardColor;
            }
        }

        discardedCard.transform.GetChild(7).gameObject.GetComponent<Image>().color = PhomColor.LastDiscardedCardColor;

        // Only the local player's packet carries a hand combination that matters, so only then is
        // the hand re-sorted.
        if (discardSlotId == PlayerSlot.SfsId) {
            PlayerSlot.Combination = PhomUtil.ToCombination(strCombination);
            PlayerSlot.CurrentSelectedCards.Clear();
            PlayerSlot.AnimateSortHandZone();
        }

        // Ends the discarder's turn display. The next StartTurnOK starts the following turn.
        discardSlot.AnimateEndTurn();
        WorkDone = true;
        HandleNextWorkInQueue();
    }

    /// <summary>
    /// Begins a turn. It stores the round and the previous discarder, and for the local player
    /// flags the last discarded card when it can be eaten.
    /// </summary>
    private IEnumerator AnimateStartTurnOK(GamePacket gp) {
        while (!WorkDone) {
            yield return null;
        }
        WorkDone = false;

        HideAllCardNoticeMarks();

        CurrentRound = gp.GetInt("Round");
        int startTurnSlotId = gp.GetInt("StartTurnSlotId");
        int previousSlotId = gp.GetInt("PreviousSlotId");
        string recommendedEatenCardIds = gp.GetString("RecommendedEatenCardIds");

        PhomSlot startTurnSlot = GetSlotById(startTurnSlotId);
        List<PhomCard> recommendedEatenCards = PhomUtil.ToCards(recommendedEatenCardIds);

        if (startTurnSlotId == PlayerSlot.SfsId) {
            // A notice mark is shown only when the server recommends more than one card. The mark
            // is child 0 of the previous discarder's last card and bobs through its own coroutine.
            if (recommendedEatenCards != null && recommendedEatenCards.Count > 1) {
                PhomSlot previousDiscardedSlot = GetSlotById(previousSlotId);
                previousDiscardedSlot.DiscardedCards.Last().transform.GetChild(0).gameObject.SetActive(true);
                StartCoroutine(previousDiscardedSlot.DiscardedCards.Last().AnimateGoUpAndDownNoticeMark());
            }
            PlayerSlot.CurrentSelectedCards.Clear();
            PlayerSlot.AnimateSortHandZone();
        }

        // OnMeldClick later reads this to find the card to eat.
        PreviousSlotId = previousSlotId;

        // Để cho card được đánh animate xoay tròn ra hẳn rồi mới huỷ nó -
        // chứ không thì nó xoay dở bị reset lại là chưa đúng ý
        // đơn giản là cho nó delay 1 tí
        yield return new WaitForSeconds(0.3f);

        startTurnSlot.AnimateStartTurn(false, recommendedEatenCards);
        WorkDone = true;
        HandleNextWorkInQueue();
    }

    /// <summary>
    /// Shows a draw. The deck counter and the drawing animation run for every seat, and the card
    /// goes into the hand only when the local player drew.
    /// </summary>
    private IEnumerator AnimateDrawCardOK(GamePacket gp) {
        while (!WorkDone) {
            yield return null;
        }
        WorkDone = false;

        SoundManager.PlaySound("Sounds/Common/Chia1La");
        int drawnCardSlotId = gp.GetInt("DrawnCardSlotId");
        int deckSize = gp.GetInt("DeckSize");
        int drawnCardId = gp.GetInt("DrawnCardId");
        string strCombination = gp.GetString("Combination");

        PhomSlot drawnCardSlot = GetSlotById(drawnCardSlotId);
        NumOfCardsLeft.text = deckSize.ToString();
        // At 0 cards the deck visuals and counter are hidden.
        HideDeckIfRunOutOfCards(deckSize);
        drawnCardSlot.AnimateDrawCard();

        // Lets the draw animation play before the card is placed in the hand.
        yield return new WaitForSeconds(0.3f);

        if (drawnCardSlotId == PlayerSlot.SfsId) {
            PhomCard drawnCard = PhomUtil.getCardById(drawnCardId);
            PlayerSlot.Combination = PhomUtil.ToCombination(strCombination);
            // The card is re-parented into the hand at its origin, and AnimateSortHandZone then
            // moves it to its sorted place.
            drawnCard.transform.SetParent(PlayerSlot.HandZone.transform);
            drawnCard.transform.localPosition = Vector3.zero;
            PlayerSlot.AnimateSortHandZone();
            drawnCard.SetMaskColor(PhomColor.DrawnCardColor);
            PlayerSlot.HideButton(PhomButton.DRAW);
            PlayerSlot.HideButton(PhomButton.MELD);
            yield return new WaitForSeconds(0.3f);
            // Draw and Meld are hidden first, and after a short pause the slot decides between Lay
            // Down and Discard.
            PlayerSlot.DecideToShowLayDownOrDiscardButton();
        }

        WorkDone = true;
        HandleNextWorkInQueue();
    }

    /// <summary>
    /// Applies an eat. The card moves from the victim's discards to its BeEatenCards and to the
    /// eater's EatenCards, money changes on both sides, and a card may move between discard zones
    /// when the round starter changes.
    /// </summary>
    private IEnumerator AnimateMeldCardsOK(GamePacket gp) {
        while (!WorkDone) {
            yield return null;
        }
        WorkDone = false;

        SoundManager.PlaySound("Sounds/Phom/TaoPhom");
        int eatenSlotId = gp.GetInt("eatenSlotId");
        int beEatenSlotId = gp.GetInt("beEatenSlotId");
        int oldRoundStarterId = gp.GetInt("oldRoundStarterId");
        int newRoundStarterId = gp.GetInt("NewRoundStarterId");
        int beEatenCardId = gp.GetInt("beEatenCardId");
        int beMovedCardId = gp.GetInt("beMovedCardId");
        long changedMoney = gp.GetLong("changedMoney");
        long eatenSlotNewMoney = gp.GetLong("EatenSlotNewMoney");
        long beEatenSlotNewMoney = gp.GetLong("BeEatenSlotNewMoney");
        int laidOffRound = gp.GetInt("laidOffRound");
        int gameRound = gp.GetInt("GameRound");
        string strCombination = gp.GetString("Combination");

        PhomSlot eatenSlot = GetSlotById(eatenSlotId);
        PhomSlot beEatenSlot = GetSlotById(beEatenSlotId);
        PhomSlot oldRoundStarter = GetSlotById(oldRoundStarterId);
        PhomSlot newRoundStarter = GetSlotById(newRoundStarterId);

        PhomCard beEatenCard = PhomUtil.getCardById(beEatenCardId);
        PhomCard beMovedCard = PhomUtil.getCardById(beMovedCardId);

        beEatenSlot.DiscardedCards.Remove(beEatenCard);
        beEatenSlot.BeEatenCards.Add(beEatenCard);
        eatenSlot.EatenCards.Add(beEatenCard);

        beEatenSlot.AnimateMinusMoney(changedMoney, beEatenSlotNewMoney);
        // The eater is credited 95% of the amount taken, rounded. Example: changedMoney 1000 shows
        // as +950, while the victim shows -1000.
        eatenSlot.AnimatePlusMoney((long)Math.Round(changedMoney * 0.95), eatenSlotNewMoney);
        beEatenSlot.AnimateShowBeLaidOffRound(laidOffRound, gameRound);
        eatenSlot.AnimateShowLaidOffRound(laidOffRound, gameRound);

        // An empty Combination also means the eater slot is cast to PhomEnemySlot and the card
        // goes into its EatenZone.
        if (string.IsNullOrEmpty(strCombination)) { // It is an Enemy
            PhomEnemySlot enemeySlot = (PhomEnemySlot)eatenSlot;
            beEatenCard.transform.SetParent(enemeySlot.EatenZone.transform);
            beEatenCard.transform.localPosition = Vector3.zero;
            beEatenSlot.AnimateSortDiscardZone();
            enemeySlot.AnimateSortEatenZone();
        } else { // It is me
            Combination combination = PhomUtil.ToCombination(strCombination);
            // The local combination is a clone of the parsed one.
            PlayerSlot.Combination = PhomUtil.Clone(combination);
            beEatenCard.transform.SetParent(PlayerSlot.HandZone.transform);
            beEatenCard.transform.localPosition = Vector3.zero;
            beEatenSlot.AnimateSortDiscardZone();
            PlayerSlot.AnimateSortHandZone();
        }

        // When a card id resolves to a card, that card moves from the old round starter's discards
        // to the victim's discards, and both zones are re-sorted.
        if (beMovedCard != null) {
            oldRoundStarter.DiscardedCards.Remove(beMovedCard);
            beEatenSlot.DiscardedCards.Add(beMovedCard);
            beMovedCard.transform.SetParent(beEatenSlot.DiscardZone.transform);
            beMovedCard.transform.localPosition = Vector3.zero;
            oldRoundStarter.AnimateSortDiscardZone();
            beEatenSlot.AnimateSortDiscardZone();
        }

        AnimateMarkRoundStarter(newRoundStarter);

        // For the local eater, the turn continues: Draw and Meld are hidden and Lay Down or
        // Discard is offered after a short pause.
        if (!string.IsNullOrEmpty(strCombination)) { // It is me
            PlayerSlot.HideButton(PhomButton.DRAW);
            PlayerSlot.HideButton(PhomButton.MELD);
            yield return new WaitForSeconds(0.3f);
            PlayerSlot.DecideToShowLayDownOrDiscardButton();
        }

        WorkDone = true;
        HandleNextWorkInQueue();
    }

    /// <summary>
    /// Passes only when exactly one card is selected and it is not one the player has eaten. On
    /// failure, systemMessage holds the reason, and it is emptied on entry.
    /// </summary>
    public bool CanDiscard(PhomPlayerSlot playerSlot, Text systemMessage) {
        systemMessage.text = string.Empty;
        List<PhomCard> selectedCards = playerSlot.CurrentSelectedCards;
        if (selectedCards.Count == 0) {
            systemMessage.text = "Vui lòng chọn 1 lá bài.";
            return false;
        } else if (selectedCards.Count > 1) {
            systemMessage.text = "Chỉ được chọn 1 lá bài.";
            return false;
        } else {
            PhomCard selectedCard = selectedCards[0];
            if (playerSlot.EatenCards.Contains(selectedCard)) {
                systemMessage.text = "Không được đánh bài đã ăn được.";
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Checks that the selected cards plus the discarded card form a meld through PhomUtil.IsMeld.
    /// Example: two selected cards and one discard make a three-card set to test.
    /// </summary>
    public bool CanMeld(List<PhomCard> selectedCards, PhomCard discardedCard, Text systemMessage) {
        systemMessage.text = string.Empty;

        // The count is taken from PlayerSlot.CurrentSelectedCards, not from the selectedCards
        // argument. OnMeldClick passes the same list, so both agree there.
        if (PlayerSlot.CurrentSelectedCards.Count < 2) {
            systemMessage.text = "Vui lòng chọn ít nhất 2 lá bài.";
            return false;
        } else {
            // The list is cloned so the discarded card is not added to the player's live
            // selection.
            List<PhomCard> tempCards = PhomUtil.Clone(selectedCards);
            tempCards.Add(discardedCard);
            if (!PhomUtil.IsMeld(tempCards)) {
                systemMessage.text = "Bài đã chọn không tạo thành phỏm được.";
                print("discardedCard");
                PhomUtil.Print(discardedCard);
                print("selectedCards");
                PhomUtil.PrintList(selectedCards);
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// True while the end-game status zone is still visible, meaning the ten-second result display
    /// has not ended.
    /// </summary>
    public bool NotDoneEndGameAnimation() {
        return EndGameStatusZone.activeSelf;
    }

    /// <summary>
    /// Re-sorts every laid-down zone that received sent cards. For the sender, it rebuilds the hand
    /// and offers Discard.
    /// </summary>
    private IEnumerator AnimateSendCardsOK(GamePacket gp) {
        while (!WorkDone) {
            yield return null;
        }
        WorkDone = false;

        SoundManager.PlaySound("Sounds/Phom/haphom");
        int sentSlotId = gp.GetInt("SentSlotId");
        string strSentGroups = gp.GetString("SentGroups");
        string strCombination = gp.GetString("Combination");

        List<SentGroup> sentGroups = PhomUtil.ConvertStringToSentGroups(strSentGroups);

        // Each group names the receiving slot. The local slot is cast to PhomPlayerSlot and others
        // to PhomEnemySlot to reach each type's lay-down sorting.
        foreach (SentGroup sentGroup in sentGroups) {
            PhomSlot slot = GetSlotById(sentGroup.TakenSlotId);
            if (slot.SfsId == PlayerSlot.SfsId) {
                ((PhomPlayerSlot)slot).AnimateSortLayDownZone(sentGroup.NewUpperLaidDownCards, slot.UpperLayDownZone);
                ((PhomPlayerSlot)slot).AnimateSortLayDownZone(sentGroup.NewLowerLaidDownCards, slot.LowerLayDownZone);
            } else {
                ((PhomEnemySlot)slot).AnimateSortLayDownZone(sentGroup.NewUpperLaidDownCards, slot.UpperLayDownZone);
                ((PhomEnemySlot)slot).AnimateSortLayDownZone(sentGroup.NewLowerLaidDownCards, slot.LowerLayDownZone);
            }
        }

        yield return new WaitForSeconds(0.3f);

        if (sentSlotId == PlayerSlot.SfsId) {
            PlayerSlot.CurrentSelectedCards.Clear();
            PlayerSlot.Combination = PhomUtil.ToCombination(strCombination);
            PlayerSlot.AnimateSortHandZone();
            PlayerSlot.HideButton(PhomButton.SEND_CARD);
            PlayerSlot.ShowButton(PhomButton.DISCARD);
        }

        WorkDone = true;
        HandleNextWorkInQueue();
    }

    /// <summary>
    /// Stores a slot's laid-down rows and draws them. For the local player it then rebuilds the
    /// hand and offers Send Card or Discard depending on the recommended cards.
    /// </summary>
    private IEnumerator AnimateLayDownOK(GamePacket gp) {
        while (!WorkDone) {
            yield return null;
        }
        WorkDone = false;

        SoundManager.PlaySound("Sounds/Phom/haphom");
        int laidDownSlotId = gp.GetInt("LaidDownSlotId");
        string strUpperLaidDownCards = gp.GetString("UpperLaidDownCards");
        string strLowerLaidDownCards = gp.GetString("LowerLaidDownCards");
        string strRecommendedSentCards = gp.GetString("RecommendedSentCards");
        string strCombination = gp.GetString("Combination");

        PhomSlot laidDownSlot = GetSlotById(laidDownSlotId);
        List<PhomCard> upperLaidDownCards = PhomUtil.ToCards(strUpperLaidDownCards);
        List<PhomCard> lowerLaidDownCards = PhomUtil.ToCards(strLowerLaidDownCards);
        // Both rows are stored on the slot before any animation, so later send-card and watcher
        // code reads the new lists.
        laidDownSlot.UpperLaidDownCards = upperLaidDownCards;
        laidDownSlot.LowerLaidDownCards = lowerLaidDownCards;

        if (laidDownSlotId == PlayerSlot.SfsId) {
            ((PhomPlayerSlot)laidDownSlot).AnimateSortLayDownZone(upperLaidDownCards, laidDownSlot.UpperLayDownZone);
            ((PhomPlayerSlot)laidDownSlot).AnimateSortLayDownZone(lowerLaidDownCards, laidDownSlot.LowerLayDownZone);
            PlayerSlot.CurrentSelectedCards.Clear();
            PlayerSlot.HideButton(PhomButton.LAY_DOWN);
            List<PhomCard> recommendedSentCards = PhomUtil.ToCards(strRecommendedSentCards);
            PlayerSlot.Combination = PhomUtil.ToCombination(strCombination);
            // The two pauses let the laid-down cards settle before the hand is re-sorted and
            // before buttons appear.
            yield return new WaitForSeconds(0.3f);
            PlayerSlot.AnimateSortHandZone();
            yield return new WaitForSeconds(0.3f);
            PlayerSlot.DecideToShowSendCardOrDiscardButton(recommendedSentCards);
        } else {
            ((PhomEnemySlot)laidDownSlot).AnimateSortLayDownZone(upperLaidDownCards, laidDownSlot.UpperLayDownZone);
            ((PhomEnemySlot)laidDownSlot).AnimateSortLayDownZone(lowerLaidDownCards, laidDownSlot.LowerLayDownZone);
        }

        WorkDone = true;
        HandleNextWorkInQueue();
    }

    /// <summary>
    /// Applies or refuses a combo change. On refusal the message shows for one second. The
    /// selection is cleared and the hand re-sorted in both cases.
    /// </summary>
    private IEnumerator ChangeCombo(GamePacket gp) {
        bool canChangeCombo = gp.GetBool("CanChangeCombo");
        if (canChangeCombo) {
            string combination = gp.GetString("Combination");
            PlayerSlot.Combination = PhomUtil.ToCombination(combination);
        } else {
            MessageZone.SetActive(true);
            Message.text = "Không đổi phỏm được!";
            yield return new WaitForSeconds(1);
            Message.text = "";
            MessageZone.SetActive(false);
        }
        PlayerSlot.CurrentSelectedCards.Clear();
        PlayerSlot.AnimateSortHandZone();
        yield return null;
    }

    /// <summary>
    /// Reads the kicked user ids from "ul". If the local id is listed, an alert is shown whose
    /// action sends "5" with the Phom game id as a zone request.
    /// </summary>
    private IEnumerator KickUser(GamePacket gp) {
        while (!WorkDone) {
            yield return null;
        }
        WorkDone = false;

        int[] userList = gp.GetIntArray("ul");
        foreach (int user in userList) {
            if(MyInfo.SFS_ID == user) {
                popupAlert.Show("Bạn bị mời ra khỏi bàn vì không đủ tiền, vui lòng nạp thêm!", delegate {
                    GamePacket gp2 = new GamePacket("5");
                    gp2.Put("gid", GAMEID.Phom);
                    sfs.SendZoneRequest(gp2);
                }, false);
            }
        }

        WorkDone = true;
        HandleNextWorkInQueue();
    }

    /// <summary>
    /// Shows end-game results for every non-watcher slot, holds them for ten seconds, then gathers
    /// all cards back into the deck and resets the table for the next game.
    /// </summary>
    private IEnumerator AnimatePlayerEndGameOK(GamePacket gp) {
        while (!WorkDone) {
            yield return null;
        }
        WorkDone = false;

        IsGameStarted = false;
        EndGameStatusZone.SetActive(true);
        ScorePanel.SetActive(true);
        HideAllCardNoticeMarks();
        // Each still-selected card is moved down by 6.5% of the screen height before the selection
        // is cleared. Example: 65 units on a 1000-pixel screen.
        foreach (PhomCard c in PlayerSlot.CurrentSelectedCards) {
            Vector3 position = c.transform.position;
            c.transform.position = new Vector3(position.x, position.y - Screen.height * 0.065f);
        }
        PlayerSlot.CurrentSelectedCards.Clear();

        string strSlots = gp.GetString("Slots");
        int startSlotId = gp.GetInt("StartSlotId");
        int exitedPlayerId = gp.GetInt("ExitedPlayerId");

        List<PhomSlot> tempSlots = PhomUtil.ConvertStringToSlots(strSlots);

        PlayerSlot.ButtonsZone.SetActive(false);
        PlayerSlot.AnimateEndTurn();

        foreach (PhomSlot s in EnemySlots) {
            s.AnimateEndTurn();
        }

        // ExitedPlayerId -1 means nobody left. Otherwise that enemy's exit is animated with the
        // deck.
        if (exitedPlayerId != -1) {
            PhomEnemySlot enemySlot = (PhomEnemySlot)GetSlotById(exitedPlayerId);
            enemySlot.AnimateExit(Deck);
        }

        // The 0.1 s pause per slot staggers the money and status animations across seats.
        foreach (PhomSlot s in tempSlots) {
            if (s.IsWatcher) {
                continue;
            } else if (PlayerSlot.SfsId == s.SfsId) {
                PlayerSlot.IsWin = s.IsWin;
                PlayerSlot.GoldInfo = s.GoldInfo;
                PlayerSlot.ChangedMoneyInfo = s.ChangedMoneyInfo;
                PlayerSlot.EndGameStatusInfo = s.EndGameStatusInfo;
                PlayerSlot.Combination = PhomUtil.Clone(s.Combination);
                yield return new WaitForSeconds(0.1f);
                if (PlayerSlot.IsWin) {
                    PlayerSlot.AnimatePlusMoney(PlayerSlot.ChangedMoneyInfo, PlayerSlot.GoldInfo);
                } else {
                    PlayerSlot.AnimateMinusMoney(PlayerSlot.ChangedMoneyInfo, PlayerSlot.GoldInfo);
                }
                // If anyone went rummy, status is shown only for slots that pass
                // isRummyOrLoseForAll, and no scores appear. Otherwise every slot shows its
                // status, and its score too when CanShowScore allows.
                if (PhomUtil.isSomeoneRummy(tempSlots)) {
                    if (PhomUtil.isRummyOrLoseForAll(PlayerSlot)) {
                        PlayerSlot.AnimateShowEndGameStatus();
                    }
                } else {
                    PlayerSlot.AnimateShowEndGameStatus();
                    if (CanShowScore(PlayerSlot, tempSlots)) {
                        PlayerSlot.AnimateShowScore(PlayerSlot.Combination.GetAllScore());
                    }
                }
            } else {
                PhomEnemySlot enemySlot = (PhomEnemySlot)GetSlotById(s.SfsId);
                enemySlot.IsWin = s.IsWin;
                enemySlot.GoldInfo = s.GoldInfo;
                enemySlot.ChangedMoneyInfo = s.ChangedMoneyInfo;
                enemySlot.EndGameStatusInfo = s.EndGameStatusInfo;
                enemySlot.Combination = PhomUtil.Clone(s.Combination);
                enemySlot.AnimateShowCombination(Deck);
                yield return new WaitForSeconds(0.1f);
                enemySlot.AnimateSortHandZone();
                if (enemySlot.IsWin) {
                    enemySlot.AnimatePlusMoney(enemySlot.ChangedMoneyInfo, enemySlot.GoldInfo);
                } else {
                    enemySlot.AnimateMinusMoney(enemySlot.ChangedMoneyInfo, enemySlot.GoldInfo);
                }
                if (PhomUtil.isSomeoneRummy(tempSlots)) {
                    if (PhomUtil.isRummyOrLoseForAll(enemySlot)) {
                        enemySlot.AnimateShowEndGameStatus();
                    }
                } else {
                    enemySlot.AnimateShowEndGameStatus();
                    if (CanShowScore(enemySlot, tempSlots)) {
                        enemySlot.AnimateShowScore(enemySlot.Combination.GetAllScore());
                    }
                }
            }
        }

        // A watcher always hears the win sound.
        if (PlayerSlot.IsWatcher) {
            SoundManager.PlaySound("Sounds/Common/Win");
        } else if (PlayerSlot.IsWin) {
            SoundManager.PlaySound("Sounds/Common/Win");
        } else {
            SoundManager.PlaySound("Sounds/Common/Lose");
        }

        // Results stay visible for ten seconds, and the queue stays held for that whole time.
        yield return new WaitForSeconds(10);

        // Every card is re-parented to the deck at its origin and its state is reset, so the next
        // deal starts from a full deck.
        foreach (PhomCard c in Deck.Cards) {
            c.transform.SetParent(Deck.transform);
            c.transform.localPosition = Vector3.zero;
        }
        PhomUtil.ResetCardsState(Deck.Cards);
        Deck.gameObject.SetActive(true);
        SingleCardBack.SetActive(true);
        DeckCardBack.SetActive(true);
        NumOfCardsLeft.text = "52";

        foreach (PhomSlot s in GetAllSlots()) {
            s.Reset();
        }

        // The starter for the next game comes from this packet.
        StartSlotId = startSlotId;
        AnimateMarkRoundStarter(GetSlotById(StartSlotId));

        EndGameStatusZone.SetActive(false);
        ScorePanel.SetActive(false);
        HideAllCardNoticeMarks();

        WorkDone = true;
        HandleNextWorkInQueue();
    }

    /// <summary>
    /// Removes a departed enemy, moves the round-starter mark, and, outside a game, clears the
    /// countdown texts if no enemies remain.
    /// </summary>
    private IEnumerator AnimatePlayerNoticeExit(GamePacket gp) {
        while (!WorkDone) {
            yield return null;
        }
        WorkDone = false;

        int exitedPlayerId = gp.GetInt("ExitedPlayerId");
        int newRoundStarterId = gp.GetInt("NewRoundStarterId");

        PhomEnemySlot exitedSlot = (PhomEnemySlot)GetSlotById(exitedPlayerId);

        // The last matching index wins. If no enemy matches, index stays -1 and the exit animation
        // is skipped.
        int index = -1;
        for (int i = 0; i < EnemySlots.Count; i++) {
            if (EnemySlots[i].SfsId == exitedPlayerId) {
                index = i;
            }
        }

        AnimateMarkRoundStarter(GetSlotById(newRoundStarterId));

        if (index != -1) {
        EnemySlots[index].AnimateExit(Deck);
        EnemySlots[index].Reset();
        EnemySlots[index].IsActive = false;
        }

        yield return new WaitForSeconds(0.3f);

        // During a game StartSlotId is left alone, and the end-game packet sets it later.
        if (!IsGameStarted) {
            StartSlotId = newRoundStarterId;

            int count = 0;
            foreach (PhomEnemySlot e in EnemySlots) {
                if (e.IsActive) {
                    count++;
                }
            }

            if (count == 0) {
                SecondsUntilStartGameText.text = string.Empty;
                BoardInfoText.text = string.Empty;
            }
        }

        WorkDone = true;
        HandleNextWorkInQueue();
    }

    /// <summary>
    /// Counts down once per second and updates the label after each wait. Example: 3 shows 2, 1, 0,
    /// then the texts are cleared. It stops early when fewer than two active seats remain.
    /// </summary>
    private IEnumerator AnimateCountDownAtStartGame(int secondsUntilStartGame) {
        float timeLeft = secondsUntilStartGame;
        // A value of 0 or less skips the loop and only clears the texts.
        while (timeLeft > 0) {
            if (GetAllActiveSlots().Count < 2) {
                break;
            }
            yield return new WaitForSeconds(1);
            timeLeft--;
            // The label is updated and shown on each tick, so the countdown sound plays on every
            // tick.
            SecondsUntilStartGameText.text = timeLeft.ToString();
            SecondsUntilStartGameText.gameObject.SetActive(true);
            if (SecondsUntilStartGameText.gameObject.activeSelf && !SecondsUntilStartGameText.text.Equals(string.Empty)) {
                SoundManager.PlaySound("Sounds/Common/CountDown");
            }
        }

        SecondsUntilStartGameText.text = string.Empty;
        BoardInfoText.text = string.Empty;
    }

    /// <summary>
    /// Plays the deal: nine rounds of one flying card back per active slot, then applies the server
    /// hand and deck size and starts the first turn.
    /// </summary>
    private IEnumerator AnimateDealCard(GamePacket gp) {
        SoundManager.PlaySound("Sounds/Common/ChiaBaiNhieu");
        List<PhomSlot> slots = GetAllActiveSlots();
        int numOfCardsLeft = 52;
        // The counter drops by one per card dealt. Example: 4 active slots give 52 - 36 = 16,
        // before the server's DeckSize replaces it.
        for (int i = 0; i < 9; i++) {
            foreach (PhomSlot player in slots) {
                numOfCardsLeft--;
                NumOfCardsLeft.text = numOfCardsLeft + "";
                GameObject singleCard = Instantiate(SingleCardBack);
                singleCard.transform.SetParent(Deck.transform);
                singleCard.transform.localPosition = Vector3.zero;
                singleCard.transform.localScale = new Vector3(1f, 1f, 1f);
                // Each card back is tweened over 0.4 s to the avatar and destroyed after 0.4 s.
                // The 0.01 s wait between cards sets the dealing rhythm.
                singleCard.transform.DOMove(player.Avatar.transform.position, 0.4f).SetEase(Ease.Linear);
                Destroy(singleCard, 0.4f);
                yield return new WaitForSeconds(0.01f);
            }
        }

        int startSlotId = gp.GetInt("StartSlotId");
        int deckSize = gp.GetInt("DeckSize");
        string combination = gp.GetString("Combination");

        PhomSlot startSlot = GetSlotById(startSlotId);
        PlayerSlot.Combination = PhomUtil.ToCombination(combination);

        NumOfCardsLeft.text = deckSize.ToString();

        yield return new WaitForSeconds(0.5f);

        // Moves the real hand cards from the deck into the local hand and sorts them. Enemy hands
        // stay hidden.
        PlayerSlot.AnimateGetDealedCards(Deck);
        PlayerSlot.AnimateSortHandZone();

        PlayerSlot.TimerImage.gameObject.SetActive(false);
        // The first turn starts with true, and no cards are recommended for eating.
        startSlot.AnimateStartTurn(true, null);

        // Releases the queue that AnimateStartGameOK left held.
        WorkDone = true;
        HandleNextWorkInQueue();
    }

    /// <summary>
    /// Clears the starter mark on every slot, including inactive ones, then sets it on the given
    /// slot when it is not null.
    /// </summary>
    private void AnimateMarkRoundStarter(PhomSlot newRoundStarter) {
        List<PhomSlot> slots = GetAllSlots();
        foreach (PhomSlot s in slots) {
            s.RoundStarterImage.gameObject.SetActive(false);
        }
        if (newRoundStarter != null) {
            newRoundStarter.RoundStarterImage.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The local slot is always included, even for a watcher. Enemy slots are included only when
    /// active, so the count is at least 1.
    /// </summary>
    private List<PhomSlot> GetAllActiveSlots() {
        List<PhomSlot> slots = new List<PhomSlot>();
        slots.Add(PlayerSlot);
        foreach (PhomEnemySlot enemySlot in EnemySlots) {
            if (enemySlot.IsActive) {
                slots.Add(enemySlot);
            }
        }
        return slots;
    }

    /// <summary>
    /// All slots, active or not, with the local slot first.
    /// </summary>
    private List<PhomSlot> GetAllSlots() {
        List<PhomSlot> slots = new List<PhomSlot>();
        slots.Add(PlayerSlot);
        foreach (PhomEnemySlot enemySlot in EnemySlots) {
            slots.Add(enemySlot);
        }
        return slots;
    }

    /// <summary>
    /// Looks up the local slot first, then the enemy slots in list order. It returns null when no
    /// seat has the id, and most callers dereference or cast the result directly.
    /// </summary>
    private PhomSlot GetSlotById(int sfsId) {
        if (PlayerSlot.SfsId == sfsId) {
            return PlayerSlot;
        }
        foreach (PhomEnemySlot slot in EnemySlots) {
            if (slot.SfsId == sfsId) {
                return slot;
            }
        }
        return null;
    }

    /// <summary>
    /// Only an exactly empty deck hides the deck objects and blanks the counter. The end-game reset
    /// shows them again.
    /// </summary>
    private void HideDeckIfRunOutOfCards(int deckSize) {
        if (deckSize == 0) {
            Deck.gameObject.SetActive(false);
            SingleCardBack.SetActive(false);
            DeckCardBack.SetActive(false);
            NumOfCardsLeft.text = string.Empty;
        }
    }

    /// <summary>
    /// Child 0 of each deck card is the notice mark that StartTurnOK can show.
    /// </summary>
    private void HideAllCardNoticeMarks() {
        foreach (PhomCard c in Deck.Cards) {
            c.transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Clears IsAutoPickingCard.
    /// </summary>
    public void AllowPickCard() {
        IsAutoPickingCard = false;
    }

    /// <summary>
    /// Shows a lost-connection alert whose action loads the login scene.
    /// </summary>
    public void OnConnectionLost() {
        popupAlert.Show("Mất kết nối với máy chủ.", delegate {
            GameHelper.ChangeScene(GameScene.LoginScene);
        }, false);
    }

    /// <summary>
    /// Assigned in Awake and read through Instance.
    /// </summary>
    private static PhomRoomController instance = null;
}
