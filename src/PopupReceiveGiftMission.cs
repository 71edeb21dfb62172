/*
 * Hides a mission gift popup by switching off the "play" flag on the Animator of the light effect
 * image and deactivating the panel; myClbk logs an error message and then hides.
 */
using UnityEngine;

public class PopupReceiveGiftMission : MonoBehaviour {

    [SerializeField] GameObject PanelReceiveGiftMission;
    [SerializeField] UnityEngine.UI.Image BgLightEffect;
    [SerializeField] UnityEngine.UI.Image ImgCircleRaw;
    [SerializeField] UnityEngine.UI.Image ImgGold;
    [SerializeField] UnityEngine.UI.Text TxtCircle;
    [SerializeField] UnityEngine.UI.Text TxtGold;
    Animator BtnAnim;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    public void Show()
    {
        
   }
    public void myClbk()
    {
        Debug.LogError("PopupReceiveGiftMission==== myClbk");
        Hide();
    }
    public void Hide() {
        
        // The Animator is looked up on the first Hide and cached in BtnAnim for later calls.
        if (!BtnAnim)
        {
            BtnAnim = BgLightEffect.gameObject.GetComponent<Animator>();
        }
        BtnAnim.SetBool("play", false);
        PanelReceiveGiftMission.SetActive(false);
    }
}
