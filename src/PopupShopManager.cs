/*
 * Runs a shop popup with three payment panels (scratch card, SMS and in-app purchase), switched by
 * toggles. Init wires the listeners, decides which toggles are visible from the GameHelper payment
 * flags, and requests the shop configuration once; ResponseAPI only caches that JSON in static
 * fields. Show parses the cached JSON once per instance into card price text, SMS provider and
 * item views, and in-app product views that are also registered with UM_InAppPurchaseManager, and
 * it subscribes to store results until Hide unsubscribes. Card charges go through a confirm popup
 * to API.RequestShopCard, store purchases are verified through the API, and both write balances to
 * MyInfo and then invoke the callback given to Init. Init must run before Show, and Show keeps the
 * panel hidden until the response has arrived.
 */
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

/// <summary>
/// Panels, toggles, inputs and item prefabs are assigned in the inspector. Most shop data lives in
/// static fields, so every instance shares it, while the parsed-once flag is per instance.
/// </summary>
public class PopupShopManager : MonoBehaviour
{
    [SerializeField]
    GameObject panel;
    [SerializeField]
    GameObject panelCard;
    [SerializeField]
    GameObject panelIAP;
    [SerializeField]
    GameObject panelSMS;
    [SerializeField]
    GameObject popupConfirm;

    [SerializeField]
    Button btnBack;

    [SerializeField]
    Toggle toggleCard;
    [SerializeField]
    Toggle toggleSMS;
    [SerializeField]
    Toggle toggleIAP;

    [SerializeField]
    private PopupAlertManager Alert;
    [SerializeField]
    private PopupFullManager Full;

    [SerializeField]
    private GameObject TitlePromotion;
	
    private bool isInited = false;

    #region Popup purchased
    [SerializeField]
    private PopupAlertManager popupPurchased;
    #endregion

    #region  Card
    [SerializeField]
    private Text txtCardCost;
    [SerializeField]
    private Text txtCardChip;
    [SerializeField]
    private Text txtError;
    [SerializeField]
    private Text txtConfrimPrice;
    [SerializeField]
    private Button btnChargingCard;
    [SerializeField]
    private Button btnConfrimSend;
    [SerializeField]
    private Button btnConfimBack;

    [SerializeField]
    private InputField inputCardPin;
    [SerializeField]
    private InputField inputCardSerial;
    [SerializeField]
    private Dropdown dropProvider;
    [SerializeField]
    private Dropdown priceProvider; 
    #endregion

    #region  SMS
    /// <summary>
    /// The number SMS messages are sent to, parsed from the "headline" key of the sms section. It
    /// is used both in the displayed instructions and in the sms: link.
    /// </summary>
    private static int HeadLine;
    [SerializeField]
    private GameObject objItemProvider;
    [SerializeField]
    private GameObject objItemSMS;
    /// <summary>
    /// Key of the selected SMS provider. It stays empty until a provider view is clicked or
    /// SetEnablePanelContent picks the first built provider.
    /// </summary>
    private static string CurrentProvider = string.Empty;
    /// <summary>
    /// Every key of the sms section, mapped to its value cast to IDictionary; non-dictionary values
    /// such as the headline number are stored as null.
    /// </summary>
    private static Dictionary<string, IDictionary> dictProviderData;
    /// <summary>
    /// Provider views, created only for providers whose value is a dictionary and that pass
    /// checkShowItemCard.
    /// </summary>
    private static Dictionary<string, ItemSmsProviderView> dictProvider;

    #endregion

    #region IAP
    [SerializeField]
    private GameObject objItemInApp;
    [SerializeField]
    private List<Text> lstTxtInAppValueChip;
    [SerializeField]
    private List<Text> lstTxtInAppValueCost;

    [SerializeField]
    private List<Text> lstTxtSMSValueChip;
    [SerializeField]
    private List<Text> lstTxtSMSValueCost;

    [SerializeField]
    private Transform trsfInAppParent;
    [SerializeField]
    private Transform trsfSmsParentProvider;
    [SerializeField]
    private Transform trsfSmsParentItem;

    /// <summary>
    /// Raw price string such as "50000", set by both confirm methods and sent unchanged to
    /// RequestShopCard.
    /// </summary>
    private string CardPrice = string.Empty;

    #endregion
    /// <summary>
    /// Set only by ResponseAPI; Show returns early until this is true and jsonInit is non-empty.
    /// </summary>
    private static bool isRequested = false;

