using UnityEngine;
using UnityEngine.UI;

/// <summary>The in-app promotion notice; once it has been shown, the shop marks its prices with the promotion.</summary>
public class AlertPromotion : MonoBehaviour
{
    [SerializeField]
    private GameObject panel;

    [SerializeField]
    private Text txtValue;

    [SerializeField]
    private Button btnClose;

    void Awake()
    {
        btnClose.onClick.AddListener(Hide);
    }

    public void Show()
    {
        txtValue.text = "X" + (string)MyInfo.PROMOTION_IN_APP["value"];
        PlayerPrefs.SetInt("isShowed", 1);
        panel.SetActive(true);
    }

    private void Hide()
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        panel.SetActive(false);
    }
}
