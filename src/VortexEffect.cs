/*
 * Camera image effect that passes its angle, center and radius, with its own material, to a shared
 * distortion renderer for each frame.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Displacement/Vortex")]
public class VortexEffect : ImageEffectBase
{
	public Vector2 radius = new Vector2(0.4f,0.4f);
	public float angle = 50f;
	public Vector2 center = new Vector2(0.5f,0.5f);

	// Called by camera to apply image effect
	private void OnRenderImage (RenderTexture source, RenderTexture destination)
	{
		ImageEffects.RenderDistortion (material, source, destination, angle, center, radius);
	}
}
