/*
 * Drives the home screen: it shows the player's name, chip count, avatar and unread-inbox badge,
 * and forwards button clicks to a HomeControllerV2. Init must run first, because it stores the
 * controller and wires every button. Awake keeps the first instance in the static api field.
 * Avatars come either from a local sprite or, for Facebook logins, from a one-time download whose
 * result is cached in MyInfo.sprAvatar.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using BaseCallBack;
using Facebook.Unity;
using DG.Tweening;

public class HomeViewV2 : MonoBehaviour {
	[HideInInspector]
	public HomeControllerV2 Controller=null;
	
	public static HomeViewV2 api=null;

	[SerializeField]
	private GameObject panelUI = null;
	[SerializeField]
	private Text txtUsername = null;
	[SerializeField]
	private Text txtChip = null;
	[SerializeField]
	private Image imgAvatar = null;
	[SerializeField]
	private Image imgBorderAvt = null;
	
	[SerializeField]
	private Button btnJoinLobby = null;
	
	[SerializeField]
	private Button btnShop = null;
	[SerializeField]
	private Button btnAvatar = null;
	[SerializeField]
	private Button btnModule = null;
	[SerializeField]
	private Button btnEvent = null;
	[SerializeField]
	private Button btnInbox = null;
	[SerializeField]
	private Image ImgUnreadInbox = null;
	[SerializeField]
	private Text TxtUnreadInbox = null;
    [SerializeField]
    private GameObject girlLeft;
    [SerializeField]
    private GameObject MainGame;
    [SerializeField]
    private GameObject PanelDapHeo;
    [SerializeField]
    private Button btnShowRank;
    [SerializeField]
    private GameObject goRank;
    [SerializeField]
    private GameObject panelVideoReward;

    void Awake () {
		// A second instance returns here, so api keeps pointing at the first one.
		if (api!=null){
			return;
		}

		api=this;
	}
    // Use this for initialization
    void Start () {
        // When gameKind equals gameKind_tienlen, girlLeft is shown and MainGame hidden; any other
        // kind does the reverse.
        if (GameHelper.gameKind == GameHelper.gameKind_tienlen) {
            girlLeft.SetActive(true);
            MainGame.SetActive(false);
        }
        else {
            girlLeft.SetActive(false);
            MainGame.SetActive(true);
        }
    }
	public Transform getGoldTranform () {
		return txtChip.transform;
	}
	public void Init (HomeControllerV2 _controller) {
		this.Controller = _controller;
		
		// Listeners are appended, so calling Init again would make each button run its handler
		// once more per click.
		btnAvatar.onClick.AddListener(BtnAvatarOnClick);
		btnModule.onClick.AddListener(ModuleOnClick);
		btnShop.onClick.AddListener(ShopOnClick);
        btnShowRank.onClick.AddListener(onShowRank);

        btnEvent.onClick.AddListener(rewardVideo);
        panelVideoReward.GetComponent<PopupVideoReward>().initFirstTime();
        btnInbox.onClick.AddListener(InboxOnClick);
		btnJoinLobby.onClick.AddListener(BtnJoinLobbyOnClick);
	}
	void Update ()
	{
		// Escape, which Unity also raises for the Android back button, asks for confirmation and
		// passes Application.Quit as the confirm action.
		if (Input.GetKeyUp(KeyCode.Escape)){
			AlertController.api.showAlert("Bạn có muốn thoát game?", Application.Quit);
		}
	}
	void BtnJoinLobbyOnClick () {
		Controller.RequestJoinGameLobbyRoom ();
	}
	public void SetEnableArena (bool _enable) {
	}
	void onShowRank() {
        goRank.gameObject.SetActive(true);
        BtnAchivementOnClick();
    }
	void LogOutOnClick () {
		Controller.LogOutOnClick ();
	}

	public void ModuleOnClick () {
		Controller.ModuleOnClick ();
	}


	void EventOnClick ()
	{
		Controller.EventOnClick ();
	}
    public void rewardVideo ()
    {
        panelVideoReward.SetActive(true) ;
    }

	void InboxOnClick () {
		Controller.InboxOnClick ();
	}

	public void ShopOnClick () {
		Controller.ShopOnClick ();
	}
	void BtnAchivementOnClick () {
		SoundManager.PlaySound("Sounds/Common/Click");
		Controller.BtnAchivementOnClick ();
	}
	void BtnAvatarOnClick () {
		// Avatar clicks are ignored while PanelDapHeo is active in the hierarchy.
		if(!PanelDapHeo.activeInHierarchy)
		Controller.BtnAvatarOnClick ();
	}
	public void SetEnablePanelUI (bool _enable) {
		panelUI.SetActive(_enable);
	}
	public void SetEnableExchange (bool _enable) {
	}
	public void SetEnableCardWheel (bool _enable) {
	}


	public void ShowInfoUser (string _chip, string _gold) {
		txtChip.text = _chip;

    }

	public void ShowInfoUser (string _uname, string _chip, string _gold, string _avtName, int _vipPoint) {
		txtUsername.text = _uname;
		txtChip.text = _chip;
		
		Sprite _spr = null;
        // Once the Facebook avatar has been requested, no local sprite is looked up and _spr stays
        // null.
        if(!MyInfo.AVATAR_FACEBOOK_LOAD)
		    _spr = DataHelper.GetAvatar(_avtName);
        ShowAvatar(_spr, _avtName);
		
	}
	public void UpdateAvatar () {
		imgAvatar.sprite = DataHelper.GetAvatar (MyInfo.AvatarName);
	}
	/// <summary>
	/// Updates the chip.
	/// </summary>
	/// <param name="_chip">Chip.</param>
	public void UpdateChip (string _chip) {
		txtChip.text = _chip;
	}
	/// <summary>
	/// Updates the gold.
	/// </summary>
	/// <param name="_gold">Gold.</param>
	public void UpdateGold (string _gold) {
    }
    private void ShowAvatar(Sprite _spr , string urlAvatar = "")
	{
        // The login type is read from PlayerPrefs, with -1 as the default when the key is missing.
        LoginType loginType = (LoginType) PlayerPrefs.GetInt("LoginType",-1);
        if (loginType == LoginType.Facebook)
         {
            if (!MyInfo.AVATAR_FACEBOOK_LOAD)
            {
                // The flag is set before the download starts, so later calls take the
                // cached-sprite branch instead of downloading again.
                MyInfo.AVATAR_FACEBOOK_LOAD = true;
                string url = "https://graph.facebook.com/me/picture?type=normal&access_token=" + AccessToken.CurrentAccessToken.TokenString;
                StartCoroutine(UpdateAvatarThread(url, imgAvatar));
            }
            else
            {
                this.imgAvatar.sprite = MyInfo.sprAvatar;
            }
        }
		else
		{
            MyInfo.sprAvatar = _spr;
            this.imgAvatar.sprite = _spr;
        } 
	}
	/// <summary>
	/// Runs through the caller's StartCoroutine. It waits for the download, wraps the whole texture
	/// in a sprite pivoted at its centre, and writes it to both the image and MyInfo.sprAvatar.
	/// </summary>
	public static IEnumerator UpdateAvatarThread(string _url, Image avatar)
	{
		using (WWW www = new WWW(_url))
		{
			yield return www;
			Texture2D mainImage = www.texture;
			Sprite temp = Sprite.Create(mainImage, new Rect(0, 0, mainImage.width, mainImage.height), new Vector2(0.5f, 0.5f));
			avatar.sprite = temp;
			MyInfo.sprAvatar = temp;
		}
    }


	#region Effect

	/// <summary>
	/// Pulses the chip label. DOKill(false) stops running tweens without completing them and the
	/// scale is reset to 1. Four chained 0.15 s linear tweens then go to 0.8, 1.1, 0.9 and back to
	/// 1, taking 0.6 s in all.
	/// </summary>
	public void effectReceiveGold () {
		float time1 = 0.15f;
        txtChip.transform.DOKill(false);
        txtChip.transform.localScale = Vector2.one;

        txtChip.transform.DOScale(Vector2.one * 0.8f ,time1 ).SetEase(Ease.Linear).OnComplete(()=>{
            txtChip.transform.DOScale(Vector2.one * 1.1f,time1 ).SetEase(Ease.Linear).OnComplete(()=>{
                txtChip.transform.DOScale(Vector2.one * 0.9f,time1 ).SetEase(Ease.Linear).OnComplete(()=>{
                    txtChip.transform.DOScale(Vector2.one,time1 ).SetEase(Ease.Linear);
                });
            });
        });
    }

	#endregion


	public void ShowOrHideUnreadInbox () {
		// Zero hides both badge parts; any other value, such as 3, shows the count as the text
		// "3".
		if (MyInfo.UNREAD_INBOX == 0) {
			TxtUnreadInbox.gameObject.SetActive(false);
			ImgUnreadInbox.gameObject.SetActive(false);
		} else {
			TxtUnreadInbox.text = MyInfo.UNREAD_INBOX + string.Empty;
			TxtUnreadInbox.gameObject.SetActive(true);
			ImgUnreadInbox.gameObject.SetActive(true);
		}
	}

    public void ShowGlobalAds () {
        VideoAdsManager.Instance.ShowAds(null);
	}
}
