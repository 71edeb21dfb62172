/*
 * A room list entry: Init caches its components, and Show fills the labels from an ItemRoomInfo
 * and stores the click callback. A click plays a sound and passes the room's ID to that callback,
 * so Init must run before Show, and Show before any click.
 */
using UnityEngine;
using UnityEngine.UI;
using BaseCallBack;

public class ItemRoomView : MonoBehaviour {

	private Image imgBg;
	private Button btnItemRoom;
	private Text txtRoomId;
	private Text txtHost;
	private Text txtBet;
	private GameObject objLock;

	private BaseCallBack.onCallBackInt onClick;
	private int roomID;
	private bool isPass;

    [SerializeField]
    private Text txtPlayerQuantity;

    [SerializeField]
    private Image imgPlayer;

    [SerializeField]
    private Text txtChipRequire;

    public ItemRoomInfo itemRoomInfo;

    public void Init () {
		// Texts and the lock come from children by position (0, 1, 2 and 4), so the prefab's child
		// order must match; child 3 is not used here.
		imgBg = GetComponent<Image>();
		btnItemRoom = GetComponent<Button>();
		btnItemRoom.onClick.AddListener(ItemRoomOnClick);
		txtRoomId = transform.GetChild(0).GetComponent<Text>();
		txtHost = transform.GetChild(1).GetComponent<Text>();
		txtBet = transform.GetChild(2).GetComponent<Text>();
		objLock = transform.GetChild(4).gameObject;
		isPass = false;
	}

    public void SetSoloPlayerMax(ItemRoomInfo _room)
    {
        // This assumes a fixed two-seat capacity: one player gives "1/2" and a fill of 0.5.
        txtPlayerQuantity.text = _room.PlayerCurrent.ToString() + "/2";
        imgPlayer.fillAmount = _room.PlayerCurrent / 2f;
    }

    public void Show (ItemRoomInfo _room, bool _indexOld, bool _isPass, onCallBackInt _callBack) {

        this.itemRoomInfo = _room;
        
		txtRoomId.text = _room.ID.ToString();
        txtChipRequire.text = Utilities.GetStringMoneyByLong(_room.ChipRequire, false);
        txtBet.text = Utilities.GetStringMoneyByLong(_room.Bet, false);
        txtHost.text = _room.Host;
        isPass = _isPass;

        txtPlayerQuantity.text = _room.PlayerCurrent.ToString()+"/"+ _room.PlayerMax.ToString();
        // Both sides are cast to float so the fill is a fraction: 3 of 4 players gives 0.75 rather
        // than integer 0.
        imgPlayer.fillAmount = (float)_room.PlayerCurrent / (float)_room.PlayerMax;

        objLock.SetActive(_isPass);

        roomID = _room.ID;
        onClick = _callBack;
	}
    private void ItemRoomOnClick () {
        SoundManager.PlaySound("Sounds/Common/Click");
        onClick(roomID);
	}
}
