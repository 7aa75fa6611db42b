using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Color Adjustments/Sepia Tone")]
public class SepiaToneEffect : ImageEffectBase
{
	// Called by camera to apply image effect
	private void OnRenderImage (RenderTexture source, RenderTexture destination)
	{
		// Only the shader's own parameters are used; nothing is set per frame.
		Graphics.Blit (source, destination, material);
	}
}
