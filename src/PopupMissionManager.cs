using UnityEngine;
using UnityEngine.UI;

/// <summary>The mission panel: shows what the server sends about missions ("150", "151"); a chip value goes to the header.</summary>
public class PopupMissionManager : MonoBehaviour
{
    [SerializeField]
    private GameObject panel;

    [SerializeField]
    private Text txtContent;

    [SerializeField]
    private Button btnClose;

    void Awake()
    {
        btnClose.onClick.AddListener(Hide);
    }

    public void OnSFSResponse(GamePacket _param)
    {
        txtContent.text = _param.param.ToJson();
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
