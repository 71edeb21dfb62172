/*
 * Runs the exchange popup, where gold buys chips or phone top-up cards. Init wires the controls
 * and asks the server for rates only while the static isRequested flag is unset. ResponseAPI
 * parses the rates into static parallel lists that every instance shares. Show builds the
 * provider, card and chip item views on first display or after a VIP point change, then shows the
 * user's balances. Each item click opens a confirmation in popupFull. Confirming sends the
 * exchange, and the reply either updates MyInfo, the balances and the server zone data, or shows
 * the error message for three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using MiniJSON;
using SimpleJSON;

public class PopupExchangeManager : MonoBehaviour
{
    //----- Start - Control -----

    [SerializeField] private GameObject panel;
    [SerializeField] private GameObject panelChip;
    [SerializeField] private GameObject panelCard;

    [SerializeField] private Button btnBack;
    [SerializeField] private Button btnRule;
    [SerializeField] private Toggle toggleCard;
    [SerializeField] private Toggle toggleChip;

    [SerializeField] private Text txtNameUser;
    [SerializeField] private Text txtChipUser;
    [SerializeField] private Text txtGoldUser;
    [SerializeField] private Image imgAvatar;
    [SerializeField] private Image imgBorder;

    /// <summary>
    /// True once InitCard and InitChip have built the item views for this instance.
    /// </summary>
    private bool isInited;

    [SerializeField] private Text txtNoti;

    [SerializeField] private Sprite sprViettel;
    [SerializeField] private Sprite sprMobifone;
    [SerializeField] private Sprite sprVinaphone;

    //----- End - Control -----

    //----- Start - Logic ------

    private static bool isRequested;

    private BaseCallBack.onCallBack backClick;
    private BaseCallBack.onCallBackString callBackExchanged;

    /// <summary>
    /// Static, so the chosen provider persists across instances; it stays empty until Show or a
    /// switch to the card panel picks the first one.
    /// </summary>
    private static string CurrentProvider = "";

    private static List<string> lstCardProvider;
    private static List<int> lstCardValue;
    private static List<int> lstCardGold;
    private static List<int> lstChipValue;
    private static List<int> lstChipGold;

    /// <summary>
    /// Entry k is the highest card value allowed at VIP level k+1. It may be longer than lstCardValue
    /// and lstCardGold, whose entries pair a card's face value with its gold cost at the same
    /// index.
    /// </summary>
    private static List<int> lstCardValueByVipLevel;

    /// <summary>
    /// Last raw exchange response; the parameterless ResponseAPI re-parses it.
    /// </summary>
    private static string jsonInit = "";

    private List<ItemCardProviderExchangeView> lstProvider;
    private List<ItemCardValueExchangeView> lstItemCard;

    [SerializeField] private GameObject objItemProvider;
    [SerializeField] private GameObject objItemCard;
    [SerializeField] private GameObject objItemChip;
    [SerializeField] private Transform trsfChipParent;
    [SerializeField] private Transform trsfCardParentProvider;
    [SerializeField] private Transform trsfCardParentItem;

    private bool enableChip;
    private bool enableCard;

    private bool isClickedItemSms;

    private long CHIP {
        get { return MyInfo.CHIP; }
    }

    private long GOLD {
        get { return MyInfo.GOLD; }
    }

    private int VIPPOINT {
        get { return MyInfo.VIPPOINT; }
    }

    private string AvatarNAME {
        get { return MyInfo.AvatarName; }
    }

    [SerializeField] private PopupFullManager popupFull;

    /// <summary>
    /// Set on every card click, even while a request is pending; RequestExchangeCard reads it after
    /// confirmation.
    /// </summary>
    private int CurrentValueCard;
    /// <summary>
    /// Blocks a second card confirmation until the current one is cancelled or answered.
    /// </summary>
    private bool isRequestCard;

    //----- End - Logic ------

    //----- Public -----
    public void Init(BaseCallBack.onCallBackString _onExchanged, BaseCallBack.onCallBack _onBack)
    {
        btnBack.onClick.AddListener(BtnBackOnClick);
        toggleCard.onValueChanged.AddListener(ToggleOnChange);
        toggleChip.onValueChanged.AddListener(ToggleOnChange);
        callBackExchanged = _onExchanged;
        backClick = _onBack;
        isClickedItemSms = false;

        txtNameUser.text = MyInfo.NAME;

        popupFull.Init();

        //Send request
        if (isRequested)
            return;

        RequestAPI();
    }

    public void InitHideCard()
    {
        // Leaves only the chip option, forcing the chip toggle and panel on.
        toggleCard.gameObject.SetActive(false);
        toggleChip.isOn = true;
        panelCard.SetActive(false);
        panelChip.SetActive(true);
    }

    //----- Private -----

    private void BtnBackOnClick()
    {
        backClick();
    }

    //----- Request from Server -----

    private void RequestAPI()
    {
        Debug.Log("Request EXCHANGE!!!");
        API.Instance.RequestExchangeData(ResponseAPI);
    }

    public void ResponseAPI()
    {
        // Replays the cached JSON, rebuilding the static lists without a server call.
        ResponseAPI(jsonInit);
    }

    private void ResponseAPI(string _json)
    {
        Debug.Log("JSON EXCHANGE:\n" + _json);
        jsonInit = _json;
        JSONNode nodeCard = JSONNode.Parse(_json)["gold_to_card"];
        JSONNode nodeProvider = nodeCard["provider"];
        JSONNode nodeVip = JSONNode.Parse(_json)["vip_exchange_card"];

        // The card lists are rebuilt only when at least one provider exists; otherwise they keep
        // their previous contents.
        enableCard = nodeProvider.Count > 0;

        if (enableCard)
        {
            lstCardProvider = new List<string>();

            for (int i = 0; i < nodeProvider.Count; i++)
                lstCardProvider.Add(nodeProvider[i].Value);

            // The rate object is re-serialized and read with MiniJSON to walk its key/value pairs,
            // where each key is a card value and each value its gold cost. For example,
            // {"10000":12000} adds 10000 to lstCardValue and 12000 to lstCardGold.
            string data = nodeCard["rate"].ToString();

            IDictionary dict = Json.Deserialize(data) as IDictionary;

            lstCardValue = new List<int>();
            lstCardGold = new List<int>();
            lstCardValueByVipLevel = new List<int>();
            int i1 = 0;
            foreach(DictionaryEntry entry in dict)
            {
                lstCardValue.Add(int.Parse(entry.Key.ToString()));
                lstCardGold.Add(int.Parse(entry.Value.ToString()));
                // The VIP cap is taken by the same position, so vip_exchange_card must list caps
                // in the same order as the rate entries.
                lstCardValueByVipLevel.Add(nodeVip[i1].AsInt);
                i1++;
            }           
            for (; i1 < nodeVip.Count; i1++) lstCardValueByVipLevel.Add(nodeVip[i1].AsInt);
        }

        // The chip map is keyed the other way round from the card map: each key is the gold paid
        // and each value the chips received.
        JSONNode nodeChip = JSONNode.Parse(_json)["gold_to_chip"];
        IDictionary dictChip = Json.Deserialize(nodeChip.ToString()) as IDictionary;
        lstChipValue = new List<int>();
        lstChipGold = new List<int>();
        foreach(DictionaryEntry entry in dictChip)
        {
            if (entry.Key == null)
            {
                Debug.LogError("entry NULL");
                continue;
            }
              
            lstChipGold.Add(int.Parse(entry.Key.ToString()));
            lstChipValue.Add(int.Parse(entry.Value.ToString()));
        }
        // Set only after both sections parse; an exception earlier leaves it false, so Show keeps
        // waiting.
        isRequested = true;
    }

    //----- End - Request from Server -----

    public void Show()
    {
        // Nothing is shown until rates have arrived; a VIP point change waits for them too.
        if (!isRequested)
            return;

        // Rebuilt after a VIP point change because each card's lock depends on the VIP level.
        if (!isInited || GameHelper.IsChangeVippoint)
        {
            // The card lists exist once an answer has listed a provider; until then only chips are shown.
            if (lstCardProvider != null)
                InitCard();
            InitChip();
            isInited = true;

            // Expects at least one provider in the parsed data.
            if (lstCardProvider != null)
            {
                CurrentProvider = lstCardProvider[0];
                lstProvider[0].EnableToggle = true;
                toggleCard.isOn = true;
            }
            GameHelper.IsChangeVippoint = false;
        }

        ShowUserInfo(CHIP, GOLD, VIPPOINT, AvatarNAME);
        panel.SetActive(true);
        if (lstCardProvider != null)
            toggleCard.isOn = true;

        // With exchange disabled or no card lists, the card option is hidden and only chips remain.
        if (!GameHelper.EnableExchange || lstCardProvider == null)
        {
            InitHideCard();
        }
    }

    public void Hide()
    {
        panel.SetActive(false);
    }

    private bool EnableChip
    {
        get { return enableChip; }
    }

    private bool EnableCard
    {
        get { return enableCard; }
    }

    private void ShowMessagePurchased(string _msg)
    {
        StartCoroutine(ShowMessageThread(_msg));
    }

    /// <summary>
    /// Shows the notice container for the given number of seconds. An earlier coroutine still
    /// running can hide a newer message before its time is up.
    /// </summary>
    private IEnumerator ShowMessageThread(string _msg, float time = 3)
    {
        txtNoti.text = _msg;
        txtNoti.transform.parent.gameObject.SetActive(true);
        yield return new WaitForSeconds(time);
        txtNoti.transform.parent.gameObject.SetActive(false);
    }

    private void InitCard()
    {
        //----- Destroy Child -----
        foreach(Transform _item in trsfCardParentItem)
        {
            // Destroy is deferred to the end of the frame, but the new items are built on fresh
            // lists, so the old views are never reused.
            Destroy(_item.gameObject);
        }

        foreach (Transform _item in trsfCardParentProvider)
        {
            Destroy(_item.gameObject);
        }

        lstProvider = new List<ItemCardProviderExchangeView>();
        lstItemCard = new List<ItemCardValueExchangeView>();

        for(int i = 0; i < lstCardProvider.Count; i++)
        {
            GameObject _item = Instantiate(objItemProvider);
            _item.transform.SetParent(trsfCardParentProvider);
            _item.transform.localScale = Vector3.one;
            lstProvider.Add(_item.GetComponent<ItemCardProviderExchangeView>());
            lstProvider[i].Init(i, lstCardProvider[i], ItemCardProviderOnClick);
        }

        for(int i = 0; i < lstCardValue.Count; i++)
        {
            GameObject _item = Instantiate(objItemCard);
            _item.transform.SetParent(trsfCardParentItem);
            _item.transform.localScale = Vector3.one;
            lstItemCard.Add(_item.GetComponent<ItemCardValueExchangeView>());
            // Each card starts with the current provider's sprite, which is null while no provider
            // is chosen.
            lstItemCard[i].Init(i, lstCardValue[i], lstCardGold[i], GetSpriteProvider(CurrentProvider), ItemCardOnClick);
            int vipLevel = GameHelper.GetVipLevel(MyInfo.VIPPOINT);
            if (vipLevel > 0)
            {
                // A card unlocks when its value is within the cap for the player's level. With
                // caps [20000, 50000] at level 2, a 50000 card unlocks, while a 100000 card stays
                // locked.
                if (lstCardValue[i] <= lstCardValueByVipLevel[vipLevel-1])
                {
                    lstItemCard[i].HideLock();
                }
                else
                {                    
                    // The label starts at i+1 and is replaced by the first level whose cap reaches
                    // the card's value; if no cap does, i+1 stays.
                    lstItemCard[i].ShowLock(i+1);
                    for (int j = 0; j < lstCardValueByVipLevel.Count; j++)
                    {
                        if (lstCardValueByVipLevel[j] >= lstCardValue[i])
                        {
                            lstItemCard[i].ShowLock(j+1);
                            break;
                        }
                    }
                }
            }
            else
            {
                // At level 0 a card gets a lock only when some level's cap covers it; otherwise
                // its lock state is left as the prefab has it.
                for (int j = 0; j < lstCardValueByVipLevel.Count; j++)
                {
                    if (lstCardValueByVipLevel[j] >= lstCardValue[i])
                    {
                        lstItemCard[i].ShowLock(j+1);
                        break;
                    }
                }
            }
        }
    }

    private void ItemCardProviderOnClick(int _index)
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        // Changing the provider only repaints the existing card sprites; the values and locks stay
        // as built.
        CurrentProvider = lstCardProvider[_index];
        ShowSpriteItemCard();
    }

    private void ItemCardOnClick(int _index)
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        CurrentValueCard = lstCardValue[_index];
        // A click while a request is pending still updates CurrentValueCard, so the pending
        // confirmation sends the newer value.
        if (isRequestCard)
            return;
        isRequestCard = true;
        popupFull.Show("Dùng " + Utilities.GetStringMoneyByLong(lstCardGold[_index]) + " Gold đổi thẻ cào " + Utilities.GetStringMoneyByLong(lstCardValue[_index]) + ".", () =>
        {
            popupFull.Hide();
            // Cancelling clears the guard; confirming leaves it set until RspExchangeCard runs.
            isRequestCard = false;
        }
        ,RequestExchangeCard);
    }

    private void RequestExchangeCard()
    {        
        API.Instance.RequestExchangeCard(CurrentProvider, CurrentValueCard , RspExchangeCard);
    }

    private void RspExchangeCard(string _json)
    {
        popupFull.Hide();
        JSONNode obj = JSONNode.Parse(_json);
        // An empty code means success. The new chip, gold and VIP values are then required, and
        // long.Parse throws if either balance is missing.
        if (string.IsNullOrEmpty(obj["code"].Value))
        {
            UpdateChip(long.Parse(obj["items"]["chip"].Value), long.Parse(obj["items"]["gold"].Value), obj["items"]["vippoint"].AsInt);
            callBackExchanged(obj["message"].Value);
        }
        else
        {
            ShowMessagePurchased(obj["message"].Value);
        }
        // Cleared on both outcomes so another card can be requested.
        isRequestCard = false;
    }

    private void ShowSpriteItemCard()
    {
        for(int  i =0; i< lstItemCard.Count; i++)
        {
            lstItemCard[i].ShowSpriteProvider(GetSpriteProvider(CurrentProvider));
        }
    }

    private void InitChip()
    {
        //----- Destroy Child -----
        foreach (Transform _item in trsfChipParent)
        {
            Destroy(_item.gameObject);
        }

        // lstChipGold drives the count, and each item pairs gold and chips at the same index.
        for(int i = 0; i < lstChipGold.Count;i++)
        {
            GameObject _item = Instantiate(objItemChip);
            _item.transform.SetParent(trsfChipParent);
            _item.transform.localScale = Vector3.one;
            _item.GetComponent<ItemChipExchangeView>().Init(i, lstChipValue[i], lstChipGold[i], ItemChipOnClick);
        }
    }

    private bool isRequestChip;
    private void ItemChipOnClick(int _index)
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        if (!isRequestChip)
        {
            isRequestChip = true;
            popupFull.Show("Dùng " + Utilities.GetStringMoneyByLong(lstChipGold[_index]) + " Gold đổi " + Utilities.GetStringMoneyByLong(lstChipValue[_index]) + " chip.", () =>
            {
                popupFull.Hide();
                isRequestChip = false;
            }
            , () =>
            {
                // The lambda captures _index, so the request sends the gold amount of the clicked
                // item.
                API.Instance.RequestExchangeChip(lstChipGold[_index], RspExchangeChip);
            });
        }        
    }
    private void RspExchangeChip(string _json)
    {
        // Cleared before parsing, so a new chip request is possible even if parsing throws.
        isRequestChip = false;
        popupFull.Hide();
        JSONNode obj = JSONNode.Parse(_json);
        if (string.IsNullOrEmpty(obj["code"].Value))
        {
            UpdateChip(long.Parse(obj["items"]["chip"].Value), long.Parse(obj["items"]["gold"].Value), obj["items"]["vippoint"].AsInt);
            callBackExchanged(obj["message"].Value);
        }
        else
        {
            ShowMessagePurchased(obj["message"].Value);
        }
    }

    private void UpdateChip(long _chip, long _gold) {
        MyInfo.CHIP = _chip;
        MyInfo.GOLD = _gold;
            txtChipUser.text = Utilities.GetStringMoneyByLong(_chip,false);
            txtGoldUser.text = Utilities.GetStringMoneyByLong(_gold,false);
        SFS.Instance.SendZoneRefreshData();
    }

    /// <summary>
    /// Besides the balances, stores the new VIP points and refreshes the VIP border before telling
    /// the server zone to refresh.
    /// </summary>
    private void UpdateChip(long _chip, long _gold,int _vipPoint)
    {
        MyInfo.CHIP = _chip;
        MyInfo.GOLD = _gold;
        MyInfo.VIPPOINT = _vipPoint;
        txtChipUser.text = Utilities.GetStringMoneyByLong(_chip, false);
        txtGoldUser.text = Utilities.GetStringMoneyByLong(_gold, false);
        imgBorder.sprite = DataHelper.GetVip(_vipPoint);
        SFS.Instance.SendZoneRefreshData();
    }

    private void ShowUserInfo(long _chip, long _gold, int _vipPoint, string _avtname)
    {
        txtChipUser.text = Utilities.GetStringMoneyByLong(_chip,false);
        txtGoldUser.text = Utilities.GetStringMoneyByLong(_gold,false);
        imgBorder.sprite = DataHelper.GetVip(_vipPoint);
        imgAvatar.sprite = DataHelper.GetAvatar(_avtname);
    }    

    private Sprite GetSpriteProvider(string _provider)
    {
        // Any unknown key, including the empty string, yields null, leaving the card without a
        // provider image.
        switch (_provider) {
            case "viettel":
                return sprViettel;
            case "mobifone":
                return sprMobifone;
            case "vinaphone":
                return sprVinaphone;
            default:
                return null;
        }
    }

    //----- On Change Toggle -----
    private void ToggleOnChange(bool _value)
    {
        // Switching toggles fires once with false for the one turned off and once with true for
        // the one turned on; only the true event updates the panels.
        if (!_value)
            return;
        SoundManager.PlaySound("Sounds/Common/Click");
        SetEnablePanelContent(toggleCard.isOn, toggleChip.isOn);
    }

    private void SetEnablePanelContent(bool _isCard, bool _isChip)
    {
        panelCard.SetActive(_isCard);
        panelChip.SetActive(_isChip);

        // Opening the card panel before any provider is chosen selects the first provider.
        if (_isCard && string.IsNullOrEmpty(CurrentProvider))
        {
            CurrentProvider = lstCardProvider[0];
            lstProvider[0].EnableToggle = true;
        }
    }
    private string GetValue(string _key, IDictionary _data)
    {
        // Linear search by key text; returns string.Empty when no key matches.
        foreach(DictionaryEntry entry in _data)
        {
            if (entry.Key.ToString().Equals(_key))
                return entry.Value.ToString();
        }
        return string.Empty;
    }

    private string GetValueChild(string _keyChild, DictionaryEntry _entry)
    {
        // Expects the entry's value to be a dictionary and scans its children for the key; returns
        // string.Empty when none matches.
        IDictionary entry = _entry.Value as IDictionary;
        foreach(DictionaryEntry _child in entry)
        {
            if (_child.Key.ToString().Equals(_keyChild))
                return _child.Value.ToString();
        }
        return string.Empty;
    }

    private IDictionary GetDictChild(string _key, IDictionary _data)
    {
        foreach(DictionaryEntry entry in _data)
        {
            // Returns null both when the key is absent and when its value is not a dictionary.
            if (entry.Key.ToString().Equals(_key))
                return entry.Value as IDictionary;
        }
        return null;
    }
}
