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
            // A Tien Len card: the face Image (a Button too), children 0..2 the value and suit Images, then
            // the dimming overlay and the back.
            ["Deck.cardPrefab"] = new Rule { Prefab = true, Layout = new Node("Card", "Image,Button",
                new Node("Value", "Image"), new Node("SmallSuit", "Image"), new Node("BigSuit", "Image"),
                new Node("BackgroundImage", "Image") { Inactive = true }, new Node("backCard", "Image")) },
            ["PopupInviteManager.panel"] = new Rule { Inactive = true },
            ["PopupInviteManager.itemPrefab"] = new Rule { Prefab = true, Layout = new Node("ItemInvite", "Button", new Node("txtName", "Text"), new Node("txtChip", "Text")) },

            // ---- Popups (issue 5): event, profile, chat, inbox and leaderboard popups ----
            // Each popup's widgets sit in its panel, hidden until Show; its sub-panels start hidden where Show or a click opens them.
            ["PopupEventManager.panel"] = new Rule { Inactive = true, Layout = new Node("panel", "",
                new Node("trsfItemParent"), new Node("imgMain"), new Node("btnAction", "", new Node("imgAction")),
                new Node("btnWebView"), new Node("btnBack"), new Node("btnFreeWheel"), new Node("btnFirstTimePurchase"),
                new Node("firstTimePurchasePanel") { Inactive = true }, new Node("Wheel") { Inactive = true },
                // the hammer event's panel (its own layout is the shop area's)
                new Node("objEvenDapHeo", "EvenDapHeo") { Inactive = true }) },
            ["PopupEventManager.objEventThumb"] = new Rule { Prefab = true, Layout = new Node("objEventThumb", "ItemEventThumbView") },
            ["EvenDapHeo.objItemShop"] = new Rule { Prefab = true, Layout = new Node("objItemShop", "ItemShopPig") },
            ["PopupInfomationManager.panel"] = new Rule { Inactive = true, Layout = new Node("panel", "", new Node("trsfPopup", "",
                new Node("imgAvatar"), new Node("imgBorderAvt"), new Node("txtName"), new Node("txtChip"), new Node("txtGold"),
                new Node("btnChangeAvatar"), new Node("btnClose"),
                new Node("panelInfo", "", new Node("inputUsername"), new Node("inputEmail"), new Node("inputID"), new Node("inputPhone"),
                    new Node("toggleMale"), new Node("toggleFemale"), new Node("toggleNone"), new Node("txtErrorInfo"), new Node("btnSave"), new Node("btnChangePass")),
                new Node("panelChangePass", "", new Node("inputOldPass"), new Node("inputNewPass1"), new Node("inputNewPass2"),
                    new Node("txtErrorPass"), new Node("btnUpdatePass"), new Node("btnCancelPass")) { Inactive = true },
                new Node("panelAvatar", "", new Node("trsfAvatarParent"), new Node("btnUpdateAvatar"), new Node("btnCancelUpdateAvatar")) { Inactive = true })) },
            ["PopupInfomationManager.objAvatar"] = new Rule { Prefab = true, Layout = new Node("objAvatar", "ItemAvatarInfoView") },
            // The chat popup (its emotion toggle off: the quick phrases show), and the bubbles of the room's four seats.
            ["PopupChatManager"] = new Rule { Layout = new Node("PopupChatManager", "",
                new Node("popupChat", "", new Node("inputChat"), new Node("btnSendChat"), new Node("toggleEmotion"), new Node("toggleQuick"),
                    new Node("panelEmotion", "", new Node("trsfEmotionParent", "", Rows("emotion", "ItemIdView,Image", 3))) { Inactive = true },
                    new Node("panelQuick", "", new Node("trsfQuickParent", "", Rows("quick", "ItemIdView", 3)))),
                new Node("btnClose"), new Node("btnChat"),
                new Node("seats", "", Rows("lstObjChatEmotion", "Image", 4, true).Concat(Rows("lstObjChatText", "Text", 4, true)).ToArray())) },
            ["PopupChatManager.lstObjChatEmotion"] = new Rule { Count = 4 },
            ["PopupChatManager.lstObjChatText"] = new Rule { Count = 4 },
            ["PopupInboxManager.panel"] = new Rule { Inactive = true, Layout = new Node("panel", "", new Node("trsfPopup", "",
                new Node("inboxList", "", new Node("trsfItemInboxParent"), new Node("txtNoMessage")),
                new Node("inboxDetail", "", new Node("txtDetailTitle"), new Node("txtDetailFromName"), new Node("txtDetailDesc")) { Inactive = true },
                new Node("btnBack") { Inactive = true }, new Node("btnExit"))) },
            ["PopupInboxManager.objItemInbox"] = new Rule { Prefab = true, Layout = new Node("objItemInbox", "ItemInboxView") },
            ["PopupAchivementManager.panel"] = new Rule { Inactive = true, Layout = new Node("panel", "",
                new Node("toggleTopRich"), new Node("toggleTopWin"), new Node("toggleTopWinEvent", "", new Node("txtToggleTopEvent")),
                new Node("panelTopRich", "", new Node("trsfRichParent")), new Node("panelTopEvent", "", new Node("trsfEventParent")) { Inactive = true },
                new Node("btnExit"), new Node("Loading") { Inactive = true }) },
            ["PopupAchivementManager.objItemTopRich"] = new Rule { Prefab = true, Layout = new Node("objItemTopRich", "ItemTopChipView",
                new Node("txtRank", "Text"), new Node("txtName", "Text"), new Node("txtChip", "Text")) },
            ["PopupAchivementManager.objItemTopEvent"] = new Rule { Prefab = true, Layout = new Node("objItemTopEvent", "ItemTopWinEventView",
                new Node("txtRank", "Text"), new Node("txtName", "Text"), new Node("txtWin", "Text"), new Node("txtLose", "Text")) },
        };

        /// <summary>Objects named name0.. with those components; as a list field's elements, name[0].. and hidden.</summary>
        static Node[] Rows(string name, string components, int count, bool elements = false)
        {
            return Enumerable.Range(0, count).Select(i => new Node(elements ? name + "[" + i + "]" : name + i, components) { Inactive = elements }).ToArray();
        }

        static Node Row(string name, int cards)
        {
            return new Node(name, "", Enumerable.Range(0, cards).Select(i => new Node("card", "Image,MBBigCardItem",
                new Node("Card Value", "Image"), new Node("Upper Type", "Image"), new Node("Main Type", "Image"), new Node("BackCard"))).ToArray());
        }
    }
}
