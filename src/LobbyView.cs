using UnityEngine;
using UnityEngine.UI;

/// <summary>The lobby's view.</summary>
public class LobbyView : MonoBehaviour
{
    public static LobbyView api;

    [SerializeField]
    private Text txtChipUser;

    void Awake()
    {
        api = this;
    }

    public Text getTxtChipUser()
    {
        return txtChipUser;
    }
}
