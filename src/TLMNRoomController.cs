/*
 * Drives the client side of a Tiến Lên card room in Unity. It sends room requests through SFS,
 * receives server packets in OnSFSResponse, and turns them into dealing, card play, passes,
 * scoring and reset animations on the local TLMNPlayer and the enemies seats. Most game packets go
 * through a FIFO queue gated by the workDone flag, so only one is processed at a time and each
 * handler calls HandleNextWork when its animation or state change is done. Room info, game start,
 * countdown, invites, scene change and the user's own exit bypass the queue. Table state shared
 * across handlers lives in currentCards, isNewRound, isFirstGame, isStarting and
 * isShowingButonFourPair, and processReset returns everything to the pre-deal state between games.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using System;
using Debug = UnityEngine.Debug;

public class TLMNRoomController : MonoBehaviour
{
    /// <summary>
    /// Singleton handle assigned in Awake; a later awakened controller overwrites it.
    /// </summary>
    public static TLMNRoomController Instance { get; set; }

    private const float CARD_WIDTH = 56f;

    [SerializeField]    Button btnChat;
    [SerializeField]    PopupInviteManager popupInvite;
    [SerializeField]    Text roomIdText, bettingMoneyText, waitingFourPairText;
    [SerializeField]    PopupAlertManager popupAlert;
    [SerializeField]    PopupFullManager popupFullAlert;
    [SerializeField]    PopupModuleManager Module;

    public GameObject cardBack;
    public TLMNPlayer player;
    public TLMNEnemyPlayer[] enemies;
    public Deck deck;
    public GameObject sentCardObject;
    public GameObject sentCardBefore;
    public Image effectImage;
    public Image cardTypeImage;
    public Sprite[] rankSprite;
    public Sprite[] cardTypeSprites;

    /// <summary>
    /// Cards now on the table that the next play must beat. SendCard replaces it with each new play
    /// and processReset clears it. RequestSendCard and SelectSingleCard compare against it.
    /// </summary>
    [HideInInspector]
    public List<Card> currentCards;
    /// <summary>
    /// True when the table is open for any combination. It is read from the "nr" flag of play, pass
    /// and reactivate packets and passed to CheckSendAbility.
    /// </summary>
    [HideInInspector]
    public bool isNewRound = false;
    /// <summary>
    /// Set from the "ifg" flag at game start, cleared by the first play or pass, and passed on to
    /// CheckSendAbility.
    /// </summary>
    [HideInInspector]
    public bool isFirstGame = false;

    private SFS sfs;
    /// <summary>
    /// isStarting is true from StartGame until the user finishes, dies or the game ends; while it
    /// is true, ExitGame asks for confirmation and the start countdown is not shown. isQuickChoice
    /// mirrors the toggle and is persisted by onValueChangeQuickChoice.
    /// </summary>
    public bool isStarting, isQuickChoice = true;
    private int hostId;
    /// <summary>
    /// Set by EndGame and cleared by processReset. CountDownAtStartGame waits while it is set, and
    /// the countdown shows a blank instead of numbers.
    /// </summary>
    private bool isAnimationStarting;
    /// <summary>
    /// Handle of the running CountDownTimeToStartGame, so a new countdown packet can stop the old
    /// one first.
    /// </summary>
    Coroutine countDownCoroutine;

    /// <summary>
    /// Gate for the packet queue. True means no queued packet is being handled, so HandleNextWork
    /// may dequeue the next one; HandlePacketQueue sets it false and each handler's call to
    /// HandleNextWork sets it true again.
    /// </summary>
    bool workDone = false;

    /// <summary>
    /// Packets waiting to be handled in arrival order; OnSFSResponse fills it and HandleNextWork
    /// drains it one packet at a time.
    /// </summary>
    Queue<GamePacket> GamePacketQueue = new Queue<GamePacket>();

    [SerializeField]    Text countDownText;
    [SerializeField]    GameObject statusTextObject;
    [SerializeField] Toggle togQuickChoice;
    [SerializeField]    Text txtGameName;
    public Button cheatBtn;
    public InputField input0;
    public InputField input1;
    public InputField input2;
    public InputField input3;
    public Text txtCheat;
    /// <summary>
    /// Changed only through MyTurnPlaying and EnemyTurnPlaying, which are public so other code can
    /// mark whose turn it is.
    /// </summary>
    public bool isOnMyTurn = false;

    private void Awake()
    {
        // Registers the singleton, takes the SFS connection, wires the chat button and initialises
        // the popups before Start sends the room-info request.
        Instance = this;
        LoadingManager.Instance.ENABLE = false;
        sfs = SFS.Instance;
        btnChat.onClick.AddListener(BtnChatOnClick);
        popupInvite.Init();
        popupAlert.Init();
        popupFullAlert.Init();
        SoundManager.PlaySound("Sounds/Common/VaoPhong");

        var _gameName = "TIẾN LÊN MIỀN NAM";
        // The title keeps the first name unless the current game id is TLDL.
        if (GameHelper.currentGid == (int)GameID.TLDL) _gameName = "TIẾN LÊN ĐẾM LÁ";
        txtGameName.text = _gameName;
    }

    // Use this for initialization
    void Start()
    {
        // Asks the server for room info (command "10"); the reply reaches SetGameRoomInfo through
        // OnSFSResponse.
        GetGameRoomInfo();
    }

    public void onValueChangeQuickChoice(bool value)
    {
        // Stores the toggle value and persists it under "quick_choice_card" as 1 or 0.
        isQuickChoice = value;
        PlayerPrefs.SetInt("quick_choice_card", (value == true ? 1 : 0));
    }

    IEnumerator CountDownAtStartGame(GamePacket gp)
    {
        // Handles the start-countdown packet. It first polls every 0.1 s until an end-of-game
        // animation (isAnimationStarting) is over, then subtracts that waiting time from the
        // server's SecondsUntilStartGame so the shown countdown stays in line with the server.
        print("Count down");
        // Calc waiting time
        Stopwatch stopWatch = new Stopwatch ();
        stopWatch.Start ();
        while (isAnimationStarting) 
        {
            yield return new WaitForSeconds(0.1f);;
        }

        stopWatch.Stop();

        // Whole seconds waited, rounded down, plus one: 2500 ms gives 2 + 1 = 3, and no wait at
        // all still gives 1.
        int elapsedTime = (int)(stopWatch.ElapsedMilliseconds / 1000) + 1;

        int seconds = gp.GetInt("SecondsUntilStartGame");
        // A previous countdown may still be running; it is stopped and the status object hidden
        // before a new one starts.
        if (countDownCoroutine != null)
        {
            StopCoroutine(countDownCoroutine);
            statusTextObject.SetActive(false);
        }

        seconds -= elapsedTime;
        // CountCurentPlayer counts only active opponents, so the countdown runs only when at least
        // one other player is seated.
        if (CountCurentPlayer() >= 1)
        {
            countDownCoroutine = StartCoroutine(CountDownTimeToStartGame(seconds));
        }
    }

    IEnumerator CountDownTimeToStartGame(int timeDelay)
    {
        // Shows the remaining seconds once per second while no game is running; with timeDelay 3
        // it shows 3, 2, 1 and then clears the text. It stops early when every opponent has left
        // and blanks the number while an end-of-game animation plays. If a game has already
        // started, nothing is shown.
        if (!isStarting)
        {
            statusTextObject.SetActive(true);
            while (timeDelay > 0)
            {
                if (CountCurentPlayer() < 1)
                {
                    break;
                }

                if (!isAnimationStarting)
                {
                    countDownText.text = timeDelay.ToString();
                }
                else
                {
                    countDownText.text = string.Empty;
                }

                yield return new WaitForSeconds(1f);
                timeDelay--;
            }

            countDownText.text = string.Empty;
        }
    }

    int[] CastInt(string[] _arr)
    {
        try
        {
            // Parses every string to int. Any parse failure or a null array yields null instead of
            // an exception, so callers must check for null.
            return Array.ConvertAll(_arr, int.Parse);
        }
        catch (Exception _errr)
        {
            return null;
        }
    }

    public void OnModeratorMessage(string _msg)
    {
        // {"is_level_up":0,"cur_level":2}
        var _node = SimpleJSON.JSONNode.Parse(_msg);
        // Only when is_level_up is 1 are the player's level label and level field updated from
        // cur_level.
        if(_node["is_level_up"].AsInt == 1){
            player.txtLevel.text = _node["cur_level"];
            player.level = _node["cur_level"].AsInt;
        }
    }

    void GetGameRoomInfo()
    {
        GamePacket _param = new GamePacket("10");
        sfs.SendRoomRequest(_param);
    }

    IEnumerator DealCard(ITLMNPlayer[] players, int[] playerCards, ITLMNPlayer activePlayer)
    {
        // Deals a new hand. The user's card ids are sorted, attached hidden to the player's card
        // group and ordered by SortCards. Then 13 rounds send one card back from the deck to each
        // seat, in the order of the players array, 0.01 s apart. After the last one it starts the
        // active player's timer and releases the packet queue.
        SoundManager.PlaySound("Sounds/Common/ChiaBaiNhieu");
        if (playerCards != null)
        {
            Array.Sort(playerCards, delegate (int x, int y)
            {
                // Orders by Value, and only on equal Value by the integer of the card Type: two
                // cards of Value 5 are ordered by Type, while a 4 always comes before a 5.
                int result = ((int)deck.cards[x].Type).CompareTo((int)deck.cards[y].Type);
                if (deck.cards[x].Value == deck.cards[y].Value)
                {
                    return result;
                }
                return (deck.cards[x].Value).CompareTo(deck.cards[y].Value);
            });

            // Each real card is added to player.cards keyed by its deck id and kept inactive;
            // showCard switches it on when the matching flying card back lands.
            foreach (int playerCard in playerCards)
            {
                Card c = deck.cards[playerCard];
                c.setBackCardActive(false);
                player.cards.Add(playerCard, c);
                c.transform.SetParent(player.cardGroup.transform);
                c.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
                c.gameObject.SetActive(false);
                c.transform.localPosition = Vector3.zero;
            }

            player.SortCards(true);
        }

        Vector3 posCardMove = Vector3.one;
        for (int i = 0; i < 13; i++)
        {
            foreach (ITLMNPlayer iPlayer in players)
            {
                TLMNBasePlayer p = iPlayer as TLMNBasePlayer;
                // Card Render
                p.hideResult();
                // A temporary card back flies to the seat for each dealt card; it is never the
                // real card.
                GameObject temp = Instantiate(cardBack);
                temp.SetActive(true);
                temp.transform.SetParent(deck.transform);
                temp.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
                // For the user, iTween moves the back to the final slot for index i and, on
                // completion, calls showCard by name on this object with {i, back}. This relies on
                // the children of cardGroup being in dealt-index order after SortCards.
                if (p == player)
                {
                    posCardMove = player.cardGroup.transform.position;
                    posCardMove.y -= 100;
                    posCardMove.x = player.getCardPosXByIndex(i, 13);
                    Hashtable ht = new Hashtable();
                    ht.Add("time", 0.3f);
                    ht.Add("position", posCardMove);
                    ht.Add("easetype", iTween.EaseType.linear);
                    ht.Add("islocal", true);
                    ht.Add("oncompletetarget", this.gameObject);
                    ht.Add("oncomplete", "showCard");
                    object[] args = { i, temp };
                    ht.Add("oncompleteparams", args);
                    iTween.MoveTo(temp.gameObject, ht);
                    temp.transform.DOScale(Vector3.one, 0.3f);
                }
                else
                {
                    // Opponents only see a card back that flies to their sample card and is
                    // destroyed when the 0.4 s tween ends.
                    posCardMove = p.sampleCard.transform.position;
                    temp.transform.DOMove(posCardMove, 0.4f).SetEase(Ease.Linear);
                    temp.transform.DOScale(Vector3.one, 0.4f);
                    Destroy(temp, 0.4f);
                }
                yield return new WaitForSeconds(0.01f);
            }
        }

        cardBack.SetActive(false);
        // Starts the turn timer only if the game is still running and the server named an active
        // player who is seated here.
        if (isStarting && activePlayer != null)
        {
            activePlayer.CountDownTime();
        }
        // Releases the queue that StartGame held back, so plays received during the deal are
        // handled only after it.
        HandleNextWork();
    }
    void showCard(object[] arr)
    {
        // iTween completion callback: arr[0] is the slot index and arr[1] the temporary card back.
        // It destroys the back and shows the real card at that child index.
        int i = Convert.ToInt32(arr[0]);
        GameObject obj = arr[1] as GameObject;
        Destroy(obj);
        player.cardGroup.transform.GetChild(i).gameObject.SetActive(true);
    }

    public void SortSendCards(List<Card> sendCardsList)
    {
        // Reparents the cards face up under sentCardObject, then lays out all its children in a
        // row 46 units apart.
        foreach (Card c in sendCardsList)
        {
            c.transform.SetParent(sentCardObject.transform);
            c.setBackCardActive(false);
        }

        float width = 46f;
        Vector3 origin = sentCardObject.transform.position;
        // childCount / 2 is integer division before the multiply: 3 cards start at origin.x - 46,
        // and 4 cards at origin.x - 92.
        float pos = origin.x - sentCardObject.transform.childCount / 2 * width;
        foreach (Transform child in sentCardObject.transform)
        {
            child.DOLocalMove(new Vector3(pos, origin.y), 0.1f);
            pos += width;
        }
    }

    public void OnSFSResponse(GamePacket param)
    {
        // Entry point for every room packet. Room info, game start, the countdown, invite lists,
        // scene change ("5") and the user's own exit are handled at once. All other commands,
        // including other users' exits, are queued, and if no queued packet is in progress the
        // next one is started after the switch.
        Debug.LogWarning("CMD: " + param.cmd + "   " + param.param.ToJson());
        switch (param.cmd)
        {
            case "CountDownAtStartGame":
                StartCoroutine(CountDownAtStartGame(param));
                // Handling the countdown marks the queue as free even if a queued handler was
                // still running.
                workDone = true;
                Debug.LogError("==================================KKHHHAHAHAHAKAHKHKAHHA:::");
                break;
            case "10":
                SetGameRoomInfo(param);
                break;
            case "110":
                int uid = param.GetInt("uid");
                // The user's own exit is acted on at once instead of waiting behind queued game
                // packets.
                if (uid == MyInfo.SFS_ID)
                {
                    HandleUserExit(param);
                }
                else
                {
                    GamePacketQueue.Enqueue(param);
                }
                break;
            case "5":
                LoadWatingRoom(param);
                break;
            case "8":
                StartGame(param);
                break;
            case "44":
                RspGetPlayersInvite(param);
                break;
            default:
                GamePacketQueue.Enqueue(param);
                break;
        }

        if (workDone)
        {
            HandleNextWork();
        }
    }

    private void HandleNextWork()
    {
        // Marks the queue free and starts the next packet, if there is one. Handlers call this
        // when they finish, which is what moves the queue forward one packet at a time.
        Debug.LogError("handke next work ne " + GamePacketQueue.Count);
        workDone = true;
        if (GamePacketQueue.Count > 0)
        {
            HandlePacketQueue(GamePacketQueue.Dequeue());
        }
    }

    void HandlePacketQueue(GamePacket param)
    {
        // Dispatches one queued packet and does nothing if another is still being handled.
        // Otherwise it sets workDone false, and the chosen handler must call HandleNextWork,
        // directly or at the end of a coroutine, or the queue stops. Unknown commands are skipped
        // by calling HandleNextWork at once.
        if (!workDone)
        {
            return;
        }

        workDone = false;
        switch (param.cmd)
        {
            case "6":
                NoticePlayerJoinRoom(param);
                break;
            case "12":
                StartCoroutine(SendCard(param));
                break;
            case "13":
                Pass(param);
                break;
            case "118":
                FinishCard(param);
                break;
            case "117":
                Die13Card(param);
                break;
            case "15":
                // EndGame does not resume the queue itself; processReset does, after ResetGame's
                // 10 s wait or when StartGame runs it early.
                EndGame(param);
                break;
            case "119":
                TurnOnSendCardButton(param);
                break;
            case "120":
                WaitForFourPairSequence(param);
                break;
            case "14":
                ReactiveUser(param);
                break;
            case "46":
                KickUser(param);
                break;
            case "110":
                HandleUserExit(param);
                break;
            default:
                HandleNextWork();
                break;
        }
    }

    void KickUser(GamePacket param)
    {
        // Removes the players listed in "ul". If the user is among them, an alert is shown whose
        // callback requests the room list for the current game; other listed players who are
        // seated leave their seat.
        int[] userIdList = param.GetIntArray("ul");
        foreach (int userId in userIdList)
        {
            if (MyInfo.SFS_ID == userId)
            {
                popupAlert.Show("Bạn bị mời ra khỏi bàn vì không đủ tiền, vui lòng nạp thêm!", delegate
                {
                    GamePacket _param = new GamePacket("5");
                    _param.Put("gid", GameHelper.currentGid);
                    sfs.SendZoneRequest(_param);
                }, false);
            }
            else
            {
                TLMNBasePlayer p = GetPlayerBySFSId(userId);
                if (p != null)
                {
                    (p as TLMNEnemyPlayer).ExitRoom();
                }
            }
        }

        HandleNextWork();
    }

    void NoticePlayerJoinRoom(GamePacket param)
    {
        SoundManager.PlaySound("Sounds/Common/VaoPhong");
        // "ui" is split on '#' and handed to the enemy seat found from the user's own server
        // position and the joiner's position "ps".
        string[] playerInfo = param.GetString("ui").Split('#');
        int playerPosition = param.GetInt("ps");
        print("Positon: " + playerPosition);
        TLMNEnemyPlayer enemy = GetEnemyByPosition(player.serverPosition, playerPosition);
        enemy.SetInfo(playerInfo);
        HandleNextWork();
    }

    void SetGameRoomInfo(GamePacket param)
    {
        // Builds the room from the info reply. "ui" holds one '$'-separated entry per server seat,
        // empty for a free seat, and each entry is '#'-separated with the SFS id first.
        int roomId = param.GetInt("rid");
        int hostId = param.GetInt("h");
        long bettingMoney = param.GetLong("bm");
        string[] playersInfo = param.GetString("ui").Split('$');
        print("=========== " + param.GetString("ui"));

        this.hostId = hostId;
        roomIdText.text = "Bàn số: " + roomId.ToString();
        bettingMoneyText.text = "Mức cược: " + Utilities.GetStringMoneyByLong(bettingMoney, false);

        // This pass only finds the user's own seat index, because GetEnemyByPosition needs it
        // before any opponent can be placed.
        for (int i = 0; i < playersInfo.Length; i++)
        {
            if (playersInfo[i].Equals(string.Empty))
            {
                continue;
            }

            if (int.Parse(playersInfo[i].Split('#')[0]) == MyInfo.SFS_ID)
            {
                player.serverPosition = i;
                break;
            }
        }

        // The user's entry goes to player, and every other non-empty entry goes to the enemy slot
        // relative to the user's seat.
        for (int i = 0; i < playersInfo.Length; i++)
        {
            string s = playersInfo[i];
            if (s.Equals(string.Empty))
            {
                continue;
            }

            print(playersInfo[i]);
            string[] info = s.Split('#');
            if (int.Parse(info[0]) == MyInfo.SFS_ID)
            {
                player.SetInfo(info);
            }
            else
            {
                TLMNEnemyPlayer p = GetEnemyByPosition(player.serverPosition, i);
                p.SetInfo(info);
            }
        }

        HandleNextWork();
    }

    TLMNEnemyPlayer GetEnemyByPosition(int playerPos, int enemyPos)
    {
        // Maps a server seat to an enemies index relative to the user's seat as (enemyPos -
        // playerPos - 1) mod 4. For playerPos 2 and enemyPos 0 that is (0 - 2 - 1) mod 4 = 1, so
        // enemies[1]. For own seats 0 to 2, an enemyPos equal to the own seat or outside 0 to 3
        // gives null; for seat 3 the index is enemyPos itself.
        print("My position: " + playerPos);
        print("Enemy position: " + enemyPos);
        switch (playerPos)
        {
            case 0:
                switch (enemyPos)
                {
                    case 1:
                        return enemies[0];
                    case 2:
                        return enemies[1];
                    case 3:
                        return enemies[2];
                }
                break;
            case 1:
                switch (enemyPos)
                {
                    case 0:
                        return enemies[2];
                    case 2:
                        return enemies[0];
                    case 3:
                        return enemies[1];
                }
                break;
            case 2:
                switch (enemyPos)
                {
                    case 0:
                        return enemies[1];
                    case 1:
                        return enemies[2];
                    case 3:
                        return enemies[0];
                }
                break;
            case 3:
                return enemies[enemyPos];
        }

        return null;
    }

    TLMNBasePlayer GetPlayerBySFSId(int sfsId)
    {
        // Checks the user first, then only active enemies. Unknown ids give null, which callers
        // check before use.
        if (player.sfsId == sfsId)
        {
            return player;
        }
        foreach (TLMNEnemyPlayer p in enemies)
        {
            if (p.actived && p.sfsId == sfsId)
            {
                return p;
            }
        }
        return null;
    }

    public void RequestStartGame()
    {
        // Asks the server to start the game (command "8"); the reply goes to StartGame.
        GamePacket _param = new GamePacket("8");
        sfs.SendRoomRequest(_param);
    }

    void StartGame(GamePacket param)
    {
        // Cancels any pending ResetGame and resets at once, so a deal that arrives during the
        // result screen does not wait for the 10 s reset. Stopping by name works because EndGame
        // starts ResetGame by its name.
        this.StopCoroutine("ResetGame");
        processReset();
        // Set after processReset (which frees the queue) so that queued packets wait until
        // DealCard calls HandleNextWork.
        workDone = false;

        statusTextObject.SetActive(false);
        isStarting = true;
        Debug.LogError("chia bai ");
        isNewRound = true;
        isFirstGame = param.GetBool("ifg");
        // "cl" is the user's own card ids joined by '_', for example "3_17_40".
        string cardIds = param.GetString("cl");
        int userActive = param.GetInt("ua");

        string[] myCardIds = cardIds.Split('_');
        int[] myCards = new int[myCardIds.Length];
        for (int i = 0; i < myCardIds.Length; i++)
        {
            myCards[i] = int.Parse(myCardIds[i]);
        }

        // Deal order is the user first, then active enemies in array order.
        List<ITLMNPlayer> players = new List<ITLMNPlayer>();
        players.Add(player);
        foreach (TLMNEnemyPlayer p in enemies)
        {
            if (p.actived)
            {
                players.Add(p);
            }
        }
        TLMNBasePlayer active = GetPlayerBySFSId(userActive);

        // Shows the action buttons at once when the user opens the game.
        if(active != null && active == player) player.buttonsGroup.SetActive(true);
        StartCoroutine(DealCard(players.ToArray(), myCards, active));
    }
    public void MyTurnPlaying()
    {
        isOnMyTurn = true;
    }
    public void EnemyTurnPlaying()
    {
        isOnMyTurn = false;
    }
    public void RequestSendCard()
    {
        // Sends nothing when no card is selected.
        if (player.currentSelectCards.Count == 0)
        {
            popupAlert.ShowNoti("Vui lòng chọn bài");
            return;
        }

        // Checks the selection against the table before sending. On success it sends command "12"
        // with the selected ids and the computed card type as an int; nothing changes locally
        // until the server's play packet comes back through the queue.
        if (TLMNUtilities.CheckSendAbility(player.cards, currentCards, player.currentSelectCards, isNewRound, isFirstGame))
        {
            int[] arrIdSelectedCard = new int[player.currentSelectCards.Count];
            for (int i = 0; i < player.currentSelectCards.Count; i++)
            {
                arrIdSelectedCard[i] = player.currentSelectCards[i].Id;
            }
            GamePacket _param = new GamePacket("12");
            _param.Put("cl", arrIdSelectedCard);
            _param.Put("t", (int)TLMNUtilities.GetCardType(player.currentSelectCards));
            sfs.SendRoomRequest(_param);
        }
        else
        {
            // For an invalid selection the user gets an alert, and both the table cards and the
            // selection are logged.
            popupAlert.ShowNoti("Bài chọn không hợp lệ");
            print("Cards are invalid!");
            print("before cards: " + TLMNUtilities.GetCardType(currentCards));
            foreach(Card c in currentCards){
                print("before: "+c.Id);
            }
            print("selected cards: " + TLMNUtilities.GetCardType(player.currentSelectCards));
            foreach(Card c in player.currentSelectCards){
                print("selected: "+c.Id);
            }
        }
    }

    IEnumerator SendCard(GamePacket param)
    {

        // Applies one play from the server. It updates round flags, plays a sound chosen by the
        // type code and the first card's Value, applies any money transfer, moves the previous
        // play aside, puts the new cards on the table, moves the turn timers, shows a combination
        // banner, and releases the queue 0.5 s later.
        if (isFirstGame)
        {
            isFirstGame = false;
        }

        int[] cardsList = param.GetIntArray("cl");

        int type = param.GetInt("t");
        int userSendId = param.GetInt("uid");
        int userActive = param.GetInt("ua");
        isNewRound = param.GetBool("nr");
        // A new-round flag makes checkNewRound turn on the background image of every card still on
        // the table.
        checkNewRound();
        waitingFourPairText.enabled = false;

        switch (type)
        {
            case 0:
                if (deck.cards[cardsList[0]].Value == 15)
                {
                    SoundManager.PlaySound("Sounds/TienLen/HeoNe");
                }
                else
                {
                    SoundManager.PlaySound("Sounds/Common/Danh1La");
                }
                break;
            case 1:
                if (deck.cards[cardsList[0]].Value == 15)
                {
                    SoundManager.PlaySound("Sounds/TienLen/DoiHeo");
                }
                else
                {
                    int rand = UnityEngine.Random.Range(0, 3);
                    if(rand == 0) SoundManager.PlaySound("Sounds/TienLen/ChetMayNe");
                    else if(rand == 1) SoundManager.PlaySound("Sounds/TienLen/MayHaBuoi");
                    else SoundManager.PlaySound("Sounds/TienLen/DoDi");
                }
                break;
            case 4:
                SoundManager.PlaySound("Sounds/TienLen/TuQuy");
                break;
            case 5:
                SoundManager.PlaySound("Sounds/TienLen/3DoiThong");
                break;
            case 6:
                SoundManager.PlaySound("Sounds/TienLen/4DoiThong");
                break;
            case 15:
                SoundManager.PlaySound("Sounds/TienLen/HeoNe");
                break;
            case 16:
                SoundManager.PlaySound("Sounds/TienLen/DoiHeo");
                break;
            default:
                {
                    int rand = UnityEngine.Random.Range(0, 3);
                    if(rand == 0) SoundManager.PlaySound("Sounds/TienLen/ChetMayNe");
                    else if(rand == 1) SoundManager.PlaySound("Sounds/TienLen/MayHaBuoi");
                    else SoundManager.PlaySound("Sounds/TienLen/DoDi");
                }
                break;

        }

        // The user's own play of type 6 ends the phase in which the four-pair button is shown.
        if (userSendId == MyInfo.SFS_ID && type == 6)
        {
            isShowingButonFourPair = false;
        }

        // While that phase lasts the buttons stay visible, but Pass is offered only on the user's
        // own turn.
        if (isShowingButonFourPair)
        {
            player.buttonsGroup.SetActive(true);
            if (userActive == MyInfo.SFS_ID)
            {
                player.passBtn.SetActive(true);
            }
            else
            {
                player.passBtn.SetActive(false);
            }
        }

        // "wsc" is "winnerId#amount#loserId#amount". Each amount is added to that player's chips,
        // and ids not seated here are ignored.
        if (param.ContainKey("wsc"))
        {
            string[] strArray = param.GetString("wsc").Split('#');
            int winningPlayerID = int.Parse(strArray[0]);
            long winMoney = long.Parse(strArray[1]);
            int losingPlayerID = int.Parse(strArray[2]);
            long loseMoney = long.Parse(strArray[3]);

            TLMNBasePlayer winningPlayer = GetPlayerBySFSId(winningPlayerID);
            TLMNBasePlayer losingPlayer = GetPlayerBySFSId(losingPlayerID);
            if (winningPlayer != null)
            {
                StartCoroutine(ChangeMoney(winningPlayer, winMoney));
            }
            if (losingPlayer != null)
            {
                StartCoroutine(ChangeMoney(losingPlayer, loseMoney));
            }
        }

        // "rtm" is "playerId#amount" and is applied the same way.
        if (param.ContainKey("rtm"))
        {
            string[] strArray = param.GetString("rtm").Split('#');
            int blockingPlayerID = int.Parse(strArray[0]);
            long blockAmount = long.Parse(strArray[1]);
            TLMNBasePlayer blockingPlayer = GetPlayerBySFSId(blockingPlayerID);

            if (blockingPlayer != null)
            {
                StartCoroutine(ChangeMoney(blockingPlayer, blockAmount));
            }
        }
        // Cards of the play before last go back to the deck at (-400, -400) and become usable
        // again. They are collected first because reparenting while iterating a Transform changes
        // its children.
        List<Card> cardsBefore = new List<Card>();
        Vector3 origin = new Vector3(-400, -400);
        foreach (Transform child in sentCardBefore.transform)
        {
            cardsBefore.Add(child.GetComponent<Card>());
        }

        foreach (Card card in cardsBefore)
        {
            card.setCanUse(true);
            card.transform.SetParent(deck.transform);
            card.transform.localPosition = origin;
        }

        // The last play moves into sentCardBefore and slides 60 units up, leaving sentCardObject
        // free for the new play.
        if (currentCards.Count != 0)
        {
            List<Transform> cardsDynamic = new List<Transform>();
            foreach (Transform child in sentCardObject.transform)
            {
                cardsDynamic.Add(child);
            }

            foreach (Transform child in cardsDynamic)
            {
                child.SetParent(sentCardBefore.transform);
                Vector3 pos = new Vector3(child.localPosition.x, child.localPosition.y + 60);
                child.DOLocalMove(pos, 0.1f);
            }
        }

        // currentCards now holds the new play, which the next RequestSendCard must beat.
        currentCards.Clear();
        for (int i = 0; i < cardsList.Length; i++)
        {
            currentCards.Add(deck.cards[cardsList[i]]);
        }

        TLMNBasePlayer playerSendCard = GetPlayerBySFSId(userSendId);
        if (playerSendCard != null)
        {
            playerSendCard.SendCard(currentCards);
            playerSendCard.StopCountDownTime();
        }

        // An active id of -1 starts no timer.
        if (userActive != -1)
        {
            ITLMNPlayer playerActive = GetPlayerBySFSId(userActive);
            if (playerActive != null)
            {
                playerActive.CountDownTime();
            }
        }

        CheckShowCardType();
        yield return new WaitForSeconds(0.5f);
        HandleNextWork();
    }

    public void RequestPass()
    {
        // Sends a pass (command "13"); the result comes back as a queued packet handled by Pass.
        GamePacket _param = new GamePacket("13");
        sfs.SendRoomRequest(_param);
    }

    void Pass(GamePacket param)
    {
        // Applies a pass: updates the round flags, stops the passer's timer, starts the next
        // player's timer unless "ua" is -1, and applies the same four-pair button rule as
        // SendCard.
        if (isFirstGame)
        {
            isFirstGame = false;
        }

        int passUserId = param.GetInt("puid");
        int userActive = param.GetInt("ua");
        isNewRound = param.GetBool("nr");
        checkNewRound();
        if (isNewRound)
        {
            Debug.LogError("new roundddddddddddddddddddddddd");
        }
        TLMNBasePlayer playerPass = GetPlayerBySFSId(passUserId);

        if (playerPass != null)
        {
            playerPass.StopCountDownTime();
        }

        if (userActive != -1)
        {
            ITLMNPlayer playerActive = GetPlayerBySFSId(userActive);
            if (playerActive != null)
            {
                playerActive.CountDownTime();
            }
        }

        if (isShowingButonFourPair)
        {
            player.buttonsGroup.SetActive(true);
            if (userActive == MyInfo.SFS_ID)
            {
                player.passBtn.SetActive(true);
            }
            else
            {
                player.passBtn.SetActive(false);
            }
        }

        HandleNextWork();
    }

    public void RecommendCards()
    {
        // When the table is open, clears the selection by passing each selected card to PickCard.
        // A copy of the list is iterated because PickCard works on that same list.
        if (isNewRound)
        {
            foreach (Card card in player.currentSelectCards.ToArray())
            {
                player.PickCard(card);
            }
        }
    }

    void SelectSingleCard()
    {
        // Picks one card that beats currentCards[0]. If the current selection cannot be played,
        // each selected card goes back through PickCard and the first card by deck id with a
        // higher Value is picked. Otherwise the first selected card is swapped for the first card
        // by id higher than both it and the table card. Needs currentCards non-empty, and a
        // non-empty selection in the second branch.
        if (!TLMNUtilities.CheckSendAbility(player.cards, currentCards, player.currentSelectCards, false, false))
        {
            foreach (Card card in player.currentSelectCards.ToArray())
            {
                player.PickCard(card);
            }

            for (int i = 0; i < 52; i++)
            {
                if (player.cards.ContainsKey(i) && player.cards[i].Value > currentCards[0].Value)
                {
                    player.PickCard(player.cards[i]);
                    return;
                }
            }
        }
        else
        {
            Card currentCard = player.currentSelectCards[0];
            for (int i = 0; i < 52; i++)
            {
                if (player.cards.ContainsKey(i) && player.cards[i].Value > currentCards[0].Value && player.cards[i].Value > currentCard.Value)
                {
                    player.PickCard(currentCard);
                    player.PickCard(player.cards[i]);
                    return;
                }
            }
        }
    }

    void FinishCard(GamePacket param)
    {
        // Shows the rank "ugr" of a player who has played out all cards. When that is the user,
        // isStarting is cleared, so ExitGame no longer asks for confirmation.
        int idUserFr = param.GetInt("uid");
        int userRank = param.GetInt("ugr");
        TLMNBasePlayer p = GetPlayerBySFSId(idUserFr);
        if (p != null)
        {
            ShowPlayerRank(p, userRank);
        }
        if (idUserFr == MyInfo.SFS_ID)
        {
            isStarting = false;
        }
        HandleNextWork();
    }

    void Die13Card(GamePacket param)
    {
        // Marks the player with rank 4. For the user it also shows the immediate-win image with
        // sprite 7 and clears isStarting.
        int idUserFr = param.GetInt("uid");
        TLMNBasePlayer p = GetPlayerBySFSId(idUserFr);
        if (p != null)
        {
            ShowPlayerRank(p, 4);
        }
        if (idUserFr == MyInfo.SFS_ID)
        {
            p.immediateWinImage.sprite = cardTypeSprites[7];
            p.immediateWinImage.SetNativeSize();
            p.immediateWinImage.gameObject.SetActive(true);
            isStarting = false;
        }

        HandleNextWork();
    }

    /// <summary>
    /// True from a command-119 packet until the next ReactiveUser or the user's own type-6 play;
    /// while it is set, SendCard and Pass keep the buttons visible.
    /// </summary>
    bool isShowingButonFourPair = false;
    void TurnOnSendCardButton(GamePacket param)
    {
        // Shows the action buttons without Pass and starts the four-pair phase.
        isShowingButonFourPair = true;
        player.buttonsGroup.SetActive(true);
        player.passBtn.SetActive(false);
        HandleNextWork();
    }

    void WaitForFourPairSequence(GamePacket param)
    {
        // Hides the buttons unless the four-pair phase is active, then starts the "ti" second wait
        // banner. The queue continues at once while the banner runs on its own.
        if (!isShowingButonFourPair)
        {
            player.buttonsGroup.SetActive(false);
        }

        StartCoroutine(SetTimeWaitFourPair(param.GetInt("ti")));
        HandleNextWork();
    }

    IEnumerator SetTimeWaitFourPair(int time)
    {
        // Counts down from time to 0 inclusive, one step per second: time 3 shows 3, 2, 1, 0 and
        // hides about 4 s later. SendCard also hides the banner when a play arrives.
        waitingFourPairText.enabled = true;
        for (int i = time; i >= 0; i--)
        {
            waitingFourPairText.text = "Chờ cướp lượt...\n" + i;
            yield return new WaitForSeconds(1f);
        }
        waitingFourPairText.enabled = false;
    }

    void checkNewRound()
    {
        // On a new round, turns on BackgroundImage for every card still in either table area;
        // children without a Card are skipped.
        if (isNewRound)
        {
            foreach (Transform child in sentCardBefore.transform)
            {
                Card c = child.GetComponent<Card>();
                if (c != null)
                {
                    c.BackgroundImage.gameObject.SetActive(true);
                }
            }
            foreach (Transform child in sentCardObject.transform)
            {
                Card c = child.GetComponent<Card>();
                if (c != null)
                {
                    c.BackgroundImage.gameObject.SetActive(true);
                }
            }
        }
    }

    void ReactiveUser(GamePacket param)
    {
        // Gives the turn to "ua" and starts its timer. If that is the user, the buttons appear,
        // with Pass hidden on a new round; otherwise the buttons are hidden if they were shown for
        // the four-pair phase. The phase ends here in both cases.
        isNewRound = param.GetBool("nr");
        checkNewRound();
        int userId = param.GetInt("ua");
        TLMNBasePlayer p = GetPlayerBySFSId(userId);

        if (p != null)
        {
            p.CountDownTime();
        }

        if (p != null && userId == MyInfo.SFS_ID)
        {
            TLMNPlayer mePlayer = p as TLMNPlayer;
            mePlayer.buttonsGroup.SetActive(true);
            mePlayer.passBtn.SetActive(!isNewRound);
        }
        else
        {
            if (isShowingButonFourPair)
            {
                player.buttonsGroup.SetActive(false);
            }
        }
        isShowingButonFourPair = false;

        HandleNextWork();
    }

    void EndGame(GamePacket param)
    {
        // Shows the game result. "grs" holds '$'-separated entries
        // "id#rank#money#specialTypes#cards", with specialTypes ','-separated and cards
        // '_'-separated. Each seated player gets a rank, a money change and, where given, revealed
        // cards with highlights. It ends by starting ResetGame, whose processReset later releases
        // the queue.
        isStarting = false;
        // Holds back the start countdown until processReset clears it.
        isAnimationStarting = true;
        string result = param.GetString("grs");
        print("Result: " + result);
        string[] arrPlayerResult = result.Split('$');
        bool isSpecialWinner = false;
        // "wp" marks special winners. Then only winning opponents' cards are revealed, and the
        // "wp" list chooses each winner's banner.
        if (param.ContainKey("wp"))
        {
            isSpecialWinner = true;
        }

        foreach (string s in arrPlayerResult)
        {
            string[] info = s.Split('#');
            int userId = int.Parse(info[0]);
            int userRank = int.Parse(info[1]);
            long moneyExchange = long.Parse(info[2]);
            string[] specialCards = info[3].Split(',');
            string[] cardList = info[4].Split('_');

            TLMNBasePlayer p = GetPlayerBySFSId(userId);
            if (p == null)
            {
                continue;
            }

            if (userId == MyInfo.SFS_ID)
            {
                if(moneyExchange > 0) SoundManager.PlaySound("Sounds/Common/Win");
                else if(moneyExchange < 0) SoundManager.PlaySound("Sounds/Common/Lose");
            }
            p.StopCountDownTime();
            p.setResult(moneyExchange);
            ShowPlayerRank(p, userRank);
            StartCoroutine(ChangeMoney(p, moneyExchange));

            if (isSpecialWinner)
            {
                if (moneyExchange > 0 && p is TLMNEnemyPlayer)
                {
                    ShowEnemyCards(p as TLMNEnemyPlayer, cardList, specialCards);
                }
            }
            else
            {
                // An empty card field means there is nothing to reveal for that player.
                if (!info[4].Equals(string.Empty))
                {
                    if (p is TLMNEnemyPlayer)
                    {
                        ShowEnemyCards(p as TLMNEnemyPlayer, cardList, specialCards);
                    }
                    else
                    {
                        HightLightPlayerSpecialCard(cardList, specialCards);
                    }

                    // A full 13-card hand on a player not ranked 1 gets the immediate-win image
                    // with sprite 7.
                    if (cardList.Length == 13 && userRank != 1)
                    {
                        p.immediateWinImage.sprite = cardTypeSprites[7];
                        p.immediateWinImage.SetNativeSize();
                        p.immediateWinImage.gameObject.SetActive(true);
                    }
                }
            }
        }

        if (isSpecialWinner)
        {
            string[] specialPlayerlist = param.GetString("wp").Split('$');
            foreach (string s in specialPlayerlist)
            {
                string[] info = s.Split('#');
                int playerId = int.Parse(info[0]);
                int type = int.Parse(info[1]);
                TLMNBasePlayer p = GetPlayerBySFSId(playerId);
                if (p == null)
                {
                    continue;
                }
                ShowImmediateWinType(p, type);
            }
        }
        // Started by name so StartGame can cancel it with StopCoroutine("ResetGame").
        this.StartCoroutine("ResetGame");
    }

    IEnumerator ChangeMoney(TLMNBasePlayer player, long money)
    {
        // Adds money to the player's chips, clamps the total at zero and updates the label, and
        // also MyInfo.CHIP for the user. For example, 1000 chips and -1500 give 0. A floating
        // yellow "+amount" or gray negative amount drifts 50 units up over 5 s and is cleared and
        // moved back after 7 s.
        if (player == null)
        {
            yield return null;
        }

        player.chip += money;
        if(player.chip < 0) player.chip = 0;

        player.gold.text = Utilities.GetStringMoneyByLong(player.chip, false);
        if(player.sfsId == MyInfo.SFS_ID) MyInfo.CHIP = player.chip;
        if (money >= 0)
        {
            player.moneyText.color = Color.yellow;
            player.moneyText.text = "+" + Utilities.GetStringMoneyByLong(money, false);
        }
        else
        {
            player.moneyText.color = Color.gray;
            player.moneyText.text = Utilities.GetStringMoneyByLong(money, false);
        }
        Vector3 origin = player.moneyText.gameObject.transform.localPosition;
        player.moneyText.gameObject.transform.DOLocalMove(new Vector3(origin.x, origin.y + 50), 5f);

        yield return new WaitForSeconds(7f);

        player.moneyText.text = string.Empty;
        player.moneyText.gameObject.transform.localPosition = origin;
    }

    void ShowImmediateWinType(TLMNBasePlayer player, int type)
    {
        // Maps special-win type codes 7 to 14 to banner sprites, and 7 and 10 share sprite 1.
        // Other codes return without showing the image.
        Image ig = player.immediateWinImage;
        switch (type)
        {
            case 7:
                ig.sprite = cardTypeSprites[1];
                break;
            case 8:
                ig.sprite = cardTypeSprites[0];
                break;
            case 9:
                ig.sprite = cardTypeSprites[2];
                break;
            case 10:
                ig.sprite = cardTypeSprites[1];
                break;
            case 11:
                ig.sprite = cardTypeSprites[3];
                break;
            case 12:
                ig.sprite = cardTypeSprites[4];
                break;
            case 13:
                ig.sprite = cardTypeSprites[5];
                break;
            case 14:
                ig.sprite = cardTypeSprites[6];
                break;
            default:
                return;
        }
        ig.SetNativeSize();
        ig.gameObject.SetActive(true);
    }

    void HightLightPlayerSpecialCard(string[] cardList, string[] specialCards)
    {
        // Only ids still in player.cards are used, so ids the user does not hold are skipped
        // before highlighting.
        List<Card> playerCards = new List<Card>();

        foreach (string s in cardList)
        {
            int cardId = int.Parse(s);
            if (player.cards.ContainsKey(cardId))
            {
                playerCards.Add(player.cards[cardId]);
            }
        }

        List<Card> highLightCards = GetSpecialCardsList(playerCards, specialCards);
        HighLightCards(highLightCards);
    }

    void ShowEnemyCards(TLMNEnemyPlayer player, string[] cardList, string[] specialCards)
    {
        // Reveals an opponent's cards by moving the listed deck cards into that seat's card group
        // at 0.8 scale, sorting them with SortCard and highlighting those that form special
        // combinations.
        List<Card> enemyCards = new List<Card>();
        Transform group = player.cardGroup.transform;
        foreach (string s in cardList)
        {
            if (s.Equals(string.Empty))
            {
                continue;
            }
            Card c = deck.cards[int.Parse(s)];
            c.transform.SetParent(group);
            c.transform.localPosition = Vector3.zero;

            c.transform.localScale = new Vector3(0.8f,0.8f);
            enemyCards.Add(c);
        }
        player.SortCard();
        // Highlight
        List<Card> highLightCards = GetSpecialCardsList(enemyCards, specialCards);
        HighLightCards(highLightCards);
    }

    List<Card> GetSpecialCardsList(List<Card> playerCards, string[] specialCards)
    {
        // Codes 4, 5 and 6 use the four-of-a-kind, three-pair and four-pair finders. Codes 17 and
        // 18 both use FindTwo, but only once, so the same cards are not added twice. Empty codes
        // and other numbers add nothing, and a non-numeric code throws from int.Parse.
        List<Card> highLightCards = new List<Card>();
        bool isTwoCheck = false;
        foreach (string card in specialCards)
        {
            if (card.Equals(string.Empty))
            {
                continue;
            }

            List<Card> temp = new List<Card>();
            switch (int.Parse(card))
            {
                case 4:
                    temp = TLMNUtilities.FindFourOfAKind(playerCards);
                    break;
                case 5:
                    temp = TLMNUtilities.FindThreePairInSequence(playerCards);
                    break;
                case 6:
                    temp = TLMNUtilities.FindFourPairInSequence(playerCards);
                    break;
                case 17:
                case 18:
                    if (!isTwoCheck)
                    {
                        isTwoCheck = true;
                        temp = TLMNUtilities.FindTwo(playerCards);
                    }
                    break;
            }

            foreach (Card c in temp)
            {
                highLightCards.Add(c);
            }
        }

        return highLightCards;
    }

    void HighLightCards(List<Card> highLightCards)
    {
        // Grays every card in the group that is not highlighted, taking the parent of the first
        // highlighted card as the group. Each child must have a Card with at least three child
        // images, and processReset restores them to white.
        if (highLightCards.Count > 0)
        {
            Transform group = highLightCards[0].transform.parent;
            foreach (Transform c in group)
            {
                Card c2 = c.GetComponent<Card>();
                if (!highLightCards.Contains(c2))
                {
                    c2.GetComponent<Image>().color = Color.gray;
                    // Child 0 is recolored only for CO or RO cards.
                    if(c2.Type == CardType.CO || c2.Type == CardType.RO){
                        c2.transform.GetChild(0).GetComponent<Image>().color = Color.gray;
                    }
                    c2.transform.GetChild(1).GetComponent<Image>().color = Color.gray;
                    c2.transform.GetChild(2).GetComponent<Image>().color = Color.gray;
                }
            }
        }
    }

    IEnumerator ResetGame()
    {
        // Hides the opponents' sample cards at once, then keeps the result on screen for 10 s
        // before processReset.
        foreach (TLMNEnemyPlayer p in enemies)
        {
            p.sampleCard.SetActive(false);
        }

        yield return new WaitForSeconds(10f);

        processReset();
    }

    void processReset()
    {
        // Returns the room to its pre-deal state. It clears hands and table, sends every table
        // card back to the deck at (-400, -400), resets all seats, restores color and scale on
        // every deck card, clears isAnimationStarting and restarts the queue.
        isStarting = false;
        isNewRound = false;
        player.cards.Clear();
        currentCards.Clear();
        cardTypeImage.enabled = false;
        effectImage.enabled = false;

        Vector3 origin = new Vector3(-400, -400);
        // Children are copied first because reparenting during iteration changes the Transform's
        // child list.
        List<Transform> cardsDynamic = new List<Transform>();
        foreach (Transform child in sentCardObject.transform)
        {
            cardsDynamic.Add(child);
        }
        foreach (Transform child in cardsDynamic)
        {
            child.SetParent(deck.transform);
            child.localPosition = origin;
        }

        List<Transform> cardsStatic = new List<Transform>();
        foreach (Transform child in sentCardBefore.transform)
        {
            cardsStatic.Add(child);
        }
        foreach (Transform child in cardsStatic)
        {
            child.SetParent(deck.transform);
            child.localPosition = origin;
        }

        player.Reset();
        foreach (TLMNEnemyPlayer p in enemies)
        {
            p.Reset();
        }

        foreach (Card card in deck.cards)
        {
            card.GetComponent<Image>().color = Color.white;
            if (card.Type == CardType.CO || card.Type == CardType.RO)
            {
                card.transform.GetChild(0).GetComponent<Image>().color = Color.white;
            }
            card.transform.GetChild(1).GetComponent<Image>().color = Color.white;
            card.transform.GetChild(2).GetComponent<Image>().color = Color.white;
            card.transform.localScale = Vector3.one;
        }

        isAnimationStarting = false;
        HandleNextWork();
    }

    void HandleUserExit(GamePacket param)
    {
        // For the user's own exit outside a tournament, shows loading and asks for the game's room
        // list, and the "5" reply loads the next scene; in a tournament it goes home. That branch
        // does not resume the queue.
        SoundManager.PlaySound("Sounds/Common/RoiPhong");
        print("------------------handle user exit");
        int userId = param.GetInt("uid");
        if (userId == MyInfo.SFS_ID)
        {
            if (MyInfo.tournamentStatus == TournamentStatus.None)
            {
                LoadingManager.Instance.ENABLE = true;
                GamePacket _param = new GamePacket("5");
                _param.Put("gid", GameHelper.currentGid);
                sfs.SendZoneRequest(_param);
            }
            else
            {
                GameHelper.ChangeScene(GameScene.HomeSceneV2);
			}
        }
        else
        {
            TLMNBasePlayer p = GetPlayerBySFSId(userId);
            if (p != null)
            {
                // Clearing sfsId to -1 stops GetPlayerBySFSId from matching this seat before it is
                // emptied.
                p.sfsId = -1;
                (p as TLMNEnemyPlayer).ExitRoom();
            }
            HandleNextWork();
        }
    }

    int CountCurentPlayer()
    {
        // Counts active opponents only; the user is not included.
        int count = 0;
        foreach (TLMNEnemyPlayer p in enemies)
        {
            if (p.actived)
            {
                count++;
            }
        }
        return count;
    }

    void CheckShowCardType()
    {
        // Tests three-pair, then four of a kind, then four-pair, in that order, on the play now on
        // the table. The first match shows its banner; with no match the banner is hidden.
        bool isShow = false;

        if (TLMNUtilities.IsThreePairSequence(currentCards))
        {
            isShow = true;
            cardTypeImage.sprite = cardTypeSprites[0];
        }
        else if (TLMNUtilities.IsFourOfAKind(currentCards))
        {
            isShow = true;
            cardTypeImage.sprite = cardTypeSprites[1];
        }
        else if (TLMNUtilities.IsFourPairSequence(currentCards))
        {
            isShow = true;
            cardTypeImage.sprite = cardTypeSprites[2];
        }

        if (isShow)
        {
            cardTypeImage.SetNativeSize();
            cardTypeImage.enabled = true;
            effectImage.enabled = true;
        }
        else
        {
            cardTypeImage.enabled = false;
            effectImage.enabled = false;
        }

        // The hide timer is restarted by name, so the banner stays a full 3 s after the latest
        // play.
        StopCoroutine("HideCardType");
        StartCoroutine("HideCardType");
    }

    IEnumerator HideCardType()
    {
        yield return new WaitForSeconds(3f);
        cardTypeImage.enabled = false;
        effectImage.enabled = false;
    }

    void ShowPlayerRank(TLMNBasePlayer player, int rank)
    {
        // Rank 1 uses rankSprite[0] and rank 4 uses rankSprite[3]; ranks below 1 show nothing.
        if (rank < 1)
        {
            return;
        }
        player.rankImage.sprite = rankSprite[rank - 1];
        player.rankImage.enabled = true;
    }

    public void ExitGame()
    {
        // During a game a confirm popup is shown: its first callback only closes it, and the
        // second sends the exit request "110". Outside a game the request is sent at once. The
        // seat is cleared only when the server's "110" packet arrives.
        if (isStarting)
        {
            popupFullAlert.Show("Thoát", "Ván đánh chưa kết thúc. Thoát bàn sẽ bị xử thua Bét (tính thúi heo và hàng) hoặc thua Cóng", delegate{
                popupFullAlert.Hide();
            }, delegate{
                GamePacket _param = new GamePacket("110");
                sfs.SendRoomRequest(_param);
                LoadingManager.Instance.ENABLE = false;
            });
        }
        else
        {
            GamePacket _param = new GamePacket("110");
            sfs.SendRoomRequest(_param);
            LoadingManager.Instance.ENABLE = false;
        }
    }

    void LoadWatingRoom(GamePacket param)
    {
        // Reply to the room-list request: GameID.TaiXiu goes to its own scene, and every other id
        // goes to the waiting room.
        int idGame = param.GetInt("gid");
        GameHelper.currentGid = idGame;
        if (idGame == (int)GameID.TaiXiu)
        {
            GameHelper.ChangeScene(GameScene.TaiXiuScene);
        }
        else
        {
            SceneManager.LoadScene(GameScene.WaitingRoom.ToString());
        }
    }

    public void BtnChatOnClick()
    {
        PopupChatManager.instance.Show();
    }

    public void OnPublicMsg(string _msg)
    {
        // The sender's id is the text before the first '#'. The user gets chat slot 0 and others
        // their transform sibling index plus one; messages from ids that are not seated are
        // dropped.
        int _id = int.Parse(_msg.Split('#')[0]);
        int _index;
        if (_id == MyInfo.SFS_ID)
        {
            _index = 0;
        }
        else
        {
            TLMNBasePlayer p = GetPlayerBySFSId(_id);
            if (p == null)
            {
                return;
            }
            _index = GetPlayerBySFSId(_id).transform.GetSiblingIndex() + 1;
        }
        PopupChatManager.instance.RspChat(_index, _msg);
    }

    public void BtnInviteOnClick()
    {
        // Opens the invite popup with RqInvite as its refresh action and requests the list at
        // once; the "44" reply fills it through RspGetPlayersInvite.
        popupInvite.Show(RqInvite, CloseInviteOnClick);
        RqInvite();
    }

    public void ItemPlayerInviteOnClick(int _id)
    {
        // Sends an invite (command "45") for the chosen user id.
        GamePacket _param = new GamePacket("45");
        _param.Put("uid", _id);
        SFS.Instance.SendRoomRequest(_param);
    }

    void RqInvite()
    {
        GamePacket _param = new GamePacket("44");
        SFS.Instance.SendRoomRequest(_param);
    }

    void RspGetPlayersInvite(GamePacket _param)
    {
        popupInvite.ShowItems(_param);
    }

    public void ShowSetting()
    {
        Module.Show();
    }

    public void CloseInviteOnClick()
    {
        popupInvite.Hide();
    }


    public void OnConnectionLost()
    {
        // Alerts the user and returns to the login scene when the alert is confirmed.
        popupAlert.Show("Mất kết nối với máy chủ.", delegate
        {
            GameHelper.ChangeScene(GameScene.LoginScene);
        }, false);
    }

    public void QuickUnselectCards(){
        player.UnselectAllCards();
    }
}
