/*
 * Lazily creates the invited popup. The first ShowInvited call instantiates the prefab under
 * trsfParent and caches its PopupInvited component, and later calls create nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupHomeManager : MonoBehaviour
{

	[SerializeField] private Transform trsfParent;
	[SerializeField] private GameObject objInvited;
	[SerializeField] private GameObject objAchivement;

	private PopupInvited Invited;
	private PopupAchivementManager Achivement;

	public void ShowInvited()
	{
		if (Invited == null){
			GameObject go = Instantiate (objInvited);
			go.transform.SetParent (trsfParent);
			go.transform.localScale = Vector3.one;
			go.transform.position = Vector3.zero;

			Invited = go.GetComponent<PopupInvited> ();
		}
	}

}
