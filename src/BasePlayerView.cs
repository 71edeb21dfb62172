/*
 * Base for a seat view with name, avatar, chip, invite and level widgets. Subclasses decide how a
 * player is shown, hidden and how chips are updated.
 */
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Entities;
using UnityEngine;
using UnityEngine.UI;

public abstract class BasePlayerView : MonoBehaviour, IBasePlayerView
{
    [HideInInspector]
    [Header("QUAN LY THONG TIN")]
    public int sfsId;
    [HideInInspector]
    public string userId;
    [SerializeField]
    protected Text txtDisName;
    [SerializeField]
    protected Image imgAvatar;
    [SerializeField]
    protected Image imgBorderAvt;
    [SerializeField]
    protected Image inviteBtn;
    [SerializeField]
    protected Text txtChip;
    public Text txtLevel;
    public Text txtExp;
    public GameObject Level;

    public abstract void ShowPlayer(BaseUserInfo userInfo);

    public abstract void HidePlayer();
    public abstract void UpdateChip(long _gold);
    /// <summary>
    /// The static coroutine waits for the WWW download to finish, then turns the whole texture into
    /// a sprite with a centered pivot and puts it on the given image; a failed download leaves the
    /// image as it was. Callers run it with StartCoroutine.
    /// </summary>
    public static IEnumerator UpdateAvatarThread(string _url, Image avatar)
    {
        using (WWW www = new WWW(_url))
        {
            yield return www;
            if (!string.IsNullOrEmpty(www.error)) yield break;
            Texture2D mainImage = www.texture;
            avatar.sprite = Sprite.Create(mainImage, new Rect(0, 0, mainImage.width, mainImage.height), new Vector2(0.5f, 0.5f));
        }
    }

}
