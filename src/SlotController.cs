/*
 * A panel that Show opens and its close button hides again, playing a click first.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>The slot machine panel that Home opens.</summary>
public class SlotController : MonoBehaviour
{
    [SerializeField]
    private Button btnClose;

    void Awake()
    {
        // Awake runs the first time the panel becomes active, so if it starts hidden, the listener
        // is added on the first Show.
        btnClose.onClick.AddListener(Hide);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    private void Hide()
    {
        SoundManager.PlaySound("Sounds/Common/Click");
        gameObject.SetActive(false);
    }
}
