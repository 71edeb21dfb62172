/*
 * Holds the lobby's widgets and forwards their clicks to a LobbyController given in Init. Room
 * rows for the fresher and junior levels are pooled in two lists: rows are created from a prefab
 * when needed, reused on later refreshes, and rows past the last room shown are hidden rather than
 * destroyed. The header shows the user's name, avatar and chips.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BaseCallBack;

/// <summary>The lobby's view: the user's header, the room lists of the two levels and the lobby's buttons.</summary>
public class LobbyView : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it points at the most recently woken LobbyView.
    /// </summary>
    public static LobbyView api;

    [SerializeField]
    private Text txtChipUser;
    [SerializeField]
    private Text txtUsername;
    [SerializeField]
    private Image imgAvatar;
    [SerializeField]
    private Text txtLevel;
    [SerializeField]
    private Image imgNameGame;
    [SerializeField]
    private GameObject objLoading;
    [SerializeField]
    private GameObject panelUI;
    [SerializeField]
    private GameObject panelFresher;
    [SerializeField]
    private GameObject panelJunior;
    [SerializeField]
    private GameObject objItemRoom;

    [SerializeField]
    private Button btnExit;
    [SerializeField]
    private Button btnAvatar;
    [SerializeField]
    private Button btnModule;
    [SerializeField]
    private Button btnShop;
    [SerializeField]
    private Button btnRank;
    [SerializeField]
    private Button btnCreateRoom;
    [SerializeField]
    private Button btnQuickGame;
    [SerializeField]
    private Button btnRefresh;
    [SerializeField]
    private Toggle toggleFresher;
    [SerializeField]
    private Toggle toggleJunior;
    [SerializeField]
    private InputField inputRoomId;
    [SerializeField]
    private Button btnEnter;

    private readonly List<ItemRoomView> lstFresher = new List<ItemRoomView>();
    private readonly List<ItemRoomView> lstJunior = new List<ItemRoomView>();
    private LobbyController Controller;

    void Awake()
    {
        api = this;
    }

    /// <summary>
    /// Toggles this view's own loading object, which is separate from LoadingManager's panel.
    /// </summary>
    public bool LOADING
    {
        set { objLoading.SetActive(value); }
    }

    /// <summary>
    /// Each call adds another listener to every button and toggle, so calling it twice makes one
    /// click reach the controller twice.
    /// </summary>
    public void Init(LobbyController _controller)
    {
        Controller = _controller;

        btnExit.onClick.AddListener(Controller.ExitOnClick);
        btnAvatar.onClick.AddListener(Controller.BtnAvatarOnClick);
        btnModule.onClick.AddListener(Controller.ModuleOnClick);
        btnShop.onClick.AddListener(Controller.ShopOnClick);
        btnRank.onClick.AddListener(Controller.BtnAchivementOnClick);
        btnCreateRoom.onClick.AddListener(Controller.CreateRoomOnClick);
        btnQuickGame.onClick.AddListener(Controller.QuickGameOnClick);
        btnRefresh.onClick.AddListener(Controller.BtnRefreshOnClick);
        toggleFresher.onValueChanged.AddListener(Controller.ToggleFresher);
        toggleJunior.onValueChanged.AddListener(Controller.ToggleJunior);
        // The field is read when Enter is clicked, not when Init runs.
        btnEnter.onClick.AddListener(() => Controller.BtnEnterOnClick(inputRoomId.text));
    }

    public Text getTxtChipUser()
    {
        return txtChipUser;
    }

    public Text GetTxtLevel()
    {
        return txtLevel;
    }

    public void ShowInfoUser(string _name, string _chip, Sprite _avatar)
    {
        txtUsername.text = _name;
        txtChipUser.text = _chip;
        imgAvatar.sprite = _avatar;
    }

    public void UpdateAvatar()
    {
        imgAvatar.sprite = DataHelper.GetAvatar(MyInfo.AvatarName);
    }

    public void UpdateChipUser(long _chip, long _gold)
    {
        ShowChip(_chip);
    }

    public void ShowChip(long _chip)
    {
        txtChipUser.text = Utilities.GetStringMoneyByLong(_chip, false);
    }

    public void ShowName(Sprite _spr)
    {
        imgNameGame.sprite = _spr;
    }

    public void SetEnablePanelUI(bool _enable)
    {
        panelUI.SetActive(_enable);
    }

    public void SetEnablePanelFresher(bool _enable)
    {
        panelFresher.SetActive(_enable);
    }

    public void SetEnablePanelJunior(bool _enable)
    {
        panelJunior.SetActive(_enable);
    }

    /// <summary>Hides the rows of a level from an index on; level 3 has no list.</summary>
    public void ClearEmptyRooms(int _level, int _fromIndex)
    {
        // Level 1 is the fresher list and level 2 the junior list; any other level leaves
        // everything untouched.
        List<ItemRoomView> rooms = _level == 1 ? lstFresher : _level == 2 ? lstJunior : null;
        if (rooms == null)
            return;
        // Rows are kept for reuse: with eight fresher rows and five rooms, ClearEmptyRooms(1, 5)
        // hides rows 5 to 7.
        for (int i = _fromIndex; i < rooms.Count; i++)
            rooms[i].gameObject.SetActive(false);
    }

    public void AddItemRoomFresherView(int _index, ItemRoomInfo _room, bool _isPass, onCallBackInt _callBack)
    {
        AddItemRoomView(lstFresher, panelFresher.transform, _index, _room, _isPass, _callBack);
    }

    public void AddItemRoomJuniorView(int _index, ItemRoomInfo _room, bool _isPass, onCallBackInt _callBack)
    {
        AddItemRoomView(lstJunior, panelJunior.transform, _index, _room, _isPass, _callBack);
    }

    /// <summary>Shows a room in the row at the index, making the row from the prefab the first time.</summary>
    private void AddItemRoomView(List<ItemRoomView> _rooms, Transform _parent, int _index, ItemRoomInfo _room, bool _isPass, onCallBackInt _callBack)
    {
        // Rows are only appended one at a time, so the index may be at most the current count;
        // with three rows, index 3 adds a fourth, while index 5 would add one and then fail on the
        // lookup.
        if (_index >= _rooms.Count)
        {
            GameObject go = Instantiate(objItemRoom);
            go.transform.SetParent(_parent);
            // SetParent keeps world scale by default, so the local scale is reset to show the
            // prefab at its own size.
            go.transform.localScale = Vector3.one;
            ItemRoomView item = go.GetComponent<ItemRoomView>();
            item.Init();
            _rooms.Add(item);
        }
        // The row may have been hidden by ClearEmptyRooms on an earlier refresh.
        _rooms[_index].gameObject.SetActive(true);
        // The second argument is true for odd rows: 1, 3, 5 and so on.
        _rooms[_index].Show(_room, _index % 2 == 1, _isPass, _callBack);
    }
}