    /// <summary>
    /// These '#'-separated strings hold parallel lists, one entry per price, built by InitCard and
    /// InitInApp and split back into arrays for display.
    /// </summary>
    private static string lstCardCost = string.Empty;
    private static string lstCardProvider = string.Empty;
    private static string lstCardChip = string.Empty;
    private static string lstCardGold = string.Empty;
    private static string lstInAppCost = string.Empty;
    private static string lstInAppChip = string.Empty;
    private static string lstInAppGold = string.Empty;
    private static string lstInAppIdAndroid = string.Empty;
    private static string lstInAppIdIos = string.Empty;
    private static string lstSmsCost = string.Empty;
    private static string lstSmsChip = string.Empty;
    private static string lstSmsGold = string.Empty;
    private static string lstSmsContentViettel = string.Empty;
    private static string lstSmsContentMobi = string.Empty;
    private static string lstSmsContentVina = string.Empty;
    /// <summary>
    /// Cached raw shop response. Because it is static, a later Init skips RequestAPI once any
    /// instance has received it.
    /// </summary>
    private static string jsonInit = string.Empty;

    /// <summary>
    /// Invoked only after balances were written from a successful card charge or a verified in-app
    /// purchase.
    /// </summary>
    private BaseCallBack.onCallBack callBackShopCard;
    private BaseCallBack.onCallBack backClick;

    /// <summary>
    /// Prevents a second RequestShopCard from being sent before RspShopCard clears it.
    /// </summary>
    private bool _isRequestingCard;
    [SerializeField]
    private GameObject panelProcessingPayment;
    [SerializeField]
    private Text txtTest;
    #region INIT

    /// <summary>
    /// Wires every listener, selects the IAP panel by default, and starts with the card and SMS
    /// toggles hidden before re-showing them according to configuration. The callbacks are stored
    /// for later use by the charge responses and the back button.
    /// </summary>
    public void Init(BaseCallBack.onCallBack _callBackShopCard, BaseCallBack.onCallBack _backClick)
    {
        btnBack.onClick.AddListener(BtnBackOnClick);
        toggleCard.onValueChanged.AddListener(ToggleOnChange);
        toggleIAP.onValueChanged.AddListener(ToggleOnChange);
        toggleSMS.onValueChanged.AddListener(ToggleOnChange);
        btnChargingCard.onClick.AddListener(OpenPopupConfrim);

        callBackShopCard = _callBackShopCard;
        backClick = _backClick;
        isClickedItemSms = false;
        // The listeners are already attached, so these assignments can fire ToggleOnChange when a
        // value changes; the explicit SetEnablePanelContent below applies the final state either
        // way.
        toggleIAP.isOn = true;
        toggleCard.isOn = false;
        toggleSMS.isOn = false;

        toggleCard.gameObject.SetActive(false);
        toggleSMS.gameObject.SetActive(false);
        SetEnablePanelContent(toggleCard.isOn, toggleIAP.isOn, toggleSMS.isOn);
        // A shop request is sent only while no response is cached. The response is stored, not
        // shown, so Show must be called again after it arrives.
        if (jsonInit.Equals(string.Empty))
		{
            RequestAPI();
        }
        Debug.LogError("PopupShopManager==========EnablePayment===="+GameHelper.EnablePayment);
        Debug.LogError("PopupShopManager==========GameHelper.CardPayment.card====" + GameHelper.CardPayment.card);

        // With payment disabled, card and SMS stay hidden. Otherwise each one is shown only when
        // its own CardPayment flag is true.
        if (GameHelper.EnablePayment == false)
        {
            toggleCard.gameObject.SetActive(false);
            toggleSMS.gameObject.SetActive(false);
        }
        else
        {   
            if (GameHelper.CardPayment.card == true)
            {
                toggleCard.gameObject.SetActive(true);
            }
            if (GameHelper.CardPayment.sms == true)
            {
                toggleSMS.gameObject.SetActive(true);
            }          
        }
        // The PC build replaces IAP with card as the only preselected panel, overriding the
        // toggles chosen above.
        if (MyInfo.PC_VERSION == true)
        {
            toggleCard.gameObject.SetActive(true);
            toggleIAP.gameObject.SetActive(false);

            toggleCard.isOn = true;
            toggleIAP.isOn = false;

            SetEnablePanelContent(toggleCard.isOn, toggleIAP.isOn, toggleSMS.isOn);

        }
        popupPurchased.Init();
        Alert.Init();
        Full.Init();
        TitlePromotion.SetActive(false);
    }

    #endregion INIT

    #region CARD

    /// <summary>
    /// Both pin and serial must be longer than 6 characters, so "123456" fails and "1234567"
    /// passes. The method only sets the error text; the caller decides whether to show it.
    /// </summary>
    private bool CheckInput()
    {
        if (inputCardPin.text.Length <= 6)
        {
            txtError.text = "Mã nạp thẻ không hợp lệ!";
            return false;
        }
        if (inputCardSerial.text.Length <= 6)
        {
            txtError.text = "Mã serial không hợp lệ!";
            return false;
        }

        return true;
    }

