/*
 * Drives the inbox popup. Init wires the buttons and fetches messages, ResponseInbox rebuilds the
 * shared MyInfo.INBOXES list from the server JSON, and UpdateInboxes redraws one item per entry.
 * Selecting an item swaps the list view for a detail view, and back swaps them again. Deleting
 * filters the message out locally, then asks the server and redraws. MyInfo.UNREAD_INBOX is a
 * shared badge counter that addNotification raises and Show zeroes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public class PopupInboxManager : MonoBehaviour
{
    private static PopupInboxManager instance;

    [SerializeField]
    private GameObject panel;

    [SerializeField]
    private Transform trsfPopup;

    [SerializeField]
    private GameObject inboxList;

    [SerializeField]
    private GameObject inboxDetail;

    [SerializeField]
    private Button btnExit;
    private BaseCallBack.onCallBack _exitOnClick;

    [SerializeField]
    private Button btnBack;

    [SerializeField]
    private GameObject objItemInbox;

    [SerializeField]
    private Transform trsfItemInboxParent;

    [SerializeField]
    private Text txtDetailFromName;

    [SerializeField]
    private Text txtDetailTitle;

    [SerializeField]
    private Text txtDetailDesc;

    [SerializeField]
    private Text txtNoMessage;

    [SerializeField]
    private Image ImgUnreadInbox;

    [SerializeField]
    private Text TxtUnreadInbox;

    /// <summary>
    /// Returns the cached instance. When none is set yet, it falls back to the inbox held by
    /// HomeViewV2's controller, or to HomeControllerV2's inbox when HomeViewV2.api is null. Awake
    /// then overwrites it with the live component.
    /// </summary>
    public static PopupInboxManager Instance
    {
        get
        {
            if (instance == null)
            {
                if (HomeViewV2.api != null)
                {
                    instance = HomeViewV2.api.Controller.Inbox;
                    return instance;
                }
                else
                {
                    instance = HomeControllerV2.api.Inbox;
                    return instance;
                }
            }
            else
                return instance;
        }
    }
    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Removing each listener before adding it keeps a repeated Init from subscribing a handler
    /// twice, so one click runs the handler once.
    /// </summary>
    public void Init(BaseCallBack.onCallBack _back)
    {
        txtNoMessage.gameObject.SetActive(false);
        btnExit.onClick.RemoveListener(BtnExitOnClick);
        btnExit.onClick.AddListener(BtnExitOnClick);
        _exitOnClick = _back;

        btnBack.onClick.RemoveListener(BtnBackOnClick);
        btnBack.onClick.AddListener(BtnBackOnClick);
        RequestInbox();
    }

    private void BtnExitOnClick()
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        _exitOnClick();
    }

    public void addNotification()
    {
        // Example: with UNREAD_INBOX at 2, the badge shows 3, and the count stays until Show
        // resets it.
        MyInfo.UNREAD_INBOX = MyInfo.UNREAD_INBOX + 1;
        TxtUnreadInbox.text = MyInfo.UNREAD_INBOX + string.Empty;
        TxtUnreadInbox.gameObject.SetActive(true);
        ImgUnreadInbox.gameObject.SetActive(true);
    }

    private void BtnBackOnClick()
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        btnBack.gameObject.SetActive(false);
        inboxDetail.SetActive(false);
        inboxList.SetActive(true);
    }

    /// <summary>
    /// Fills the detail view from the given Inbox and hides the list; BtnBackOnClick reverses this
    /// swap.
    /// </summary>
    public void BtnSelectOnClick(Inbox inbox)
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        txtDetailTitle.text = inbox.Title;
        txtDetailFromName.text = inbox.Author;
        txtDetailDesc.text = inbox.Content;

        inboxList.SetActive(false);
        inboxDetail.SetActive(true);
        btnBack.gameObject.SetActive(true);
    }

    public void BtnDeleteOnClick(string id)
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        print("inboxes count 1: " + MyInfo.INBOXES.Count);
        // Removes every entry with this Id before the server answers, so the redraw in
        // ResponseDeleteInbox already reflects the deletion.
        MyInfo.INBOXES = MyInfo.INBOXES.Where(x => !x.Id.Equals(id)).ToList();
        print("inboxes count 2: " + MyInfo.INBOXES.Count);

        RequestDelete(id);
    }

    private void ShowItemInbox(int index, Inbox inbox)
    {
        GameObject go = Instantiate(objItemInbox);
        go.transform.SetParent(trsfItemInboxParent);
        // Puts the item at the same position as its entry in MyInfo.INBOXES.
        go.transform.SetSiblingIndex(index);
        go.transform.localScale = Vector3.one;
        go.transform.position = Vector3.zero;

        ItemInboxView item = go.GetComponent<ItemInboxView>();
        item.Init(inbox);
        item.Show(index);
    }

    #region REQUEST

    public void RequestInbox()
    {
        Debug.LogError("RequestInbox nekkkkkkkkkkkkkkkkkkkkkkkkkkkkkkkkkkkkkkkkk");

        API.Instance.RequestInbox(ResponseInbox);
    }

    private void RequestDelete(string id)
    {
        print("RequestDelete " + id);
        API.Instance.RequestDeleteInbox(id, ResponseDeleteInbox);
    }

    #endregion

    #region RESPONSE

    private void ResponseInbox(string json)
    {
        print("ResponseInbox " + json);

        // Expects a top-level JSON array in which each element maps desc to Content and from_name
        // to Author. The list is replaced, not merged.
        JSONNode dataJson = JSONNode.Parse(json);
        MyInfo.INBOXES = new List<Inbox>();

        for (int i = 0; i < dataJson.Count; i++)
        {
            Inbox inbox = new Inbox();
            inbox.Id = dataJson[i]["id"].Value;
            inbox.Title = dataJson[i]["title"].Value;
            inbox.Content = dataJson[i]["desc"].Value;
            inbox.Author = dataJson[i]["from_name"].Value;
            // DateTime.Parse throws FormatException on an unparseable created_date, which stops
            // the loop before UpdateInboxes runs.
            inbox.CreatedDate = DateTime.Parse(dataJson[i]["created_date"].Value);
            MyInfo.INBOXES.Add(inbox);
        }

        UpdateInboxes();
    }

    private void ResponseDeleteInbox(string json)
    {
        // Ignores the response body and redraws from the local list that is already filtered.
        UpdateInboxes();
    }


    #endregion

    public void Show()
    {
        // Opening the popup counts as reading it: the counter is zeroed, the badge is hidden, and
        // the list view is shown instead of any leftover detail view.
        MyInfo.UNREAD_INBOX = 0;
        TxtUnreadInbox.gameObject.SetActive(false);
        ImgUnreadInbox.gameObject.SetActive(false);
        inboxDetail.SetActive(false);
        inboxList.SetActive(true);
        btnBack.gameObject.SetActive(false);

        panel.SetActive(true);
        // DoOpen animates trsfPopup open. Hide runs DoClose, whose callback OnHide turns the panel
        // off.
        GameHelper.DoOpen(trsfPopup, OnShow);
    }

    public void Hide()
    {
        GameHelper.DoClose(trsfPopup, OnHide);
    }

    void OnShow()
    {

    }

    void OnHide()
    {
        panel.SetActive(false);
    }

    private void UpdateInboxes()
    {
        // Destroy takes effect at the end of the frame, so childCount stays constant while this
        // loop walks the old items.
        for (int i = 0; i < trsfItemInboxParent.childCount; i++)
        {
            Destroy(trsfItemInboxParent.GetChild(i).gameObject);
        }

        for (int i = 0; i < MyInfo.INBOXES.Count; i++)
        {
            ShowItemInbox(i, MyInfo.INBOXES[i]);
        }

        // An empty list shows the no-message text instead.
        if (MyInfo.INBOXES.Count > 0)
            txtNoMessage.gameObject.SetActive(false);
        else
            txtNoMessage.gameObject.SetActive(true);
    }

}

/// <summary>
/// The message record built in ResponseInbox. Id is the key that BtnDeleteOnClick filters on.
/// </summary>
public class Inbox
{
    public string Id { get; set; }
    public string Title { get; set; }
    public string Content { get; set; }
    public string Author { get; set; }
    public DateTime CreatedDate { get; set; }
}
