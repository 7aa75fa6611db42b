// Stands in for the Unity engine's rendering and gizmos. Nothing is drawn: Graphics.Blit and Gizmos
// keep a trace of each call, for the example and the tests to read.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Texture : Object {
	}

	public class RenderTexture : Texture {
	}

	public class Shader : Object {
		public bool isSupported = true;
	}

	public static class SystemInfo {
		public static bool supportsImageEffects = true;
	}

	/// <summary>
	/// Keeps the values set on it, to be read back with the Get calls.
	/// </summary>
	public class Material : Object {
		public Shader shader;
		private Dictionary<string, object> values = new Dictionary<string, object> ();

		public Material (Shader shader) {
			this.shader = shader;
		}

		public void SetFloat (string propertyName, float value) { values[propertyName] = value; }
		public void SetTexture (string propertyName, Texture value) { values[propertyName] = value; }
		public void SetVector (string propertyName, Vector4 value) { values[propertyName] = value; }
		public void SetMatrix (string propertyName, Matrix4x4 value) { values[propertyName] = value; }
		public float GetFloat (string propertyName) { return (float) values[propertyName]; }
		public Texture GetTexture (string propertyName) { return (Texture) values[propertyName]; }
		public Vector4 GetVector (string propertyName) { return (Vector4) values[propertyName]; }
		public Matrix4x4 GetMatrix (string propertyName) { return (Matrix4x4) values[propertyName]; }
	}

	public static class Graphics {
		public class BlitCall {
			public RenderTexture source, destination;
			public Material material;
		}

		public static List<BlitCall> blits = new List<BlitCall> ();

		public static void Blit (RenderTexture source, RenderTexture destination, Material material) {
			blits.Add (new BlitCall {source = source, destination = destination, material = material});
		}
	}

	public class Camera : Behaviour {
		public static Camera current;
		/// <summary>
		/// Where the last image effect draws; null stands for the screen.
		/// </summary>
		public RenderTexture targetTexture;

		/// <summary>
		/// Hands the camera's image through each enabled image effect on its object in turn, one
		/// effect's destination being the next one's source.
		/// </summary>
		public void Render () {
			List<Component> effects = new List<Component> ();
			List<MethodInfo> renders = new List<MethodInfo> ();
			foreach (Component component in gameObject.GetComponents ()) {
				MethodInfo render = component.Method ("OnRenderImage");
				if (component is Behaviour && ((Behaviour) component).enabled && render != null) {
					effects.Add (component);
					renders.Add (render);
				}
			}
			RenderTexture source = new RenderTexture {name = name};
			for (int i = 0; i < effects.Count; i ++) {
				RenderTexture destination = i == effects.Count - 1 ? targetTexture : new RenderTexture {name = name + " after " + effects[i].GetType ().Name};
				renders[i].Invoke (effects[i], new object[] {source, destination});
				source = destination;
			}
		}
	}

	public static class Gizmos {
		public class Drawing {
			public Vector3 center, size;
			public string icon;
			public Color color;
			public Matrix4x4 matrix;
		}

		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static List<Drawing> drawn = new List<Drawing> ();

		public static void DrawCube (Vector3 center, Vector3 size) {
			drawn.Add (new Drawing {center = center, size = size, color = color, matrix = matrix});
		}

		public static void DrawIcon (Vector3 center, string name, bool allowScaling) {
			drawn.Add (new Drawing {center = center, icon = name, color = color, matrix = matrix});
		}
	}
}
