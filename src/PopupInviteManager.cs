/*
 * The invite list of a game room. The room opens it with its refresh and close handlers and asks the
 * server for the players it may invite ("44"); ShowItems lists the answer, one item a player with
 * name and chips. Tapping an item hands the player's sfs id to the room's ItemPlayerInviteOnClick.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupInviteManager : MonoBehaviour
{
    [SerializeField]
    private GameObject panel;
    [SerializeField]
    private Transform content;
    /// <summary>A Button whose children 0 and 1 are the name and chip Texts.</summary>
    [SerializeField]
    private GameObject itemPrefab;
    [SerializeField]
    private Button btnRefresh;
    [SerializeField]
    private Button btnClose;

    private BaseCallBack.onCallBack refreshOnClick;
    private BaseCallBack.onCallBack closeOnClick;

    public void Init()
    {
        btnRefresh.onClick.AddListener(BtnRefreshOnClick);
        btnClose.onClick.AddListener(BtnCloseOnClick);
    }

    public void Show(BaseCallBack.onCallBack _refresh, BaseCallBack.onCallBack _close)
    {
        refreshOnClick = _refresh;
        closeOnClick = _close;
        ClearItems();
        panel.SetActive(true);
    }

    /// <summary>"ui": the players joined by '$', each sfsId#userId#name#chip#... as in a room's seat list.</summary>
    public void ShowItems(GamePacket _param)
    {
        ClearItems();
        string data = _param.GetString("ui");
        if (string.IsNullOrEmpty(data))
            return;
        foreach (string player in data.Split('$'))
        {
            string[] info = player.Split('#');
            int sfsId = int.Parse(info[0]);
            GameObject item = Instantiate(itemPrefab);
            item.transform.SetParent(content, false);
            item.SetActive(true);
            item.transform.GetChild(0).GetComponent<Text>().text = info[2];
            item.transform.GetChild(1).GetComponent<Text>().text = Utilities.GetStringMoneyByLong(long.Parse(info[3]));
            item.GetComponent<Button>().onClick.AddListener(() => ItemOnClick(sfsId));
        }
    }

    public void Hide()
    {
        panel.SetActive(false);
    }

    private void ClearItems()
    {
        foreach (Transform item in content)
            Destroy(item.gameObject);
    }

    private void ItemOnClick(int _sfsId)
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        SendMessageUpwards("ItemPlayerInviteOnClick", _sfsId, SendMessageOptions.DontRequireReceiver);
    }

    private void BtnRefreshOnClick()
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        refreshOnClick();
    }

    private void BtnCloseOnClick()
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        closeOnClick();
    }
}
