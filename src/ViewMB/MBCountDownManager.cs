/*
 * Runs an on-screen countdown. Show sets the total and remaining time and starts Update, which
 * each frame lowers the remaining time and shrinks the fill image. Update also refreshes the
 * seconds text when the whole second changes and, once the time goes below zero, hides the panel
 * and calls the stored callback. A coroutine path counts whole seconds the same way, and
 * OnComplete stops either path.
 */
using UnityEngine.UI;
using System.Collections;
using UnityEngine;
namespace ViewMB
{
    public class MBCountDownManager : MonoBehaviour
    {
        [SerializeField]
        GameObject panel;

        [SerializeField]
        Image imgTime;

        [SerializeField]
        Image imgLeft;

        [SerializeField]
        Image imgRight;

        BaseCallBack.onCallBack onComplete;

        Coroutine countDownThread;

        float timeCurrent;

        float timeTotal;

        [SerializeField]
        Text txtTime1;

        int part;

        bool isStart = false;

        // Update is called once per frame
        void Update()
        {
            if (isStart)
            {
                int lastTime = (int)timeCurrent;
                timeCurrent -= Time.deltaTime;
                // Plays a tick once each time the remaining time crosses a whole second below 10;
                // from 5.01 to 4.99, lastTime is 5 and the time has dropped under it.
                if (lastTime < 10 && lastTime > timeCurrent)
                {
                    SoundManager.PlaySound("Sounds/Common/CountDown");
                }
                imgTime.fillAmount = (timeCurrent / timeTotal);
                if (part != (int)timeCurrent)
                {
                    part = (int)timeCurrent;
                    ShowTime(part);
                }
                // OnComplete clears isStart before the callback, so the callback runs once unless
                // it calls Show again.
                if (timeCurrent < 0)
                {
                    OnComplete();
                    if (onComplete != null) onComplete();
                }
            }
        }

        #region Public
        public void Show(int _timeTotal, BaseCallBack.onCallBack _onComplete = null)
        {
            SetEnable(true);
            imgTime.fillAmount = 1;
            imgTime.color = Color.green;
            // One extra second is added so the first whole number shown is the total itself: with
            // 10, time starts at 11 and the text reads 10 after the first frame.
            timeTotal = timeCurrent = _timeTotal + 1;
            onComplete = _onComplete;
            isStart = true;
        }

        public void Show(int _timeCurrent, int _timeTotal, BaseCallBack.onCallBack _onComplete = null)
        {
            SetEnable(true);
            // Resumes a countdown already in progress, without the extra second or the colour
            // reset that the other overload applies.
            imgTime.fillAmount = ((float)_timeCurrent / _timeTotal);
            timeTotal = _timeTotal;
            timeCurrent = _timeCurrent;
            onComplete = _onComplete;
            isStart = true;
        }

        public void OnComplete()
        {
            isStart = false;
            if (countDownThread != null)
            {
                StopCoroutine(countDownThread);
                countDownThread = null;
            }
            SetEnable(false);
        }
        #endregion Public

        IEnumerator CountDownThread(int _second)
        {
            SetEnable(true);
            timeCurrent = timeTotal = _second;
            for (int i = _second; i > 0; i--)
            {
                ShowTime(i);
                yield return new WaitForSeconds(1);
            }
            countDownThread = null;
            onComplete();
            SetEnable(false);
        }

        public void SetEnable(bool _enable)
        {
            panel.SetActive(_enable);
            txtTime1.gameObject.SetActive(_enable);
        }

        void ShowTime(int _second)
        {
            txtTime1.text = _second.ToString();
        }
    }
}
