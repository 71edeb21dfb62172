/*
 * An empty MonoBehaviour whose constructor, Start and Update do nothing.
 */
using UnityEngine;

public class PopupInboxDetailManager : MonoBehaviour {


    public PopupInboxDetailManager()
    {
        
    }

	void Start () {
		
	}
	
	void Update () {
		
	}
}
