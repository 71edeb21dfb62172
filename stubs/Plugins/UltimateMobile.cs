// Stand-in for the Ultimate Mobile billing plug-in (UM_InAppPurchaseManager, its products and purchase
// results): no store is here, so every purchase finishes not paid. A test may set Paid from test code;
// a paid purchase of a listed product then gives a Google receipt with the product id and a token.
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;

public class SA_Singleton<T> where T : new()
{
    private static T instance;
    public static T Instance { get { if (instance == null) instance = new T(); return instance; } }
}

public class UM_InAppProduct
{
    public string id, IOSId, AndroidId;
    public bool IsConsumable;
}

public class GooglePurchaseTemplate
{
    public string originalJson;
}

public class UM_PurchaseResult
{
    public bool isSuccess;
    public GooglePurchaseTemplate Google_PurchaseInfo;
    public object IOS_PurchaseInfo;
}

public class UM_InAppPurchaseManager : SA_Singleton<UM_InAppPurchaseManager>
{
    /// <summary>Whether a purchase is paid: never, unless a test sets it.</summary>
    public static bool Paid;
    public static event Action<UM_PurchaseResult> OnPurchaseFlowFinishedAction;
    public List<UM_InAppProduct> InAppProducts = new List<UM_InAppProduct>();

    static UM_InAppPurchaseManager()
    {
        Engine.Resets.Add(() => { OnPurchaseFlowFinishedAction = null; Instance.InAppProducts.Clear(); });
    }

    public void Init()
    {
        Debug.Log("billing: " + InAppProducts.Count + " products");
    }

    /// <summary>Finishes at once: a product that is not listed fails, as in the store.</summary>
    public void Purchase(string productId)
    {
        var result = new UM_PurchaseResult { isSuccess = Paid && InAppProducts.Exists(p => p.id == productId) };
        if (result.isSuccess)
            result.Google_PurchaseInfo = new GooglePurchaseTemplate { originalJson = "{\"productId\":\"" + productId + "\",\"purchaseToken\":\"token-" + productId + "\"}" };
        Debug.Log("billing: " + productId + (result.isSuccess ? " paid" : " not paid"));
        OnPurchaseFlowFinishedAction?.Invoke(result);
    }
}
