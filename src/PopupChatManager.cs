/*
 * Drives the in-game chat popup and the chat bubbles shown at each seat. Button and item clicks
 * build a message of sender id, chat type and payload joined by '#', and send it as a public
 * message through SFS. RspChat parses incoming messages of the same shape and shows an emoji or
 * text bubble at the given position. Init runs from Awake: it wires the listeners, fills the emoji
 * and quick-chat grids and sizes the per-position coroutine lists, so it must run before RspChat.
 * A coroutine hides each bubble after TIME_CHAT seconds, and a newer message at the same position
 * first stops the older coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PopupChatManager : MonoBehaviour
{
    [SerializeField]
    private GameObject panel;
    [SerializeField]
    private GameObject popupChat;
    [SerializeField]
    private GameObject panelBg;
    [SerializeField]
    private GameObject panelEmotion;
    [SerializeField]
    private GameObject panelQuick;
    [SerializeField]
    private Transform trsfEmotionParent;
    [SerializeField]
    private Transform trsfQuickParent;
    [SerializeField]
    private Toggle toggleEmotion;
    [SerializeField]
    private Toggle toggleQuick;
    [SerializeField]
    private InputField inputChat;
    [SerializeField]
    private Button btnSendChat;
    [SerializeField]
    private Button btnClose;
    [SerializeField]
    private Button btnChat;
    [SerializeField]
    private List<Transform> lstObjChatEmotion;
    [SerializeField]
    private List<Text> lstObjChatText;
    /// <summary>
    /// Holds one hide-coroutine slot per seat position, null until a bubble has been started there;
    /// emoji and text bubbles keep separate slots.
    /// </summary>
    private List<Coroutine> lstThreadChatEmotion;
    /// <summary>
    /// Quick and free text share this list, so a quick chat replaces a free-text bubble at the same
    /// position, and the reverse.
    /// </summary>
    private List<Coroutine> lstThreadChatText;

    public static PopupChatManager instance;
    /// <summary>
    /// Sets how many seconds a bubble stays visible, which equals the emoji tween's three
    /// one-second loops.
    /// </summary>
    const float TIME_CHAT = 3f;
    /// <summary>
    /// Separates the fields of the chat message format; only its first character is used when
    /// splitting.
    /// </summary>
    const string _Z_ = "#";
    /// <summary>
    /// Twelve fixed phrases, addressed by index 0 to 11 in quick-chat messages, so sender and
    /// receiver must hold the same list in the same order.
    /// </summary>
    private List<string> lstQuickChat = new List<string>() {
        "Chào người mới!",
        "Nhanh lên nào!",
        "Thua đi cưng!",
        "Ahihi...!!!",
        "Cho chết! Hihi.",
        "Tạm biệt!",
        "Mày hả bưởi!",
        "Cẩn thận nhé! ^^",
        "Sợ chưa?",
        "Bài đen quá!",
        "Có hàng, có hàng...!",
        "Xui rồi :("
    };

    void Awake()
    {
        Init();
    }

    private List<Animator> lstAnim = new List<Animator>();
    public void Init()
    {
        PopupChatManager.instance = this;
        toggleEmotion.onValueChanged.AddListener(OnToggleEmotion);
        btnSendChat.onClick.AddListener(BtnSendChatOnClick);
        btnClose.onClick.AddListener(BtnCloseOnClick);
        btnChat.onClick.AddListener(BtnChatOnClick);

        lstThreadChatEmotion = new List<Coroutine>();
        lstThreadChatText = new List<Coroutine>();
        // Each child's order in trsfEmotionParent gives its emoji id, which is both the sprite
        // index and the payload sent, so lstSpriteEmotion needs at least as many entries as there
        // are children.
        for (int i = 0; i < this.trsfEmotionParent.childCount; i++)
        {
            this.trsfEmotionParent.GetChild(i).GetComponent<ItemIdView>().Init(i, ItemChatEmotionOnClick);
            this.trsfEmotionParent.GetChild(i).GetComponent<Image>().sprite = GetSprite(i);
        }
        // Any quick-chat child past the end of lstQuickChat gets the "..." placeholder from
        // GetText.
        for (int i = 0; i < this.trsfQuickParent.childCount; i++)
        {
            var item = this.trsfQuickParent.GetChild(i).GetComponent<ItemIdView>();
            item.Init(i, ItemQuickChatOnClick);
            item.InitText(GetText(i));
        }
        // Pre-fills both lists with null so RspChat can index any position below
        // lstObjChatEmotion.Count; that count therefore also bounds the positions for text
        // bubbles.
        for (int i = 0; i < lstObjChatEmotion.Count; i++)
        {
            lstThreadChatEmotion.Add(null);
            lstThreadChatText.Add(null);
        }
        // The popup starts closed and opens only through btnChat.
        Hide();
    }

    void BtnChatOnClick()
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        Show();
    }

    /// <summary>
    /// Switches between the emoji and quick-chat panels; only toggleEmotion is listened to, so
    /// turning it off shows the quick panel.
    /// </summary>
    void OnToggleEmotion(bool _enable)
    {
        panelEmotion.SetActive(_enable);
        panelQuick.SetActive(!_enable);
    }

    public void Show()
    {
        this.popupChat.SetActive(true);
        btnClose.gameObject.SetActive(true);
        // Clears any leftover draft each time the popup opens.
        inputChat.text = string.Empty;
    }

    public void Hide()
    {
        btnClose.gameObject.SetActive(false);
        this.popupChat.SetActive(false);
    }

    void BtnSendChatOnClick()
    {
        SoundManager.PlaySound("Sounds/Common/Click");

        // Empty input is dropped and the popup stays open; text made only of whitespace is still
        // sent.
        if (string.IsNullOrEmpty(inputChat.text))
            return;
        RqChatFree(this.inputChat.text);
        Hide();
    }

    void ItemChatEmotionOnClick(int _id)
    {
        SoundManager.PlaySound("Sounds/Common/Click");

        RqChatEmotion(_id);
        Hide();
    }

    void ItemQuickChatOnClick(int _index)
    {
        this.RqQuickChat(_index);
        Hide();
    }
    /*
        int id, chat_type, index_chat
    */
    #region == SFS ==============================================
    private void RqChatEmotion(int _id)
    {
        int id = MyInfo.SFS_ID;//_id.type.index_chat
        int chat_type = 0;
        // Example: SFS_ID 17 picking emoji 4 sends "17#0#4".
        string msg = string.Concat(id.ToString(), _Z_, chat_type, _Z_, _id.ToString());
        SFS.Instance.SendPublicMsg(msg);
    }

    private void RqQuickChat(int _index)//_index: [0: 11]
    {
        int id = MyInfo.SFS_ID;//_id.type.index_chat
        int chat_type = 1;
        string msg = string.Concat(id.ToString(), _Z_, chat_type, _Z_, _index.ToString());
        SFS.Instance.SendPublicMsg(msg);
    }

    private void RqChatFree(string _msg)
    {//_msg: text
        int id = MyInfo.SFS_ID;//_id.type.index_chat
        int chat_type = 2;
        // Free text is appended as typed, so it may contain '#'; the three-way split in RspChat
        // keeps it whole.
        string msg = id.ToString() + _Z_ + chat_type + _Z_ + _msg;
        SFS.Instance.SendPublicMsg(msg);
    }

    public void RspChat(int _position, string _msg)
    {
        // Splitting into at most three parts leaves any '#' inside free text alone:
        // "17#2#hi#there" gives "17", "2" and "hi#there". A non-numeric id or type throws, types
        // other than 0 to 2 are ignored, and the parsed id is not used further.
        string[] lst_msg = _msg.Split(new char[] { _Z_[0] }, 3);//_id.chat_type.index_chat
        int id = int.Parse(lst_msg[0]);
        int chat_type = int.Parse(lst_msg[1]);
        if (chat_type == 0)
        {
            int index_chat = int.Parse(lst_msg[2]);
            print("position: " + _position);
            // Stopping the previous coroutine keeps its pending hide from closing the new bubble
            // early.
            if (lstThreadChatEmotion[_position] != null)
            {
                StopCoroutine(lstThreadChatEmotion[_position]);
            }
            lstThreadChatEmotion[_position] = StartCoroutine(ShowChatEmotion(index_chat, _position));
        }
        else if (chat_type == 1)
        {
            int index_chat = int.Parse(lst_msg[2]);
            if (lstThreadChatText[_position] != null)
            {
                StopCoroutine(lstThreadChatText[_position]);
            }
            lstThreadChatText[_position] = StartCoroutine(ShowChatQuick(index_chat, _position));
        }
        else if (chat_type == 2)
        {
            string text = lst_msg[2];
            if (lstThreadChatText[_position] != null)
            {
                StopCoroutine(lstThreadChatText[_position]);
            }
            lstThreadChatText[_position] = StartCoroutine(ShowChatFree(text, _position));
        }
    }

    private IEnumerator ShowChatEmotion(int _index, int _position)
    {
        // An out-of-range index ends the coroutine at once without showing anything.
        if (_index > -1 && _index < this.lstSpriteEmotion.Count)
        {
            this.lstObjChatEmotion[_position].localScale = new Vector3(3, 3, 0);
            this.lstObjChatEmotion[_position].gameObject.SetActive(true);
            this.lstObjChatEmotion[_position].GetComponent<Image>().sprite = GetSprite(_index);
            Debug.Log("Index: " + (_index + 1));
            // twChatEmotion is one field for all positions; once any emoji tween exists, DOKill
            // stops the tweens on this position's transform and restores the base scale of 3
            // before the new punch.
            if (twChatEmotion != null)
            {
                this.lstObjChatEmotion[_position].DOKill();
                this.lstObjChatEmotion[_position].transform.localScale = new Vector3(3, 3, 0);
            }

            // A punch of 0.5 over one second with one vibration, looped three times, lasts about
            // three seconds, the same as TIME_CHAT.
            twChatEmotion = this.lstObjChatEmotion[_position].transform.DOPunchScale(new Vector3(0.5f, 0.5f, 1), 1, 1, 1).SetLoops(3);
            yield return new WaitForSeconds(TIME_CHAT);
            this.HideChatEmotion(_position);
        }
    }

    private void HideChatEmotion(int _position)
    {
        this.lstObjChatEmotion[_position].gameObject.SetActive(false);
    }

    private IEnumerator ShowChatQuick(int _index, int _position)
    {//0:11
        // An out-of-range index shows nothing, even though GetText would supply "...".
        if (_index > -1 && _index < this.lstQuickChat.Count)
        {
            this.lstObjChatText[_position].gameObject.SetActive(true);
            this.lstObjChatText[_position].text = GetText(_index);
            yield return new WaitForSeconds(TIME_CHAT);
            this.HideChatQuick(_position);
        }
    }

    public void HideChatQuick(int _position)
    {
        this.lstObjChatText[_position].gameObject.SetActive(false);
    }

    private IEnumerator ShowChatFree(string _msg, int _position)
    {
        this.lstObjChatText[_position].gameObject.SetActive(true);
        this.lstObjChatText[_position].text = _msg;
        yield return new WaitForSeconds(TIME_CHAT);
        this.HideChatFree(_position);
    }
    public void HideChatFree(int _position)
    {
        this.lstObjChatText[_position].gameObject.SetActive(false);
    }
    #endregion ======================================================

    void BtnCloseOnClick()
    {
        SoundManager.PlaySound("Sounds/Common/Click");

        Hide();
    }

    /// <summary>
    /// Runs _callBack once after _time seconds, 3 by default, as a coroutine on this component;
    /// deactivating the GameObject cancels it.
    /// </summary>
    private void Wait(BaseCallBack.onCallBack _callBack, float _time = 3.0f)
    {
        StartCoroutine(WaitThread(_time, _callBack));
    }

    private IEnumerator WaitThread(float _time, BaseCallBack.onCallBack _callBack)
    {
        yield return new WaitForSeconds(_time);
        _callBack();
    }

    [SerializeField]
    private List<Sprite> lstSpriteEmotion;
    Tween twChatEmotion;
    private Sprite GetSprite(int _index)
    {
        // Indexes the list directly, unlike GetText, so an index outside lstSpriteEmotion throws.
        return this.lstSpriteEmotion[_index];
    }

    private string GetText(int _index)
    {
        if (_index < 0 || _index >= this.lstQuickChat.Count)
            return "...";
        else
            return this.lstQuickChat[_index];
    }

    public void OnResponsePublicMessage(string _msg)
    {

    }
}
