using SimpleJSON;
using UnityEngine;

/// <summary>One event of the event popup, from an entry of GameHelper.nodeEventData ("banner": its picture's URL,
/// "link": the page its action button opens, none when it has no action, "button": its action button's picture), with its
/// pictures once downloaded.</summary>
public class ItemEventMainView
{
    public Sprite SprBig { get; set; }
    public Sprite SprAction { get; set; }
    public string UrlSpr { get; private set; }
    public string UrlAction { get; private set; }
    public string UrlSprAction { get; private set; }

    public bool IsAction
    {
        get { return !string.IsNullOrEmpty(UrlAction); }
    }

    public ItemEventMainView(JSONNode _node)
    {
        UrlSpr = _node["banner"].Value;
        UrlAction = _node["link"].Value;
        UrlSprAction = _node["button"].Value;
    }
}
