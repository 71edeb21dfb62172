using UnityEngine;
using UnityEngine.UI;

/// <summary>One event's thumbnail in the event popup: it downloads its picture, marks the chosen event, and a
/// click calls back with its index.</summary>
public class ItemEventThumbView : MonoBehaviour
{
    [SerializeField]
    private Image imgThumb;
    [SerializeField]
    private GameObject objSelected;
    [SerializeField]
    private Button btnThumb;

    private int index;
    private BaseCallBack.onCallBackInt onClick;

    public bool IsSelected
    {
        set { objSelected.SetActive(value); }
    }

    /// <summary>The downloaded picture goes to onGetSpr with the index.</summary>
    public void Init(int _index, string _url, BaseCallBack.onCallBackInt _onClick, BaseCallBack.onCallBackIntSprite _onGetSpr)
    {
        index = _index;
        onClick = _onClick;
        IsSelected = false;
        btnThumb.onClick.AddListener(BtnThumbOnClick);
        StartCoroutine(GameHelper.Thread(_url, spr => _onGetSpr(index, spr)));
    }

    public void ShowSprite(Sprite _spr)
    {
        imgThumb.sprite = _spr;
    }

    private void BtnThumbOnClick()
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        onClick(index);
    }
}
