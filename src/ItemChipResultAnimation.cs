/*
 * Hides its object by deactivating it when Hide runs.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class ItemChipResultAnimation : MonoBehaviour
{
    private void Hide()
    {
        // Also deactivates every child object.
        gameObject.SetActive(false);
    }
}
