/*
 * Runs a card-game lobby screen: Awake wires callbacks into the popups, clears the three tier
 * panels and asks the server for the room lists of tiers 2 and 1. User actions such as picking a
 * room, typing a room ID, quick game, creating a room or exiting become GamePackets sent through
 * SFS.Instance, most of them after turning on the global loading overlay. Server replies come back
 * through OnSFSResponse, which fills the room panels, changes scene after a create, join or exit,
 * or shows a popup chosen by a result code. dictIdRoom caches the listed rooms so that a click can
 * be checked against the player's chips and the room's password flag before a join is sent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Sfs2X.Entities.Data;
using System;
using System.Linq;

public class LobbyController : MonoBehaviour
{
	#region variables

	[SerializeField]
	private LobbyView View;
	[SerializeField]
	private PopupCreateRoom popupCreateRoom;
	[SerializeField]
	private PopupAlertManager popupAlert;
	[SerializeField]
	private PopupInvited popupInvited;
	[SerializeField]
	private PopupAchivementManager Achivement;
	[SerializeField]
	private PopupJoinGameManager popupJoinGame;
	[SerializeField]
	private LobbyDataHelper lobbyDataHelper;
	[SerializeField]
	private PopupModuleManager Module;
	[SerializeField]
	private PopupShopManager Shop;
	[SerializeField]
	PopupInfomationManager popupInfoUser;

	private enum ScreenLobby { Lobby = 0, Achivement }
	/// <summary>
	/// Tier shown now: 1, 2 or 3, or 0 after a toggle is switched off. It is the rlv sent with
	/// refresh, quick-game, create and error-retry requests.
	/// </summary>
	private int currentLevel;
	/// <summary>
	/// Listed rooms keyed by room ID. An entry is replaced when a later list holds the same ID and
	/// is otherwise kept, so the cache spans every tier received.
	/// </summary>
	private Dictionary<int, ItemRoomInfo> dictIdRoom;
	/// <summary>
	/// Game ID read once at Init. It is the scene loaded after a successful create or join.
	/// </summary>
	private int currentGid;
	private ScreenLobby _screen;

	private SFS sfs { get { return SFS.Instance; } }

	private void PlaySound(string _sound)
	{
		SoundManager.PlaySound(_sound);
	}

	#endregion

	#region Init

	void Awake()
	{
		Init();
	}

	private void Init()
	{
		// The lobby's own loading flag stays on until the first cmd "4" reply reaches
		// OnSFSResponse.
		View.LOADING = true;
		currentLevel = 1;
		currentGid = GameHelper.currentGid;
		_screen = ScreenLobby.Lobby;
		dictIdRoom = new Dictionary<int, ItemRoomInfo>();
		popupCreateRoom.Init(CancelCreateRoom, OkCreateRoom, OnValueBetChange);
		View.Init(this);
		View.ClearEmptyRooms(1, 0);
		View.ClearEmptyRooms(2, 0);
		View.ClearEmptyRooms(3, 0);
		SetEnablePanelLevel(1);
		ShowNameLobby();
		// Each tier's reply arrives as its own cmd "4" packet that carries its rlv, so either
		// reply can fill its panel first.
		RqRoomInfo(2);
		RqRoomInfo(1);
		View.ShowInfoUser(MyInfo.NAME, Utilities.GetStringMoneyByLong(MyInfo.CHIP, false), MyInfo.sprAvatar);
		popupJoinGame.Init();
		popupAlert.Init();
		popupInvited.Init(BtnCancelInvitedOnClick, BtnOkInvitedOnClick);
		Shop.Init(UpdateInfoUser, BtnBackShopOnClick);
		popupInfoUser.Init(BtnSaveInfoOnClick, BtnCloseInfoOnClick);
		Achivement.Init(BackAchivementOnClick);
		Module.InitLobby(null);
		View.SetEnablePanelFresher(true);
		LoadingManager.Instance.ENABLE = false;
	}

	public void BtnAvatarOnClick()
	{
		PlaySound("Sounds/Common/Click");
		popupInfoUser.Show();
	}

	void BtnSaveInfoOnClick()
	{
		PlaySound("Sounds/Common/Click");
		popupInfoUser.Hide();
		View.UpdateAvatar();
	}

	void BtnCloseInfoOnClick()
	{
		PlaySound("Sounds/Common/Click");
		popupInfoUser.Hide();
		// A missing key reads as -1. Closing refreshes the avatar only for non-Facebook logins,
		// while saving always refreshes it.
		LoginType type = (LoginType)PlayerPrefs.GetInt("LoginType", -1);
		if (type != LoginType.Facebook)
		{
			View.UpdateAvatar();
		}
	}

	void BtnBackShopOnClick()
	{
		PlaySound("Sounds/Common/Click");
		View.SetEnablePanelUI(true);
		Shop.Hide();
	}

	void UpdateInfoUser()
	{
		View.UpdateChipUser(MyInfo.CHIP, MyInfo.GOLD);
		View.ShowInfoUser(MyInfo.NAME, Utilities.GetStringMoneyByLong(MyInfo.CHIP, false), MyInfo.sprAvatar);
	}

	public void ModuleOnClick()
	{
		Module.Show();
	}

	public void ExitOnClick()
	{
		PlaySound("Sounds/Common/Click");
		LoadingManager.Instance.ENABLE = true;
		// The server's "110" reply is what loads the home scene, in OnSFSResponse.
		GamePacket _data = new GamePacket("110");
		sfs.SendRoomRequest(_data);
	}

	public void ShopOnClick()
	{
		PlaySound("Sounds/Common/Click");
		Shop.Show();
		View.SetEnablePanelUI(false);
	}

	public void BtnAchivementOnClick()
	{
		PlaySound("Sounds/Common/Click");
		Achivement.SetEnable(true);
		SetEnableContent(false);
		_screen = ScreenLobby.Achivement;
	}

	private void BackAchivementOnClick()
	{
		View.SetEnablePanelUI(true);
		Achivement.SetEnable(false);
	}

	void SetEnableContent(bool _enable)
	{
		View.SetEnablePanelUI(_enable);
	}

	void BtnCancelInvitedOnClick()
	{
		PlaySound("Sounds/Common/Click");
		popupInvited.Hide();
	}

	void BtnOkInvitedOnClick(int _roomID,string _pass)
	{
		PlaySound("Sounds/Common/Click");
		// A room ID of -1 is treated as too few chips: an alert is shown, the invite closes and no
		// join request is sent.
		if (_roomID == -1)
		{
			popupAlert.Show("Số chip không đủ. Vui lòng nạp thêm!", popupAlert.Hide, false);
			popupInvited.Hide();
		}
		else
		{
			RqJoinGameRoom(_roomID,_pass);
			LoadingManager.Instance.ENABLE = true;
		}

	}

	private void RspInvited(GamePacket _param)
	{
		// The value holds seven '#'-separated fields: host, room ID, tier, game ID, bet, chip
		// requirement and password. For example "Ann#12#1#5#1000#5000#" gives room 12, tier 1 and
		// an empty password.
		string data = _param.GetString("ivn");
		string[] arrayData = data.Split('#');
		string hostName = arrayData[0];
		int roomID = int.Parse(arrayData[1]);
		int level = int.Parse(arrayData[2]);
		int gid = int.Parse(arrayData[3]);
		long bettingMoney = long.Parse(arrayData[4]);
		long chipRequire = long.Parse(arrayData[5]);
		string roomPass = arrayData[6];
		popupInvited.Show(hostName, roomID, level, gid, bettingMoney, chipRequire, roomPass);
	}

	void ShowNameLobby()
	{
		View.ShowName(lobbyDataHelper.GetSpriteNameGame((GAMEID)GameHelper.currentGid));
	}

	void GetListRoom()
	{
		// Sends the same packet as RqRoomInfo(currentLevel).
		GamePacket _data = new GamePacket("4");
		_data.Put("rlv", currentLevel);
		sfs.SendRoomRequest(_data);
	}

	public void NapOnClick()
	{
		PlaySound("Sounds/Common/Click");
		ShopOnClick();
	}

	void RqRoomInfo(int _level)
	{
		GamePacket _data = new GamePacket("4");
		_data.Put("rlv", _level);
		sfs.SendRoomRequest(_data);
	}

	public void ToggleFresher(bool _enable)
	{
		// Switching a toggle off sets tier 0, which hides both panels. Only Fresher and Junior
		// panels exist here, so tier 3 also hides both.
		SetEnablePanelLevel(_enable ? 1 : 0);
	}

	public void ToggleJunior(bool _enable)
	{
		SetEnablePanelLevel(_enable ? 2 : 0);
	}

	public void ToggleSenior(bool _enable)
	{
		SetEnablePanelLevel(_enable ? 3 : 0);
	}

	void SetEnablePanelLevel(int _level)
	{
		View.SetEnablePanelFresher(_level == 1);
		View.SetEnablePanelJunior(_level == 2);
		currentLevel = _level;
	}

	void AddRoom(ItemRoomInfo _room)
	{
		if (dictIdRoom.ContainsKey(_room.ID))
			dictIdRoom[_room.ID] = _room;
		else
			dictIdRoom.Add(_room.ID, _room);
	}

	void LoadRoomsList(GamePacket param)
	{
		ISFSObject levelObj = param.GetSFSObject("level");
		// The level object is turned into JSON so that its fields can be copied into MyInfo. The
		// level label gets the raw cur_level node as text.
		SimpleJSON.JSONNode levelJson = SimpleJSON.JSONNode.Parse(levelObj.ToJson());
		MyInfo.CUR_LEVEL = levelJson["cur_level"].AsInt;
		MyInfo.CUR_EXP = levelJson["exp"].AsInt;
		MyInfo.MIN_EXP = levelJson["min_exp"].AsInt;
		MyInfo.MAX_EXP = levelJson["max_exp"].AsInt;
		View.GetTxtLevel().text = levelJson["cur_level"];
		long chip = param.GetLong("chip");
		// Writing MyInfo.CHIP can raise the low-chip alert when the balance is under 100000.
		MyInfo.CHIP = chip;
		View.ShowChip(chip);
		int level = param.GetInt("rlv");
		string data = param.GetString("pbl");
		// Room records are '$'-separated. Empty pieces, such as the one left by a trailing '$',
		// are skipped before RoomInfo parses each record.
		string[] arrayData = data.Split('$');
		View.ClearEmptyRooms(level, 0);
		List<RoomInfo> roomList = new List<RoomInfo>();
		for (int i = 0; i < arrayData.Length; i++)
		{
			if (string.IsNullOrEmpty(arrayData[i])) continue;
			RoomInfo room = new RoomInfo(arrayData[i]);
			roomList.Add(room);
		}
		// Rooms are sorted by bet in ascending order, so slot i in the view follows the sorted
		// order and not the server's order.
		roomList = roomList.OrderBy(x => x.bettingMoney).ToList();
		for (int i = 0; i < roomList.Count; i++)
		{
			RoomInfo _roomInfo = roomList[i];
			ItemRoomInfo _room = new ItemRoomInfo(level, _roomInfo.roomId, _roomInfo.bettingMoney, _roomInfo.require, _roomInfo.playerNumber, GameHelper.currentGid, _roomInfo.isPass, _roomInfo.host);
			AddRoom(_room);
			// Only tiers 1 and 2 are drawn. Rooms from other tiers are still cached by AddRoom
			// above.
			if (level == 1)
				View.AddItemRoomFresherView(i, _room, _roomInfo.isPass, ItemRoomOnClick);
			else if (level == 2)
				View.AddItemRoomJuniorView(i, _room, _roomInfo.isPass, ItemRoomOnClick);
		}
	}

	void ItemRoomOnClick(int _roomID)
	{
		// Cached rooms are checked for chips and password on the client. An ID that is not in the
		// cache, for example one typed by hand, goes straight to the server, and any refusal comes
		// back through RspError.
		if (dictIdRoom.ContainsKey(_roomID))
		{
			if (MyInfo.CHIP < dictIdRoom[_roomID].ChipRequire)
			{
				popupAlert.Show("Số chip không đủ. Vui lòng nạp thêm!", popupAlert.Hide, false);
			}
			else
			{
				if (dictIdRoom[_roomID].IsPass)
					popupJoinGame.Show(dictIdRoom[_roomID].ID, dictIdRoom[_roomID].Bet, dictIdRoom[_roomID].Host, RqJoinGameRoom);
				else
					RqJoinGameRoom(_roomID, string.Empty);
			}


		}
		else
		{
			RqJoinGameRoom(_roomID, string.Empty);
		}
	}

	void OnValueBetChange(int _indexValue)
	{
		// The create popup always prices its slider with the tier-4 table of ValueBet, whatever
		// tier is shown.
		popupCreateRoom.ShowBetCurrent(Utilities.GetStringMoneyByLong(ValueBet(4, _indexValue), false));
	}

	public void CreateRoomOnClick()
	{
		PlaySound("Sounds/Common/Click");

		popupCreateRoom.Show();
		popupCreateRoom.ShowBetCurrent(Utilities.GetStringMoneyByLong(ValueBet(4, 0), false));
	}

	void CancelCreateRoom()
	{
		popupCreateRoom.Hide();
	}

	void OkCreateRoom(string _password, int _indexValueBet)
	{
		// The room is created in the shown tier, but its bet comes from the tier-4 table. Index 2,
		// for example, gives 1000000.
		RqCreateRoom(currentLevel, _password, ValueBet(4, _indexValueBet));
	}

	void RqCreateRoom(int _level, string _password, long _bet)
	{
		GamePacket _data = new GamePacket("3");
		_data.Put("rlv", _level);
		_data.Put("bm", _bet);
		_data.Put("pwr", _password);
		sfs.SendRoomRequest(_data);
		LoadingManager.Instance.ENABLE = true;
	}
	
	public void QuickGameOnClick()
	{
		PlaySound("Sounds/Common/Click");
		RqQuickGame();
	}

	void RqQuickGame()
	{
		LoadingManager.Instance.ENABLE = true;
		GamePacket _data = new GamePacket("121");
		_data.Put("rlv", currentLevel);
		sfs.SendRoomRequest(_data);
	}

	/// <summary>
	/// The password key is added only when it is non-empty. The log prints *** instead of the
	/// password.
	/// </summary>
	void RqJoinGameRoom(int roomId,string _pass = "")
	{
		Debug.Log("PASS: " + (string.IsNullOrEmpty(_pass) ? "none" : "***"));
		GamePacket _data = new GamePacket("7");
		_data.Put("rid", roomId);
		if (!string.IsNullOrEmpty(_pass))
			_data.Put("pwr", _pass);
		sfs.SendRoomRequest(_data);
		LoadingManager.Instance.ENABLE = true;
	}


	public void BtnEnterOnClick(string _roomID)
	{
		if (string.IsNullOrEmpty(_roomID))
			return;
		// All spaces are removed before parsing, so " 12 3" becomes room 123. Input that is not a
		// number is only logged.
		_roomID = _roomID.Replace(" ", string.Empty);
		Debug.Log("Text: " + _roomID);
		int _id;
		bool isNumber = int.TryParse(_roomID, out _id);
		if (isNumber)
		{
			ItemRoomOnClick(_id);
		}
		else
		{
			Debug.Log("RoomID must be number");
		}
	}

	public void BtnRefreshOnClick()
	{
		PlaySound("Sounds/Common/Click");
		RqRoomInfo(currentLevel);
		View.LOADING = true;
	}

	#region Receive

	public void OnSFSResponse(GamePacket param)
	{
		Debug.Log("RSP - Lobby - CMD _ " + param.cmd + " - " + param.param.ToJson());
		// Command codes pair with the requests above: "4" room list, "3" create, "7" join, "121"
		// quick game, "110" exit, "45" incoming invite, "122" chip refresh, "-1" error.
		switch (param.cmd)
		{
			case "4":
				LoadRoomsList(param);
				View.LOADING = false;
				break;

			case "3":
				{

					GameHelper.ChangeScene(currentGid);

				}
				break;
			case "7":
				{
					GameHelper.ChangeScene(currentGid);
				}

				break;
			// A quick-game reply causes no scene change in this handler.
			case "121":
				break;
			case "45":
				RspInvited(param);
				break;
			case "-1":
				RspError(param);
				// The overlay is turned off after any error, so a failed create, join or quick
				// game does not leave it on.
				LoadingManager.Instance.ENABLE = false;
				break;
			case "110":
				{
					GameHelper.ChangeScene(GameScene.HomeSceneV2);
				}
				break;

			case "122":
				RspRefreshUserInfo(param);
				break;

		}
	}

	void RspRefreshUserInfo(GamePacket param)
	{
		MyInfo.CHIP = param.GetLong("chip");
		UpdateInfoUser();
	}

	void RspError(GamePacket _param)
	{
		// Result codes: 1 table full, 2 table missing, 3 too few chips, 4 no matching table, 5
		// wrong password, 6 table already playing. In the alert cases, confirming hides every
		// popup and reloads the current tier's list.
		int value = _param.GetInt("rs");
		switch (value)
		{

			case 1:
				{
					popupAlert.Show("Bàn chơi đã đầy", () =>
				   {
					   HidePopupAlert();
					   popupJoinGame.Hide();
					   popupInvited.Hide();
					   RqRoomInfo(currentLevel);
				   }, false);
					popupJoinGame.Hide();
				}
				break;
			case 2:
				{
					popupAlert.Show("Bàn chơi không tồn tại", () =>
				{
					HidePopupAlert();
					popupJoinGame.Hide();
					popupInvited.Hide();
					RqRoomInfo(currentLevel);
				}, false);
					popupJoinGame.Hide();
				}
				break;
			case 3:
				{
					// Code 3 is shown inside the create popup when it is open, so the player can
					// choose a smaller bet without losing the form.
					if (popupCreateRoom.IsEnable)
					{
						popupCreateRoom.ShowError("Số chip không đủ. Vui lòng nạp thêm!");
					}
					else
					{
						popupAlert.Show("Số chip không đủ. Vui lòng nạp thêm!", () =>
						{
							HidePopupAlert();
							popupJoinGame.Hide();
							popupInvited.Hide();
							RqRoomInfo(currentLevel);
						}, false);
					}
					popupJoinGame.Hide();
				}
				break;
			case 4:
				{
					popupAlert.Show("Không tìm thấy bàn chơi phù hợp", () =>
					   {
						   HidePopupAlert();
						   popupJoinGame.Hide();
						   popupInvited.Hide();
						   RqRoomInfo(currentLevel);
					   }, false);
					popupJoinGame.Hide();
				}
				break;
			case 5:
				{
					// A wrong password keeps the join popup open with an error, so the player can
					// try again.
					popupJoinGame.ShowError("Mật khẩu không chính xác");
				}
				break;
			case 6:
				{
					popupAlert.Show("Bàn đang chơi, vui lòng chọn bàn khác", () =>
					   {
						   HidePopupAlert();
						   popupJoinGame.Hide();
						   popupInvited.Hide();
						   RqRoomInfo(currentLevel);
					   }, false);
				}
				break;
		}
	}
	private void HidePopupAlert()
	{
		popupAlert.Hide();
	}


	public void OnConnectionLost()
	{
		popupAlert.Show("Mất kết nối với máy chủ.", () =>
		{
			GameHelper.ChangeScene(GameScene.LoginScene);
		}, false);
	}

	void OnApplicationPause(bool _pause)
	{
		// On resume from pause, a zone refresh is requested.
		if (!_pause)
			sfs.SendZoneRefreshData();
	}

	#endregion

	/// <summary>
	/// Maps a tier and a slider index to a bet. For tier 4: indexes 0 to 4 are fixed steps, 98 and
	/// above give 100000000, and other indexes use a step of (100000000 − 11000000) / 100 = 890000,
	/// so index 5 gives 11000000 + 5 × 890000 = 15450000.
	/// </summary>
	long ValueBet(int _level, int _valueIndex)
	{

		int _baseNewbie = 1000000;
		int _baseAmateur = 1000000;
		int _baseGoodPlayer = 11000000;
		int _baseExpert = 100000000;

		if (_level == 1)//TÂN THỦ
		{
			if (_valueIndex == 0)
			{
				return _baseNewbie;
			}
			else if (_valueIndex <= 99) // <= 99
			{
				// Tier 1, index 3: 1000000 + 3 × 1000000 = 4000000.
				int _step = 1000000;
				return _baseNewbie + _step * _valueIndex;
			}
			else
			{
				return _baseAmateur;
			}
		}
		else if (_level == 2)// THƯỜNG
		{
			if (_valueIndex == 0)
			{
				return _baseAmateur;
			}
			else if (_valueIndex <= 99) // <= 99
			{
				int _step = 1000000;
				return _baseAmateur + _step * _valueIndex;
			}
			else
			{
				return _baseGoodPlayer;
			}
		}
		else if (_level == 3)// TRUNG CẤP
		{
			if (_valueIndex == 0)
			{
				// Tier 3 gives a fixed 200000 at index 0. Other indexes use the same 890000 step
				// as tier 4.
				return 200000;
			}
			else
			{
				int _step = (_baseExpert - _baseGoodPlayer) / 100;
				return _baseGoodPlayer + _step * _valueIndex;
			}
		}
		else if (_level == 4)// CAO THỦ
		{
			if (_valueIndex == 0)
			{
				return 100000;
			}
			else if (_valueIndex == 1)
			{
				return 500000 ;
			}
			else if (_valueIndex == 2)
			{
				return 1000000 ;
			}
			else if (_valueIndex == 3)
			{
				return 5000000 ;
			}
			else if (_valueIndex == 4)
			{
				return 10000000 ;
			}
			else if (_valueIndex >= 98)
			{
				return 100000000 ;
			}
			else
			{
				int _step = (_baseExpert - _baseGoodPlayer) / 100;
				return _baseGoodPlayer + _step * _valueIndex;
			}
		}

		// Tiers other than 1 to 4 give 0.
		return 0;
	}

	#endregion
}
