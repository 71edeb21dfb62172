using UnityEngine;
using UnityEngine.UI;

/// <summary>One mail of the inbox list: title, sender and date; its buttons open or delete the mail.</summary>
public class ItemInboxView : MonoBehaviour
{
    [SerializeField]
    private Text txtTitle;
    [SerializeField]
    private Text txtFromName;
    [SerializeField]
    private Text txtDate;
    [SerializeField]
    private Button btnSelect;
    [SerializeField]
    private Button btnDelete;

    private Inbox inbox;

    public void Init(Inbox _inbox)
    {
        inbox = _inbox;
        btnSelect.onClick.AddListener(BtnSelectOnClick);
        btnDelete.onClick.AddListener(BtnDeleteOnClick);
    }

    /// <summary>Fills the row at that position of the list.</summary>
    public void Show(int _index)
    {
        txtTitle.text = (_index + 1) + ". " + inbox.Title;
        txtFromName.text = inbox.Author;
        txtDate.text = inbox.CreatedDate.ToString("dd/MM/yyyy HH:mm");
    }

    private void BtnSelectOnClick()
    {
        PopupInboxManager.Instance.BtnSelectOnClick(inbox);
    }

    private void BtnDeleteOnClick()
    {
        PopupInboxManager.Instance.BtnDeleteOnClick(inbox.Id);
    }
}
