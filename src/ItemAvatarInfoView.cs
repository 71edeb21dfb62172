using UnityEngine;
using UnityEngine.UI;

/// <summary>One avatar of the profile's avatar list: a click calls back with the avatar's name.</summary>
public class ItemAvatarInfoView : MonoBehaviour
{
    [SerializeField]
    private Image imgAvatar;
    [SerializeField]
    private Button btnAvatar;

    private string avatarName;
    private BaseCallBack.onCallBackString onClick;

    public void Init(string _name, Sprite _spr, BaseCallBack.onCallBackString _onClick)
    {
        avatarName = _name;
        imgAvatar.sprite = _spr;
        onClick = _onClick;
        btnAvatar.onClick.AddListener(BtnAvatarOnClick);
    }

    private void BtnAvatarOnClick()
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        onClick(avatarName);
    }
}
