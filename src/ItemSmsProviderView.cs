/*
 * Shows one SMS provider as a toggle; switching it on switches every sibling tab under the same
 * parent off, then reports the provider name through the callback.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>A provider tab of the shop's SMS panel; turning it on turns its siblings off and tells the shop.</summary>
public class ItemSmsProviderView : MonoBehaviour
{
    [SerializeField] private Toggle toggle;
    [SerializeField] private Text txtProvider;

    private string provider;
    private BaseCallBack.onCallBackString onClick;

    public bool EnableToggle
    {
        set { toggle.isOn = value; }
    }

    public void Init(string _provider, BaseCallBack.onCallBackString _onClick)
    {
        provider = _provider;
        onClick = _onClick;
        txtProvider.text = _provider;
        // Clearing first keeps a reused tab from running ToggleOnChange twice for one change.
        toggle.onValueChanged.RemoveAllListeners();
        toggle.onValueChanged.AddListener(ToggleOnChange);
    }

    private void ToggleOnChange(bool _isOn)
    {
        // Sibling tabs switched off below re-enter here with false and stop, so onClick runs once
        // per choice.
        if (!_isOn)
            return;
        foreach (Transform t in transform.parent)
        {
            ItemSmsProviderView other = t.GetComponent<ItemSmsProviderView>();
            if (other != null && other != this)
                other.EnableToggle = false;
        }
        onClick(provider);
    }
}