    /// <summary>
    /// Validates the inputs, then takes the price from the priceProvider caption and formats it for
    /// confirmation, for example "50000" becomes "50.000 VND". A caption outside the six listed
    /// prices leaves the confirm text empty, but the popup still opens.
    /// </summary>
    void OpenPopupConfrim()
    {
        txtError.gameObject.SetActive(false);

        var check = CheckInput();
        

        if (check == true)
        {   
            string txt = priceProvider.captionText.text;
            CardPrice = txt;
            string cost = string.Empty;

            if (txt == "100000") cost = "100.000 VND";
            else if (txt == "10000") cost = "10.000 VND";
            else if (txt == "20000") cost = "20.000 VND";
            else if (txt == "50000") cost = "50.000 VND";
            else if (txt == "200000") cost = "200.000 VND";
            else if (txt == "500000") cost = "500.000 VND";

            txtConfrimPrice.text = cost;
            popupConfirm.SetActive(true);
            // These listeners are removed again in ClosePopupConfrim, which ChargingCardOnClick
            // calls first.
            btnConfimBack.onClick.AddListener(ClosePopupConfrim);
            btnConfrimSend.onClick.AddListener(ChargingCardOnClick);
        }
        else
        {
            txtError.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Same confirm flow as OpenPopupConfrim, but the price comes from the caller and CheckInput is
    /// skipped. Only the empty-input check in ChargingCardOnClick still applies to pin and serial.
    /// </summary>
    public void OpenPopupConfrim_2(string price)
    {   
        CardPrice = price;
        Debug.Log("voo OpenPopupConfrim_2(string price)");

        txtError.gameObject.SetActive(false);

        {
            string txt = price;
            string cost = string.Empty;

            if (txt == "100000") cost = "100.000 VND";
            else if (txt == "10000") cost = "10.000 VND";
            else if (txt == "20000") cost = "20.000 VND";
            else if (txt == "50000") cost = "50.000 VND";
            else if (txt == "200000") cost = "200.000 VND";
            else if (txt == "500000") cost = "500.000 VND";

            txtConfrimPrice.text = cost;
            popupConfirm.SetActive(true);
            btnConfimBack.onClick.AddListener(ClosePopupConfrim);
            btnConfrimSend.onClick.AddListener(ChargingCardOnClick);
        }
    }

    /// <summary>
    /// Clears and hides the confirm popup and detaches the two listeners that the open methods
    /// attached.
    /// </summary>
    void ClosePopupConfrim()
    {
        txtConfrimPrice.text = string.Empty;
        popupConfirm.SetActive(false);
        txtError.gameObject.SetActive(false);
        btnConfimBack.onClick.RemoveListener(ClosePopupConfrim);
        btnConfrimSend.onClick.RemoveListener(ChargingCardOnClick);
    }

    private void BtnBackOnClick()
    {
        backClick();
    }

    private void RequestAPI()
    {
        API.Instance.RequestShop(ResponseAPI);
    }
    /// <summary>
    /// Caches the JSON and marks it as received without parsing it; parsing is deferred to Show.
    /// The card lists are cleared so that InitCard rebuilds them.
    /// </summary>
    private void ResponseAPI(string _json)
    {
        Debug.Log("JSON shop:\n" + _json);
        jsonInit = _json;
        isRequested = true;
        lstCardCost = string.Empty;
        lstCardChip = string.Empty;
        lstCardGold = string.Empty;
    }

    public void Show()
    {
        // Any stored "isShowed" value, including 0, shows the promotion title with "X" followed by
        // MyInfo.PROMOTION_IN_APP["value"].
        int promotion = PlayerPrefs.GetInt("isShowed",-1);
        if(promotion != -1)
        {
            TitlePromotion.SetActive(true);
            Text txtTitle = TitlePromotion.transform.Find("TxtPromote").GetComponent<Text>();
            txtTitle.text = "X"+ (string)MyInfo.PROMOTION_IN_APP["value"];
        }
        // The subscription happens before the readiness check, so it is paired with the
        // unsubscribe in Hide whether or not the panel opens.
        UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += OnPuchased;       
        if (!isRequested || string.IsNullOrEmpty(jsonInit)) return;

        Debug.Log("isShowedCurrentScene " + isShowedCurrentScene);
        if (!isShowedCurrentScene)
        {
            // Only the top-level keys "card", "sms" and "inapp" are handled, and any other key is
            // ignored. They are processed in the order the deserialized dictionary enumerates
            // them.
            var dict = Json.Deserialize(jsonInit) as IDictionary;
            Debug.Log("INIT SHOP ________");
            foreach (DictionaryEntry entryCardSmsInApp in dict)
            {
                if (entryCardSmsInApp.Key.ToString().Equals("card"))
                {
                    var dictCard = entryCardSmsInApp.Value as IDictionary;
                    InitCard(dictCard);
                }
                else if (entryCardSmsInApp.Key.ToString().Equals("sms"))
                {
                    var dictSms = entryCardSmsInApp.Value as IDictionary;
                    InitSms(dictSms);
                }
                else if (entryCardSmsInApp.Key.ToString().Equals("inapp"))
                {
                    var dictInApp = entryCardSmsInApp.Value as IDictionary;
                    InitInApp(dictInApp);
                }
            }

            // After the first successful parse, later calls to Show on this instance reuse the
            // views built here.
            isShowedCurrentScene = true;
        }
        panel.SetActive(true);
    }
    /// <summary>
    /// Undoes the store subscription made in Show and closes any open alert before hiding the
    /// panel.
    /// </summary>
    public void Hide()
    {
        Alert.Hide();
        UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction -= OnPuchased;
        panel.SetActive(false);
    }

    bool isShowedCurrentScene = false;
    /// <summary>
    /// Only the first provider's price map fills the cost and chip lists, while every provider key
    /// is appended to lstCardProvider. For example, a first provider
    /// {"10000":{"chip":"100",...},"20000":{...}} yields two cost lines, each "Thẻ cào " plus the
    /// Utilities-formatted price, and two chip lines.
    /// </summary>
    private void InitCard(IDictionary _dataCard)
    {
        lstCardProvider = lstCardGold = lstCardChip = lstCardCost = string.Empty;
        // Pin and serial accept only integer input, up to 20 characters each.
        inputCardPin.contentType = InputField.ContentType.IntegerNumber;
        inputCardPin.characterLimit = 20;
        inputCardSerial.contentType = InputField.ContentType.IntegerNumber;
        inputCardSerial.characterLimit = 20;
        txtError.text = string.Empty;

        bool isFirstTime = true;
        foreach (DictionaryEntry entryCardProvider in _dataCard)
        {
            if (isFirstTime)
            {
                var dictCostAndChip = entryCardProvider.Value as IDictionary;
                foreach (DictionaryEntry entryCostAndChip in dictCostAndChip)
                {
                    var dictValue = entryCostAndChip.Value as IDictionary;
                    var chip = GetValue("chip", dictValue);
                    var gold = GetValue("gold", dictValue);

                    lstCardCost += "Thẻ cào " + Utilities.GetStringMoneyByLong(long.Parse(entryCostAndChip.Key.ToString()), false) + "#";
                    lstCardChip += Utilities.GetStringMoneyByLong(long.Parse(chip), false) + "#";
                    lstCardGold += Utilities.GetStringMoneyByLong(long.Parse(gold), false) + "#";

                }
                // This strips the trailing '#'. An empty first-provider map gives Length - 1 = -1,
                // and Remove throws.
                lstCardCost = lstCardCost.Remove(lstCardCost.Length - 1);
                lstCardChip = lstCardChip.Remove(lstCardChip.Length - 1);
                lstCardGold = lstCardGold.Remove(lstCardGold.Length - 1);
                isFirstTime = false;
            }
            lstCardProvider += entryCardProvider.Key.ToString() + "#";

        }
        Debug.Log("List Provider: " + lstCardProvider);

        var arr_lstCardCost = lstCardCost.Split('#');
        var arr_lstCardChip = lstCardChip.Split('#');
        var arr_lstCardGold = lstCardGold.Split('#');

        txtCardChip.text = string.Empty;
        txtCardCost.text = string.Empty;
        // Writes one line per price into the cost and chip text blocks, using the same index so
        // the rows line up.
        for (int i = 0; i < arr_lstCardCost.Length; i++)
        {
            txtCardCost.text += arr_lstCardCost[i] + "\n";
            txtCardChip.text += arr_lstCardChip[i] + "\n";
        }

        /// Xử lý thẻ cào
        bool checkVietelProvider = true, checkMobiProvider = true, checkVinaProvider = true;

        // check mobifone
        if (int.Parse(GameHelper.dicConfig["Mobifone"]) == 0 || GameHelper.CardPayment.cardMobi == false)
        {
            // A carrier's option is removed when its dicConfig value is 0 or its CardPayment card
            // flag is false. The loop removes the first matching option, clears that carrier's
            // check flag and stops.
            for (int i = 0; i < dropProvider.options.Count; i++)
            {  
                if (dropProvider.options[i].text.Equals("Mobifone"))
                {
                    dropProvider.options.RemoveAt(i);
                    checkMobiProvider = false;
                    break;
                }
            }
        }
        // check viettel
        if (int.Parse(GameHelper.dicConfig["Viettel"]) == 0 || GameHelper.CardPayment.cardVietel == false)
        {
            for (int i = 0; i < dropProvider.options.Count; i++)
            {
                if (dropProvider.options[i].text.Equals("Viettel"))
                {
                    dropProvider.options.RemoveAt(i);
                    checkVietelProvider = false;
                    break;
                }
            }
        }

        // check Vinaphone
        if (int.Parse(GameHelper.dicConfig["Vinaphone"]) == 0 || GameHelper.CardPayment.cardVina == false)
        {
            for (int i = 0; i < dropProvider.options.Count; i++)
            {
                if (dropProvider.options[i].text.Equals("Vinaphone"))
                {
                    dropProvider.options.RemoveAt(i);
                    checkVinaProvider = false;
                    break;
                }
            }
        }

        // Sets only the caption text, not the selected index. If the first checked carrier was
        // removed, the caption moves to the second name, then to the third if that one was also
        // removed, and becomes empty when all three were removed. If the first carrier is kept,
        // the caption is left unchanged.
        if (checkMobiProvider == false)
        {
            dropProvider.captionText.text = "Viettel";
            if (checkVietelProvider == false)
            {
                dropProvider.captionText.text = "Vinaphone";
                if (checkVinaProvider == false)
                {
                    dropProvider.captionText.text = string.Empty;
                }
            }
        }
    }

    /// <summary>
    /// Matches the name against the three carrier names case-insensitively and returns that
    /// carrier's CardPayment flag. Any other key, such as "headline", returns false.
    /// </summary>
    private bool checkShowItemCard(string cardType)
    {
        if (cardType.ToLower() == "mobifone")
        {
            if (GameHelper.CardPayment.cardMobi == true)
            {
                return true;
            }
        }
        else if (cardType.ToLower() == "viettel")
        {
            if (GameHelper.CardPayment.cardVietel == true)
            {
                return true;
            }
        }
        else if (cardType.ToLower() == "vinaphone")
        {
            if (GameHelper.CardPayment.cardVina == true)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Closes the confirm popup before the guard check, so a repeated click only closes it. Empty
    /// pin or serial resets the guard and sends nothing. The provider is the lowercased dropdown
    /// caption, so an empty caption sends an empty provider. The processing panel stays up until
    /// RspShopCard.
    /// </summary>
    private void ChargingCardOnClick()
    {
        Debug.Log("Tester=PriceProvider=========" + CardPrice);
        SoundManager.PlaySound("Sounds/Common/Click");
        ClosePopupConfrim();
        if (_isRequestingCard) return;
        _isRequestingCard = true;
        if (string.IsNullOrEmpty(inputCardPin.text) || string.IsNullOrEmpty(inputCardSerial.text))
        {
            _isRequestingCard = false;
            return;
        }
        var arr_lstCardProvider = lstCardProvider.Split('#');

        Debug.Log("Giá = "+ CardPrice);
        Debug.Log("Loai = " + dropProvider.captionText.text.ToLower());
        // The pin is logged only as asterisks of the same length, for example "******" for six
        // digits.
        Debug.Log("Max  = " + new string('*', inputCardPin.text.Length));
        Debug.Log("Seri  = " + inputCardSerial.text);


        panelProcessingPayment.gameObject.SetActive(true);
        API.Instance.RequestShopCard(dropProvider.captionText.text.ToLower(), CardPrice, inputCardPin.text, inputCardSerial.text, RspShopCard);
    }

    /// <summary>
    /// Clears the request guard first, then hides the processing panel and shows the server's "msg"
    /// through popupPurchased. A non-empty msg_upgrade_vip is stored and also shown in Alert.
    /// </summary>
    private void RspShopCard(string s)
    {
        _isRequestingCard = false;
        Debug.Log("Nap card: " + s);
        JSONNode json = JSON.Parse(s);
        GameHelper.IsUpgradeVip = json["msg_upgrade_vip"].Value;

        panelProcessingPayment.gameObject.SetActive(false);
        ShowMessage(json["msg"].Value);

        if (!string.IsNullOrEmpty(GameHelper.IsUpgradeVip))
        {
            Alert.Show(GameHelper.IsUpgradeVip, Alert.Hide);
        }

        // Only status "1" writes chip, gold and vippoint from "items" into MyInfo and runs the
        // shop callback. Any other status leaves the balances as they are.
        bool status = json["status"].Value.Equals("1"); // 0 nạp thẻ thất bại, 1 nạp thẻ thành công
        if (status)
        {
            UpdateChip(long.Parse(json["items"]["chip"].Value), long.Parse(json["items"]["gold"].Value), int.Parse(json["items"]["vippoint"].Value));
            callBackShopCard();
        }
    }   

    private void ShowMessage(string _msg)
    {
        popupPurchased.Show(_msg, HideMessage);
    }
    private void HideMessage()
    {
        popupPurchased.Hide();
    }

    #endregion  CARD
    #region SMS

    /// <summary>
    /// Destroys previously built views, then rebuilds them. int.Parse throws when "headline" is
    /// missing, because GetValue then returns an empty string.
    /// </summary>
    private void InitSms(IDictionary _dataSms)
    {
        foreach (Transform t in trsfSmsParentItem)
        {
            Destroy(t.gameObject);
        }

        foreach (Transform t in trsfSmsParentProvider)
        {
            Destroy(t.gameObject);
        }
        HeadLine = int.Parse(GetValue("headline", _dataSms));
        dictProviderData = new Dictionary<string, IDictionary>();
        dictProvider = new Dictionary<string, ItemSmsProviderView>();
        foreach (DictionaryEntry entrySms in _dataSms)
        {

            // Keys come from a dictionary, so Add sees no duplicates. The headline entry is stored
            // with a null value.
            dictProviderData.Add(entrySms.Key.ToString(), entrySms.Value as IDictionary);

        }

        foreach (string t in dictProviderData.Keys)
        {   //Nha mang

            var dataCostAndSMSChip = dictProviderData[t];
            // Skips non-dictionary entries such as the headline, and any carrier whose card flag
            // is off.
            if (dataCostAndSMSChip == null) continue;
            if(checkShowItemCard(t) == false)
            {
                continue;
            }
            var item = Instantiate(objItemProvider);
            item.transform.SetParent(trsfSmsParentProvider);
            item.transform.localScale = Vector3.one;
            item.GetComponent<ItemSmsProviderView>().Init(t, ItemSmsProviderOnClick);
            dictProvider.Add(t, item.GetComponent<ItemSmsProviderView>());
        }
        // Item views come only from the first enumerated provider with a dictionary value,
        // numbered from 1. When clicked, their cost keys are looked up under CurrentProvider
        // instead.
        int count = 1;
        foreach (string t in dictProviderData.Keys)
        {   //Nha mang


            if (dictProviderData[t] == null) continue;
            foreach (DictionaryEntry d in dictProviderData[t])
            {   //Item
                var item = Instantiate(objItemSMS);
                item.transform.SetParent(trsfSmsParentItem);
                item.transform.localScale = Vector3.one;
                item.GetComponent<ItemSmsView>().Init(count, d.Key.ToString(), GetValue("chip", d.Value as IDictionary), GetValue("gold", d.Value as IDictionary), GetValue("sms", d.Value as IDictionary), ItemSmsOnClick);
                count++;
            }
            // Stops after that first provider, so other providers add no item views.
            break;
        }
    }



    /// <summary>
    /// Records the provider, then reuses ToggleOnChange(true) to refresh the panels, which turns
    /// that provider's toggle on.
    /// </summary>
    void ItemSmsProviderOnClick(string _s)
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        CurrentProvider = _s;
        ToggleOnChange(true);
    }
    /// <summary>
    /// Reset in Init and set to true when the SMS link is actually opened.
    /// </summary>
    bool isClickedItemSms = false;
    /// <summary>
    /// Looks up the clicked cost under CurrentProvider and reads its "sms" text. Spaces are encoded
    /// for the link and decoded again for display. For text "AB C" and HeadLine 123, the popup
    /// shows "AB C", a new line, then "gửi 123", and confirming opens "sms:123?&amp;body=AB%20C".
    /// </summary>
    void ItemSmsOnClick(string _cost)
    {
        SoundManager.PlaySound("Sounds/Common/Click");

        var dataCostAndSMSChip = dictProviderData[CurrentProvider];
        var dictChild = GetDictChild(_cost, dataCostAndSMSChip);
        var contentSms = GetValue("sms", dictChild);
        contentSms = contentSms.Replace(" ", "%20");
        Debug.Log(contentSms + " TO " + HeadLine);
        var content = contentSms;
        content = content.Replace("%20", " ") + "\ngửi " + HeadLine.ToString();
        Full.Show(content, Full.Hide, delegate
        {
            isClickedItemSms = true;
            Application.OpenURL("sms:" + HeadLine + "?&body=" + contentSms);
        });
    }

    #endregion SMS

    #region IAP
    /// <summary>
    /// Keys are prices. The displayed cost is the key minus 0.01, so "1" shows as 0.99. Chip, gold,
    /// android and ios values are appended per entry into parallel lists, so an entry missing a
    /// field shifts every later index in that list. An empty section makes the trailing-'#' Remove
    /// throw.
    /// </summary>
    private void InitInApp(IDictionary _dataInApp)
    {
        Debug.Log("init in app");
        lstInAppIdIos = lstInAppIdAndroid = lstInAppGold = lstInAppChip = lstInAppCost = string.Empty;
        foreach (Transform t in trsfInAppParent)
        {
            Destroy(t.gameObject);
        }
        foreach (DictionaryEntry entryInApp in _dataInApp)
        {
            var dictDetailValue = entryInApp.Value as IDictionary;
            lstInAppCost += (float.Parse(entryInApp.Key.ToString())-0.01f).ToString() + "#";
            foreach (DictionaryEntry entryDetail in dictDetailValue)
            {
                if (entryDetail.Key.ToString().Equals("chip"))
                {
                    lstInAppChip += Utilities.GetStringMoneyByLong(long.Parse(entryDetail.Value.ToString()), false) + "#";
                }
                else if (entryDetail.Key.ToString().Equals("gold"))
                {
                    lstInAppGold += Utilities.GetStringMoneyByLong(long.Parse(entryDetail.Value.ToString()), false) + "#";
                }
                else if (entryDetail.Key.ToString().Equals("android"))
                {
                    lstInAppIdAndroid += entryDetail.Value + "#";
                }
                else if (entryDetail.Key.ToString().Equals("ios"))
                {
                    lstInAppIdIos += entryDetail.Value + "#";
                }
            }
        }
        lstInAppCost = lstInAppCost.Remove(lstInAppCost.Length - 1);
        lstInAppChip = lstInAppChip.Remove(lstInAppChip.Length - 1);
        lstInAppGold = lstInAppGold.Remove(lstInAppGold.Length - 1);
        lstInAppIdAndroid = lstInAppIdAndroid.Remove(lstInAppIdAndroid.Length - 1);
        lstInAppIdIos = lstInAppIdIos.Remove(lstInAppIdIos.Length - 1);

        var arr_lstInAppChip = lstInAppChip.Split('#');
        var arr_lstInAppGold = lstInAppGold.Split('#');
        var arr_lstInAppCost = lstInAppCost.Split('#');
        var arr_lstInAppIdAndroid = lstInAppIdAndroid.Split('#');
        var arr_lstInAppIdIos = lstInAppIdIos.Split('#');

        // The product list is rebuilt from scratch. Each product's id, IOSId and AndroidId are all
        // set to the android id before the manager is initialised.
        SA_Singleton<UM_InAppPurchaseManager>.Instance.InAppProducts.Clear();
        for (int i = 0; i < arr_lstInAppIdAndroid.Length; i++)
        {
            // A view and a product are created only for indices that exist in the android id, chip
            // and cost lists.
            if (i < arr_lstInAppChip.Length && i < arr_lstInAppCost.Length)
            {
                var item = Instantiate(objItemInApp);
                item.transform.SetParent(trsfInAppParent);
                item.transform.localScale = Vector3.one;
                item.GetComponent<ItemInAppView>().Init(i + 1, arr_lstInAppCost[i], arr_lstInAppChip[i], arr_lstInAppGold[i], arr_lstInAppIdAndroid[i], ItemInAppOnClick);

                var prod = new UM_InAppProduct();
                prod.id = arr_lstInAppIdAndroid[i];
                prod.IOSId = arr_lstInAppIdAndroid[i];
                prod.AndroidId = arr_lstInAppIdAndroid[i];
                prod.IsConsumable = true;
                SA_Singleton<UM_InAppPurchaseManager>.Instance.InAppProducts.Add(prod);
            }
        }
        SA_Singleton<UM_InAppPurchaseManager>.Instance.Init();
    }

    /// <summary>
    /// The id comes from the item view, which was given the android id. The result arrives through
    /// OnPuchased, which Show subscribed.
    /// </summary>
    private void ItemInAppOnClick(string _productId)
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        Debug.Log(_productId);
        SA_Singleton<UM_InAppPurchaseManager>.Instance.Purchase(_productId);
    }

    /// <summary>
    /// On success, reads productId and purchaseToken from Google_PurchaseInfo.originalJson and
    /// sends them with os "googleplay" for server verification. On failure, an alert is shown;
    /// closing it shows any pending VIP message, or just closes.
    /// </summary>
    private void OnPuchased(UM_PurchaseResult _result)
    {   
        if (_result.isSuccess)
        {
            if (_result.Google_PurchaseInfo != null)
            {
                Debug.LogError(_result.Google_PurchaseInfo);
            }
            else if (_result.IOS_PurchaseInfo != null)
            {
                Debug.LogError(_result.IOS_PurchaseInfo);
            }
            var str = string.Empty;

            JSONNode json = JSON.Parse(_result.Google_PurchaseInfo.originalJson);

            string os = "googleplay";// 'apple', 'android', 'googleplay'
            string productId = json["productId"].Value;
            string payment_id = json["purchaseToken"].Value;

            API.Instance.RequestPaymentInAppAndroid(os, productId, payment_id, RspPaymentInApp);
        }
        else
        {
            Alert.Show("Giao dịch không thành công.", () =>
            {   // vippoint
                if (!string.IsNullOrEmpty(GameHelper.IsUpgradeVip))
                {
                    ShowPopupUpgradeVippoint();
                }
                else
                {
                    Alert.Hide();
                }

            });
        }
    }

    /// <summary>
    /// Status 1 writes balances from items.items, runs the shop callback, then shows "msg" followed
    /// by any VIP message. Status 0 shows the "sms" node as the message. Any other status does
    /// nothing.
    /// </summary>
    private void RspPaymentInApp(string _json)
    {
        JSONNode json = JSON.Parse(_json);
        Debug.Log(" RspPaymentInApp " + _json);
        if (json["status"].AsInt == 1)
        {
            MyInfo.CHIP = long.Parse(json["items"]["items"]["chip"].Value);
            MyInfo.GOLD = long.Parse(json["items"]["items"]["gold"].Value);
            MyInfo.VIPPOINT = int.Parse(json["items"]["items"]["vippoint"].Value);
            callBackShopCard();
            GameHelper.IsUpgradeVip = json["msg_upgrade_vip"].Value;
            Alert.Show(json["msg"].Value, () =>
            {   // vippoint
                if (!string.IsNullOrEmpty(GameHelper.IsUpgradeVip))
                {
                    ShowPopupUpgradeVippoint();
                }
                else
                {
                    Alert.Hide();
                }

            });
        }
        else if (json["status"].AsInt == 0)
        {
            Alert.Show(json["sms"], Alert.Hide);
        }
    }


    private void UpdateChip(long _chip, long _gold, int _vippoint)
    {
        MyInfo.CHIP = _chip;
        MyInfo.GOLD = _gold;
        MyInfo.VIPPOINT = _vippoint;
    }

    /// <summary>
    /// Shows the stored VIP message once; closing it clears GameHelper.IsUpgradeVip so the message
    /// is not repeated.
    /// </summary>
    private void ShowPopupUpgradeVippoint()
    {
        string _msg = GameHelper.IsUpgradeVip;
        if (!string.IsNullOrEmpty(_msg))
        {
            Alert.Show(_msg, () =>
            {
                Alert.Hide();
                GameHelper.IsUpgradeVip = string.Empty;
            });
        }
    }
    #endregion IAP

    /// <summary>
    /// Events for toggles turning off are ignored, so one switch causes a single refresh from the
    /// toggle turned on. That refresh reads all three current toggle states.
    /// </summary>
    private void ToggleOnChange(bool _value)
    {
        if (!_value) return;
        SoundManager.PlaySound("Sounds/Common/Click");
        SetEnablePanelContent(toggleCard.isOn, toggleIAP.isOn, toggleSMS.isOn);
    }

    /// <summary>
    /// For SMS, the first built provider is chosen when none is selected. dictProvider must already
    /// exist and contain CurrentProvider; otherwise the lookup throws.
    /// </summary>
    private void SetEnablePanelContent(bool _isCard, bool _isIAP, bool _isSMS)
    {
        panelCard.SetActive(_isCard);
        panelIAP.SetActive(_isIAP);
        panelSMS.SetActive(_isSMS);
        if (_isSMS)
        {
            if (string.IsNullOrEmpty(CurrentProvider))
            {
                foreach (string t in dictProvider.Keys)
                {
                    CurrentProvider = t;
                    break;
                }
            }
            dictProvider[CurrentProvider].EnableToggle = true;
        }
    }

    #region UTIL
    /// <summary>
    /// Linear scan comparing each key's string form. It returns the value's string form, or an
    /// empty string when the key is absent.
    /// </summary>
    private string GetValue(string _key, IDictionary _data)
    {
        foreach (DictionaryEntry entry in _data)
        {
            if (entry.Key.ToString().Equals(_key))
            {
                return entry.Value.ToString();
            }
        }
        return string.Empty;
    }
    /// <summary>
    /// Same lookup as GetValue, applied to the entry's value read as a dictionary.
    /// </summary>
    private string GetValueChild(string _keyChild, DictionaryEntry _entry)
    {
        var dictChild = _entry.Value as IDictionary;
        foreach (DictionaryEntry entry in dictChild)
        {
            if (entry.Key.ToString().Equals(_keyChild))
            {
                return entry.Value.ToString();
            }
        }
        return string.Empty;
    }
    /// <summary>
    /// Returns null when the key is absent or its value is not a dictionary.
    /// </summary>
    private IDictionary GetDictChild(string _key, IDictionary _data)
    {
        foreach (DictionaryEntry entry in _data)
        {
            if (entry.Key.ToString().Equals(_key))
            {
                return entry.Value as IDictionary;
            }
        }
        return null;
    }

    #endregion UTIL

    private void OnApplicationPause(bool _resume)
    {
    }

}

/// <summary>
/// One static map shared process-wide. It stays null until something assigns it, and nothing in
/// this class does.
/// </summary>
public class ShopInfo {
  
    public static Dictionary<long, long> dictSMS;
     
}
