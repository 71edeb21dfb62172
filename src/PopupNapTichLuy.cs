/*
 * Loads the player's cumulative top-up progress from the server and builds one reward row per
 * configured tier. Init prepares the row list, hooks the close button and calls Show, which asks
 * API for the data with ResNapTichLuy as the callback. ResNapTichLuy parses the JSON, shows the
 * current total and instantiates rows under ScrollViewContent, giving each the shared
 * panelReceiveGift. Closing runs Hide, which destroys the rows and unhooks the close listener,
 * then deactivates the popup and refreshes the home chip display.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class PopupNapTichLuy : MonoBehaviour
{

    [SerializeField]UnityEngine.UI.Text txtCurMoney;

    List<ItemTichLuyRenderer> lstItemTichLuy;
    [SerializeField] Transform ScrollViewContent;

    [SerializeField] UnityEngine.UI.Button btnClose;

    SFS sfs { get { return SFS.Instance; } }

    [SerializeField] GameObject panelReceiveGift;
    [SerializeField] ItemTichLuyRenderer objItemTichluy;
    List<ItemTichLuyRenderer> lstItem;
    public void Init()
    {
        if (lstItem == null)
        {
            lstItem = new List<ItemTichLuyRenderer>();
        }
        // Hide removes this listener, so each Init is expected to be followed by a close before
        // the next Init.
        btnClose.onClick.AddListener(CloseOnClick);
        Show();
        panelReceiveGift.SetActive(false);
    }
    void CloseOnClick()
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        Hide();
        gameObject.SetActive(false);
        HomeViewV2.api.UpdateChip(Utilities.GetStringMoneyByLong(MyInfo.CHIP, false));
    }

    public void Show()
    {
        API.Instance.RequestNapTichLuy(ResNapTichLuy);
    }
    private void ResNapTichLuy(string s)
    {
        UnityEngine.Debug.Log("ResNapTichLuy: "+s);
        var jsonData=SimpleJSON.JSONNode.Parse(s);
        // With any status other than 1, total stays 0 and indexReceiveGift stays null, so every
        // row is built against a zero total.
        int status = int.Parse(jsonData["status"].Value);

        var dataConfig = jsonData["config"];

        SimpleJSON.JSONNode indexReceiveGift = null;
        long total = 0;
        if (status == 1)//da tham gia
        {
            total = long.Parse((string)jsonData["total"]);
            indexReceiveGift = jsonData["receive_index"];
        }

        CultureInfo ci = CultureInfo.GetCultureInfo("vi-VN");
        // With the vi-VN culture, a total of 1500000 is shown as "1.500.000 VND".
        txtCurMoney.text = (double.Parse(total.ToString())).ToString("#,##0", ci.NumberFormat)+" VND";
        for (int i = 0; i < dataConfig.Count; i++)
        {
            ItemTichLuyRenderer itemRenderer = Instantiate(objItemTichluy);
            // Each config entry carries total, chip and wheel as strings, and a missing or
            // non-numeric field makes the parse throw.
            long of = long.Parse((string)dataConfig[i]["total"]);
            long chip = long.Parse((string)dataConfig[i]["chip"]);
            int keyWheel = int.Parse((string)dataConfig[i]["wheel"]);
            itemRenderer.Init(total, of, chip, keyWheel, i,indexReceiveGift,panelReceiveGift);
            itemRenderer.transform.SetParent(ScrollViewContent);
            itemRenderer.transform.localScale = Vector3.one;
            lstItem.Add(itemRenderer);
        }
    }

    public void Hide()
    {
        ClearAllitem();
        btnClose.onClick.RemoveListener(CloseOnClick);
    }

    public void ClearAllitem(int _indexFrom = 0)
    {
        // Destroy takes effect at the end of the frame, so childCount does not shrink while the
        // loop runs.
        for (int i = _indexFrom; i < ScrollViewContent.childCount; i++)
        {
            Destroy(ScrollViewContent.GetChild(i).gameObject);
        }
    }

}
