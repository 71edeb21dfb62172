// The scene table: each scene's root components (named by type), and the rules for the inspector
// fields that the scene fills in a way the default wiring doesn't (see SceneBuilder).
using System.Collections.Generic;
using System.Linq;

namespace Player
{
    public static class SceneTable
    {
        public static readonly Dictionary<string, string[]> Scenes = new Dictionary<string, string[]>
        {
            ["LoginScene"] = new[] { "AlertController", "LoginController" },
            ["BoiToanScene"] = new[] { "BoiToanController", "AnimationControllerCustom" },
            // Home: the controller and, beside it, the coins that fly to the header.
            ["HomeSceneV2"] = new[] { "HomeControllerV2", "AnimHomeController" },
        };

        public static readonly Dictionary<string, Rule> Rules = new Dictionary<string, Rule>
        {
            // The alert kept across scenes is not the forgot-password popup's alert.
            ["AlertController.popupAlert"] = new Rule { Own = true },
            ["PopupAlertManager.panel"] = new Rule { Layout = new Node("panel", "",
                new Node("panelAlert", "", new Node("txtContent"), new Node("btnOk")),
                new Node("panelNoti", "", new Node("canvasNoti", "", new Node("trsfNoti", "", new Node("txtNoti"))))) },
            ["PopupFogetPasswordManager.panel"] = new Rule { Inactive = true, Layout = new Node("panel", "",
                new Node("inputEmail"), new Node("txtError"), new Node("btnOk"), new Node("btnCancel")) },
            ["BoiToanController.panelResult"] = new Rule { Inactive = true },
            // The Mau Binh hand: three rows of cards, on the object tagged "CardView".
            ["MBCardView"] = new Rule { Layout = new Node("MBCardView", "", new Node("hand", "", Row("row1", 5), Row("row2", 5), Row("row3", 3))) { Tag = "CardView" } },
            ["MBCardView.lstSuit"] = new Rule { Count = 4 },
            ["MBDataHelper.lstValueRow"] = new Rule { Count = 11 },
            ["MBDataHelper.lstWin"] = new Rule { Count = 11 },
            ["MBDataHelper.lstNumber"] = new Rule { Count = 15 },
            ["DiceSprites.Sprites"] = new Rule { Count = 6 },
            ["BtnLotteryManager"] = new Rule { Layout = new Node("BtnLotteryManager", "", new Node("Notification", "Animator")) },
            ["PopupHomeManager.objInvited"] = new Rule { Prefab = true, Layout = new Node("objInvited", "PopupInvited") },
            ["ReporterGUI"] = new Rule { Layout = new Node("ReporterGUI", "Reporter") },
            ["PopupReceiveGiftMission.BgLightEffect"] = new Rule { Layout = new Node("BgLightEffect", "Animator") },
            // The lottery's prize rows and bet rows are prefabs; its day arrows show their state on their Image;
            // today's bets: two headers, the list, and the no-bet notice with its Text (children 0 to 3).
            ["ResultLotteryManager.DacBietModule"] = new Rule { Prefab = true, Layout = new Node("DacBietModule", "KetQuaType") },
            ["ResultLotteryManager.GiaiNhatModule"] = new Rule { Prefab = true, Layout = new Node("GiaiNhatModule", "KetQuaType") },
            ["ResultLotteryManager.GiaiNhiModule"] = new Rule { Prefab = true, Layout = new Node("GiaiNhiModule", "KetQuaType") },
            ["ResultLotteryManager.GiaiBaModule"] = new Rule { Prefab = true, Layout = new Node("GiaiBaModule", "KetQuaType") },
            ["ResultLotteryManager.GiaiTuModule"] = new Rule { Prefab = true, Layout = new Node("GiaiTuModule", "KetQuaType") },
            ["ResultLotteryManager.GiaiSauModule"] = new Rule { Prefab = true, Layout = new Node("GiaiSauModule", "KetQuaType") },
            ["ResultLotteryManager.BetToDayModule"] = new Rule { Prefab = true, Layout = new Node("BetToDayModule", "ThangThuaModule") },
            ["ResultLotteryManager.BtnLeft"] = new Rule { Layout = new Node("BtnLeft", "Image") },
            ["ResultLotteryManager.BtnRight"] = new Rule { Layout = new Node("BtnRight", "Image") },
            ["ResultLotteryManager.List_BetToDay"] = new Rule { Layout = new Node("List_BetToDay", "", new Node("Header"), new Node("Bets"), new Node("List"), new Node("NoBet", "", new Node("Text", "Text"))) },
            // The lottery popup starts hidden; its results and bets panel sits inside it.
            ["PopupLotteryManager.panel"] = new Rule { Inactive = true, Layout = new Node("panel", "", new Node("ResultLotteryManager", "ResultLotteryManager")) },
            // The rows that the event, profile, inbox and leaderboard popups make, and the chat's rows.
            ["PopupEventManager.objEventThumb"] = new Rule { Prefab = true, Layout = new Node("objEventThumb", "ItemEventThumbView") },
            ["PopupInfomationManager.objAvatar"] = new Rule { Prefab = true, Layout = new Node("objAvatar", "ItemAvatarInfoView") },
            ["PopupInboxManager.objItemInbox"] = new Rule { Prefab = true, Layout = new Node("objItemInbox", "ItemInboxView") },
            ["PopupAchivementManager.objItemTopRich"] = new Rule { Prefab = true, Layout = new Node("objItemTopRich", "ItemTopChipView",
                new Node("txtRank", "Text"), new Node("txtName", "Text"), new Node("txtChip", "Text")) },
            ["PopupAchivementManager.objItemTopEvent"] = new Rule { Prefab = true, Layout = new Node("objItemTopEvent", "ItemTopWinEventView",
                new Node("txtRank", "Text"), new Node("txtName", "Text"), new Node("txtWin", "Text"), new Node("txtLose", "Text")) },
            ["PopupChatManager.trsfEmotionParent"] = new Rule { Layout = new Node("trsfEmotionParent", "",
                new Node("emotion0", "ItemIdView,Image"), new Node("emotion1", "ItemIdView,Image"), new Node("emotion2", "ItemIdView,Image")) },
            ["PopupChatManager.trsfQuickParent"] = new Rule { Layout = new Node("trsfQuickParent", "",
                new Node("quick0", "ItemIdView"), new Node("quick1", "ItemIdView"), new Node("quick2", "ItemIdView")) },
            // A Tien Len card: the face Image (a Button too), children 0..2 the value and suit Images, then
            // the dimming overlay and the back.
            ["Deck.cardPrefab"] = new Rule { Prefab = true, Layout = new Node("Card", "Image,Button",
                new Node("Value", "Image"), new Node("SmallSuit", "Image"), new Node("BigSuit", "Image"),
                new Node("BackgroundImage", "Image") { Inactive = true }, new Node("backCard", "Image")) },
            ["PopupInviteManager.panel"] = new Rule { Inactive = true },
            ["PopupInviteManager.itemPrefab"] = new Rule { Prefab = true, Layout = new Node("ItemInvite", "Button", new Node("txtName", "Text"), new Node("txtChip", "Text")) },
            // Home (HomeSceneV2): the header and the buttons sit in the main panel; the Home popups' widgets sit
            // in their panels, and what Home shows on demand starts hidden.
            ["HomeControllerV2.View"] = new Rule { Layout = new Node("View", "", Panel("panelUI", "txtUsername", "txtChip", "imgAvatar",
                "imgBorderAvt", "btnJoinLobby", "btnShop", "btnAvatar", "btnModule", "btnEvent", "btnInbox", "ImgUnreadInbox", "TxtUnreadInbox",
                "btnShowRank", "girlLeft", "MainGame")) },
            ["HomeViewV2.panelVideoReward"] = new Rule { Inactive = true, Layout = new Node("panelVideoReward", "PopupVideoReward") },
            ["HomeViewV2.PanelDapHeo"] = new Rule { Inactive = true },
            ["HomeControllerV2.popupAlert"] = new Rule { Own = true },
            ["PopupInboxManager.ImgUnreadInbox"] = new Rule { Same = "View/panelUI/ImgUnreadInbox" },
            ["PopupInboxManager.TxtUnreadInbox"] = new Rule { Same = "View/panelUI/TxtUnreadInbox" },
            ["HomeControllerV2.panelNapTichLuy"] = new Rule { Layout = new Node("panelNapTichLuy", "PopupNapTichLuy") },
            ["HomeControllerV2.showFillInfo"] = new Rule { Inactive = true },
            ["HomeControllerV2.giftCode"] = new Rule { Inactive = true, Layout = new Node("giftCode", "", new Node("panelPopup", "", new Node("txtChipUser"),
                Panel("panelGiftCode", "txtGiftCode", "btnOK", "btnClose", "txtError"), Panel("panelReceiveGift", "txtGoldReceive", "btnOKReceive"))) },
            ["PopupAlertManager.ImgGoldTime"] = new Rule { Inactive = true },
            ["AlertPromotion.panel"] = new Rule { Inactive = true, Layout = Panel("panel", "txtValue", "btnClose") },
            ["PopupInvited.panel"] = new Rule { Inactive = true, Layout = Panel("panel", "txtHost", "txtRoomId", "txtBet", "btnCancel", "btnOk") },
            ["PopupMissionManager.panel"] = new Rule { Inactive = true, Layout = Panel("panel", "txtContent", "btnClose") },
            ["PopupSpecialWheelManager.panel"] = new Rule { Inactive = true, Layout = Panel("panel", "txtWheel", "txtResult", "btnClose") },
            ["TournamentEvent.panelEvent"] = new Rule { Inactive = true, Layout = Panel("panelEvent", "txtEvent1", "txtEvent2", "btnCloseEvent") },
            ["TournamentEvent.panelWaitingRoom"] = new Rule { Inactive = true, Layout = Panel("panelWaitingRoom", "txtWaitingRoom", "btnExitWaitingRoom") },
            ["TournamentEvent.panelLeaderBoard"] = new Rule { Inactive = true, Layout = Panel("panelLeaderBoard", "txtLeaderBoard", "btnCloseLeaderBoard") },
            ["PopupFullManager.panel"] = new Rule { Inactive = true, Layout = Panel("panel", "txtTitle", "txtContent", "btnCancel", "btnOk") },
            ["PopupModuleManager.panel"] = new Rule { Inactive = true, Layout = Panel("panel", "btnLogOut", "btnClose") },
            ["PopupAchivementManager.panel"] = new Rule { Inactive = true, Layout = Panel("panel", "toggleTopRich", "toggleTopWin", "toggleTopWinEvent",
                "panelTopRich", "panelTopEvent", "ToggleTopEvent", "txtToggleTopEvent", "trsfRichParent", "trsfEventParent", "btnExit", "Loading") },
            ["PopupInfomationManager.panel"] = new Rule { Inactive = true, Layout = Panel("panel", "panelInfo", "panelChangePass", "trsfPopup",
                "btnSave", "btnChangePass", "btnClose", "imgAvatar", "imgBorderAvt", "txtName", "txtChip", "txtGold", "txtWin", "txtLose", "txtDraw",
                "inputUsername", "inputPhone", "inputEmail", "inputID", "toggleMale", "toggleFemale", "toggleNone", "txtErrorInfo", "panelAvatar",
                "trsfAvatarParent", "btnChangeAvatar", "btnUpdateAvatar", "btnCancelUpdateAvatar", "inputOldPass", "inputNewPass1", "inputNewPass2",
                "btnCancelPass", "btnUpdatePass", "txtErrorPass") },
            ["PopupShopManager.panel"] = new Rule { Inactive = true, Layout = Panel("panel", "panelCard", "panelIAP", "panelSMS", "popupConfirm", "btnBack",
                "toggleCard", "toggleSMS", "toggleIAP", "txtCardCost", "txtCardChip", "txtError", "txtConfrimPrice", "btnChargingCard", "btnConfrimSend",
                "btnConfimBack", "inputCardPin", "inputCardSerial", "dropProvider", "priceProvider", "trsfInAppParent", "trsfSmsParentProvider",
                "trsfSmsParentItem", "panelProcessingPayment", "txtTest") },
            ["PopupEventManager.panel"] = new Rule { Inactive = true, Layout = new Node("panel", "", new Node("trsfItemParent"), new Node("imgMain"),
                new Node("imgAction"), new Node("btnAction"), new Node("btnWebView"), new Node("btnBack"), new Node("btnFreeWheel"), new Node("btnFirstTimePurchase"),
                new Node("firstTimePurchasePanel", "PopupFirstTimePurchase") { Inactive = true }) },
            ["PopupExchangeManager.panel"] = new Rule { Inactive = true, Layout = Panel("panel", "panelChip", "panelCard", "btnBack", "btnRule", "toggleCard",
                "toggleChip", "txtNameUser", "txtChipUser", "txtGoldUser", "imgAvatar", "imgBorder", "txtNoti", "trsfChipParent", "trsfCardParentProvider",
                "trsfCardParentItem") },
            ["PopupInboxManager.panel"] = new Rule { Inactive = true, Layout = Panel("panel", "trsfPopup", "inboxList", "inboxDetail", "btnExit", "btnBack",
                "trsfItemInboxParent", "txtDetailFromName", "txtDetailTitle", "txtDetailDesc", "txtNoMessage") },
        };

        static Node Panel(string name, params string[] children)
        {
            return new Node(name, "", children.Select(c => new Node(c)).ToArray());
        }

        static Node Row(string name, int cards)
        {
            return new Node(name, "", Enumerable.Range(0, cards).Select(i => new Node("card", "Image,MBBigCardItem",
                new Node("Card Value", "Image"), new Node("Upper Type", "Image"), new Node("Main Type", "Image"), new Node("BackCard"))).ToArray());
        }
    }
}
