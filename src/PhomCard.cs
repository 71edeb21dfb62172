using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// A card: child 0 is the notice mark, child 7 the mask Image.
public class PhomCard : MonoBehaviour, IPointerClickHandler
{
    public int Id;

    // Ace low: A = 1 ... K = 13.
    public int Rank { get { return Id % 13 + 1; } }
    public int Suit { get { return Id / 13; } }

    public void SetMaskColor(Color c)
    {
        transform.GetChild(7).GetComponent<Image>().color = c;
    }

    public IEnumerator AnimateGoUpAndDownNoticeMark()
    {
        Transform mark = transform.GetChild(0);
        Vector3 start = mark.localPosition;
        while (mark.gameObject.activeSelf)
        {
            mark.DOLocalMove(start + new Vector3(0, 15f), 0.4f);
            yield return new WaitForSeconds(0.4f);
            mark.DOLocalMove(start, 0.4f);
            yield return new WaitForSeconds(0.4f);
        }
    }

    // Only the cards in the player's hand are picked.
    public void OnPointerClick(PointerEventData eventData)
    {
        PhomRoomController room = PhomRoomController.Instance;
        if (transform.parent != room.PlayerSlot.HandZone.transform || room.IsAutoPickingCard || room.NotDoneEndGameAnimation())
            return;
        room.PlayerSlot.PickCard(this);
    }
}
