/*
 * Sells hammers, either paid through the in-app purchase manager or iron ones through a rewarded
 * Unity video ad, and reports the server-returned count to EvenDH. A paid purchase goes from
 * BuyTurnBuyInApp to the store, back through OnPuchased, then to the server, and ends in
 * RspPaymentHammerInApp. The free flow gets an ads key from the server, shows the ad, and trades
 * the key for a hammer once the video finishes. showPopupShop and BtnBackOnClick subscribe and
 * unsubscribe the static purchase event, so they must be called in pairs.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using SimpleJSON;

public class ShopPigController : MonoBehaviour
{
    [SerializeField]
    private PopupAlertManager AlertResult = null;
    [SerializeField]
    private EvenDapHeo EvenDH = null;
    private int Id_BuyInApp;
    public int TypeShop;
    private string adsSecretkey = string.Empty;
    public string placementId = "rewardedVideo";
    public void showPopupShop(){
        // This is a static event: without the matching unsubscribe in BtnBackOnClick, the handler
        // would run once more for each opening.
        UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += OnPuchased;
    }
    public void resGetHammer(string dataStoreId){
        // dataStoreId is not used; only the purchase manager is initialised.
        SA_Singleton<UM_InAppPurchaseManager>.Instance.Init ();
    }
    public void BuyTurnBuyInApp(int id , string storeId) {
        resGetHammer (storeId);
        SoundManager.PlaySound("Sounds/Common/Click");
        SA_Singleton<UM_InAppPurchaseManager>.Instance.Purchase(storeId);
    }

    private void OnPuchased (UM_PurchaseResult _result) {
        if(_result.isSuccess){
            if(_result.Google_PurchaseInfo != null) {
                Debug.LogError (_result.Google_PurchaseInfo); 
            } else if (_result.IOS_PurchaseInfo != null){
                Debug.LogError (_result.IOS_PurchaseInfo);
            }
            // The receipt is read from the Google purchase info's original JSON. Its purchaseToken
            // is sent as the signature, with os set to googleplay.
            var item = JSON.Parse(_result.Google_PurchaseInfo.originalJson);
            string os = "googleplay";
            string productId =  item["productId"].Value;
            string signature =  item["purchaseToken"].Value;
            API.Instance.RequestPaymentHammerInAppAndroid(os , productId , signature, RspPaymentHammerInApp);
        }else{
            AlertController.api.showAlert("Giao dịch không thành công.");
                
        }
    }

    private void RspPaymentHammerInApp (string _json) {
        var item = JSON.Parse(_json);
        Debug.Log(" RspHammerPig " + _json);
        if (item["status"].AsInt == 1) {
            // TypeShop picks which count to read: 2 reads silver_hammer and 3 reads gold_hammer,
            // and the same code goes to EvenDH. Any other value only shows the message.
            if (TypeShop == 2){
                int silver_hammer = item["silver_hammer"].AsInt;
                EvenDH.CapNhatBuaSauKhiMua(2 , silver_hammer);
            }
            else if (TypeShop == 3){
                int gold_hammer = item["gold_hammer"].AsInt;
                EvenDH.CapNhatBuaSauKhiMua(3 , gold_hammer);
            }
            AlertController.api.showAlert(item["msg"].Value);
        } else if (item["status"].AsInt == 0) {
            AlertController.api.showAlert((string)item["sms"]);
        }
    }

    public void BtnBackOnClick() {
        UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction -= OnPuchased;

        this.gameObject.SetActive(false);

    }

    #region Iron Hammer

    public void ShowAdsForIronHammer() {
        AlertResult.Init();
        SoundManager.PlaySound("Sounds/Common/Click");
        API.Instance.RequestAdsFreeHammer((string _json) =>{
            var item = JSON.Parse(_json);
            Debug.Log(" RspRequestAds " + _json);
            if (item["status"].AsInt == 1) {
                // The key is kept until the ad finishes, then sent back to claim the iron hammer.
                adsSecretkey = item["adsk"].Value;
                ShowUnityVideoRewardAd();
            }
        });
    }
    private void ShowUnityVideoRewardAd () {
        ShowOptions o = new ShowOptions();
        o.resultCallback = HandleShowResult;
		Advertisement.Show (placementId, o);
    }

	private void HandleShowResult (ShowResult result) {
        if (result == ShowResult.Finished) {
            callReceiveGiftWatched();
        } else if (result == ShowResult.Skipped) {
            AlertController.api.showAlert("Bạn phải xem hết video mới nhận được quà!");
        } else if (result == ShowResult.Failed) {
            AlertController.api.showAlert("Hiện không có video nào khả dụng, vui lòng quay lại sau");
        }
	}

    private void callReceiveGiftWatched() {
        API.Instance.RequestGetHammerIron(adsSecretkey, RspIronHammer);
    }
    private void RspIronHammer(string _json) {
        Debug.Log(_json);
        var item = JSON.Parse(_json);
        if (item["status"].AsInt == 1) {
            // int.Parse throws if the field is not an integer string; type code 1 marks iron
            // hammers.
            int iron_hammer = int.Parse(item["iron_hammer"].Value);
            Debug.Log(" Nhận Được Búa = " + iron_hammer);
            EvenDH.CapNhatBuaSauKhiMua(1 , iron_hammer);
        }
    }

    #endregion


    private void ShowError(string _msg) {
        AlertResult.Show(_msg, AlertResult.Hide);
    }
    private void ShowError(string _msg, BaseCallBack.onCallBack _callBack) {
        AlertResult.Show(_msg, () => {
            AlertResult.Hide();
            _callBack();
        });
    }
}
