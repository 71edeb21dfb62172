/*
 * Shows or hides a notification badge under the button, and IsHaveResult records whether a result
 * is pending.
 */
using UnityEngine;


public class BtnLotteryManager : MonoBehaviour {

   
    GameObject Notification;
    Animator Anim;


    public bool IsHaveResult;

		// Use this for initialization
	void Start () {
       
	}

    void Awake() {
        // This assumes the badge is the first child, so Awake throws if the button has no
        // children.
        Notification = gameObject.transform.GetChild(0).gameObject;
        Anim = Notification.GetComponent<Animator>();
    }
    public void OnNotification() {
          IsHaveResult = true;  
          Notification.SetActive(true);
  
    }
    public  void OffNotification() {
        IsHaveResult = false; 
        Notification.SetActive(false);

    }
}
