using UnityEngine;

/// <summary>The blocking loading panel, kept across scene loads; callers show it before a request and the next scene hides it.</summary>
public class LoadingManager : MonoBehaviour
{
    private static LoadingManager instance;

    [SerializeField]
    private GameObject panel;

    public static LoadingManager Instance
    {
        get
        {
            if (instance == null)
                new GameObject("LoadingManager").AddComponent<LoadingManager>();
            return instance;
        }
    }

    public bool ENABLE
    {
        set { panel.SetActive(value); }
    }

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        if (panel == null)
        {
            panel = new GameObject("panel");
            panel.transform.SetParent(transform);
            panel.AddComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Loading");
        }
        panel.SetActive(false);
    }
}
