/*
 * Shows a pick-card timer as a slider that drains from 1 toward 0. Show seeds timeCurrent and
 * timeTotal and sets isStart, Update subtracts each frame's time and redraws the slider, and
 * OnComplete stops the count once time drops below zero.
 */
using Common.Constant;
using UnityEngine;
using UnityEngine.UI;

public class XTCountDownPickCard : MonoBehaviour
{
    [SerializeField]
    private GameObject panel;
    [SerializeField]
    private Slider imgTime;
    BaseCallBack.onCallBack onComplete;
    Coroutine countDownThread;
    float timeCurrent, timeTotal;
    bool isStart;

    private void Update()
    {
        if (isStart)
        {
            timeCurrent -= Time.deltaTime;
            imgTime.value = timeCurrent / timeTotal;

            if (timeCurrent < 0)
            {
                OnComplete();
                if (onComplete != null) onComplete();
            }
        }
    }
    public void Show(int _timeTotal, BaseCallBack.onCallBack _onComplete = null)
    {
        panel.SetActive(true);
        imgTime.value = 1;
        // Adds one second, so Show(10) drains over about 11 seconds from a full slider; the
        // two-argument Show resumes mid-count without that extra second.
        timeTotal = timeCurrent = _timeTotal + 1;
        onComplete = _onComplete;
        isStart = true;
    }
    public void Show(int _timeCurrent, int _timeTotal, BaseCallBack.onCallBack _onComplete = null)
    {
        panel.SetActive(true);
        imgTime.value = (float)_timeCurrent / _timeTotal;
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
        panel.SetActive(false);
    }
}
