/*
 * Forwards every Unity GUI pass to the sibling Reporter component's OnGUIDraw method.
 */
using UnityEngine;
public class ReporterGUI:MonoBehaviour {
	private Reporter reporter;
	
	void Awake() {
		reporter=gameObject.GetComponent<Reporter>();
	}
	void OnGUI() {
        reporter.OnGUIDraw();
	}
}
