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
            // A Tien Len card: the face Image (a Button too), children 0..2 the value and suit Images, then
            // the dimming overlay and the back.
            ["Deck.cardPrefab"] = new Rule { Prefab = true, Layout = new Node("Card", "Image,Button",
                new Node("Value", "Image"), new Node("SmallSuit", "Image"), new Node("BigSuit", "Image"),
                new Node("BackgroundImage", "Image") { Inactive = true }, new Node("backCard", "Image")) },
            ["PopupInviteManager.panel"] = new Rule { Inactive = true },
            ["PopupInviteManager.itemPrefab"] = new Rule { Prefab = true, Layout = new Node("ItemInvite", "Button", new Node("txtName", "Text"), new Node("txtChip", "Text")) },
        };
    }
}
