using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The piggy-smash event panel: the player's iron, silver and gold hammers, the prizes of the three tiers, and the
/// silver and gold hammer shops, whose packs are bought in the store (ShopPigController) or with a phone card.
/// The event popup fills it from the server's answer, then shows it.
/// </summary>
public class EvenDapHeo : MonoBehaviour
{
    /// <summary>Iron, silver and gold, in hammer type order (1, 2, 3).</summary>
    [SerializeField] private Text[] txtHammers;
    [SerializeField] private Button[] btnHammers;

    [SerializeField] private Text txtChipMax;
    [SerializeField] private Text txtChipMedium;
    [SerializeField] private Text txtChipMin;
    [SerializeField] private Text txtWheelMedium;
    [SerializeField] private Text txtCardMedium;
    [SerializeField] private Text txtWheelMin;
    [SerializeField] private Text txtCardMin;

    [SerializeField] private Button btnClose;
    [SerializeField] private Button btnFreeIron;
    [SerializeField] private Button btnShopSilver;
    [SerializeField] private Button btnShopGold;

    [SerializeField] private Transform trsfShopSilver;
    [SerializeField] private Transform trsfShopGold;
    [SerializeField] private ShopPigController shopPig;
    [SerializeField] private GameObject objItemShop;

    [SerializeField] private GameObject panelCard;
    [SerializeField] private Text txtCardPrice;
    [SerializeField] private Text txtCardError;
    [SerializeField] private Dropdown dropProvider;
    [SerializeField] private InputField inputCardPin;
    [SerializeField] private InputField inputCardSerial;
    [SerializeField] private Button btnCardSend;
    [SerializeField] private Button btnCardBack;

    private int[] hammers = new int[3];
    private string cardPrice;
    private int cardHammerType;

    public void CountHammer(string _iron, string _silver, string _gold)
    {
        hammers[0] = int.Parse(_iron);
        hammers[1] = int.Parse(_silver);
        hammers[2] = int.Parse(_gold);
        ShowHammers();
    }

    /// <summary>Fills the gold hammer shop (type 3) and the silver one (type 2), in the server's order.</summary>
    public void InitShop(Dictionary<int, ItemShopDapHeo> _shopGold, Dictionary<int, ItemShopDapHeo> _shopSilver)
    {
        FillShop(trsfShopGold, _shopGold, 3);
        FillShop(trsfShopSilver, _shopSilver, 2);
    }

    public void Init(string _chipMax, string _chipMedium, string _chipMin, string _wheelMedium, string _cardMedium, string _wheelMin, string _cardMin)
    {
        txtChipMax.text = _chipMax;
        txtChipMedium.text = _chipMedium;
        txtChipMin.text = _chipMin;
        txtWheelMedium.text = _wheelMedium;
        txtCardMedium.text = _cardMedium;
        txtWheelMin.text = _wheelMin;
        txtCardMin.text = _cardMin;

        Listen(btnClose, () => gameObject.SetActive(false));
        Listen(btnFreeIron, shopPig.ShowAdsForIronHammer);
        Listen(btnShopSilver, () => OpenShop(2));
        Listen(btnShopGold, () => OpenShop(3));
        Listen(btnCardSend, BtnCardSendOnClick);
        Listen(btnCardBack, () => panelCard.SetActive(false));
        panelCard.SetActive(false);
        gameObject.SetActive(true);
    }

    /// <summary>A hammer can be used while the player has one.</summary>
    public void CheckButton()
    {
        for (int i = 0; i < btnHammers.Length; i++)
            btnHammers[i].interactable = hammers[i] > 0;
    }

    /// <summary>After a purchase: the count is the player's new number of hammers of that type (1 iron, 2 silver, 3 gold).</summary>
    public void CapNhatBuaSauKhiMua(int _hammerType, int _count)
    {
        hammers[_hammerType - 1] = _count;
        ShowHammers();
        CheckButton();
    }

    /// <summary>Opens the phone-card payment for a hammer pack of that price (VND).</summary>
    public void ShowPanelCard(string _price, int _hammerType)
    {
        cardPrice = _price;
        cardHammerType = _hammerType;
        txtCardPrice.text = Utilities.GetStringMoneyByLong(long.Parse(_price), false) + " VND";
        txtCardError.gameObject.SetActive(false);
        panelCard.SetActive(true);
    }

    private void ShowHammers()
    {
        for (int i = 0; i < txtHammers.Length; i++)
            txtHammers[i].text = hammers[i].ToString();
    }

    private void FillShop(Transform _parent, Dictionary<int, ItemShopDapHeo> _shop, int _hammerType)
    {
        foreach (Transform t in _parent)
            Destroy(t.gameObject);
        bool cardPay = GameHelper.EnablePayment && GameHelper.CardPayment.card;
        foreach (ItemShopDapHeo data in _shop.Values)
        {
            ItemShopPig item = Instantiate(objItemShop).GetComponent<ItemShopPig>();
            item.transform.SetParent(_parent);
            item.transform.localScale = Vector3.one;
            item.evenDH = this;
            item.ShopInApp = shopPig;
            int.TryParse(data.id, out item.Id_Item);
            item.Init(cardPay, _hammerType, data.turn, data.price_usd, data.price_vnd, data.StoreId);
        }
    }

    private void OpenShop(int _hammerType)
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        trsfShopSilver.gameObject.SetActive(_hammerType == 2);
        trsfShopGold.gameObject.SetActive(_hammerType == 3);
        shopPig.TypeShop = _hammerType;
        shopPig.gameObject.SetActive(true);
        shopPig.showPopupShop();
    }

    private void BtnCardSendOnClick()
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        string error = inputCardPin.text.Length <= 6 ? "Mã nạp thẻ không hợp lệ!" : inputCardSerial.text.Length <= 6 ? "Mã serial không hợp lệ!" : null;
        if (error != null)
        {
            txtCardError.text = error;
            txtCardError.gameObject.SetActive(true);
            return;
        }
        panelCard.SetActive(false);
        API.Instance.RequestPaymentHammerCard(dropProvider.captionText.text.ToLower(), cardPrice, inputCardPin.text, inputCardSerial.text, cardHammerType, RspPaymentHammerCard);
    }

    /// <summary>The answer is the in-app hammer purchase's: status 1 with the new silver_hammer or gold_hammer count.</summary>
    private void RspPaymentHammerCard(string _json)
    {
        JSONNode json = JSON.Parse(_json);
        if (json["status"].AsInt == 1)
            CapNhatBuaSauKhiMua(cardHammerType, json[cardHammerType == 2 ? "silver_hammer" : "gold_hammer"].AsInt);
        AlertController.api.showAlert(json["msg"].Value);
    }

    private static void Listen(Button _button, UnityEngine.Events.UnityAction _action)
    {
        _button.onClick.RemoveAllListeners();
        _button.onClick.AddListener(_action);
    }
}
