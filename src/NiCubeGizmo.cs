/*
 * Draws a filled editor gizmo cube that follows the object's position, rotation and scale.
 */
using UnityEngine;

public class NiCubeGizmo : MonoBehaviour {
	public Color gizmoColor = Color.green;

	void OnDrawGizmos() {
		Gizmos.color = gizmoColor;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawCube(Vector3.zero, Vector3.one);
	}
}
