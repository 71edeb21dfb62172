using UnityEngine;
using UnityEngine.UI;

/// <summary>The seconds left until the next hand starts. InitNew notes when the count came, so a
/// later Show (after a result) shows only what is left of it.</summary>
public class CountDownManager : MonoBehaviour
{
    [SerializeField]
    private GameObject panel;
    [SerializeField]
    private Text txtTime;

    int seconds;
    float timeInit;
    bool isStart;

    void Update()
    {
        if (isStart)
        {
            int left = seconds - (int)(Time.realtimeSinceStartup - timeInit);
            if (left <= 0)
            {
                Stop();
                return;
            }
            txtTime.text = left.ToString();
        }
    }

    public void InitNew(int _seconds)
    {
        seconds = _seconds;
        timeInit = Time.realtimeSinceStartup;
    }

    public void Show()
    {
        isStart = true;
        panel.SetActive(true);
        Update();
    }

    public void Stop()
    {
        isStart = false;
        panel.SetActive(false);
    }
}
