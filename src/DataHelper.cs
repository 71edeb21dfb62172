using System.Collections.Generic;
using UnityEngine;

/// <summary>The avatar and VIP border sprites, by name and by VIP points.</summary>
public static class DataHelper
{
    private const string DefaultAvatar = "avatar_default";
    private static readonly string[] avatarNames = { "avatar_1", "avatar_2", "avatar_3", "avatar_4", "avatar_5", "avatar_6" };
    private static Dictionary<string, Sprite> avatars;

    /// <summary>The avatars a player can choose, by name.</summary>
    public static Dictionary<string, Sprite> GetAvatars()
    {
        if (avatars == null)
        {
            avatars = new Dictionary<string, Sprite>();
            foreach (string name in avatarNames)
                avatars[name] = Resources.Load<Sprite>("Avatars/" + name);
        }
        return avatars;
    }

    /// <summary>The avatar of that name; an unknown name, or a URL, gives the default one.</summary>
    public static Sprite GetAvatar(string name)
    {
        Sprite sprite;
        if (name != null && GetAvatars().TryGetValue(name, out sprite))
            return sprite;
        return Resources.Load<Sprite>("Avatars/" + DefaultAvatar);
    }

    /// <summary>The VIP border of the level those points reach.</summary>
    public static Sprite GetVip(int vipPoint)
    {
        return Resources.Load<Sprite>("Vip/vip" + GameHelper.GetVipLevel(vipPoint));
    }
}
