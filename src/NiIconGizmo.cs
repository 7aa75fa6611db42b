/*
 * Draws a background and a foreground editor icon at this object.
 */
using UnityEngine;

public class NiIconGizmo : MonoBehaviour {
	public string background;
	public string icon;

	void OnDrawGizmos () {
		Gizmos.DrawIcon(transform.position, "NiGizmos/Backgrounds/" + background, true);
		if (Camera.current != null) {
			// Nudging 0.1% toward the camera puts the icon over the background.
			Vector3 offset = Vector3.Lerp(transform.position, Camera.current.transform.position, 0.001f);
			Gizmos.DrawIcon(offset, "NiGizmos/Icons/" + icon, true);
		}
	}
}
