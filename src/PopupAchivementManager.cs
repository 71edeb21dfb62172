/*
 * Shows two leaderboards in one popup: a list ranked by chips, and a per-event win/lose list whose
 * toggle label comes from the response. Init must run first; it wires the exit button to the
 * caller's callback and lets the two toggles switch between the panels. Enabling the popup
 * requests both lists from API. Each response parses JSON, fills rows by index under a parent
 * transform, reusing existing children, and then destroys any rows past the new count. The loading
 * indicator covers only the chip request and is cleared when that response arrives, whether or not
 * it holds data.
 */
using System;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public class PopupAchivementManager : MonoBehaviour
{
    [SerializeField] private GameObject panel = null;
    [SerializeField] private Toggle toggleTopRich;
    [SerializeField] private Toggle toggleTopWin;
    [SerializeField] private Toggle toggleTopWinEvent;
    // TopRich
    [SerializeField] private GameObject panelTopRich = null;
    [SerializeField] private GameObject panelTopEvent = null;
    // Item
    [SerializeField] private GameObject objItemTopRich = null;
    [SerializeField] private GameObject objItemTopEvent = null;
    [SerializeField] private GameObject ToggleTopEvent = null;
    [SerializeField] private Text txtToggleTopEvent = null;
    [SerializeField] private Transform trsfRichParent = null;
    [SerializeField] private Transform trsfEventParent = null;
    [SerializeField] private Button btnExit = null;
    [SerializeField] private GameObject Loading = null;
    /// <summary>
    /// Set by Init but not read anywhere in this class.
    /// </summary>
    bool isFirst;
    private string json = string.Empty;

    /// <summary>
    /// Supplied by Init and run by the exit button.
    /// </summary>
    BaseCallBack.onCallBack _backOnClick;
    public void Init(BaseCallBack.onCallBack _back)
    {
        isFirst = true;
        btnExit.onClick.AddListener(BtnExitOnClick);
        _backOnClick = _back;
        toggleTopRich.onValueChanged.AddListener(TogglePanelOnChange);
        toggleTopWinEvent.onValueChanged.AddListener(TogglePanelOnChange);
    }
    /// <summary>
    /// Write-only switch for the loading overlay object.
    /// </summary>
    public bool LOADING
    {
        set
        {
            this.Loading.SetActive(value);
        }
    }

    void BtnExitOnClick()
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        _backOnClick.Invoke();
    }

    /// <summary>
    /// Each time the popup is enabled, both lists are requested again, so the rows are refreshed on
    /// every opening.
    /// </summary>
    public void SetEnable(bool _enable)
    {
        panel.SetActive(_enable);
        if (_enable)
        {
            this.RequestTopRich();
            this.RequestTopWinEvent();
        }
    }

    private void ShowItemTopRich(int _index, string _name, long _chip)
    {
        ItemTopChipView itemTopChipView;
        // Rows are reused by position. With 3 children and a 5-entry response, indices 0 to 2
        // reuse existing rows and 3 to 4 are instantiated. SetSiblingIndex keeps the new row at
        // its rank.
        if (_index >= trsfRichParent.childCount)
        {
            GameObject _obj = Instantiate(objItemTopRich);
            _obj.transform.SetParent(trsfRichParent);
            _obj.transform.SetSiblingIndex(_index);
            _obj.transform.localScale = Vector3.one;
            _obj.transform.position = Vector3.zero;
            itemTopChipView = _obj.GetComponent<ItemTopChipView>();
        }
        else
        {
            itemTopChipView = trsfRichParent.GetChild(_index).GetComponent<ItemTopChipView>();
        }
        // Init runs on reused rows as well, before Show writes the new values.
        itemTopChipView.Init();
        itemTopChipView.Show(_index, _name, _chip);
    }

    private void ShowItemTopWinEvent(int _index, string _name, int _win, int _lose)
    {
        ItemTopWinEventView itemTopWinEventView;
        if (_index >= trsfEventParent.childCount)
        {
            var _obj = Instantiate(objItemTopEvent);
            _obj.transform.SetParent(trsfEventParent);
            _obj.transform.SetSiblingIndex(_index);
            _obj.transform.localScale = Vector3.one;
            _obj.transform.position = Vector3.zero;
            itemTopWinEventView = _obj.GetComponent<ItemTopWinEventView>();
        }
        else
        {
            itemTopWinEventView = trsfEventParent.GetChild(_index).GetComponent<ItemTopWinEventView>();
        }
        itemTopWinEventView.Init();
        itemTopWinEventView.Show(_index, _name, _win, _lose);
    }

    /// <summary>
    /// Removes rows left over from a longer earlier list. With 5 children and a count of 3,
    /// children 3 and 4 are destroyed. Unity's Destroy takes effect at the end of the frame, so
    /// childCount does not shrink during the loop.
    /// </summary>
    private void ClearitemTopRich(int _indexFrom)
    {
        for (int i = _indexFrom; i < trsfRichParent.childCount; i++)
        {
            Destroy(trsfRichParent.GetChild(i).gameObject);
        }
    }

    private void ClearitemTopWinEvent(int _indexFrom)
    {
        for (int i = _indexFrom; i < trsfEventParent.childCount; i++)
        {
            Destroy(trsfEventParent.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// The handler receives both on and off events. Only the turning-on event acts, and it then
    /// sets each panel to match its own toggle.
    /// </summary>
    void TogglePanelOnChange(bool _enable)
    {
            if (!_enable) return;
            this.panelTopRich.SetActive(this.toggleTopRich.isOn);
            this.panelTopEvent.SetActive(this.toggleTopWinEvent.isOn);
    }

    void RequestTopRich()
    {
        API.Instance.RequestTopChip(this.RspTopRich);
        // The overlay is turned off again in RspTopRich on both of its paths.
        LOADING = true;
    }

    void RequestTopWinEvent()
    {
        API.Instance.RequestTopWinEvent(this.RspTopWinEvent);
    }

    void RspTopWinEvent(string _json)
    {
        JSONNode _node = JSONNode.Parse(_json);   
        // An empty or unparsable response leaves the event rows and toggle label unchanged.
        if (_node == null || String.IsNullOrEmpty(_node.ToString()))
            return;
        
        Debug.Log("RSP ___ EVENT TOP:\n" + _node.ToString());
        
        // The "game" field becomes the text of the event toggle.
        string name = _node["game"];
        this.txtToggleTopEvent.text = name;
        
        JSONNode _data = _node["data"];
        for (int i = 0; i < _data.Count; i++)
        {
            string _name = _data[i]["username"].Value;
            int _win = _data[i]["win"].AsInt;
            int _lose = _data[i]["lose"].AsInt;
            this.ShowItemTopWinEvent(i, _name, _win, _lose);
        }
        
        // Rows at or past the response count are removed, so the list matches the latest data.
        this.ClearitemTopWinEvent(_data.Count);
    }
    
    void RspTopRich(string _json)
    {
        JSONNode _node = JSONNode.Parse(_json);
        if (_node == null || String.IsNullOrEmpty(_node.ToString()))
        {
            LOADING = false;
            return;
        }

        JSONNode _data = _node["data"];
        Debug.Log(_data.Count + " - " + _data.ToString());
        for (int i = 0; i < _data.Count; i++)
        {

            string _name = _data[i]["username"].Value;
            long _chip;
            // If the chip string fails to parse, TryParse leaves _chip at 0 and the row shows 0.
            long.TryParse(_data[i]["items"]["chip"].Value, out _chip);
            this.ShowItemTopRich(i, _name, _chip);
        }

        this.ClearitemTopRich(_data.Count);
        LOADING = false;
    }
}
