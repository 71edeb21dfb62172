/*
 * Runs one popup that shows either a modal alert with an OK callback or a short notice that slides
 * up and fades out. Both live under the same root panel, and showing one hides the other. Each new
 * notice cancels the pending timer and the tweens of the previous one, so the animation restarts.
 * A separate method opens a promotion: always when a stored flag is absent, and otherwise at
 * random.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PopupAlertManager : MonoBehaviour
{
    [SerializeField]
    private GameObject panel = null;
    [SerializeField]
    private GameObject panelAlert = null;
    [SerializeField]
    private GameObject panelNoti = null;
    [SerializeField]
    private GameObject ImgGoldTime = null;
    [SerializeField]
    private AlertPromotion alertPromotion;
    [SerializeField]
    private CanvasGroup canvasNoti = null;
    [SerializeField]
    private RectTransform trsfNoti = null;
    [SerializeField]
    private Text txtContent = null;
    [SerializeField]
    private Text txtNoti = null;
    [SerializeField]
    private Button btnOk = null;

    private BaseCallBack.onCallBack okOnClick;
    private Coroutine notiThread = null;
    private Tweener tweenNotiMove = null;
    private Tweener tweenNotiFade = null;

    const float TIME_NOTI = 1f;

    /// <summary>
    /// Must run before the OK button can invoke the stored callback.
    /// </summary>
    public void Init()
    {
        btnOk.onClick.AddListener(OkOnClick);
    }

    public void Show(string _title, string _content, BaseCallBack.onCallBack _okClick)
    {
        this.panel.SetActive(true);
        this.panelAlert.SetActive(true);
        this.panelNoti.SetActive(false);
        this.txtContent.text = _content;
        this.okOnClick = _okClick;
    }
    /// <summary>
    /// When the content matches one specific message text, the static MyInfo.CALL_SERVICE_INIT flag
    /// is also set. The isShowBtnShop argument is not used here.
    /// </summary>
    public void Show(string _content, BaseCallBack.onCallBack _okClick, bool isShowBtnShop = false)
    {
        this.panel.SetActive(true);
        this.panelAlert.SetActive(true);
        this.panelNoti.SetActive(false);
        this.txtContent.text = _content;

        this.okOnClick = _okClick;

        if (_content == "Mất kết nối với máy chủ.")
        {
            MyInfo.CALL_SERVICE_INIT = true;
        }
    }

	public void ShowNoti(string _msg)
    {
        // The earlier notice's delay and tweens are stopped so that they cannot fade or hide the
        // new notice early.
        if (this.notiThread != null)
        {
            StopCoroutine(notiThread);
        }

        if (this.tweenNotiMove != null)
        {
            this.tweenNotiMove.Kill();
        }

        if (this.tweenNotiFade != null)
        {
            this.tweenNotiFade.Kill();
        }

        this.panel.SetActive(true);
        this.panelNoti.SetActive(true);
        this.panelAlert.SetActive(false);

        this.trsfNoti.localPosition = Vector3.zero;
        // The notice moves from the centre to 50 units up over 1 second. After 0.5 seconds it
        // starts a 0.5-second fade, so both end at about 1 second, and HideNoti then runs.
        this.tweenNotiMove = this.trsfNoti.DOAnchorPos(new Vector2(0, 50), 1);
        this.txtNoti.text = _msg;
        this.canvasNoti.alpha = 1;

        CallBack(0.5f, () =>
        {
            this.tweenNotiFade = canvasNoti.DOFade(0, 0.5f).OnComplete(HideNoti);
        });
    }

    void CallBack(float _time, BaseCallBack.onCallBack _callBack)
    {
        this.notiThread = StartCoroutine(GameHelper.Thread(_time, _callBack));
    }

    /// <summary>
    /// Hide and HideNoti turn off only their own sub-panel; the root panel stays active.
    /// </summary>
    public void Hide()
    {
        this.panelAlert.SetActive(false);
    }

    public void HideNoti()
    {
        this.panelNoti.SetActive(false);
    }

    private void OkOnClick()
    {
        SoundManager.PlaySound("Sounds/Common/Click");

        this.okOnClick();
    }

    public void showAlertPromotion()
    {
        if (ImgGoldTime != null)
        {
            this.ImgGoldTime.SetActive(true);
        }

        // A return value of -1 means the key was never stored, so the promotion is shown. Nothing
        // in this class writes the key.
        int isShowed = PlayerPrefs.GetInt("isShowed", -1);
        if (isShowed == -1)
        {
            alertPromotion.Show();
        }
        else
        {
            // Random.Range with integer arguments excludes the upper bound, so rd is 0 to 3 and rd
            // == 2 gives a one-in-four chance.
            var rd = UnityEngine.Random.Range(0, 4);
            Debug.LogError("Dev===========show" + rd);
            if (rd == 2)
            {
                alertPromotion.Show();
            }
        }
    }
}
