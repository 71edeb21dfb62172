/*
 * Keeps the signed-in player's profile, currency, level and tournament timers in static fields
 * shared across scenes. Setting CHIP below 100000 shows a watch-ads alert, whose anchor depends on
 * the active scene. The tournament countdowns store a start time and a number of seconds, and each
 * read works out the time left from real time since startup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MyInfo
{
	/// <summary>
	/// Level and experience values are filled from the lobby's room-list reply.
	/// </summary>
	public static int CUR_LEVEL = 0;
	public static int CUR_EXP = 0;
	public static int MIN_EXP = 0;
	public static int MAX_EXP = 0;
	#region Facebook

	public static bool PC_VERSION = false;
	public static bool AVATAR_FACEBOOK_LOAD = false;
	public static string FB_TOKEN = string.Empty;

	public static string ID = string.Empty;
	public static int SFS_ID = 0;
	public static string NAME = string.Empty;
	private static Sprite _sprAvatar = null;
	public static int SPEC_WHEEL = 0;
	public static bool CALL_SERVICE_INIT = false;
	public static bool SHOW_SHOP_FROM_SERVICE = false;

	private static string _AvatarName = "https://avatars.example/default.jpg";

	#endregion

	public static string TOKEN = string.Empty;
	public static string EXPIRED = string.Empty;

	//Profile
	public static string FULLNAME = string.Empty;
	public static string PHONE = string.Empty;
	public static string EMAIL = string.Empty;
	public static string CMND = string.Empty;

	//Game Info
	public static long _chip = 0;

	/// <summary>
	/// Writing _chip directly skips the low-balance check in this setter.
	/// </summary>
	public static long CHIP
	{
		get { return _chip; }
		set
		{
			// A balance under 100000 raises the alert before the new value is stored. In the
			// waiting room it is anchored to the lobby's chip label, on the home and login scenes
			// it has no anchor, and on any other scene no alert is shown.
			if (value < 100000)
			{
				string sceneName = SceneManager.GetActiveScene().name;
				Debug.LogError("TESTER================sceneName===========" + sceneName);
				if (sceneName == GameScene.WaitingRoom.ToString())
				{
					AlertController.api.showAlertWatchAds("bạn sắp hết tiền. bạn có thể nhận <color=#00FF02FF>Free Chip</color> miễn phí nếu click xem video quảng cáo bên dưới", LobbyView.api.getTxtChipUser().gameObject);
				}
				else if (sceneName == GameScene.HomeSceneV2.ToString() || sceneName == GameScene.LoginScene.ToString())
				{
					AlertController.api.showAlertWatchAds("bạn sắp hết tiền. bạn có thể nhận <color=#00FF02FF>Free Chip</color> miễn phí nếu click xem video quảng cáo bên dưới", null);
				}
			}
			// The value is stored whatever the threshold check found.
			_chip = value;
		}
	}

	public static void CheckMoney(GameObject target)
	{
		// Same threshold and alert as the CHIP setter, but the caller chooses the anchor object.
		if (_chip < 100000)
			AlertController.api.showAlertWatchAds("bạn sắp hết tiền. bạn có thể nhận <color=#00FF02FF>Free Chip</color> miễn phí nếu click xem video quảng cáo bên dưới", target);
	}

	public static int WIN = 0;
	public static int LOSE = 0;
	public static int DRAW = 0;
	public static int GENDER = -1;
	public static long GOLD = 0;
	public static int VIPPOINT = 0;
	public static int XAM_BOI_TOAN = 0;
	public static List<Inbox> INBOXES = new List<Inbox>();
	public static int UNREAD_INBOX = 0;
	private static float _timeCountDownToActive;
	private static float _timeCountDownToActiveInit;

	private static float _timeCountDownToClose;
	private static float _timeCountDownToCloseInit;

	public static bool isInitTournament = false;
	public static TournamentStatus tournamentStatus = TournamentStatus.None;
	public static TournamentType tournamentType = TournamentType.MoneyWin;
	public static long[] tournamentBettingArr;
	/// <summary>
	/// Read as seconds left: if 60 is set at real time 100, a read at 130 gives 30. The value keeps
	/// falling below zero after that.
	/// </summary>
	public static float tournamentCountDownToActive
	{
		get
		{
			return _timeCountDownToActive - (Time.realtimeSinceStartup - _timeCountDownToActiveInit);
		}
		set
		{
			// The write is ignored once isInitTournament is true. Only the close countdown sets
			// that flag, so this value must be set before it.
			if (!isInitTournament)
			{
				_timeCountDownToActiveInit = Time.realtimeSinceStartup;
				_timeCountDownToActive = value;
			}
		}
	}

	public static string AvatarName
	{
		get
		{
			return _AvatarName;
		}

		set
		{
			_AvatarName = value;
		}
	}

	public static bool IS_WHEEL_LUCKY = false;

	/// <summary>
	/// Coroutine that downloads an image and turns it into the shared avatar sprite. It must be
	/// started by a MonoBehaviour, and the sprite changes only when the download finishes.
	/// </summary>
	public IEnumerator UpdateAvatarThread(string _url)
	{
		using (WWW www = new WWW(_url))
		{
			yield return www;
			Texture2D mainImage = www.texture;
			// The sprite covers the whole texture and has a centre pivot.
			_sprAvatar = Sprite.Create(mainImage, new Rect(0, 0, mainImage.width, mainImage.height), new Vector2(0.5f, 0.5f));
		}
	}

	public static Sprite sprAvatar
	{
		get
		{
			return _sprAvatar;
		}

		set
		{
			_sprAvatar = value;
		}
	}

	public static float tournamenToClose
	{
		get
		{
			// Seconds left until the tournament closes, worked out the same way as the active
			// countdown.
			return _timeCountDownToClose - (Time.realtimeSinceStartup - _timeCountDownToCloseInit);
		}
		set
		{
			if (!isInitTournament)
			{
				// Setting the flag here locks both countdown setters, so later values are ignored
				// until isInitTournament is reset elsewhere.
				isInitTournament = true;
				_timeCountDownToCloseInit = Time.realtimeSinceStartup;
				_timeCountDownToClose = value;
			}
		}
	}

	internal static SimpleJSON.JSONNode PROMOTION_IN_APP;
}
