/*
 * Drives one player seat's UI at the card table. ShowPlayer and HidePlayer toggle the avatar,
 * name, level and chip panel, while UpdateChip and ShowChipResult refresh the balance and float a
 * win or loss amount above it. ShowAction and ShowValueHandCards look up labels and sprites
 * through the XTDataHelper static instance, so that helper's Init must have run first. The turn
 * timer is driven frame by frame: ShowCountDown seeds timeCurrent, timeTotal and isStart, Update
 * counts down each frame, redraws the fill and ticks a sound in the last seconds, and
 * OnCompleteCountDown clears isStart and hides the panel once time drops below zero.
 */
using Common.Constant;

using DG.Tweening;

using System.Collections;

using UnityEngine;
using UnityEngine.UI;

using ViewXT;

namespace ViewXT
{
    public class XTPlayerView : BasePlayerView
    {
        [SerializeField]
        private RectTransform rectTxtChipResult;
        [SerializeField]
        private Text txtChipResult;

        [SerializeField]
        private Text txtAction;
        [SerializeField]
        private Image imgAction;
        [SerializeField]
        private Image imgValueHandCards;

        [SerializeField]
        private GameObject panelChip;
        [SerializeField]
        private GameObject Win;
        [SerializeField]
        private GameObject Lose;
        /// <summary>
        /// Seconds the win/loss amount takes to drift from y 50 to y 100 before it is hidden.
        /// </summary>
        const float TIME_GOLD_RESULT = 4;
        [SerializeField]
        private GameObject panelCoutDown;
        [SerializeField]
        private Image imgTime;
        BaseCallBack.onCallBack onCompleteCountDown;
        Coroutine countDownThread;
        /// <summary>
        /// Remaining and starting seconds of the turn timer; Update decrements timeCurrent and
        /// divides it by timeTotal to get the fill fraction.
        /// </summary>
        float timeCurrent, timeTotal;
        int part;
        /// <summary>
        /// Gate for Update: the countdown advances only while this is true; ShowCountDown sets it
        /// and OnCompleteCountDown clears it.
        /// </summary>
        bool isStart;
        Tween tweenColor;
        /// <summary>
        /// Fill bounds for imgTime: a full timer shows 0.9 and an expired one 0.1, so the image is
        /// never drawn completely full or empty.
        /// </summary>
        const float fillFrom = 0.1f;
        const float fillTo = 0.9f;
        public override void ShowPlayer(BaseUserInfo userInfo)
        {
            panelChip.SetActive(true);
            txtChip.gameObject.SetActive(true);
            txtDisName.gameObject.SetActive(true);
            txtChip.text = Utilities.GetStringMoneyByLong(userInfo.Chip, false);
            txtDisName.text = userInfo.Name;
            txtLevel.text = userInfo.Level.ToString();
            Debug.LogError("txtLevel.text=====" + userInfo.Level);
            imgAvatar.gameObject.SetActive(true);
            if (inviteBtn != null)
            {
                inviteBtn.gameObject.SetActive(false);
            }
            imgBorderAvt.gameObject.SetActive(true);

            // A missing PlayerPrefs key yields -1, which is not Facebook, so the local player then
            // gets a sprite from DataHelper instead of a download.
            LoginType loginType = (LoginType)PlayerPrefs.GetInt("LoginType", -1);
            // For the local seat the avatar source follows the login type; for other seats it is
            // chosen by whether the avatar string contains "http".
            if (MyInfo.SFS_ID == sfsId)
            {
                if (loginType != LoginType.Facebook)
                {
                    imgAvatar.sprite = DataHelper.GetAvatar(userInfo.Avatar);
                }
                else
                {
                    StartCoroutine(UpdateAvatarThread(userInfo.Avatar, imgAvatar));
                }
            }            
            else
            {
                if (userInfo.Avatar.Contains("http"))
                {
                    StartCoroutine(UpdateAvatarThread(userInfo.Avatar, imgAvatar));
                }                
                else
                {
                    imgAvatar.sprite = DataHelper.GetAvatar(userInfo.Avatar);
                }
            }
        }

        public override void HidePlayer()
        {
            imgAvatar.gameObject.SetActive(false);
            imgBorderAvt.gameObject.SetActive(false);
            panelChip.gameObject.SetActive(false);
            if (inviteBtn != null)
            {
                inviteBtn.gameObject.SetActive(true);
            }
            txtDisName.gameObject.SetActive(false);
        }


        public override void UpdateChip(long _chip)
        { 
            txtChip.text = Utilities.GetStringMoneyByLong(_chip, false);
        }
        
        public void ShowChipResult(bool _isWin, long _gold)
        {
            txtChipResult.color = new Color(1, 1, 1, 1);
            txtChipResult.gameObject.SetActive(true);
            // Start at y 50 every time, so a repeated call restarts the rise rather than
            // continuing from where the last tween left the text.
            rectTxtChipResult.DOKill();
            rectTxtChipResult.anchoredPosition = new Vector2(0, 50);
            if (_isWin)
            {
                txtChipResult.text = "+" + Utilities.GetStringMoneyByLong(_gold, false);
                txtChipResult.color = Color.yellow;
            }
            else
            {
                txtChipResult.text = Utilities.GetStringMoneyByLong(_gold, false);
                txtChipResult.color = Color.gray;
            }
            // Move up 50 units over TIME_GOLD_RESULT seconds, then hide the text.
            rectTxtChipResult.DOAnchorPos(new Vector2(0, 100), TIME_GOLD_RESULT).OnComplete(delegate
            {
                txtChipResult.gameObject.SetActive(false);
            });
        }

