/*
 * Popup whose purchase button hides the popup and, if a home view is assigned, opens the shop
 * through it.
 */
using UnityEngine;

public class PopupFirstTimePurchase : MonoBehaviour {

    [SerializeField]
    private HomeViewV2 homeviewv2;

    public void purchaseNow() {
        closePopup();
        if (homeviewv2 != null) {
            homeviewv2.ShopOnClick();
        }
    }

    public void closePopup() {
        this.gameObject.SetActive(false);
    }
}
