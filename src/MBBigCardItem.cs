/*
 * Lets a card be dragged onto another. Dragging starts a list shared by every instance, holding
 * the dragged card's index. Each card the pointer enters during the drag adds its index, and
 * removes it on exit. On release, exactly two indexes go to the CardView-tagged object as a
 * success; anything else is sent as a failure with the dragged index. Init must run first, because
 * it creates that list.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

public class MBBigCardItem : MBCardItem, IDropHandler, IPointerEnterHandler, IPointerExitHandler, IBeginDragHandler, IDragHandler, IEndDragHandler {

    private Image imgBg;

    /// <summary>
    /// Tints the background grey (0.7 per channel) while the card is a drop target, and white
    /// otherwise.
    /// </summary>
    public bool DarkLight { set { imgBg.color = value ? new Color(0.7f, 0.7f, 0.7f) : Color.white; } }

    private int indexBigCard = -1;

    public void Init(int _index)
    {
        Value = this.transform.Find("Card Value").GetComponent<Image>();
        SmallSuite = this.transform.Find("Upper Type").GetComponent<Image>();
        BigSuite = this.transform.Find("Main Type").GetComponent<Image>();
        BackCard = false;

        imgBg = GetComponent<Image>();
        rectTrsf = GetComponent<RectTransform>();
        isDragging = false;
        firstDrag = false;

        this.name = _index + "";
        // The list is static, so each Init replaces it for every instance; all cards then share
        // the list made by the last Init.
        lstCardsDrag = new List<int>();

        indexCard = _index;
    }

    private static bool isDragging = false;

    private bool firstDrag = false;

    private static List<int> lstCardsDrag;

    private RectTransform rectTrsf;

    public void OnBeginDrag(PointerEventData pointerEventData)
    {
        firstDrag = true;
        isDragging = true;
        lstCardsDrag.Clear();
        lstCardsDrag.Add(indexCard);
        // Lets pointer events pass through the dragged card to the cards under it, which is what
        // makes their enter events fire.
        imgBg.raycastTarget = false;
        transform.parent.SetSiblingIndex(2);
        transform.SetSiblingIndex(transform.parent.childCount - 1);
    }

    public void OnDrag(PointerEventData pointerEventData)
    {
        Vector2 _pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        this.transform.position = _pos;
    }

    public void OnDrop(PointerEventData pointer)
    {

    }

    public void OnEndDrag(PointerEventData pointerEventData)
    {
        isDragging = false;
        firstDrag = false;
        imgBg.raycastTarget = true;

        if (lstCardsDrag.Count == 2)
        {
            // SendMessage runs the receiver immediately, so it sees the filled list before the
            // Clear below.
            GameObject.FindGameObjectWithTag("CardView").SendMessage("EndDragSuccess", lstCardsDrag);
        }
        else
        {
            GameObject.FindGameObjectWithTag("CardView").SendMessage("EndDragFail", indexCard);
        }

        lstCardsDrag.Clear();
    }

    public void OnPointerEnter(PointerEventData pointer)
    {
        if (isDragging)
        {
            if (!firstDrag)
            {
                DarkLight = true;
                Debug.LogError("index " + indexCard + " card " + card.Value);
                lstCardsDrag.Add(indexCard);
            }
        }
    }

    public void OnPointerExit(PointerEventData pointer)
    {
        if (lstCardsDrag.Contains(indexCard))
            if (!firstDrag)
                lstCardsDrag.Remove(indexCard);
        DarkLight = false;
    }
}
