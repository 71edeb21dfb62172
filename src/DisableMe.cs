/*
 * Lets a UI event or animation event deactivate this GameObject.
 */
using UnityEngine;

public class DisableMe: MonoBehaviour {
	
	public void disableMe ()
	{
		gameObject.SetActive (false);
	}
}
