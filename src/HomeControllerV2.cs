/*
 * Runs the home screen of a card-game client. Awake makes this instance the static api, and Init
 * hands the controller's private handlers to the view and each popup manager as callbacks, then
 * shows one-time prompts based on PlayerPrefs counters. Button handlers open and close popups,
 * toggling the main panel through View.SetEnablePanelUI. Join requests store GameHelper.currentGid
 * before sending to SFS, because OnSFSResponse later reads that value back to pick the scene.
 * Chip, gold and VIP values pass through properties that keep MyInfo as the shared store.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HomeControllerV2 : MonoBehaviour
{
    /// <summary>
    /// Holds the most recently awakened instance so the controller can be reached statically. Awake
    /// replaces it.
    /// </summary>
    public static HomeControllerV2 api;
    [SerializeField]
    private HomeViewV2 View;
    [SerializeField]
    private GameObject PanelPopup;
    [SerializeField]
    private GameObject panelNapTichLuy;
    [SerializeField]
    private PopupAlertManager popupAlert;
    [SerializeField]
    private PopupFullManager popupFull;
    [SerializeField]
    private PopupInvited popupInvited;
    [SerializeField]
    private PopupAchivementManager Achivement;
    [SerializeField]
    private PopupInfomationManager InfoUser;
    [SerializeField]
    private PopupModuleManager Module;
    [SerializeField]
    private PopupShopManager Shop;
    [SerializeField]
    private PopupEventManager Event;
    [SerializeField]
    private PopupExchangeManager Exchange;
    /// <summary>
    /// Public, unlike the other popup managers, so it can be reached from outside through api.
    /// </summary>
    [SerializeField]
    public PopupInboxManager Inbox;
    [SerializeField]
    private GiftCode giftCode;
    [SerializeField]
    private Button BtnTLDL;
    [SerializeField]
    private Button BtnTLMN;
    [SerializeField]
    private Button BtnXT;
    [SerializeField]
    private Button BtnMB;
    [SerializeField]
    private Button BtnPhom;
    [SerializeField]
    private Button BtnTaiXiu;
    [SerializeField]
    private PopupMissionManager PanelMission;
    [SerializeField]
    private GameObject TitleGameLogo;
    [SerializeField]
    private List<Sprite> gamelogos;
    [SerializeField]
    private SlotController SlotMachine;

    /// <summary>
    /// Reads SFS.Instance on every access rather than caching it, so it always follows the current
    /// singleton.
    /// </summary>
    private SFS sfs
    {
        get { return SFS.Instance; }
    }

    private enum ScreenHome
    {
        Home,
        Achivement
    }

    /// <summary>
    /// Init resets this to Home.
    /// </summary>
    private ScreenHome _screen = ScreenHome.Home;

    /// <summary>
    /// Caches of the last value read or written. The getters below always re-read MyInfo first, so
    /// MyInfo stays the real source.
    /// </summary>
    private long chip;
    private long gold;
    private int vippoint;

    /// <summary>
    /// Getter refreshes chip from MyInfo.CHIP. Setter writes both, so after CHIP = 500 both chip
    /// and MyInfo.CHIP hold 500.
    /// </summary>
    long CHIP
    {
        get
        {
            chip = MyInfo.CHIP;
            return chip;
        }

        set
        {
            chip = MyInfo.CHIP = value;
        }
    }

    long GOLD
    {
        get
        {
            gold = MyInfo.GOLD;
            return gold;
        }

        set
        {
            gold = MyInfo.GOLD = value;
        }
    }

    int VIPPOINT
    {
        get
        {
            vippoint = MyInfo.VIPPOINT;
            return vippoint;
        }

        set
        {
            vippoint = MyInfo.VIPPOINT = value;
        }
    }

    /// <summary>
    /// Every balance drawn by Init and UpdateInfoUser passes through this, so all balances share
    /// one money format.
    /// </summary>
    private string FormatCash(long _value)
    {
        return Utilities.GetStringMoneyByLong(_value);
    }

    /// <summary>
    /// An earlier instance's whole GameObject is destroyed before this one takes api, which leaves
    /// at most one controller reachable that way. Init runs before the panel toggles, and
    /// popupAlert is activated before PromotionPopup so the promotion alert is shown on an active
    /// object.
    /// </summary>
    private void Awake()
    {
        if (api != null)
        {
            Destroy(api.gameObject);
        }
        api = this;
        Init();
        visibleGameIcon();
        SlotMachine.gameObject.SetActive(false);
        PanelPopup.SetActive(true);
        popupAlert.gameObject.SetActive(true);
        panelNapTichLuy.SetActive(false);
        PromotionPopup();
    }

    /// <summary>
    /// Reads "value" from MyInfo.PROMOTION_IN_APP as an int. Only values above 1 show the promotion
    /// alert, so 0 or 1 shows nothing.
    /// </summary>
    private void PromotionPopup()
    {
        Debug.LogError("Dev============MyInfo.PROMOTION_IN_APP[value]:::" + MyInfo.PROMOTION_IN_APP["value"]);
        if (MyInfo.PROMOTION_IN_APP["value"].AsInt > 1)
        {
            popupAlert.showAlertPromotion();
        }
    }

    /// <summary>
    /// Only logs the received string.
    /// </summary>
    private void RspPaymentInApp(string s)
    {
        Debug.Log(s);
    }

    private void PlaySound(string _sound)
    {
        SoundManager.PlaySound(_sound);
    }

    /// <summary>
    /// View.Init(this) comes first so the view holds its controller before the inbox badge and user
    /// header are drawn. The popup managers get private handlers here, which is how their back and
    /// close buttons return control to this class.
    /// </summary>
    private void Init()
    {
        _screen = ScreenHome.Home;

        View.Init(this);
        View.ShowOrHideUnreadInbox();
        View.ShowInfoUser(MyInfo.NAME, FormatCash(CHIP), FormatCash(GOLD), MyInfo.AvatarName, MyInfo.VIPPOINT);

        popupInvited.Init(BtnCancelInvitedOnClick, BtnOkInvitedOnClick);
        Achivement.Init(BackAchivementOnClick);
        popupAlert.Init();
        popupFull.Init();
        Module.InitHome(LogOutOnClick);
        Shop.Init(UpdateInfoUser, BtnBackShopOnClick);
        Event.Init(BackEventOnClick);
        Exchange.Init(OnExChanged, OnBackExchange);
        InfoUser.Init(BtnSaveInfoOnClick, BtnCloseInfoOnClick);
        // The key "First" starts at 0, so the fill-info object shows on the first Init only. The
        // key is then set to 1.
        if (PlayerPrefs.GetInt("First", 0) == 0)
        {
            showFillInfo.gameObject.SetActive(true);
            PlayerPrefs.SetInt("First", 1);
        }
        // The counter grows on every Init, so the prompt appears only when the stored value is
        // exactly 2, the third run. After that it moves to 3 and beyond, so the prompt never
        // repeats. Confirming the alert calls gotoStorePage.
        int countRating = PlayerPrefs.GetInt("rating", 0);
        if (countRating == 2)
        {
            AlertController.api.showAlert("Bạn có thích 4Play không? hãy cho chúng tôi biết ý kiến của bạn về game nhé!", gotoStorePage);
        }
        PlayerPrefs.SetInt("rating", countRating + 1);

        // Same counter scheme. The special wheel popup opens only when the stored value is 1, the
        // second run.
        int countWheel = PlayerPrefs.GetInt("SpecWheel", 0);
        if (countWheel == 1)
        {
            specWheelPopup.showPopupSpecWhell();
        }
        PlayerPrefs.SetInt("SpecWheel", countWheel + 1);
        // Turns off the loading overlay, which the join requests below switch on.
        LoadingManager.Instance.ENABLE = false;
        Debug.LogError("GameHelper.IsHaveBonusDaily " + GameHelper.IsHaveBonusDaily);
        // After the VIP daily bonus is shown, the amount is reset to 0 so a later return to this
        // scene does not show it again.
        if (GameHelper.IsHaveBonusDaily > 0)
        {
            popupAlert.Show("Quà tặng VIP mỗi ngày\n" + GameHelper.IsHaveBonusDaily + " chip", popupAlert.Hide, false);
            GameHelper.IsHaveBonusDaily = 0;
        }
        View.SetEnableCardWheel(GameHelper.EnableCardWheel);
        tournamentEvent.initTournament();
    }

    public void ShowXemBoi()
    {
        GameHelper.ChangeScene(GameScene.BoiToanScene);
    }

    public void ShowSlotMachine()
    {
        SlotMachine.Show();
    }

    /// <summary>
    /// Opens the store link that GameHelper.getAppStoreURL returns.
    /// </summary>
    void gotoStorePage()
    {
        Application.OpenURL(GameHelper.getAppStoreURL());
    }

    /// <summary>
    /// Hides the main panel while the exchange popup is open. OnBackExchange restores it.
    /// </summary>
    public void BtnExchangeOnClick()
    {
        Exchange.Show();
        View.SetEnablePanelUI(false);
    }

    /// <summary>
    /// Uses the two-argument ShowInfoUser, so only the balances are redrawn, read fresh from MyInfo
    /// through CHIP and GOLD.
    /// </summary>
    private void OnExChanged(string _msg)
    {
        popupAlert.Show(_msg, popupAlert.Hide, false);
        View.ShowInfoUser(Utilities.GetStringMoneyByLong(CHIP), Utilities.GetStringMoneyByLong(GOLD));
    }

    private void OnBackExchange()
    {
        Exchange.Hide();
        View.SetEnablePanelUI(true);
    }

    private void BtnBackShopOnClick()
    {
        PlaySound("Sounds/Common/Click");

        Shop.Hide();
        View.SetEnablePanelUI(true);
    }

    /// <summary>
    /// Swaps the info popup for the shop and hides the main panel as ShopOnClick does.
    /// </summary>
    private void BtnShopInfoOnClick()
    {
        PlaySound("Sounds/Common/Click");

        InfoUser.Hide();
        Shop.Show();
        View.SetEnablePanelUI(false);
    }

    private void BtnBackCardWheelOnClick()
    {
        PlaySound("Sounds/Common/Click");
        UpdateInfoUser();
    }

    /// <summary>
    /// When gameKind is None it is set to TLDL and written back to GameHelper, so later calls see
    /// TLDL too. Any kind outside the five cases returns 0.
    /// </summary>
    private int GetGameID()
    {
        if (GameHelper.gameKind == GameKind.None)
        {
            GameHelper.gameKind = GameKind.TLDL;
        }
        switch (GameHelper.gameKind)
        {
            case GameKind.TLMN:
                return (int)GameID.TLMN;
            case GameKind.MB:
                return (int)GameID.Mau_Binh;
            case GameKind.XT:
                return (int)GameID.Xam_Tho;
            case GameKind.Phom:
                return (int)GameID.Phom;
            case GameKind.TLDL:
                return (int)GameID.TLDL;
            default:
                return 0;
        }
    }

    private void visibleGameIcon()
    {
    }

    /// <summary>
    /// currentGid is stored before the request is sent because the reply handlers (cmd "7",
    /// LoadWatingRoom) read it. The loading overlay stays on until a scene change or an error reply
    /// turns it off.
    /// </summary>
    public void RequestJoinGameLobbyRoom()
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        int gid = GetGameID();
        GameHelper.currentGid = gid;
        SFS.Instance.RequestJoinGameLobbyRoom(gid);
        LoadingManager.Instance.ENABLE = true;
    }

    /// <summary>
    /// Uses the fixed TaiXiu id instead of GetGameID, so gameKind is ignored.
    /// </summary>
    public void RequestJoinTaiXiuRoom()
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        GameHelper.currentGid = (int)GameID.TaiXiu;
        SFS.Instance.RequestJoinGameLobbyRoom(GameHelper.currentGid);
        LoadingManager.Instance.ENABLE = true;
    }

    public void RequestJoinBauCuaRoom()
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        GameHelper.currentGid = (int)GameID.BauCua;
        SFS.Instance.RequestJoinGameLobbyRoom(GameHelper.currentGid);
        LoadingManager.Instance.ENABLE = true;
    }

    /// <summary>
    /// Same flow as the parameterless overload, but with an explicit game id from the caller.
    /// </summary>
    public void RequestJoinGameLobbyRoom(int gid)
    {
        Debug.LogError("RequestJoinGameLobbyRoom============" + gid);
        SoundManager.PlaySound("Sounds/Common/Click");
        GameHelper.currentGid = gid;
        SFS.Instance.RequestJoinGameLobbyRoom(gid);
        LoadingManager.Instance.ENABLE = true;
    }

    public void BtnQuickGameOnClick()
    {
        RequestJoinGameLobbyRoom();
    }

    /// <summary>
    /// Sends zone command "130". The matching reply case changes scene with GetGameID again, so it
    /// follows gameKind at reply time, not the gid sent here.
    /// </summary>
    private void RqQuickGame()
    {
        int gid = GetGameID();
        GameHelper.currentGid = gid;

        GamePacket param = new GamePacket("130");
        param.Put("gid", gid);
        sfs.SendZoneRequest(param);
    }

    /// <summary>
    /// Enables the achievement popup without calling SetEnablePanelUI. The back handler still sets
    /// the panel enabled.
    /// </summary>
    public void BtnAchivementOnClick()
    {
        Debug.LogError("click btn achivement");
        Achivement.SetEnable(true);
    }

    private void BackAchivementOnClick()
    {
        View.SetEnablePanelUI(true);

        Achivement.SetEnable(false);
    }

    private void SetEnableContent(bool _enable)
    {
        View.SetEnablePanelUI(_enable);
    }

    /// <summary>
    /// Redraws the header from MyInfo. Init passes this method to the shop, so the shop can ask for
    /// a refresh.
    /// </summary>
    public void UpdateInfoUser()
    {
        View.ShowInfoUser(MyInfo.NAME, FormatCash(CHIP), FormatCash(GOLD), MyInfo.AvatarName, VIPPOINT);
    }

    /// <summary>
    /// Stores the server's values through the properties into MyInfo first, so the redraw and any
    /// later reader see them.
    /// </summary>
    private void UpdateInfoUser(long _chip, long _gold, int _vippoint)
    {
        CHIP = _chip;
        GOLD = _gold;
        VIPPOINT = _vippoint;

        View.ShowInfoUser(MyInfo.NAME, FormatCash(CHIP), FormatCash(GOLD), MyInfo.AvatarName, VIPPOINT);
    }

    public void LogOutOnClick()
    {
        PlaySound("Sounds/Common/Click");

        SFS.Instance.LogOut();
    }

    public void ShopOnClick()
    {
        PlaySound("Sounds/Common/Click");

        Shop.Show();
        View.SetEnablePanelUI(false);
    }

    public void ModuleOnClick()
    {
        PlaySound("Sounds/Common/Click");

        Module.Show();
    }

    public void EventOnClick()
    {
        PlaySound("Sounds/Common/Click");

        View.SetEnablePanelUI(false);
        Event.Show();
    }

    /// <summary>
    /// Refreshes the header from MyInfo after the event popup closes.
    /// </summary>
    private void BackEventOnClick()
    {
        Event.Hide();
        View.SetEnablePanelUI(true);
        UpdateInfoUser();
    }

    //Inbox Region
    public void InboxOnClick()
    {
        PlaySound("Sounds/Common/Click");

        // The exit callback is registered again on every open instead of once in Init.
        Inbox.Init(InboxExitOnClick);
        Inbox.Show();
    }

    private void InboxExitOnClick()
    {
        Inbox.Hide();
    }

    //InvitedFriend Region

    private void BtnCancelInvitedOnClick()
    {
        PlaySound("Sounds/Common/Click");
        popupInvited.Hide();
    }

    /// <summary>
    /// A room id of -1 from the invite popup stands for too few chips. The alert is shown and the
    /// invite closed, with no request sent. Any other id sends a join request and shows the loading
    /// overlay.
    /// </summary>
    private void BtnOkInvitedOnClick(int _roomID, string _pass)
    {
        PlaySound("Sounds/Common/Click");

        if (_roomID == -1)
        {
            popupAlert.Show("Số chip không đủ. Vui lòng nạp thêm!", popupAlert.Hide, false);
            popupInvited.Hide();
        }
        else
        {
            RqJoinGameRoom(_roomID, _pass);
            LoadingManager.Instance.ENABLE = true;
        }
    }

    /// <summary>
    /// Command "7". "pwr" is added only for a non-empty password. gid comes from currentGid, which
    /// RspInvited set. The reply is handled in the "7" case of OnSFSResponse.
    /// </summary>
    private void RqJoinGameRoom(int roomId, string _pass)
    {
        GamePacket param = new GamePacket("7");
        if (!string.IsNullOrEmpty(_pass))
        {
            param.Put("pwr", _pass);
        }
        param.Put("rid", roomId);
        param.Put("gid", GameHelper.currentGid);
        sfs.SendZoneRequest(param);
    }

    /// <summary>
    /// "ivn" holds '#'-separated fields: nickname, room id, level, gid, bet, required chip, and a
    /// seventh passed on as is. For example "abc#12#1#5#100#500#x" gives room 12, gid 5. Fewer than
    /// seven fields throws IndexOutOfRangeException, and a non-numeric number field throws
    /// FormatException.
    /// </summary>
    private void RspInvited(GamePacket _param)
    {
        string data = _param.GetString("ivn");
        string[] arrData = data.Split('#');

        string nickname = arrData[0];
        int roomid = int.Parse(arrData[1]);
        int level = int.Parse(arrData[2]);
        int gid = int.Parse(arrData[3]);
        long betvalue = long.Parse(arrData[4]);
        long requirechip = long.Parse(arrData[5]);
        string otp = arrData[6];
        GameHelper.currentGid = gid;
        popupInvited.Show(nickname, roomid, level, gid, betvalue, requirechip, otp);
    }

    //Info User Region
    public void BtnAvatarOnClick()
    {
        PlaySound("Sounds/Common/Click");

        InfoUser.Show();
    }

    private void BtnSaveInfoOnClick()
    {
        PlaySound("Sounds/Common/Click");

        InfoUser.Hide();
        View.UpdateAvatar();
    }

    /// <summary>
    /// LoginType is read from PlayerPrefs with -1 as the default. The avatar is refreshed for every
    /// login type except Facebook.
    /// </summary>
    private void BtnCloseInfoOnClick()
    {
        PlaySound("Sounds/Common/Click");

        InfoUser.Hide();

        LoginType loginType = (LoginType)PlayerPrefs.GetInt("LoginType", -1);

        if (loginType != LoginType.Facebook)
        {
            View.UpdateAvatar();
        }
    }

    /// <summary>
    /// specWheelPopup is the one Init opens. specWheel below gets server replies 145 and 146. They
    /// are separate fields, so they may be different objects.
    /// </summary>
    [SerializeField]
    private PopupSpecialWheelManager specWheelPopup;

    [SerializeField]
    private TournamentEvent tournamentEvent;

    [SerializeField]
    private GameObject showFillInfo;

    [SerializeField]
    private PopupVideoReward videoReward;

    [SerializeField]
    private PopupSpecialWheelManager specWheel;

    [SerializeField]
    private PopupLotteryManager Lottery;

    /// <summary>
    /// Redraws only the chip label, from MyInfo.
    /// </summary>
    private void OnResultLuckyWheel()
    {
        View.UpdateChip(Utilities.GetStringMoneyByLong(CHIP));
    }

    //--------------------------------------
    // From Server
    //--------------------------------------
    public void OnSFSResponse(GamePacket param)
    {
        Debug.Log("Home rsp - " + param.ToString());
        Debug.Log("Home cmd - " + param.cmd);
        // Dispatches on the command string. Commands not listed are ignored, and "124" and "125"
        // are explicit no-ops.
        switch (param.cmd)
        {
            case "7":
            Debug.LogError("GameHelper.currentGid==============="+GameHelper.currentGid);
                // For HU the scene changes at once, without checking is_room_event.
                if (GameHelper.currentGid == (int)GameID.HU)
                {
                    GameHelper.ChangeScene(GameHelper.currentGid);
                }
                else
                {
                    // When is_room_event is true, currentGid is replaced with
                    // MyInfo.tournamentStatus cast to int, and that value picks the scene. For
                    // VQMM the player stays on the home screen: loading is hidden and the lottery
                    // popup is set up.
                    bool isShowEventWaitingRoom = param.GetBool("is_room_event");
                    if (!isShowEventWaitingRoom)
                    {
                        if (GameHelper.currentGid != (int)GameID.VQMM)
                        {
                            GameHelper.ChangeScene(GameHelper.currentGid);
                        }
                        else
                        {
                            LoadingManager.Instance.ENABLE = false;
                            Lottery.Init();
                        }
                    }
                    else
                    {
                        GameHelper.currentGid = (int)MyInfo.tournamentStatus;
                        GameHelper.ChangeScene(GameHelper.currentGid);
                    }
                }

                break;
            case "45":
                RspInvited(param);
                break;
            case "5":
                LoadWatingRoom(param);
                break;
            // The error alert is shown first, then the loading overlay started by a join request
            // is turned off.
            case "-1":
                RspError(param);
                LoadingManager.Instance.ENABLE = false;
                break;
            case "122":
                RspRefreshUserInfo(param);
                break;
            case "124":
                break;
            case "125":
                break;
            case "129":
                print("Message: " + param.GetString("Message"));
                popupAlert.Show(param.GetString("Message"), popupAlert.Hide, false);
                // Shows the server message and stores the new chip, gold and VIP values into
                // MyInfo before redrawing.
                UpdateInfoUser(param.GetLong("chip"), param.GetLong("gold"), param.GetInt("vp"));
                break;
            case "130":
                GameHelper.ChangeScene(GetGameID());
                break;
            case "145":
                specWheel.resGetSpecWheel(param);
                break;
            case "146":
                specWheel.onStartWheelResponse(param);
                break;
            case "get_event_status":
                tournamentEvent.responseEventStatus(param);
                break;
            case "join_event_request":
                // The two int arrays are copied into lists for showEvent.
                List<int> event1 = param.GetIntArray("event1").ToList();
                List<int> event2 = param.GetIntArray("event2").ToList();
                tournamentEvent.showEvent(event1, event2);
                break;
            case "join_game_event":
                tournamentEvent.showEventWaitingRoom(param);
                break;
            case "leaderboard":
                tournamentEvent.onLeaderBoardResponse(param);
                break;
            case "110":
                tournamentEvent.closeEventWaitingRoom();
                break;
            // Mission commands 150 and 151 both go to the mission panel's own dispatcher.
            case "150":
                PanelMission.OnSFSResponse(param);
                break;
            case "151":
                PanelMission.OnSFSResponse(param);
                break;
            // Both lottery commands share one handler.
            case "1506":
            case "1507":
                Lottery.OnSFSResponse(param);
                break;
        }
    }

    /// <summary>
    /// Only chip is taken from the packet. Gold and VIP are redrawn from what MyInfo already holds.
    /// </summary>
    private void RspRefreshUserInfo(GamePacket param)
    {
        CHIP = param.GetLong("chip");
        UpdateInfoUser();
    }

    private void OnApplicationPause(bool _pause)
    {
        // On resume (_pause false) the controller asks the server to refresh zone data. Pausing
        // sends nothing.
        if (!_pause)
        {
            sfs.SendZoneRefreshData();
        }
    }
    private void RspError(GamePacket _param)
    {
        // Codes 1 to 4 each show an alert whose close action hides both the alert and the invite
        // popup. Any other code shows nothing.
        int errorCode = _param.GetInt("rs");
        switch (errorCode)
        {
            case 1:
                popupAlert.Show("Bàn chơi đã đầy", () =>
                {
                    HidePopupAlert();
                    popupInvited.Hide();
                }, false);
                break;
            case 2:
                popupAlert.Show("Bàn chơi không tồn tại", () =>
                {
                    HidePopupAlert();
                    popupInvited.Hide();
                }, false);
                break;
            case 3:
                popupAlert.Show("Số chip không đủ. Vui lòng nạp thêm!", () =>
                {
                    HidePopupAlert();
                    popupInvited.Hide();
                }, false);
                break;
            case 4:
                popupAlert.Show("Không tìm thấy bàn chơi phù hợp", () =>
                {
                    HidePopupAlert();
                    popupInvited.Hide();
                }, false);
                break;
        }
    }

    private void HidePopupAlert()
    {
        popupAlert.Hide();
    }

    private void HidePopupInvited()
    {
        popupInvited.Hide();
    }

    /// <summary>
    /// A static map from game names to GameID values, shared by every instance.
    /// </summary>
    private static Dictionary<string, int> gameIDs = new Dictionary<string, int>()
    {
        {"TLMN", (int) GameID.TLMN},
        {"TLDL", (int) GameID.TLDL},
        {"TaiXiu", (int) GameID.TaiXiu},
        {"Phom", (int) GameID.Phom},
        {"XamTho", (int) GameID.Xam_Tho},
        {"Lieng", (int) GameID.LIENG},
        {"Mau_Binh", (int) GameID.Mau_Binh},
        {"BauCua", (int) GameID.BauCua},
        {"VQMM", (int) GameID.VQMM},
        {"Slot", (int) GameID.Slot},
        {"HU", (int) GameID.HU}
    };

    /// <summary>
    /// The panel is activated before Init so its PopupNapTichLuy component runs on an active
    /// object. GetComponent expects that component on the same GameObject.
    /// </summary>
    public void ShowNapTichLuy()
    {
        panelNapTichLuy.SetActive(true);
        panelNapTichLuy.GetComponent<PopupNapTichLuy>().Init();
    }

    static BaseCallBack.onCallBack rqGetListMission;
    /// <summary>
    /// Handles command "5". The gid in the packet overwrites currentGid. TaiXiu goes through
    /// GameHelper.ChangeScene, while every other game loads the WaitingRoom scene by its enum name
    /// through Unity's SceneManager.
    /// </summary>
    void LoadWatingRoom(GamePacket param)
    {
        int gid = param.GetInt("gid");
        GameHelper.currentGid = gid;

        if (gid == (int) GameID.TaiXiu)
        {
            GameHelper.ChangeScene(GameScene.TaiXiuScene);
        }
        else
        {
            SceneManager.LoadScene(GameScene.WaitingRoom.ToString());
        }
    }

    public void OnConnectionLost()
    {
        // Closing this alert always returns to the login scene.
        popupAlert.Show("Mất kết nối với máy chủ.", () => { GameHelper.ChangeScene(GameScene.LoginScene); }, false);
    }
    
    
}
