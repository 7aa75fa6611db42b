/*
 * Camera image effect that distorts each frame by passing its angle, center and radius, with its
 * material, to a shared distortion renderer.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Displacement/Twirl")]
public class TwirlEffect : ImageEffectBase
{
	public Vector2 radius = new Vector2(0.3f,0.3f);
	public float angle = 50f;
	public Vector2 center = new Vector2(0.5f,0.5f);

	// Called by camera to apply image effect
	private void OnRenderImage (RenderTexture source, RenderTexture destination)
	{
		ImageEffects.RenderDistortion (material, source, destination, angle, center, radius);
	}
}
