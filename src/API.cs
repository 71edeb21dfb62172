/*
 * Sends every web call as a form POST from one long-lived component, each request running as a
 * coroutine on it. A public method names the endpoint and passes its fields as alternating name
 * and value strings. Request starts Post, which adds the user's uid and token, waits for the
 * reply, then either logs the error or hands the reply text to the caller. Calls can overlap, and
 * their replies come back in whatever order the server answers.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The game's web API: each call posts its fields, with the user's id and token, to BaseUrl + the call's name,
/// and hands the answer's text to the callback. A call that fails is logged and does not call back.
/// </summary>
public class API : MonoBehaviour
{
    /// <summary>Where the web API is; the player points it at its stand-in on this machine.</summary>
    public static string BaseUrl = "http://127.0.0.1:8080/";

    private static API instance;

    /// <summary>
    /// The component is created on first use and kept across scene loads, because a scene change
    /// would otherwise destroy it and stop every coroutine still waiting for a reply.
    /// </summary>
    public static API Instance
    {
        get
        {
            // Unity's null check is also true once the object has been destroyed, so a new holder
            // is made in that case too.
            if (instance == null)
            {
                GameObject go = new GameObject("API");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<API>();
            }
            return instance;
        }
    }

    /// <summary>
    /// The fields are read in pairs, and an odd last entry has no value, so Post drops it.
    /// </summary>
    private void Request(string method, BaseCallBack.onCallBackString callBack, params string[] fields)
    {
        StartCoroutine(Post(method, callBack, fields));
    }

    private IEnumerator Post(string method, BaseCallBack.onCallBackString callBack, string[] fields)
    {
        WWWForm form = new WWWForm();
        // uid and token are read from MyInfo when Post runs, so every call carries whatever MyInfo
        // holds at that moment.
        form.AddField("uid", MyInfo.ID);
        form.AddField("token", MyInfo.TOKEN);
        // For example, fields {"provider","x","price","10000"} adds provider=x and price=10000.
        // With three entries the loop stops at i=2, since 3 < 3 fails, so the third entry is never
        // sent.
        for (int i = 0; i + 1 < fields.Length; i += 2)
            form.AddField(fields[i], fields[i + 1]);
        WWW www = new WWW(BaseUrl + method, form);
        yield return www;
        // On any error the callback is skipped, so the caller gets no sign of the failure; only
        // the log records it.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError("API " + method + ": " + www.error);
            yield break;
        }
        // The body text is passed on unparsed, and callers such as the hammer card payment parse
        // it as JSON themselves.
        callBack(www.text);
    }

    /// <summary>
    /// The string passed to Request is also the URL path after BaseUrl, so each name, such as
    /// "UseGiftCode", must match the server's endpoint exactly, spelling included.
    /// </summary>
    public void UseGiftCode(string code, BaseCallBack.onCallBackString callBack) { Request("UseGiftCode", callBack, "code", code); }
    public void RequestFogetPassword(string email, BaseCallBack.onCallBackString callBack) { Request("RequestFogetPassword", callBack, "email", email); }
    public void RequestTopChip(BaseCallBack.onCallBackString callBack) { Request("RequestTopChip", callBack); }
    public void RequestTopWinEvent(BaseCallBack.onCallBackString callBack) { Request("RequestTopWinEvent", callBack); }

    public void RequestUpdateUserInfo(string cmnd, string phone, string email, string avatarName, BaseCallBack.onCallBackString callBack)
    {
        Request("RequestUpdateUserInfo", callBack, "cmnd", cmnd, "phone", phone, "email", email, "avatar", avatarName);
    }

    public void RequestUpdateUserAvatar(string avatarName, BaseCallBack.onCallBackString callBack) { Request("RequestUpdateUserAvatar", callBack, "avatar", avatarName); }

    public void RequestUpdatePassword(string oldPass, string newPass, BaseCallBack.onCallBackString callBack)
    {
        Request("RequestUpdatePassword", callBack, "old_pass", oldPass, "new_pass", newPass);
    }

    public void RequestShop(BaseCallBack.onCallBackString callBack) { Request("RequestShop", callBack); }

    public void RequestShopCard(string provider, string price, string pin, string serial, BaseCallBack.onCallBackString callBack)
    {
        Request("RequestShopCard", callBack, "provider", provider, "price", price, "pin", pin, "serial", serial);
    }

    public void RequestPaymentInAppAndroid(string os, string productId, string purchaseToken, BaseCallBack.onCallBackString callBack)
    {
        Request("RequestPaymentInAppAndroid", callBack, "os", os, "product_id", productId, "purchase_token", purchaseToken);
    }

    public void RequestPaymentHammerInAppAndroid(string os, string productId, string purchaseToken, BaseCallBack.onCallBackString callBack)
    {
        Request("RequestPaymentHammerInAppAndroid", callBack, "os", os, "product_id", productId, "purchase_token", purchaseToken);
    }

    public void RequestPaymentHammerCard(string provider, string price, string pin, string serial, int hammerType, BaseCallBack.onCallBackString callBack)
    {
        // The hammer type is sent as decimal text, so 3 becomes "3", like every other field here.
        Request("RequestPaymentHammerCard", callBack, "provider", provider, "price", price, "pin", pin, "serial", serial, "type", hammerType.ToString());
    }

    public void RequestAdsFreeHammer(BaseCallBack.onCallBackString callBack) { Request("RequestAdsFreeHammer", callBack); }
    public void RequestGetHammerIron(string adsKey, BaseCallBack.onCallBackString callBack) { Request("RequestGetHammerIron", callBack, "adsk", adsKey); }
    public void RequestExchangeData(BaseCallBack.onCallBackString callBack) { Request("RequestExchangeData", callBack); }

    public void RequestExchangeCard(string provider, int cardValue, BaseCallBack.onCallBackString callBack)
    {
        Request("RequestExchangeCard", callBack, "provider", provider, "value", cardValue.ToString());
    }

    public void RequestExchangeChip(int gold, BaseCallBack.onCallBackString callBack) { Request("RequestExchangeChip", callBack, "gold", gold.ToString()); }
    public void RequestInbox(BaseCallBack.onCallBackString callBack) { Request("RequestInbox", callBack); }
    public void RequestDeleteInbox(string id, BaseCallBack.onCallBackString callBack) { Request("RequestDeleteInbox", callBack, "id", id); }
    public void RequestToInitPig(BaseCallBack.onCallBackString callBack) { Request("RequestToInitPig", callBack); }
    public void RequestNapTichLuy(BaseCallBack.onCallBackString callBack) { Request("RequestNapTichLuy", callBack); }
}
