/*
 * Runs the event popup. Init wires the back, free-wheel and first-purchase buttons and prepares
 * the lucky wheel, and Show and Hide toggle the panel. A thumbnail click swaps the large banner
 * and the optional action image, downloading each sprite only once and caching it on the main item
 * view. While the wheel spins, thumbnail switching and closing are both blocked. The piggy-smash
 * event is a separate round trip: RequestToInitPig asks the server, and RspInitPig parses hammer
 * counts, three prize tiers and two shop lists, then hands them to the EvenDapHeo component in a
 * fixed order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class PopupEventManager : MonoBehaviour
{
    //----- Start - control UI -----

    [SerializeField] private GameObject panel;
    [SerializeField] private Transform trsfItemParent;
    [SerializeField] private Image imgMain;
    [SerializeField] private Image imgAction;
    [SerializeField] private Button btnAction;
    [SerializeField] private Button btnWebView;
    [SerializeField] private Button btnBack;
    [SerializeField] private GameObject objEventThumb;
    [SerializeField] private GameObject objEvenDapHeo;
    [SerializeField] private Button btnFreeWheel;
    [SerializeField] private Button btnFirstTimePurchase;
    [SerializeField] private GameObject firstTimePurchasePanel;

    private static List<Sprite> lstSprItem;
    private bool isLoadCurrentScene = false;
    private BaseCallBack.onCallBack backClick;

    //----- Logic -----
    private int CurrentIndex;

    private ItemEventThumbView[] lstItemThumb;
    private ItemEventMainView[] lstItemMain;
    [SerializeField] private PopupLuckyWheelManager Wheel;

    //----- End - controll UI -----

    //--------------START LUCK PIG-------------
    private int CurrentIndexEvent;

    /// <summary>
    /// Read live from GameHelper each time, so the count always matches whatever event data was
    /// stored there last.
    /// </summary>
    private int EventCount
    {
        get { return GameHelper.nodeEventData.Count; }
    }

    private static bool isLoad = false;
    private int IndexWheel;

    private static JSONNode nodeEvent
    {
        get { return GameHelper.nodeEventData; }
    }

    /// <summary>
    /// Sub-event panel hidden when the back button closes the popup; inside this class only
    /// showFreeWheel sets it.
    /// </summary>
    private GameObject curEvent;
    //----- Public -----
    public void Init(BaseCallBack.onCallBack _callBack)
    {
        btnBack.onClick.AddListener(BtnBackOnClick);
        btnFreeWheel.onClick.AddListener(showFreeWheel);
        btnFirstTimePurchase.onClick.AddListener(showFirstTimePurchase);
        backClick = _callBack;
        // Starting at 0 makes the first thumbnail count as already selected, so a first click on
        // index 0 returns early.
        CurrentIndex = 0;
        Wheel.Init();
    }

    private void showFreeWheel()
    {
        Wheel.Show();
        curEvent = Wheel.gameObject;
    }
    private void showFirstTimePurchase()
    {
        firstTimePurchasePanel.gameObject.SetActive(true);
    }
    private void OnSetEnableBtnBack(bool _enable)
    {
        btnBack.gameObject.SetActive(_enable);
    }
    
    private void OnGetSprThumb(int i, Sprite spr)
    {
        lstItemThumb[i].ShowSprite(spr);
    }

    private void ItemThumbOnClick(int _index)
    {
        // Ignore re-selecting the current item, and any switch while the wheel is spinning.
        if (CurrentIndex == _index || Wheel.IsRolling)
            return;

        for (int i = 0; i < lstItemThumb.Length; i++)
            lstItemThumb[i].IsSelected = i == _index;

        CurrentIndex = _index;

        // Download the banner only when it is not cached yet; the sprite overload of OnShowSprMain
        // stores the result on the item view.
        if (lstItemMain[_index].SprBig == null)
            StartCoroutine(GameHelper.Thread(lstItemMain[_index].UrlSpr, _spr => OnShowSprMain(_index, _spr)));
        else
            OnShowSprMain();

        // The wheel is visible only while the selected index equals IndexWheel.
        if (IndexWheel==_index)
            Wheel.Show();
        else
            Wheel.Hide();
        bool isAction = lstItemMain[_index].IsAction;

        if (isAction)
        {
            if (lstItemMain[_index].SprAction == null)
                StartCoroutine(GameHelper.Thread(lstItemMain[_index].UrlSprAction, _spr => OnShowSprAction(_index, _spr)));
            else
                OnShowSprAction();
        }

        btnAction.gameObject.SetActive(isAction);
    }

    private void OnShowSprMain()
    {
        imgMain.sprite = lstItemMain[CurrentIndex].SprBig;
    }
    /// <summary>
    /// Writes into the item the download was started for, then displays it if that item is still
    /// the selected one.
    /// </summary>
    private void OnShowSprMain(int _index, Sprite _spr)
    {
        lstItemMain[_index].SprBig = _spr;
        if (_index == CurrentIndex)
            imgMain.sprite = _spr;
    }

    private void OnShowSprAction()
    {
        imgAction.gameObject.SetActive(true);
        imgAction.sprite = lstItemMain[CurrentIndex].SprAction;
    }

    /// <summary>
    /// Caches the downloaded action sprite on its item and, if that item is still selected, makes the
    /// action image visible.
    /// </summary>
    private void OnShowSprAction(int _index, Sprite _spr)
    {
        lstItemMain[_index].SprAction = _spr;
        if (_index != CurrentIndex)
            return;
        imgAction.gameObject.SetActive(true);
        imgAction.sprite = _spr;
    }

    public void Show()
    {
        panel.SetActive(true);
        if (!isLoadCurrentScene)
            LoadEvents();
    }

    /// <summary>One thumbnail under trsfItemParent for each event of GameHelper.nodeEventData, then the first
    /// event is shown.</summary>
    private void LoadEvents()
    {
        isLoadCurrentScene = true;
        btnAction.onClick.AddListener(BtnActionOnClick);
        lstItemThumb = new ItemEventThumbView[EventCount];
        lstItemMain = new ItemEventMainView[EventCount];
        for (int i = 0; i < EventCount; i++)
        {
            GameObject go = Instantiate(objEventThumb);
            go.transform.SetParent(trsfItemParent);
            go.transform.localScale = Vector3.one;
            lstItemThumb[i] = go.GetComponent<ItemEventThumbView>();
            lstItemThumb[i].Init(i, nodeEvent[i]["thumb"].Value, ItemThumbOnClick, OnGetSprThumb);
            lstItemMain[i] = new ItemEventMainView(nodeEvent[i]);
        }
        if (EventCount == 0)
            return;
        CurrentIndex = -1;
        ItemThumbOnClick(0);
    }

    private void BtnActionOnClick()
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        Debug.Log(lstItemMain[CurrentIndex].UrlAction);
        InAppBrowser.OpenURL(lstItemMain[CurrentIndex].UrlAction);
    }

    private void BtnWebViewOnClick(string _link)
    {
        InAppBrowser.OpenURL(_link);
    }

    public void BtnBackOnClick()
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        // Closing is refused while the wheel rolls. Otherwise backClick runs first, so Init must
        // have supplied it.
        if (Wheel.IsRolling)
            return;
        backClick();
        if (curEvent != null)
            curEvent.gameObject.SetActive(false);

    }
    
    public void Hide()
    {
        panel.SetActive(false);
    }
    /// <summary>
    /// Waits for the download, wraps the whole texture in a sprite with a centred pivot, and passes
    /// the sprite to the callback.
    /// </summary>
    public IEnumerator Thread( string _url,BaseCallBack.onCallBackSprite _callBack)
    {
        using (WWW www = new WWW(_url))
        {
            yield return www;

            Texture2D mainImage = www.texture;

            Sprite spr = Sprite.Create(mainImage, new Rect(0, 0, mainImage.width, mainImage.height), new Vector2(0.5f, 0.5f));
            _callBack(spr);
        }

    }

    //Request pig
    public void RequestToInitPig()
    {
        API.Instance.RequestToInitPig(RspInitPig);
    }

    /// <summary>
    /// Expects "data" to hold up to three prize tiers: index 0 supplies only the top chip prize,
    /// and indexes 1 and 2 also supply wheel and card prizes. Tiers that are absent keep the
    /// default "0".
    /// </summary>
    private void RspInitPig(string _json)
    {

        SoundManager.PlaySound("Sounds/Common/Click");
        string chip_max = "0";
        string chip_medium = "0";
        string chip_min = "0";
        string wheel_medium = "0";
        string card_medium = "0";
        string wheel_min = "0";
        string card_min = "0";
        string iron = "0";
        string silver = "0";
        string gold = "0";
        Dictionary<int, ItemShopDapHeo> dicShopGold = new Dictionary<int, ItemShopDapHeo>();
        Dictionary<int, ItemShopDapHeo> dicShopSilver = new Dictionary<int, ItemShopDapHeo>();
        JSONNode obj = JSONNode.Parse(_json);
        JSONNode gifts = obj["data"];
        iron = obj["iron_hammer"].Value;
        silver = obj["silver_hammer"].Value;
        gold = obj["gold_hammer"].Value;
        JSONNode list_shop = obj["shop"];
        Debug.Log(gifts.Count + " - " + (string)(obj));
        Debug.Log("Iron_hammer = " + iron + " Silver_hammer = " + silver + " Gold_hammer = " + gold);
        for (int i = 0; i < gifts.Count; i++)
        {
            string chip_number = gifts[i]["gifts"]["chip_max"].Value;
            Debug.Log("vo toi day");
         // "{0:n0}" adds group separators, so 1500000 becomes "1,500,000" under an English
         // culture. int.Parse throws on an empty or non-numeric value.
         chip_number = string.Format("{0:n0}", int.Parse(chip_number));
         Debug.Log("vo toi day luon "+chip_number);
            if (i == 0)
            {
                chip_max = chip_number;
            }
            else if (i == 1)
            {

                chip_medium = chip_number;
                string medium_wheelnumber = gifts[i]["gifts"]["wheel_max"].Value;
                string medium_cardnumber = gifts[i]["gifts"]["card_max"].Value;
                medium_cardnumber = string.Format("{0:n0}", int.Parse(medium_cardnumber));
                wheel_medium = medium_wheelnumber;
                card_medium = medium_cardnumber;

            }
            else if (i == 2)
            {
                chip_min = chip_number;
                string min_wheelnumber = gifts[i]["gifts"]["wheel_max"].Value;
                string min_cardnumber = gifts[i]["gifts"]["card_max"].Value;
                min_cardnumber = string.Format("{0:n0}", int.Parse(min_cardnumber));
                wheel_min = min_wheelnumber;
                card_min = min_cardnumber;
            }
        }
        // The shop array is read by position: entry 0 fills the gold shop and entry 1 fills the
        // silver shop.
        JSONNode itemsGold = list_shop[0]["item"];
        JSONNode itemsSilver = list_shop[1]["item"];
        for (int i = 0; i < itemsGold.Count; i++)
        {
            ItemShopDapHeo _item = new ItemShopDapHeo();
            _item.id = itemsGold[i]["id"].Value;
            _item.price_vnd = itemsGold[i]["price_vnd"].Value;
            _item.price_usd = itemsGold[i]["price_usd"].Value;
            _item.turn = itemsGold[i]["turn"].Value;
            _item.StoreId = itemsGold[i]["store_id"].Value;
            // Keys are the item's position in the server list, which keeps the display order.
            dicShopGold.Add(i, _item);
        }
        for (int i = 0; i < itemsSilver.Count; i++)
        {
            ItemShopDapHeo _item = new ItemShopDapHeo();
            _item.id = itemsSilver[i]["id"].Value;
            _item.price_vnd = itemsSilver[i]["price_vnd"].Value;
            _item.price_usd = itemsSilver[i]["price_usd"].Value;
            _item.turn = itemsSilver[i]["turn"].Value;
            _item.StoreId = itemsSilver[i]["store_id"].Value;
            dicShopSilver.Add(i, _item);
        }
        // Hammer counts and shops are set before Init and CheckButton, which run last on the
        // filled-in component.
        EvenDapHeo dapHeo = objEvenDapHeo.GetComponent<EvenDapHeo>();
        dapHeo.CountHammer(iron, silver, gold);
        dapHeo.InitShop(dicShopGold, dicShopSilver);
        dapHeo.Init(chip_max, chip_medium, chip_min, wheel_medium, card_medium, wheel_min, card_min);
        dapHeo.CheckButton();
    }

}
