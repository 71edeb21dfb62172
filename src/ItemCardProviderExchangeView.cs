using UnityEngine;
using UnityEngine.UI;

/// <summary>A provider tab of the exchange's card panel; turning it on turns its siblings off and tells the popup its index.</summary>
public class ItemCardProviderExchangeView : MonoBehaviour
{
    [SerializeField] private Toggle toggle;
    [SerializeField] private Text txtProvider;

    private int index;
    private BaseCallBack.onCallBackInt onClick;

    public bool EnableToggle
    {
        set { toggle.isOn = value; }
    }

    public void Init(int _index, string _provider, BaseCallBack.onCallBackInt _onClick)
    {
        index = _index;
        onClick = _onClick;
        txtProvider.text = _provider;
        toggle.onValueChanged.RemoveAllListeners();
        toggle.onValueChanged.AddListener(ToggleOnChange);
    }

    private void ToggleOnChange(bool _isOn)
    {
        if (!_isOn)
            return;
        foreach (Transform t in transform.parent)
        {
            ItemCardProviderExchangeView other = t.GetComponent<ItemCardProviderExchangeView>();
            if (other != null && other != this)
                other.EnableToggle = false;
        }
        onClick(index);
    }
}
