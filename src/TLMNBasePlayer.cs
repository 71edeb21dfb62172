/*
 * The seat base of the card rooms: the widgets every seat has, the player's values from the server
 * string, the avatar download and the turn timer, which fills the timer image from fillFrom to full
 * over the turn's seconds. A seat that sends cards puts them on the room's table; at the end of a
 * game it shows whether it won or lost.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class TLMNBasePlayer : MonoBehaviour, ITLMNPlayer
{
    public TLMNRoomController controller;
    public GameObject cardGroup;
    public GameObject sampleCard;
    public Text txtLevel;
    public Text gold;
    public Text moneyText;
    public Image rankImage;
    public Image immediateWinImage;

    [SerializeField]
    protected Image timerImage;
    [SerializeField]
    protected Image timerBackground;
    [SerializeField]
    protected float fillFrom;
    [SerializeField]
    protected Image avatar;
    [SerializeField]
    protected Image avatarBoder;
    [SerializeField]
    protected Image inviteBtn;
    [SerializeField]
    protected Text displayName;
    [SerializeField]
    protected GameObject focusPlayer;
    [SerializeField]
    protected Image resultImage;
    [SerializeField]
    protected Sprite winSprite;
    [SerializeField]
    protected Sprite loseSprite;

    [HideInInspector]
    public int sfsId = -1;
    [HideInInspector]
    public string userId;
    [HideInInspector]
    public long chip;
    [HideInInspector]
    public int level;

    public abstract void SetInfo(string[] info);
    public abstract void Reset();
    public abstract void StopCountDownTime();

    /// <summary>The timer sends each fill to the seat's UpdateTime; StopCountDownTime stops it with iTween.Stop.</summary>
    public virtual void CountDownTime()
    {
        timerBackground.gameObject.SetActive(true);
        Hashtable args = new Hashtable();
        args.Add("from", fillFrom);
        args.Add("to", 1f);
        args.Add("time", (float)TLMNRoomInfo.TIME);
        args.Add("onupdate", "UpdateTime");
        iTween.ValueTo(gameObject, args);
    }

    public virtual void SendCard(List<Card> cards)
    {
        controller.SortSendCards(cards);
    }

    public virtual void hideResult()
    {
        resultImage.enabled = false;
        immediateWinImage.gameObject.SetActive(false);
    }

    /// <summary>A gain shows the win sprite, a loss the lose one, no change nothing.</summary>
    public void setResult(long money)
    {
        resultImage.sprite = money > 0 ? winSprite : loseSprite;
        resultImage.enabled = money != 0;
    }

    protected IEnumerator UpdateAvatarThread(string _url, Image _avatar)
    {
        return BasePlayerView.UpdateAvatarThread(_url, _avatar);
    }
}
