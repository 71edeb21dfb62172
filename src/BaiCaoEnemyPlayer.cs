/*
 * Drives an opponent's seat in the card game. SetInfo fills the seat from a server string array
 * and loads the avatar, and ExitRoom empties the seat again. The `actived` flag links the two:
 * while it is false, tapping the avatar (which then shows the invite icon) asks the controller to
 * open an invite. SortCard lays out the seat's cards with an iTween move. Reset hands every card
 * back to the controller's deck for the next round.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using Sfs2X.Entities;

public class BaiCaoEnemyPlayer : BaiCaoBasePlayer
{
    private const int CARD_WIDTH = 56;
    private const int CARD_HEIGHT = 40;

    public GameObject enemyInfo;
    [HideInInspector]
    public bool actived = false;
    [SerializeField]
    private Sprite inviteIcon;
    private Vector3 moneyTextPos;
    /// <summary>
    /// The money text's starting position is saved here so Reset can put it back after it has
    /// moved.
    /// </summary>
    void Awake()
    {
        avatar.gameObject.GetComponent<Button>().onClick.AddListener(() => SendInviteRequest());
        moneyTextPos = moneyText.transform.localPosition;
    }
    public void UpdateTime(float newValue)
    {
        timerImage.fillAmount = newValue;
    }
    /// <summary>
    /// The invite is sent only for an empty seat; DontRequireReceiver keeps the call from failing
    /// when the controller has no BtnInviteOnClick.
    /// </summary>
    private void SendInviteRequest()
    {
        if (!actived)
        {
            controller.SendMessage("BtnInviteOnClick", SendMessageOptions.DontRequireReceiver);
        }
    }
    public override void StopCountDownTime()
    {
        focusPlayer.SetActive(false);
        // Passing true to iTween.Stop also stops tweens running on child objects, such as card
        // moves.
        iTween.Stop(gameObject, true);

        timerBackground.gameObject.SetActive(false);

    }
    /// <summary>
    /// Indexes other than 0, 1 and 2 are ignored.
    /// </summary>
    public void showSampleCardByIndex(int index)
    {
        if (index == 0)
        {
            sampleCard.SetActive(true);
        }else
        if (index == 1)
        {
            sampleCard1.SetActive(true);
        }else
        if (index == 2)
        {
            sampleCard2.SetActive(true);
        }
    }
    /// <summary>
    /// The info layout is [0] sfs id, [1] user id, [2] name, [3] chip, [4] avatar, [6] level. Fewer
    /// than seven entries, or non-numeric ids, chips or levels, throw before the seat is marked
    /// active.
    /// </summary>
    public override void SetInfo(string[] info)
    {
        hideSampleCard();
        enemyInfo.SetActive(true);
        this.sfsId = int.Parse(info[0]);
        this.userId = info[1];
        this.chip = long.Parse(info[3]);
        string name = info[2];
        string avt = info[4];
        string url = info[5];
        level = int.Parse(info[6]);
        txtLevel.text = info[6];
        Debug.LogError("txtLevel.text=====" + info[6]);

        displayName.text = name;

        gold.text = Utilities.GetStringMoneyByLong(this.chip);

        avatar.gameObject.SetActive(true);
        // When no login type is stored, the value read is -1. A Facebook login on the local
        // player's own seat downloads the avatar from its URL. Any other avatar containing "http"
        // is also downloaded, and the rest are looked up by name.
        LoginType type = (LoginType)PlayerPrefs.GetInt("LoginType", -1);
        if (MyInfo.SFS_ID == sfsId)
        {
            if (type != LoginType.Facebook)
            {
                avatar.sprite = DataHelper.GetAvatar(avt);
            }
            else
                StartCoroutine(UpdateAvatarThread(avt, avatar));
        }
        else if (avt.Contains("http"))
        {
            StartCoroutine(UpdateAvatarThread(avt, avatar));
        }
        else
        {
            avatar.sprite = DataHelper.GetAvatar(avt);
        }
        avatarBoder.gameObject.SetActive(true);
        actived = true;

        if (inviteBtn != null)
        {
            inviteBtn.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// The layout is chosen by object name with a 36-unit step. Example with 3 cards and a group x
    /// of 0: Enemy1 starts at -108, so the cards sit at -108, -72 and -36 and end at the group.
    /// Enemy2 starts at -(3/2)*36 = -36 because of integer division, giving -36, 0 and 36. Other
    /// seats start at 0.
    /// </summary>
    public void SortCard()
    {
        string name = gameObject.name;
        Vector3 pos = cardGroup.transform.position;
        float width = 36;
        float startX;
        if (name.Equals("Enemy1"))
        {
            startX = pos.x - cardGroup.transform.childCount * width;
        }else
        if (name.Equals("Enemy2"))
        {
            startX = pos.x - (cardGroup.transform.childCount / 2) * width;
        }else
        {
            startX = pos.x;
        }
        Hashtable optionalArgs = new Hashtable();
        optionalArgs.Add("time", fillFrom);
        optionalArgs.Add("position", null);
        optionalArgs.Add("easetype", iTween.EaseType.linear);
        optionalArgs.Add("islocal", true);
        foreach (Transform child in cardGroup.transform)
        {
            optionalArgs["position"] = new Vector3(startX, pos.y);
            iTween.MoveTo(child.gameObject, optionalArgs);
            Card card = child.GetComponent<Card>();
            if (card != null)
            {
                // Hiding the back sprite shows each card's face as it moves into place.
                card.setBackCardActive(false);
            }
            startX += width;
        }
    }
    public void hideSampleCard()
    {
        sampleCard.SetActive(false);
        sampleCard1.SetActive(false);
        sampleCard2.SetActive(false);
    }
    public override void Reset()
    {
        txtPoint.text = string.Empty;
        moneyText.text = string.Empty;
        moneyText.gameObject.transform.localPosition = moneyTextPos;
        immediateWinImage.gameObject.SetActive(false);
        rankImage.enabled = false;
        sampleCard.SetActive(false);
        sampleCard1.SetActive(false);
        sampleCard2.SetActive(false);
        Vector3 fakePos = new Vector3(-400, -400);

        // The children are copied to a list first, because reparenting them while enumerating the
        // transform would change the collection being walked.
        List<Transform> children = new List<Transform>();
        //Reset cards
        foreach (Transform child in cardGroup.transform)
        {
            children.Add(child);
        }
        foreach (Transform child in children)
        {
            child.SetParent(controller.deck.transform);
            child.localScale = Vector3.one;
            // Each returned card is parked at local (-400, -400) inside the deck, with its scale
            // restored.
            child.localPosition = fakePos;
        }
    }
    public void ExitRoom()
    {
        // Clearing actived together with the invite icon makes the avatar click send an invite
        // again. An sfsId of -1 marks the seat as empty.
        actived = false;
        enemyInfo.SetActive(false);
        sampleCard.SetActive(false);
        avatar.sprite = inviteIcon;
        avatarBoder.gameObject.SetActive(false);
        if (inviteBtn != null)
        {
            inviteBtn.gameObject.SetActive(false);
        }
        displayName.text = string.Empty;
        moneyText.text = string.Empty;
        gold.text = string.Empty;
        sfsId = -1;
    }
}
