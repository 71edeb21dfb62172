/*
 * Drives the local player's seat. It keeps the player's cards and current selection, shows the
 * turn timer and plays a countdown sound near the end of the turn. It lays cards out in a centered
 * row 100 units apart, either tweened or placed at once. SetInfo fills the seat from a server
 * string array, StopCountDownTime ends the turn display, and Reset hands the cards back to the
 * controller's deck for the next round.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Sfs2X.Entities;

public class BaiCaoPlayer : BaiCaoBasePlayer
{
    private const int CARD_WIDTH = 100;
    public GameObject passBtn;
    [HideInInspector]
    public Dictionary<int, Card> cards;
    [HideInInspector]
    public List<Card> currentSelectCards;
    [HideInInspector]
    public int serverPosition;
    [HideInInspector]
    public int currentRecomendIndex = 0;
    private Vector3 moneyTextPos;
    /// <summary>
    /// This flag stops UpdateTime from starting a second sound coroutine while one is still
    /// running.
    /// </summary>
    private bool counting = false;
   

    void Awake()
    {
        cards = new Dictionary<int, Card>();
        currentSelectCards = new List<Card>();
        moneyTextPos = moneyText.transform.localPosition;
    }
    public void UpdateTime(float newValue)
    {
        timerImage.fillAmount = newValue;
        // Once the timer fill passes 0.7, the sound starts. Because the coroutine is started by
        // name, StopCountDownSound can stop it by name.
        if (newValue > 0.7f && !counting)
        {
            StartCoroutine("PlayCountDownSound");
        }
    }
    public void StopCountDownSound()
    {
        counting = false;
        SoundManager.StopSound("Sounds/Common/CountDown");
        StopCoroutine("PlayCountDownSound");
    }
    /// <summary>
    /// Trace: count starts at 3, the sound plays and count becomes 2, then it waits one second; the
    /// sound plays again, count becomes 1 and the loop breaks. So the sound plays twice, one second
    /// apart. After that, counting is false, so a later update above 0.7 starts it again.
    /// </summary>
    IEnumerator PlayCountDownSound()
    {
        counting = true;
        int count = 3;
        while (true)
        {
            SoundManager.PlaySound("Sounds/Common/CountDown");
            count--;
            if (count == 1)
            {
                break;
            }
            yield return new WaitForSeconds(1);
        }

        counting = false;
    }
    public override void StopCountDownTime()
    {
        StopCountDownSound();
        timerBackground.gameObject.SetActive(false);
        iTween.Stop(gameObject);
    }

    /// <summary>
    /// Cards are centered on the group's x. Example with 4 cards and x of 0: startX = -(4/2)*100 =
    /// -200, giving -200, -100, 0 and 100. With an odd count, integer division shifts the row, so 3
    /// cards give -100, 0 and 100. With dontTween set, anchoredPosition is written directly and
    /// there is no animation.
    /// </summary>
    public void SortCards(bool dontTween = false)
    {
        float width = CARD_WIDTH;
        Vector3 pos = cardGroup.transform.position;
        float startX = pos.x - (cardGroup.transform.childCount / 2) * width;

        if (!dontTween)
        {
            Hashtable optionalArgs = new Hashtable();
            optionalArgs.Add("time", fillFrom);
            optionalArgs.Add("position", null);
            optionalArgs.Add("easetype", iTween.EaseType.linear);
            optionalArgs.Add("islocal", true);
            foreach (Transform child in cardGroup.transform)
            {
                optionalArgs["position"] = new Vector3(startX, pos.y);
                iTween.MoveTo(child.gameObject, optionalArgs);
                startX += width;
            }
        }
        else
        {
            foreach (Transform child in cardGroup.transform)
            {
                child.GetComponent<RectTransform>().anchoredPosition = new Vector3(startX, pos.y);
                startX += width;
            }
        }
    }
    /// <summary>
    /// This uses the same formula as SortCards, so it can predict a slot before the cards are laid
    /// out. Example: numChild 5 and index 2 with x of 0 give -200 + 200 = 0.
    /// </summary>
    public float getCardPosXByIndex(int cardIndex, int numChild)
    {
        float width = CARD_WIDTH;
        Vector3 pos = cardGroup.transform.position;
        float startX = pos.x - (numChild / 2) * width;

        return startX + (cardIndex * width);
    }
    /// <summary>
    /// The info layout is the same as the opponent seat's: [0] sfs id, [1] user id, [2] name, [3]
    /// chip, [4] avatar, [6] level. Parse failures throw before any field is assigned.
    /// </summary>
    public override void SetInfo(string[] info)
    {
        int sfsId = int.Parse(info[0]);
        string userId = info[1];
        string name = info[2];
        long chip = long.Parse(info[3]);
        string avt = info[4];
        string url = info[5];
        level = int.Parse(info[6]);
        txtLevel.text = info[6];
        Debug.LogError("txtLevel.text=====" + info[6]);

        this.sfsId = sfsId;
        this.userId = userId;
        this.chip = chip;
        displayName.text = name;

        gold.text = Utilities.GetStringMoneyByLong(chip);

        avatar.gameObject.SetActive(true);
        LoginType type = (LoginType)PlayerPrefs.GetInt("LoginType", -1);
        // A Facebook login on the local player's own seat downloads the avatar from its URL. Any
        // other avatar containing "http" is also downloaded, and the rest are looked up by name.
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

        if (inviteBtn != null)
        {
            inviteBtn.gameObject.SetActive(false);
        }
    }
    public override void Reset()
    {
        txtPoint.text = string.Empty;
        moneyText.text = string.Empty;
        moneyText.gameObject.transform.localPosition = moneyTextPos;
        rankImage.enabled = false;
        sampleCard.SetActive(false);
        // The selection is cleared so cards from the last round are not carried over.
        currentSelectCards.Clear();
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
            child.localPosition = fakePos;
        }
    }
}
