using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The lucky wheel of the event popup: its button turns the wheel for a few seconds, and while it turns
/// IsRolling keeps the event popup from switching events or closing.</summary>
public class PopupLuckyWheelManager : MonoBehaviour
{
    [SerializeField]
    private Button btnRoll;
    [SerializeField]
    private Transform trsfWheel;

    const float TIME_ROLL = 4f;
    const float SPEED = 720f;

    public bool IsRolling { get; private set; }

    public void Init()
    {
        IsRolling = false;
        btnRoll.onClick.AddListener(BtnRollOnClick);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void BtnRollOnClick()
    {
        if (IsRolling)
            return;
        SoundManager.PlaySound("Sounds/Common/Click");
        StartCoroutine(Roll());
    }

    private IEnumerator Roll()
    {
        IsRolling = true;
        Vector3 angle = trsfWheel.eulerAngles;
        for (float time = 0; time < TIME_ROLL; time += Time.deltaTime)
        {
            angle.z -= Time.deltaTime * SPEED * (1 - time / TIME_ROLL);
            trsfWheel.eulerAngles = angle;
            yield return null;
        }
        IsRolling = false;
    }
}
