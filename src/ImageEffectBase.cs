using UnityEngine;

/// <summary>
/// Base class for image effects. 
/// </summary>
[RequireComponent(typeof(Camera))]
[AddComponentMenu("")]
public class ImageEffectBase : MonoBehaviour
{
	/// <summary>
	/// The shader used in the image effect.
	/// </summary>
	public Shader shader;
	
	/// <summary>
	/// The material used in the image effect.
	/// </summary>
	private Material m_Material;

	/// <summary>
	/// Called when the effect first becomes enabled. 
	/// Disables the component if image effects are not supported or if the shader is not supported.
	/// </summary>
	protected virtual void Start ()
	{	
		if (!SystemInfo.supportsImageEffects)
		{
			enabled = false;
			return;
		}
		
		if (!shader || !shader.isSupported)
		{
			enabled = false;		
		}
	}

	/// <summary>
	/// Returns the material used in the image effect. If the material does not exist, creates a new one.
	/// </summary>
	protected Material material
	{
		get
		{
			if (m_Material == null)
			{
				m_Material = new Material(shader);
				// HideAndDontSave keeps the material out of the scene and unsaved, so OnDisable
				// must destroy it explicitly.
				m_Material.hideFlags = HideFlags.HideAndDontSave;
			}
		
			return m_Material;
		}
	}
	
	/// <summary>
	/// Called when the component becomes disabled or inactive.
	/// Destroys the component's material.
	/// </summary>
	protected virtual void OnDisable ()
	{
		if (m_Material)
		{
			// DestroyImmediate also works in edit mode; the getter builds a new material on next
			// access, since the field then compares equal to null.
			DestroyImmediate(m_Material);
		}
	}
}