        public void ShowValueHandCards(XTType _type)
        {
            // GetSprRow indexes a sprite list by the enum's integer value, so the assigned list
            // must follow the XTType order.
            imgValueHandCards.sprite = HelperXT.XTDataHelper.instance.GetSprRow(_type);
            imgValueHandCards.gameObject.SetActive(true);
        }

        public void HideValueHandCards()
        {
            imgValueHandCards.gameObject.SetActive(false);
        }

        public void SetEnableWin(bool _enable)
        {
            Win.SetActive(_enable);
        }

        public void SetEnableLose(bool _enable)
        {
            Lose.SetActive(_enable);
        }

        public void ShowAction(ConstXT.XTAction _action)
        {
            imgAction.gameObject.SetActive(true);
            txtAction.text = HelperXT.XTDataHelper.instance.GetTextAction(_action);
            txtAction.color = GetColorAction(_action);
        }

        /// <summary>
        /// Colour for the action label: calls and checks are cyan, folds and all-in raises are red,
        /// other raises are green, and anything unlisted is white.
        /// </summary>
        Color GetColorAction(ConstXT.XTAction _action)
        {
            switch (_action)
            {
                case ConstXT.XTAction.Call: return Color.cyan;
                case ConstXT.XTAction.Check: return Color.cyan;
                case ConstXT.XTAction.Fold: return Color.red;
                case ConstXT.XTAction.Raise: return Color.green;
                case ConstXT.XTAction.RaiseAll: return Color.red;
                case ConstXT.XTAction.RaiseMulti2: return Color.green;
                case ConstXT.XTAction.RaisePart4: return Color.green;
                case ConstXT.XTAction.RaisePart2: return Color.green;
                default: return Color.white;
            }
        }

        public void HideAction()
        {
            imgAction.gameObject.SetActive(false);
        }

        private void Update()
        {
            if (isStart)
            {
                // cur is the whole second before this frame's decrement, and a new time below it
                // means a second boundary was crossed. For example, 4.02 dropping to 3.99 gives
                // cur 4 > 3.99, so one tick plays. Because cur must be under 5, ticks play at the
                // crossings of 4, 3, 2, 1 and 0.
                int cur = (int)timeCurrent;
                timeCurrent -= Time.deltaTime;
                if(cur < 5 && cur > timeCurrent)
                {
                    SoundManager.PlaySound("Sounds/Common/CountDown");
                }
                // Mathf.Lerp clamps the fraction to 0..1; with timeTotal 11 and timeCurrent 5.5
                // the fill is 0.1 + 0.8 × 0.5 = 0.5.
                imgTime.fillAmount = Mathf.Lerp(fillFrom, fillTo, timeCurrent / timeTotal);
                if (part != (int)timeCurrent)
                {
                    part = (int)timeCurrent;
                }
                // Completion happens on the first frame below zero, which is the same frame that
                // plays the tick for crossing 0.
                if (timeCurrent < 0)
                {
                    OnCompleteCountDown();
                    if (onCompleteCountDown != null) onCompleteCountDown();
                }
            }
        }

        public void ShowCountDown(int _timeTotal, BaseCallBack.onCallBack _onComplete = null)
        {
            panelCoutDown.SetActive(true);
            imgTime.fillAmount = fillTo;
            if(tweenColor != null)
            {
                tweenColor.Pause();            
            }

            // One extra second is added, so ShowCountDown(10) runs about 11 seconds from full
            // fill; the first tick then comes at the 4-second crossing.
            timeTotal = timeCurrent = _timeTotal + 1;
            onCompleteCountDown = _onComplete;
            isStart = true;
        }
        /// <summary>
        /// Resumes a timer already in progress: no extra second is added, and the fill starts at
        /// _timeCurrent / _timeTotal, so 5 of 10 gives 0.5.
        /// </summary>
        public void ShowCountDown(int _timeCurrent, int _timeTotal, BaseCallBack.onCallBack _onComplete = null)
        {
            panelCoutDown.SetActive(true);
            imgTime.fillAmount = Mathf.Lerp(fillFrom, fillTo, (float)_timeCurrent / _timeTotal);
            timeTotal = _timeTotal;
            timeCurrent = _timeCurrent;
            onCompleteCountDown = _onComplete;
            isStart = true;
        }
        public void OnCompleteCountDown()
        {
            isStart = false;
            if (countDownThread != null)
            {
                StopCoroutine(countDownThread);
                countDownThread = null;
            }
            panelCoutDown.SetActive(false);
        }

        IEnumerator CountDownThread(int _second)
        {
            panelCoutDown.SetActive(true);
            timeCurrent = timeTotal = _second;
            yield return new WaitForSeconds(_second);
            countDownThread = null;
            onCompleteCountDown();
            panelCoutDown.SetActive(false);
        }
    }
}
