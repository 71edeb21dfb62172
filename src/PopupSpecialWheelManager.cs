using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The special wheel popup: shows what the server sends about the wheel ("145") and a spin's result ("146");
/// a chip value goes to the header.
/// </summary>
public class PopupSpecialWheelManager : MonoBehaviour
{
    [SerializeField]
    private GameObject panel;

    [SerializeField]
    private Text txtWheel;

    [SerializeField]
    private Text txtResult;

    [SerializeField]
    private Button btnClose;

    void Awake()
    {
        btnClose.onClick.AddListener(Hide);
    }

    public void showPopupSpecWhell()
    {
        panel.SetActive(true);
    }

    public void resGetSpecWheel(GamePacket _param)
    {
        txtWheel.text = _param.param.ToJson();
        panel.SetActive(true);
    }

    public void onStartWheelResponse(GamePacket _param)
    {
        txtResult.text = _param.param.ToJson();
        panel.SetActive(true);
        if (_param.ContainKey("chip"))
        {
            MyInfo.CHIP = _param.GetLong("chip");
            HomeControllerV2.api.UpdateInfoUser();
        }
    }

    private void Hide()
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        panel.SetActive(false);
    }
}
