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
            ["XTScene"] = new[] { "XTInGameController", "PopupChatManager" },
            // Phom
            ["PhomScene"] = new[] { "PhomRoomController", "PopupChatManager" },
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
            // Xi To: five seats of five card slots, a face sprite a card id, two pick cards.
            ["XTInGameController.InfoAllView"] = new Rule { Count = 5 },
            ["XTDataHelper.lstValueRow"] = new Rule { Count = 9 },
            ["XTCardView.lstCards"] = new Rule { Count = 52 },
            ["XTCardView.imgCards"] = new Rule { Count = 25 },
            ["XTCardView.cardDeals"] = new Rule { Count = 5 },
            ["XTCardView.imgPickCards"] = new Rule { Count = 2 },
            ["XTCardView.btnPickCards"] = new Rule { Count = 2 },
            // Phom. The room: the deck's back and count, the message, the end-game zone and the score panel start hidden.
            ["PhomRoomController"] = new Rule { Layout = new Node("PhomRoomController", "",
                new Node("DeckZone", "", new Node("DeckCardBack", "Image") { Sprite = "DeckCardBack" }, new Node("SingleCardBack"), new Node("NumOfCardsLeft", "Text")) { Inactive = true },
                new Node("MessageZone", "", new Node("Message", "Text")) { Inactive = true },
                new Node("EndGameStatusZone") { Inactive = true }, new Node("ScorePanel") { Inactive = true }) },
            // The player's seat: the hand's first three children are the meld borders; the six buttons in
            // PhomButton order, hidden until a turn. Enemy seats start empty.
            ["PhomRoomController.PlayerSlot"] = new Rule { Layout = new Node("PlayerSlot", "",
                new Node("HandZone", "", Enumerable.Range(0, 3).Select(i => new Node("MeldBorders[" + i + "]", "Image") { Sprite = "MeldBorder", Inactive = true }).ToArray()),
                new Node("ButtonsZone", "", new[] { "Draw", "Meld", "Discard", "LayDown", "SendCard", "ChangeCombo" }
                    .Select(b => new Node(b, "Image,Button") { Sprite = b, Inactive = true }).ToArray()) { Inactive = true }) },
            ["PhomEnemySlot.Avatar"] = new Rule { Inactive = true },
            ["PhomEnemySlot.AvatarBorder"] = new Rule { Inactive = true },
            // A seat's turn timer (child 0 its fill), round-starter mark and end-game images start hidden.
            ["PhomSlot.TimerImage"] = new Rule { Inactive = true, Layout = new Node("TimerImage", "", new Node("Fill", "Image")) },
            ["PhomSlot.RoundStarterImage"] = new Rule { Inactive = true, Layout = new Node("RoundStarterImage", "Image") { Sprite = "RoundStarter" } },
            ["PhomSlot.EndGameImage"] = new Rule { Inactive = true },
            ["PhomSlot.EndGameSpecial"] = new Rule { Inactive = true },
            ["EndGameSprites.Sprites"] = new Rule { Count = 9 },
            // 52 cards: child 0 the notice mark (hidden), child 7 the mask.
            ["PhomDeck.Cards"] = new Rule { Count = 52, Layout = new Node("Card", "Image",
                new[] { new Node("NoticeMark", "Image") { Inactive = true, Sprite = "NoticeMark" } }
                .Concat(Enumerable.Range(1, 6).Select(i => new Node("Face" + i))).Append(new Node("Mask", "Image")).ToArray()) { Sprite = "card" } },
            // The room's chat: a bubble a seat, 0 the player's.
            ["PopupChatManager.lstObjChatEmotion"] = new Rule { Count = 4 },
            ["PopupChatManager.lstObjChatText"] = new Rule { Count = 4 },
        };

        static Node Row(string name, int cards)
        {
            return new Node(name, "", Enumerable.Range(0, cards).Select(i => new Node("card", "Image,MBBigCardItem",
                new Node("Card Value", "Image"), new Node("Upper Type", "Image"), new Node("Main Type", "Image"), new Node("BackCard"))).ToArray());
        }
    }
}
