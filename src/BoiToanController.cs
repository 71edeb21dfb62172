/*
 * The fortune scene: its result panel opens when the draw animation ends (AnimationControllerCustom
 * relays the animation event).
 */
using UnityEngine;

public class BoiToanController : MonoBehaviour
{
    [SerializeField]
    private GameObject panelResult;

    public void ShowPanelResult()
    {
        panelResult.SetActive(true);
    }
}
