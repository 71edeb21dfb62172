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
        };
    }
}
