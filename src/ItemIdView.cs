using UnityEngine;
using UnityEngine.UI;

/// <summary>A list row known by its id (a chat emotion or quick phrase): a click calls back with the id.</summary>
public class ItemIdView : MonoBehaviour
{
    [SerializeField]
    private Button btnItem;
    [SerializeField]
    private Text txtContent;

    private int id;
    private BaseCallBack.onCallBackInt onClick;

    public void Init(int _id, BaseCallBack.onCallBackInt _onClick)
    {
        id = _id;
        onClick = _onClick;
        btnItem.onClick.AddListener(ItemOnClick);
    }

    public void InitText(string _text)
    {
        txtContent.text = _text;
    }

    private void ItemOnClick()
    {
        onClick(id);
    }
}
