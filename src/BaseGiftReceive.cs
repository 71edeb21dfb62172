/*
 * Shows a gift's gold and circle counts and can animate the gift flying from its parent's position
 * to the home gold icon. Init must run first so that parent is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BaseGiftReceive : MonoBehaviour
{
	
	[SerializeField]
	private Image imgGold;
	[SerializeField]
	private Image imgCircle;
	[SerializeField]
	private Text txtGold;
	[SerializeField]
	private Text txtCircle;
	private GameObject parent;

	public void Init (System.Int64 gold, int circle, GameObject parent, bool isAnimate = false)
	{
		this.parent = parent;
		txtGold.text = gold.ToString ();
		txtCircle.text = circle.ToString ();
		if(isAnimate){
			gameObject.SetActive (true);
			StartCoroutine (animateGiftToTarget());
		}
	}

	/// <summary>
	/// Teleports to the parent, tweens to HomeViewV2's gold transform over 0.6s, waits the same
	/// 0.6s, then hides. HomeViewV2.api must exist.
	/// </summary>
	public IEnumerator animateGiftToTarget(){
		gameObject.SetActive (true);
		gameObject.transform.position = parent.transform.position;
		var targetPosition = HomeViewV2.api.getGoldTranform ().position;
		transform.DOMove (targetPosition, 0.6f);
		yield return new WaitForSeconds (0.6f);
		gameObject.SetActive (false);
		yield return null;
	}

}
