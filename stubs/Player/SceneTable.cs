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
            // Lobby
            ["WaitingRoom"] = new[] { "LobbyController" },
            // Home: the controller and, beside it, the coins that fly to the header.
            ["HomeSceneV2"] = new[] { "HomeControllerV2", "AnimHomeController" },
            // Tien Len
            ["TLMNScene"] = new[] { "TLMNRoomController", "PopupChatManager" },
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
            // Xi To: five seats of five card slots, a face sprite a card id, two pick cards.
            // A seat hides its chips and level with panelChip, its timer ring with panelCoutDown, the
            // action label with imgAction; the pick cards and their timer sit in the pick panel.
            ["XTInGameController.InfoAllView"] = new Rule { Count = 5, Layout = new Node("InfoAllView", "",
                new Node("panelChip", "", new Node("txtChip"), new Node("txtLevel")),
                new Node("panelCoutDown", "", new Node("imgTime")) { Inactive = true },
                new Node("imgAction", "", new Node("txtAction")) { Inactive = true },
                new Node("Win") { Inactive = true }, new Node("Lose") { Inactive = true }) },
            ["XTInGameController.CardView"] = new Rule { Layout = new Node("CardView", "", new Node("panelPickCard", "",
                new Node("imgPickCards[0]"), new Node("imgPickCards[1]"), new Node("btnPickCards[0]"), new Node("btnPickCards[1]"),
                new Node("CountDownPickCard", "XTCountDownPickCard"))) },
            ["CountDownManager.panel"] = new Rule { Inactive = true, Layout = new Node("panel", "", new Node("txtTime")) },
            ["XTDataHelper.lstValueRow"] = new Rule { Count = 9 },
            ["XTCardView.lstCards"] = new Rule { Count = 52 },
            ["XTCardView.imgCards"] = new Rule { Count = 25 },
            ["XTCardView.cardDeals"] = new Rule { Count = 5 },
            ["XTCardView.imgPickCards"] = new Rule { Count = 2 },
            ["XTCardView.btnPickCards"] = new Rule { Count = 2 },
            // Lottery: the popup (hidden at start) holds the back and bet buttons and the results manager, whose
            // results tab holds today's bets (the button to the results, and the list: two headers, the rows and the
            // no-bet notice with its Text, children 0 to 3) and the results (title, day arrows showing their state on
            // their Image, the prize rows); the prize rows and bet rows are prefabs.
            ["PopupLotteryManager.panel"] = new Rule { Inactive = true, Layout = new Node("panel", "", new Node("btnBack"), new Node("BtnBet"),
                new Node("ResultLotteryManager", "ResultLotteryManager", new Node("PanelResultManager", "", new Node("ImgBetTitle"),
                    new Node("PanelBetToDay", "", new Node("BtnWatchResult6Day"), new Node("List_BetToDay", "", new Node("Header"), new Node("Bets"),
                        new Node("Parent_BetToDay"), new Node("NoBet", "", new Node("Text", "Text")))),
                    new Node("Border"),
                    new Node("PanelResultInfo", "", new Node("ResultTitle"), new Node("BtnLeft", "Image") { Sprite = "arrow" },
                        new Node("BtnRight", "Image") { Sprite = "arrow" }, new Node("List_Result", "", new Node("Parent_Result")))) { Inactive = true })) },
            ["ResultLotteryManager.DacBietModule"] = new Rule { Prefab = true, Layout = new Node("DacBietModule", "KetQuaType") },
            ["ResultLotteryManager.GiaiNhatModule"] = new Rule { Prefab = true, Layout = new Node("GiaiNhatModule", "KetQuaType") },
            ["ResultLotteryManager.GiaiNhiModule"] = new Rule { Prefab = true, Layout = new Node("GiaiNhiModule", "KetQuaType") },
            ["ResultLotteryManager.GiaiBaModule"] = new Rule { Prefab = true, Layout = new Node("GiaiBaModule", "KetQuaType") },
            ["ResultLotteryManager.GiaiTuModule"] = new Rule { Prefab = true, Layout = new Node("GiaiTuModule", "KetQuaType") },
            ["ResultLotteryManager.GiaiSauModule"] = new Rule { Prefab = true, Layout = new Node("GiaiSauModule", "KetQuaType") },
            ["ResultLotteryManager.BetToDayModule"] = new Rule { Prefab = true, Layout = new Node("BetToDayModule", "ThangThuaModule") },
            // Lobby: a room row (children 0 room id, 1 host, 2 bet, 4 lock); one title sprite a game id.
            ["LobbyView.objItemRoom"] = new Rule { Prefab = true, Layout = new Node("ItemRoom", "ItemRoomView,Image,Button",
                new Node("txtRoomId", "Text"), new Node("txtHost", "Text"), new Node("txtBet", "Text"), new Node("txtChipRequire", "Text"),
                new Node("objLock"), new Node("txtPlayerQuantity", "Text"), new Node("imgPlayer", "Image")) },
            ["LobbyDataHelper.lstNameGame"] = new Rule { Count = 12 },
            // The lobby's room area hides while the shop or the leaderboard is open; each popup's widgets sit in its panel.
            ["LobbyView.panelUI"] = new Rule { Layout = Nest("panelUI", "toggleFresher toggleJunior panelFresher panelJunior btnCreateRoom btnQuickGame btnRefresh inputRoomId btnEnter") },
            ["PopupCreateRoom.sliderbet"] = new Rule { Set = new Dictionary<string, object> { ["maxValue"] = 100f, ["wholeNumbers"] = true } },
            ["PopupCreateRoom.panel"] = new Rule { Inactive = true, Layout = Nest("panel", "sliderbet txtBetCurrent inputPassword btnCancel btnOK txtError") },
            ["PopupJoinGameManager.panel"] = new Rule { Inactive = true, Layout = Nest("panel", "txtRoomId txtBet txtHost inputPassword txtError btnOk btnCancel") },
            // The shop's alerts are its own, not the scene's.
            ["PopupShopManager.Alert"] = new Rule { Own = true },
            // Shop, exchange, hammer shop and cumulative top-up: each popup's widgets sit in its panel,
            // which starts hidden; the rows are prefabs; the dropdowns hold the designer's options.
            ["PopupShopManager.panel"] = new Rule { Inactive = true, Layout = new Node("panel", "",
                new Node("toggleIAP"), new Node("toggleCard"), new Node("toggleSMS"), new Node("btnBack"),
                new Node("panelIAP", "", new Node("trsfInAppParent")),
                new Node("panelCard", "", new Node("txtCardCost"), new Node("txtCardChip"), new Node("dropProvider"), new Node("priceProvider"),
                    new Node("inputCardPin"), new Node("inputCardSerial"), new Node("txtError") { Inactive = true }, new Node("btnChargingCard")),
                new Node("panelSMS", "", new Node("trsfSmsParentProvider"), new Node("trsfSmsParentItem")),
                new Node("popupConfirm", "", new Node("txtConfrimPrice"), new Node("btnConfrimSend"), new Node("btnConfimBack")) { Inactive = true },
                new Node("panelProcessingPayment") { Inactive = true },
                new Node("TitlePromotion", "", new Node("TxtPromote", "Text"))) },
            ["PopupShopManager.dropProvider"] = new Rule { Options = new[] { "Mobifone", "Viettel", "Vinaphone" } },
            ["PopupShopManager.priceProvider"] = new Rule { Options = new[] { "10000", "20000", "50000", "100000", "200000", "500000" } },
            ["PopupShopManager.popupPurchased"] = new Rule { Own = true },
            ["PopupShopManager.objItemInApp"] = new Rule { Prefab = true, Layout = new Node("objItemInApp", "ItemInAppView") },
            ["PopupShopManager.objItemSMS"] = new Rule { Prefab = true, Layout = new Node("objItemSMS", "ItemSmsView") },
            ["PopupShopManager.objItemProvider"] = new Rule { Prefab = true, Layout = new Node("objItemProvider", "ItemSmsProviderView") },
            ["PopupExchangeManager.panel"] = new Rule { Inactive = true, Layout = new Node("panel", "",
                new Node("toggleCard"), new Node("toggleChip"), new Node("btnBack"), new Node("btnRule"), new Node("txtNameUser"),
                new Node("txtChipUser"), new Node("txtGoldUser"), new Node("imgAvatar"), new Node("imgBorder"),
                new Node("panelCard", "", new Node("trsfCardParentProvider"), new Node("trsfCardParentItem")),
                new Node("panelChip", "", new Node("trsfChipParent")),
                new Node("panelNoti", "", new Node("txtNoti")) { Inactive = true }) },
            ["PopupExchangeManager.objItemProvider"] = new Rule { Prefab = true, Layout = new Node("objItemProvider", "ItemCardProviderExchangeView") },
            ["PopupExchangeManager.objItemCard"] = new Rule { Prefab = true, Layout = new Node("objItemCard", "ItemCardValueExchangeView",
                new Node("objLock", "", new Node("txtLock")) { Inactive = true }) },
            ["PopupExchangeManager.objItemChip"] = new Rule { Prefab = true, Layout = new Node("objItemChip", "ItemChipExchangeView") },
            // The hammer event panel: the hammer shop popup holds the two pack lists; the phone-card form starts hidden.
            ["EvenDapHeo"] = new Rule { Layout = DapHeo("EvenDapHeo") },
            ["EvenDapHeo.dropProvider"] = new Rule { Options = new[] { "Mobifone", "Viettel", "Vinaphone" } },
            ["EvenDapHeo.objItemShop"] = new Rule { Prefab = true, Layout = new Node("objItemShop", "ItemShopPig") },
            ["ItemShopPig.evenDH"] = new Rule { Empty = true },
            ["ItemShopPig.ShopInApp"] = new Rule { Empty = true },
            ["PopupNapTichLuy.objItemTichluy"] = new Rule { Prefab = true },
            // Home (HomeSceneV2): the header and the buttons sit in the main panel; the Home popups' widgets sit
            // in their panels, and what Home shows on demand starts hidden.
            ["HomeControllerV2.View"] = new Rule { Layout = new Node("View", "", Nest("panelUI", "txtUsername txtChip imgAvatar imgBorderAvt btnJoinLobby btnShop btnAvatar btnModule btnEvent btnInbox ImgUnreadInbox TxtUnreadInbox btnShowRank girlLeft MainGame")) },
            ["HomeViewV2.panelVideoReward"] = new Rule { Inactive = true, Layout = new Node("panelVideoReward", "PopupVideoReward") },
            ["HomeViewV2.PanelDapHeo"] = new Rule { Inactive = true },
            ["HomeControllerV2.popupAlert"] = new Rule { Own = true },
            ["PopupInboxManager.ImgUnreadInbox"] = new Rule { Same = "View/panelUI/ImgUnreadInbox" },
            ["PopupInboxManager.TxtUnreadInbox"] = new Rule { Same = "View/panelUI/TxtUnreadInbox" },
            ["HomeControllerV2.panelNapTichLuy"] = new Rule { Layout = new Node("panelNapTichLuy", "PopupNapTichLuy") },
            ["HomeControllerV2.showFillInfo"] = new Rule { Inactive = true },
            ["HomeControllerV2.giftCode"] = new Rule { Inactive = true, Layout = new Node("giftCode", "", new Node("panelPopup", "", new Node("txtChipUser"),
                Nest("panelGiftCode", "txtGiftCode btnOK btnClose txtError"), Nest("panelReceiveGift", "txtGoldReceive btnOKReceive"))) },
            ["PopupAlertManager.ImgGoldTime"] = new Rule { Inactive = true },
            ["AlertPromotion.panel"] = new Rule { Inactive = true, Layout = Nest("panel", "txtValue btnClose") },
            ["PopupInvited.panel"] = new Rule { Inactive = true, Layout = Nest("panel", "txtHost txtRoomId txtBet btnCancel btnOk") },
            ["PopupMissionManager.panel"] = new Rule { Inactive = true, Layout = Nest("panel", "txtContent btnClose") },
            ["PopupSpecialWheelManager.panel"] = new Rule { Inactive = true, Layout = Nest("panel", "txtWheel txtResult btnClose") },
            ["TournamentEvent.panelEvent"] = new Rule { Inactive = true, Layout = Nest("panelEvent", "txtEvent1 txtEvent2 btnCloseEvent") },
            ["TournamentEvent.panelWaitingRoom"] = new Rule { Inactive = true, Layout = Nest("panelWaitingRoom", "txtWaitingRoom btnExitWaitingRoom") },
            ["TournamentEvent.panelLeaderBoard"] = new Rule { Inactive = true, Layout = Nest("panelLeaderBoard", "txtLeaderBoard btnCloseLeaderBoard") },
            ["PopupFullManager.panel"] = new Rule { Inactive = true, Layout = Nest("panel", "txtTitle txtContent btnCancel btnOk") },
            ["PopupModuleManager.panel"] = new Rule { Inactive = true, Layout = Nest("panel", "btnLogOut btnClose") },
            // Tien Len: the player's seat, and the three enemies side by side (the chat finds a seat by its
            // sibling index); the countdown, the turn timers, the play buttons and the popups start hidden.
            ["TLMNRoomController"] = new Rule { Layout = new Node("TLMNRoomController", "",
                Seat("player", new Node("buttonsGroup", "", new Node("btnSendCard", "Image") { Sprite = "btnSendCard" },
                    new Node("passBtn", "Image") { Sprite = "passBtn" }) { Inactive = true }),
                new Node("enemies", "", Seat("Enemy1", EnemyInfo()), Seat("Enemy2", EnemyInfo()), Seat("Enemy3", EnemyInfo())),
                new Node("statusTextObject", "", new Node("countDownText")) { Inactive = true },
                // The cheat inputs, which nothing opens.
                new Node("cheat", "", new Node("cheatBtn"), new Node("input0"), new Node("input1"), new Node("input2"), new Node("input3"), new Node("txtCheat")) { Inactive = true }) },
            ["TLMNRoomController.enemies"] = new Rule { Count = 3, Names = new[] { "Enemy1", "Enemy2", "Enemy3" } },
            ["TLMNRoomController.rankSprite"] = new Rule { Count = 4 },
            ["TLMNRoomController.cardTypeSprites"] = new Rule { Count = 8 },
            // A Tien Len card: the face Image (a Button too), children 0..2 the value and suit Images, then
            // the dimming overlay and the back.
            ["Deck.cardPrefab"] = new Rule { Prefab = true, Layout = new Node("Card", "Image,Button",
                new Node("Value", "Image"), new Node("SmallSuit", "Image"), new Node("BigSuit", "Image"),
                new Node("BackgroundImage", "Image") { Inactive = true }, new Node("backCard", "Image")) },
            ["PopupInviteManager.panel"] = new Rule { Inactive = true, Layout = new Node("panel", "", new Node("content"), new Node("btnRefresh"), new Node("btnClose")) },
            ["PopupInviteManager.itemPrefab"] = new Rule { Prefab = true, Layout = new Node("ItemInvite", "Button", new Node("txtName", "Text"), new Node("txtChip", "Text")) },
            // The room's chat: the popup's widgets in its panel; a bubble and an emotion a seat (0 the player's).
            // The chat shows at any of the room's seats (five in Xi To).
            ["PopupChatManager.lstObjChatEmotion"] = new Rule { Count = 5 },
            ["PopupChatManager.lstObjChatText"] = new Rule { Count = 5 },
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
            // ---- Popups: event, profile, chat, inbox and leaderboard popups ----
            // Each popup's widgets sit in its panel, hidden until Show; its sub-panels start hidden where Show or a click opens them.
            ["PopupEventManager.panel"] = new Rule { Inactive = true, Layout = new Node("panel", "",
                new Node("trsfItemParent"), new Node("imgMain"), new Node("btnAction", "", new Node("imgAction")),
                new Node("btnWebView"), new Node("btnBack"), new Node("btnFreeWheel"), new Node("btnFirstTimePurchase"),
                new Node("firstTimePurchasePanel", "PopupFirstTimePurchase") { Inactive = true }, new Node("Wheel") { Inactive = true },
                // the hammer event's panel
                DapHeo("objEvenDapHeo", true)) },
            ["PopupEventManager.objEventThumb"] = new Rule { Prefab = true, Layout = new Node("objEventThumb", "ItemEventThumbView") },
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

        /// <summary>An object holding plain objects named after the fields (space-separated), then the given ones.</summary>
        static Node Nest(string name, string fields, params Node[] more)
        {
            return new Node(name, "", fields.Split(' ').Select(f => new Node(f)).Concat(more).ToArray());
        }

        static Node DapHeo(string name, bool hidden = false)
        {
            return new Node(name, "EvenDapHeo",
                new Node("shopPig", "", new Node("trsfShopSilver"), new Node("trsfShopGold")) { Inactive = true },
                new Node("panelCard", "", new Node("txtCardPrice"), new Node("dropProvider"), new Node("inputCardPin"), new Node("inputCardSerial"),
                    new Node("txtCardError") { Inactive = true }, new Node("btnCardSend"), new Node("btnCardBack")) { Inactive = true }) { Inactive = hidden };
        }

        /// <summary>A Tien Len seat: its turn timer and marker hidden, and what else it holds.</summary>
        static Node Seat(string name, params Node[] more)
        {
            return new Node(name, "", new[] { new Node("timerBackground", "", new Node("timerImage")) { Inactive = true },
                new Node("focusPlayer") { Inactive = true }, new Node("avatar", "Image,Button") }.Concat(more).ToArray());
        }

        /// <summary>An enemy's name, chips and level, hidden while the seat is empty, and its face-down hand.</summary>
        static Node[] EnemyInfo()
        {
            return new[] { new Node("enemyInfo", "", new Node("displayName"), new Node("gold"), new Node("txtLevel")) { Inactive = true },
                new Node("sampleCard", "Image") { Inactive = true, Sprite = "sampleCard" } };
        }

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
