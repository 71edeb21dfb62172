/*
 * Relays the animationevent call to the assigned BoiToanController so that it shows its result
 * panel.
 */
using UnityEngine;

public class AnimationControllerCustom : MonoBehaviour {

	public BoiToanController boitoanController;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public void animationevent(){

		boitoanController.ShowPanelResult ();

	}
}
