// The scene table: each scene's root components (named by type), and the rules for the inspector
// fields that the scene fills in a way the default wiring doesn't (see SceneBuilder).
using System.Collections.Generic;

namespace Player
{
    public static class SceneTable
    {
        public static readonly Dictionary<string, string[]> Scenes = new Dictionary<string, string[]>
        {
            ["LoginScene"] = new[] { "AlertController", "LoginController" },
        };

        public static readonly Dictionary<string, Rule> Rules = new Dictionary<string, Rule>
        {
            // The alert kept across scenes is not the forgot-password popup's alert.
            ["AlertController.popupAlert"] = new Rule { Own = true },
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
        };
    }
}
