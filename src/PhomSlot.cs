/*
 * Base class for one player's seat at a card table: it holds the seat's identity, round state and
 * card lists, and runs that seat's on-screen animations. A '|'-separated info string from the
 * server feeds it in two steps. ProcessSetInfo stores the ids, then AnimateSetInfo fills in the
 * name, gold, level and avatar, and it compares SfsId with the local player. Other code fills the
 * card lists; AnimateSortDiscardZone lays DiscardedCards out in a row. Status text, end-game
 * images, score and the turn timer run as coroutines on this object and clear themselves after
 * fixed delays, and Reset clears round state between games.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

/// <summary>
/// Subclasses must supply the turn start and end animations; ProcessSetInfo, AnimateSetInfo and
/// Reset are virtual and can be extended.
/// </summary>
public abstract class PhomSlot : MonoBehaviour {

    #region Inspector

    // Info
    public int SfsId;
    public string UserId;

    [HideInInspector]
    public int ServerPosition;

    [HideInInspector]
    public Combination Combination;

    [HideInInspector]
    public bool IsWin;

    [HideInInspector]
    public long ChangedMoneyInfo;

    [HideInInspector]
    public string EndGameStatusInfo;

    [HideInInspector]
    public long GoldInfo;

    [HideInInspector]
    public bool IsWatcher;
    [HideInInspector]
    public int VipPoint;
    #endregion

    #region Public Declaration
    public Text UserName;

    public Image Avatar;
    public Image AvatarBorder;
    public Image inviteBtn;

    public Text Gold;
    public GameObject GoldObject;

    public GameObject TimerImage;

    // Các zone bài (để xắp xếp bài)
    public GameObject HandZone; // Zone bài trên tay
    public GameObject DiscardZone; // Zone bài mà đã vứt (Eat zone)
    public GameObject UpperLayDownZone; // Zone bài mà đã hạ dọc, hàng trên
    public GameObject LowerLayDownZone; // Zone bài mà đã hạ dọc, hàng dưới

    // Làm chút animation cho game chuyên nghiệp, cho +tiền, -tiền
    public Text ChangedMoney;
    public GameObject StartGoUpPoint;
    [HideInInspector]
    public List<PhomCard> DrawnCards = new List<PhomCard>();
    [HideInInspector]
    public List<PhomCard> DiscardedCards = new List<PhomCard>();
    [HideInInspector]
    public List<PhomCard> EatenCards = new List<PhomCard>();
    [HideInInspector]
    public List<PhomCard> BeEatenCards = new List<PhomCard>();
    [HideInInspector]
    public List<PhomCard> UpperLaidDownCards = new List<PhomCard>();
    [HideInInspector]
    public List<PhomCard> LowerLaidDownCards = new List<PhomCard>();

    // Hạ ăn bài, đánh bài, bị ăn bài
    public Text StatusText;
    public Image RoundStarterImage;

    public Text Score;

    public EndGameSprites EndGameSprites;
    public Image EndGameImage;
    public Image EndGameSpecial;
    public Text txtLevel;
    public Text txtExp;
    public GameObject Level;
    /// <summary>
    /// Kept so that a new countdown can kill the previous colour tween before it starts its own.
    /// </summary>
    private Tween tweenColor;
    #endregion

    #region Action
    public abstract void AnimateStartTurn(bool isStartGame, List<PhomCard> recommendedEatenCards);
    public abstract void AnimateEndTurn();

    /// <summary>
    /// Field 0 is parsed with int.Parse, which throws on non-numeric text. For example,
    /// "12|abc|..." gives SfsId 12 and UserId "abc". Call this before AnimateSetInfo, which relies
    /// on SfsId.
    /// </summary>
    public virtual void ProcessSetInfo(string slotInfo)
    {
        string[] slotInfoArray = slotInfo.Split('|');
        SfsId = int.Parse(slotInfoArray[0]);
        UserId = slotInfoArray[1];
    }

    /// <summary>
    /// Reads fields 2 (name), 3 (gold), 4 (avatar) and 15 (level), so the string needs at least 16
    /// fields or indexing throws.
    /// </summary>
    public virtual void AnimateSetInfo(string slotInfo)
    {
        string[] slotInfoArray = slotInfo.Split('|');
        UserName.text = slotInfoArray[2];
        long gold = long.Parse(slotInfoArray[3]);
        string ava = slotInfoArray[4];
        Gold.text = Utilities.GetStringMoneyByLong(gold, false);
        txtLevel.text = slotInfoArray[15];
        Debug.LogError("slotInfo" + slotInfo);
        Debug.LogError("txtLevel.text======info[15]" + slotInfoArray[15]);
        UserName.gameObject.SetActive(true);
        Gold.gameObject.SetActive(true);
        // A local sprite is set first, so the seat shows an avatar while a download started below
        // is still running.
        Avatar.sprite = DataHelper.GetAvatar(ava);
        Avatar.gameObject.SetActive(true);
        AvatarBorder.gameObject.SetActive(true);
        // Returns -1 when the key was never saved, which is not treated as Facebook.
        LoginType loginType = (LoginType)PlayerPrefs.GetInt("LoginType", -1);
        if (inviteBtn != null)
        {
            inviteBtn.gameObject.SetActive(false);
        }
        // For the local player, the avatar is downloaded only on Facebook login. For other
        // players, it is downloaded whenever the string contains "http"; otherwise it is looked up
        // locally.
        if (MyInfo.SFS_ID == SfsId)
        {
            if (loginType != LoginType.Facebook)
            {
                Avatar.sprite = DataHelper.GetAvatar(ava);
            }
            else
            {
                StartCoroutine(UpdateAvatarThread(ava, Avatar));
            }
        }
        else
        {
            if (ava.Contains("http"))
            {
                StartCoroutine(UpdateAvatarThread(ava, Avatar));
            }
            else
            {
                Avatar.sprite = DataHelper.GetAvatar(ava);
            }
        }
        
    }

    /// <summary>
    /// Static, so it must be started through some MonoBehaviour's StartCoroutine. On a download
    /// error the current sprite is kept. Otherwise the whole texture becomes a sprite with a
    /// centred pivot.
    /// </summary>
    public static IEnumerator UpdateAvatarThread(string _url, Image avatar)
    {
        using (WWW www = new WWW(_url))
        {
            yield return www;
            if (!string.IsNullOrEmpty(www.error)) yield break;
            Texture2D mainImage = www.texture;
       
            avatar.sprite = Sprite.Create(mainImage, new Rect(0, 0, mainImage.width, mainImage.height), new Vector2(0.5f, 0.5f));
        }
    }

    /// <summary>
    /// A card back is created under the deck and moved to the avatar's world position in 0.4 s. It
    /// is destroyed after the same 0.4 s, so it disappears as it arrives.
    /// </summary>
    public void AnimateDrawCard()
    {
        Hashtable drawCardTweenArgs = new Hashtable();
        drawCardTweenArgs.Add("time", 0.4f);
        drawCardTweenArgs.Add("easetype", iTween.EaseType.linear);
        drawCardTweenArgs.Add("position", Vector3.zero);

        GameObject singleCard = Instantiate(PhomRoomController.Instance.SingleCardBack);
        singleCard.transform.SetParent(PhomRoomController.Instance.Deck.transform);
        singleCard.transform.localPosition = Vector3.zero;
        singleCard.transform.localScale = new Vector3(1, 1, 1);
        // Replaces the zero placeholder added above with the target position.
        drawCardTweenArgs["position"] = Avatar.transform.position;
        iTween.MoveTo(singleCard, drawCardTweenArgs);
        Destroy(singleCard, 0.4f);
    }

    // Hạ ăn bài: Animation hiển thị cho người bị ăn / bị chốt
    public void AnimateShowBeLaidOffRound(int laidOffRound, int gameRound)
    {
        StartCoroutine(this.ShowBeLaidOffRoundRoutine(laidOffRound, gameRound));
    }

    // Hạ ăn bài: Animation hiển thị cho người ăn bài
    public void AnimateShowLaidOffRound(int laidOffRound, int gameRound)
    {
        StartCoroutine(this.ShowLaidOffRoundRoutine(laidOffRound, gameRound));
    }

    /// <summary>
    /// Moves every discarded card into DiscardZone at 0.7 scale, recolours the zone and spaces the
    /// cards horizontally.
    /// </summary>
    public void AnimateSortDiscardZone()
    {
        PhomUtil.ResetCardsState(DiscardedCards);

        // Đổi cha của các thẻ bài đã bị đánh
        foreach (PhomCard card in DiscardedCards)
        {
            card.transform.SetParent(DiscardZone.transform);
            card.transform.localPosition = Vector2.zero;
            card.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
        }

        // Hide cái khung vàng của lần đánh bài gần nhất
        foreach (Transform child in DiscardZone.transform)
        {
            // Assumes child 7 of each card holds an Image. Every card in the zone is recoloured,
            // including cards from earlier turns.
            child.GetChild(7).gameObject.GetComponent<Image>().color = PhomColor.DiscardedCardColor;
        }

        // Spacing is 2.5% of screen width; a 1280-pixel-wide screen gives 32 pixels between cards.
        float currentOffset = Screen.width * 0.025f;

        // setting the offsets
        Vector3 start_point = DiscardZone.transform.position;
        float loopx = start_point.x;

        foreach (Transform child in DiscardZone.transform)
        {
            // A zero-duration DOMove places the card at once. Order follows the children's order
            // in the hierarchy, left to right from the zone's position.
            child.transform.DOMove(new Vector3(loopx, start_point.y), 0).SetEase(Ease.Linear);
            loopx += currentOffset;
        }
    }

    public void AnimateShowEndGameStatus()
    {
        // Reset sets the status to empty, so nothing is shown until a status has been assigned.
        if (!string.IsNullOrEmpty(EndGameStatusInfo)) {
            StartCoroutine(ShowEndGameStatusRoutine());
        }

    }

    public virtual void Reset()
    {
        // Hides the round-starter marker and clears watcher, win and money state as well as the
        // card lists.
        this.Combination = new Combination();
        DrawnCards = new List<PhomCard>();
        DiscardedCards = new List<PhomCard>();
        EatenCards = new List<PhomCard>();
        BeEatenCards = new List<PhomCard>();
        UpperLaidDownCards = new List<PhomCard>();
        LowerLaidDownCards = new List<PhomCard>();
        IsWin = false;
        ChangedMoneyInfo = 0;
        EndGameStatusInfo = string.Empty;
        RoundStarterImage.gameObject.SetActive(false);
        IsWatcher = false;
    }

    // Hiển thị số điểm của mỗi người khi bắt đầu ván mới
    public void AnimateShowScore(int score)
    {
        StartCoroutine(ShowScoreRoutine(score));
    }

    public void AnimateMinusMoney(long changedMoney, long finalMoney)
    {
        Gold.text = Utilities.GetStringMoneyByLong(finalMoney, false);
        ChangedMoney.color = Color.gray;
        // Math.Abs makes a positive or negative amount show with a single minus sign.
        ChangedMoney.text = "-" + System.Math.Abs(changedMoney);
        float startGoUpPoint = StartGoUpPoint.transform.position.y;

        // The rise uses integer arithmetic: on a 1000-pixel-high screen, 60 * 1000 / 900 = 66
        // pixels. It lasts 3 s, then the text is cleared and snapped back to the start point.
        ChangedMoney.transform.DOMoveY(startGoUpPoint + 60 * Screen.height / 900, 3, true).OnComplete(() =>
        {
            ChangedMoney.text = string.Empty;
            ChangedMoney.transform.DOMoveY(startGoUpPoint, 0, true);
        });
    }

    public void AnimatePlusMoney(long changedMoney, long finalMoney)
    {
        Gold.text = Utilities.GetStringMoneyByLong(finalMoney, false);
        // Counterpart of AnimateMinusMoney: yellow text, and the amount is printed as given after
        // a plus sign.
        ChangedMoney.color = Color.yellow;
        ChangedMoney.text = "+" + changedMoney;
        float startGoUpPoint = StartGoUpPoint.transform.position.y;

        ChangedMoney.transform.DOMoveY(startGoUpPoint + 60 * Screen.height / 900, 3, true).OnComplete(() =>
        {
            ChangedMoney.text = string.Empty;
            ChangedMoney.transform.DOMoveY(startGoUpPoint, 0, true);
        });
    }
    #endregion

    #region Coroutine
    public IEnumerator ShowBeLaidOffRoundRoutine(int laidOffRound, int gameRound)
    {
        // Round 4 shows the final-round wording without a count. Other rounds include
        // laidOffRound, e.g. round 2 with count 1 shows "Bị ăn lần 1".
        if (gameRound == 4)
        {
            StatusText.text = "Bị ăn chốt";
        }
        else
        {
            StatusText.text = "Bị ăn lần " + laidOffRound;
        }

        yield return new WaitForSeconds(3);
        StatusText.text = string.Empty;
    }
    public IEnumerator ShowLaidOffRoundRoutine(int laidOffRound, int gameRound)
    {
        // Same rule as ShowBeLaidOffRoundRoutine, worded for the player who takes the cards; the
        // text clears after 3 s.
        if (gameRound == 4)
        {
            StatusText.text = "Ăn chốt";
        }
        else
        {
            StatusText.text = "Ăn lần " + laidOffRound;
        }

        yield return new WaitForSeconds(3);
        StatusText.text = string.Empty;
    }

    public IEnumerator ShowEndGameStatusRoutine()
    {
        // Codes "9" to "12" pick sprites 0 to 3 for EndGameImage. The other listed codes pick
        // sprites for EndGameSpecial, and "7" and "8" both use sprite 7.
        switch (EndGameStatusInfo)
        {
            case "9":
                EndGameImage.sprite = EndGameSprites.Get(0);
                break;
            case "10":
                EndGameImage.sprite = EndGameSprites.Get(1);
                break;
            case "11":
                EndGameImage.sprite = EndGameSprites.Get(2);
                break;
            case "12":
                EndGameImage.sprite = EndGameSprites.Get(3);
                break;
            case "2":
                EndGameSpecial.sprite = EndGameSprites.Get(4);
                break;
            case "5":
                EndGameSpecial.sprite = EndGameSprites.Get(5);
                break;
            case "6":
                EndGameSpecial.sprite = EndGameSprites.Get(6);
                break;
            case "7":
                EndGameSpecial.sprite = EndGameSprites.Get(7);
                break;
            case "8":
                EndGameSpecial.sprite = EndGameSprites.Get(7);
                break;
            case "3":
                EndGameSpecial.sprite = EndGameSprites.Get(8);
                break;
        }
        // An unlisted code still goes to this else branch and shows EndGameSpecial with whatever
        // sprite it already had.
        if (EndGameStatusInfo == "9" || EndGameStatusInfo == "10" || EndGameStatusInfo == "11" || EndGameStatusInfo == "12")
        {
            EndGameImage.gameObject.SetActive(true);
            // The local player's seat uses a larger scale (1.52) than other seats (1.22). Both
            // images are hidden after 10 s.
            if (SfsId == PhomRoomController.Instance.PlayerSlot.SfsId )
            {
                EndGameImage.transform.DOScale(1.52f, 0);
            }
            else
            {
                EndGameImage.transform.DOScale(1.22f, 0);
            }
        }
        else
        {
            EndGameSpecial.gameObject.SetActive(true);
            EndGameSpecial.SetNativeSize();
        }
        
        yield return new WaitForSeconds(10f);
        EndGameImage.gameObject.SetActive(false);
        EndGameSpecial.gameObject.SetActive(false);
    }

    public IEnumerator ShowScoreRoutine(int score)
    {
        Score.gameObject.SetActive(true);
        // Shown for 10 s, then cleared and hidden.
        Score.text = score + " điểm";
        yield return new WaitForSeconds(10f);
        Score.text = string.Empty;
        Score.gameObject.SetActive(false);
    }

    #region Count Down
    public void CountDownTime()
    {
        // Started by name so that StopCountDownTime can stop it by the same string; a coroutine
        // started from an IEnumerator could not be stopped that way.
        StartCoroutine("SubCountDownTime");
    }
    public void StopCountDownTime()
    {
        StopCoroutine("SubCountDownTime");
        TimerImage.SetActive(false);
    }
    public IEnumerator SubCountDownTime()
    {
        // The fill goes from 0.9 down to 0.1 as the time left falls, while the colour tweens from
        // white to red over TurnTime.
        TimerImage.transform.GetChild(0).GetComponent<Image>().fillAmount = 0.9f;
        if (tweenColor != null)
        {
            tweenColor.Kill();
        }
        TimerImage.transform.GetChild(0).GetComponent<Image>().color = Color.white; // each turn starts from the timer's colour
        tweenColor = TimerImage.transform.GetChild(0).GetComponent<Image>().DOColor(Color.red, PhomRoomController.Instance.TurnTime);
        tweenColor.Play();
        TimerImage.SetActive(true);
        float turnTime = PhomRoomController.Instance.TurnTime;
        float timeLeft = turnTime;
        while (timeLeft > 0)
        {
            Stopwatch watch = new Stopwatch();
            watch.Start();
            yield return new WaitForSeconds(0.01f);
            // With TurnTime 20 and 5 s elapsed, timeLeft is 15 and the fill is Lerp(0.1, 0.9,
            // 0.75) = 0.7.
            TimerImage.transform.GetChild(0).GetComponent<Image>().fillAmount = Mathf.Lerp(0.1f, 0.9f, timeLeft / turnTime);
            watch.Stop();
            // The elapsed time is measured with a Stopwatch around each wait, so it counts real
            // time including frame delays. Whole milliseconds are divided by 1000f to get seconds.
            timeLeft -= watch.ElapsedMilliseconds / 1000f;
        }
        TimerImage.SetActive(false);
    }
    #endregion
    #endregion
}
