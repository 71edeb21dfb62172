using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SimpleJSON;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>State and helpers shared by every screen: the chosen game, scene changes, popup tweens and the server's flags.</summary>
public static class GameHelper
{
    /// <summary>Payment channels the server turns on.</summary>
    public class CardPaymentConfig
    {
        public bool card, sms, cardMobi, cardVietel, cardVina;
    }

    public static int currentGid;
    public static GameKind gameKind = GameKind.None;
    public static readonly GameKind gameKind_tienlen = GameKind.TLMN;
    public static int IsHaveBonusDaily;
    public static bool EnableCardWheel;

    public static bool EnablePayment;
    public static CardPaymentConfig CardPayment = new CardPaymentConfig();
    public static Dictionary<string, string> dicConfig = new Dictionary<string, string>();
    public static string IsUpgradeVip = string.Empty;
    public static bool IsChangeVippoint;
    public static bool EnableExchange;
    public static JSONNode nodeEventData = JSONNode.Parse("[]");

    /// <summary>VIP points at which each VIP level starts: level 1 at the first entry.</summary>
    private static readonly int[] vipLevelPoints = { 1, 100, 500, 1000, 5000, 10000, 50000 };

    public static void ChangeScene(GameScene scene)
    {
        SceneManager.LoadScene(scene.ToString());
    }

    /// <summary>Loads the room scene of a game id; an id with no scene leaves the player where it is.</summary>
    public static void ChangeScene(int gid)
    {
        switch ((GameID)gid)
        {
            case GameID.Xam_Tho: ChangeScene(GameScene.XTScene); break;
            case GameID.Mau_Binh: ChangeScene(GameScene.MBScene); break;
            case GameID.TaiXiu: ChangeScene(GameScene.TaiXiuScene); break;
            case GameID.Phom: ChangeScene(GameScene.PhomScene); break;
            case GameID.TLMN:
            case GameID.TLDL: ChangeScene(GameScene.TLMNScene); break;
            case GameID.BauCua: ChangeScene(GameScene.BauCuaScene); break;
            default:
                Debug.LogError("no scene for game id " + gid);
                LoadingManager.Instance.ENABLE = false;
                break;
        }
    }

    public static int GetVipLevel(int vipPoint)
    {
        int level = 0;
        while (level < vipLevelPoints.Length && vipPoint >= vipLevelPoints[level])
            level++;
        return level;
    }

    public static string getAppStoreURL()
    {
        return "market://details?id=" + Application.identifier;
    }

    public static void SavePass(string pass)
    {
        PlayerPrefs.SetString("password", pass);
        PlayerPrefs.Save();
    }

    public static IEnumerator Thread(float time, BaseCallBack.onCallBack callBack)
    {
        yield return new WaitForSeconds(time);
        callBack();
    }

    public static IEnumerator Thread(string url, BaseCallBack.onCallBackSprite callBack)
    {
        using (WWW www = new WWW(url))
        {
            yield return www;
            Texture2D texture = www.texture;
            callBack(Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)));
        }
    }

    /// <summary>Grows a popup into view, then calls back.</summary>
    public static void DoOpen(Transform popup, BaseCallBack.onCallBack done)
    {
        popup.DOKill();
        popup.localScale = Vector3.one * 0.8f;
        popup.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack).OnComplete(() => done());
    }

    /// <summary>Shrinks a popup away, then calls back.</summary>
    public static void DoClose(Transform popup, BaseCallBack.onCallBack done)
    {
        popup.DOKill();
        popup.DOScale(Vector3.one * 0.8f, 0.15f).SetEase(Ease.Linear).OnComplete(() => done());
    }
}
