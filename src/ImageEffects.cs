using UnityEngine;

/// <summary>
/// Shared rendering for the image effects.
/// </summary>
public static class ImageEffects
{
	/// <summary>
	/// Renders source into destination through a distortion material: the rotation of angle
	/// degrees about the view axis, and the centre and radius of the distorted area.
	/// </summary>
	public static void RenderDistortion (Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius)
	{
		material.SetMatrix ("_RotationMatrix", Matrix4x4.TRS (Vector3.zero, Quaternion.Euler (0f, 0f, angle), Vector3.one));
		material.SetVector ("_CenterRadius", new Vector4 (center.x, center.y, radius.x, radius.y));
		Graphics.Blit (source, destination, material);
	}
}
