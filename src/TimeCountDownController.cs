/*
 * Shows a countdown in seconds and runs a callback when it reaches zero. initTimeCountDown records
 * the start in realtime seconds, activates the object and starts UpdateTime, which redraws the
 * text once a second. OnEnable restarts that loop if the object is reactivated while still
 * counting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TimeCountDownController : MonoBehaviour {

	[SerializeField]
	private Text txtTime;
	private int timeCountDown;
	private bool isInited;
	private int timeInit;
    private System.Action callBack;
    private int baseCountDownTime;

    [SerializeField]
    private bool isCompleteDisable = true;
    [SerializeField]
    private string textComplete = string.Empty;

	public bool isRunning () {
		return this.isInited;
	}

	public void initTimeCountDown (int baseTimeCountDown, int timeSecondCountDown,int timeInit, System.Action callBack) {
        this.callBack = null;
        this.callBack = callBack;

		// Remaining time is timeSecondCountDown − (now − timeInit). For example, 60 s with offset
		// 0 at realtime 100 leaves 30 s at realtime 130, and an offset of 10 adds 10 s.
		this.timeInit = timeInit + (int)Time.realtimeSinceStartup;
		this.timeCountDown = timeSecondCountDown;
        this.baseCountDownTime = baseTimeCountDown;

		gameObject.SetActive(true);
		this.isInited = true;
		// This clears any loop OnEnable may have started, so only one coroutine updates the text.
		StopAllCoroutines ();
        Debug.LogError("baseTimeCountDown " + baseTimeCountDown);
		if (gameObject.activeInHierarchy)
			StartCoroutine (UpdateTime ());
	}

	void OnEnable () {
		if (this.isInited)
			StartCoroutine (this.UpdateTime ());
	}

	/// <summary>
	/// Updates the time.
	/// </summary>
	IEnumerator UpdateTime () {
		while (true) {
			int curTime = (int)Time.realtimeSinceStartup;
			int currentCountdown = this.timeCountDown - (curTime - this.timeInit);
			if (currentCountdown > 0) {
				this.txtTime.text = Ulti.convertCountDownTimeToText (currentCountdown);
			} else {
				this.isInited = false;
                if (!this.isCompleteDisable)
                {
                    txtTime.text = textComplete;
                }
                Debug.LogError("==UpdateTime==============isCompleteDisable" + isCompleteDisable);
                // The object is deactivated when isCompleteDisable is true, and this happens
                // before the callback runs.
                this.gameObject.SetActive(!isCompleteDisable);
                if (this.callBack != null) {
                    this.callBack();
				}
				yield break;
			}
			yield return new WaitForSeconds (1f);
		}
	}


	public int getTimeLeft () {
		return this.timeCountDown - ((int)Time.realtimeSinceStartup - timeInit);
	}
}
