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
            ["XTScene"] = new[] { "XTInGameController", "PopupChatManager" },
        };

        public static readonly Dictionary<string, Rule> Rules = new Dictionary<string, Rule>
        {
            // The alert kept across scenes is not the forgot-password popup's alert.
            ["AlertController.popupAlert"] = new Rule { Own = true },
            // Xi To: five seats of five card slots, a face sprite a card id, two pick cards.
            ["XTInGameController.InfoAllView"] = new Rule { Count = 5 },
            ["XTDataHelper.lstValueRow"] = new Rule { Count = 9 },
            ["XTCardView.lstCards"] = new Rule { Count = 52 },
            ["XTCardView.imgCards"] = new Rule { Count = 25 },
            ["XTCardView.cardDeals"] = new Rule { Count = 5 },
            ["XTCardView.imgPickCards"] = new Rule { Count = 2 },
            ["XTCardView.btnPickCards"] = new Rule { Count = 2 },
        };
    }
}
