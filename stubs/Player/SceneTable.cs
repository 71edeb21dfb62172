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
        };

        static Node Row(string name, int cards)
        {
            return new Node(name, "", Enumerable.Range(0, cards).Select(i => new Node("card", "Image,MBBigCardItem",
                new Node("Card Value", "Image"), new Node("Upper Type", "Image"), new Node("Main Type", "Image"), new Node("BackCard"))).ToArray());
        }
    }
}
