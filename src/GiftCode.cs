/*
 * Gift-code panel: sends the typed code to the server, then shows the reward and plays the coin
 * animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class GiftCode : MonoBehaviour
{
	public Text txtGoldReceive;
	public Button btnOKReceive;
	[SerializeField]
	private Text txtChipUser;
	public Button btnOK;
	public InputField txtGiftCode;
	public Button btnClose;
	public GameObject panelGiftCode;
	public GameObject panelPopup;
	public GameObject panelReceiveGift;
	public Text txtError;		

	// Use this for initialization
	void Start ()
	{
		panelReceiveGift.SetActive (false);
		panelGiftCode.SetActive (true);
		// Start wires the buttons and clears the error and reward text.
		btnOK.onClick.AddListener (BtnOKOnClick);
		btnClose.onClick.AddListener (BtnCloseOnClick);
		txtError.text = string.Empty;
		btnOKReceive.onClick.AddListener (BtnOKReceiveOnClick);
		txtGoldReceive.text = string.Empty;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void BtnOKReceiveOnClick ()
	{
		panelReceiveGift.SetActive (false);
	}

	void BtnCloseOnClick ()
	{
		gameObject.SetActive (false);
		panelGiftCode.SetActive (false);
		panelReceiveGift.SetActive (false);
		txtError.text = string.Empty;
	}

	void BtnOKOnClick ()
	{
		// Empty input sends no request.
		if (txtGiftCode.text.Length > 0) {
			API.Instance.UseGiftCode (txtGiftCode.text, RspGiftCodeCallback);
		}
	}

	private void RspGiftCodeCallback (string _json)
	{
		var N = JSON.Parse (_json);
		// A status of -1 means the code was rejected; the server's msg is shown as an alert.
		if (N ["status"].AsInt == -1) {
			// show popup
			AlertController.api.showAlert (N ["msg"], null);
			return;	
		}
		// Parse throws if a field is missing or not numeric.
		long chip = long.Parse (N ["chip_receive"].Value);
		int wheel = int.Parse(N ["wheel_receive"].Value);
		int wheelCur = int.Parse(N ["wheel"].Value);
		long chipCur = long.Parse (N ["chip"].Value);
		string receiveChip = string.Empty;
		// For example, chip 500 and wheel 2 give "500 chip và 2 vòng quay đặc biệt". With chip 0,
		// the text starts with " và".
		if (chip>0) {
			receiveChip = chip +" chip";
		}
		if (wheel>0) {
			receiveChip += " và " + wheel + " vòng quay đặc biệt" ;
		}
		// isAddChip is false because MyInfo.CHIP is set from the server's total on the next line.
		// The chip count is cast to int for the animation.
		AnimHomeController.api.playGold ((int) chip, 20, Vector3.one, HomeViewV2.api.getGoldTranform (), null, false);
		MyInfo.CHIP = chipCur;
		txtChipUser.text = MyInfo.CHIP.ToString();
		// Runs on AlertController so the delayed alert still fires if this panel is deactivated
		// first.
		AlertController.api.StartCoroutine (showGiftAlertReceive (receiveChip));
	}

	IEnumerator showGiftAlertReceive (string receive)
	{
		yield return new WaitForSeconds (2);
		AlertController.api.showAlert ("Bạn vừa nhận được " + receive, null);

	}

}
