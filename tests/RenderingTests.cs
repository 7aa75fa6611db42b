/*
 * Checks the image effect and gizmo components against the rendering stubs, which record each
 * Graphics.Blit and each gizmo drawing instead of drawing. Effects are added under the camera's
 * name, so they sit on its object, where Camera.Render finds them and chains them in order. The
 * constructor empties the static trace lists and resets Camera.current, because xUnit builds a new
 * instance for each test while statics outlive it.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Image effects rendered by a camera, and gizmos.
/// </summary>
public class RenderingTests {

	private Scene scene = new Scene ();

	public RenderingTests () {
		Graphics.blits.Clear ();
		Gizmos.drawn.Clear ();
		Camera.current = null;
	}

	[Fact]
	public void EffectsRenderTheCameraImageThroughTheirMaterials () {
		Camera camera = scene.Add<Camera> ("Camera");
		scene.Add<GrayscaleEffect> ("Camera", m => {m.shader = new Shader (); m.textureRamp = new Texture (); m.rampOffset = 0.2f;});
		scene.Add<SepiaToneEffect> ("Camera", m => m.shader = new Shader ());
		scene.Add<TwirlEffect> ("Camera", m => {m.shader = new Shader (); m.angle = 90f; m.center = new Vector2 (0.1f, 0.2f);});
		scene.Add<VortexEffect> ("Camera", m => {m.shader = new Shader (); m.angle = 30f; m.radius = new Vector2 (0.5f, 0.6f);});
		scene.Load ();
		camera.Render ();

		// Four effects make four blits, each reading the output of the one before. The last writes
		// to the camera's unset targetTexture, and null stands for the screen.
		Assert.Equal (4, Graphics.blits.Count);
		for (int i = 1; i < 4; i ++)
			Assert.Same (Graphics.blits[i - 1].destination, Graphics.blits[i].source);
		Assert.Null (Graphics.blits[3].destination);
		Material grayscale = Graphics.blits[0].material;
		Assert.Equal (0.2f, grayscale.GetFloat ("_RampOffset"));
		Assert.NotNull (grayscale.GetTexture ("_RampTex"));
		// The twirl's 90° angle has cos 0 and sin 1, which puts 0, -1 and 1 in the three cells
		// checked below. Its radius is never set and shows as 0.3, 0.3 after the center 0.1, 0.2.
		Matrix4x4 twirl = Graphics.blits[2].material.GetMatrix ("_RotationMatrix");
		Assert.Equal (0f, twirl[0, 0], 5);
		Assert.Equal (-1f, twirl[0, 1], 5);
		Assert.Equal (1f, twirl[1, 0], 5);
		Assert.Equal (new Vector4 (0.1f, 0.2f, 0.3f, 0.3f), Graphics.blits[2].material.GetVector ("_CenterRadius"));
		Matrix4x4 vortex = Graphics.blits[3].material.GetMatrix ("_RotationMatrix");
		// The vortex's 30° angle puts sin 30° = 0.5 in cell [1, 0]. Its center is never set and
		// shows as 0.5, 0.5 before the radius.
		Assert.Equal (0.5f, vortex[1, 0], 5);
		Assert.Equal (new Vector4 (0.5f, 0.5f, 0.5f, 0.6f), Graphics.blits[3].material.GetVector ("_CenterRadius"));
	}

	[Fact]
	public void StartDisablesAnEffectWithoutASupportedShader () {
		Camera camera = scene.Add<Camera> ("Camera");
		SepiaToneEffect none = scene.Add<SepiaToneEffect> ("Camera");
		SepiaToneEffect unsupported = scene.Add<SepiaToneEffect> ("Camera", m => m.shader = new Shader {isSupported = false});
		SepiaToneEffect supported = scene.Add<SepiaToneEffect> ("Camera", m => m.shader = new Shader ());
		scene.Load ();
		camera.Render ();

		// After Load, the effect with no shader and the one whose shader is unsupported are
		// disabled, so Render skips both and only one blit is made.
		Assert.False (none.enabled);
		Assert.False (unsupported.enabled);
		Assert.True (supported.enabled);
		Assert.Single (Graphics.blits);
	}

	[Fact]
	public void DisablingDropsTheMaterialAndTheNextRenderMakesAnother () {
		Camera camera = scene.Add<Camera> ("Camera");
		SepiaToneEffect sepia = scene.Add<SepiaToneEffect> ("Camera", m => m.shader = new Shader ());
		scene.Load ();
		camera.Render ();
		Material first = Graphics.blits[0].material;
		// Disabling and then re-enabling drops the first material; the next render makes a new
		// one, marked HideAndDontSave.
		sepia.enabled = false;
		sepia.enabled = true;
		camera.Render ();

		Assert.True (first == null);
		Assert.False (Graphics.blits[1].material == null);
		Assert.Equal (HideFlags.HideAndDontSave, Graphics.blits[1].material.hideFlags);
	}

	[Fact]
	public void CubeGizmoDrawsAUnitCubeInTheObjectsSpace () {
		NiCubeGizmo cube = scene.Add<NiCubeGizmo> ("Cube", m => {m.transform.position = new Vector3 (1f, 2f, 3f); m.transform.localScale = new Vector3 (2f, 2f, 2f);});
		scene.Load ();
		scene.Send ("OnDrawGizmos");

		Gizmos.Drawing drawing = Assert.Single (Gizmos.drawn);
		Assert.Equal (Vector3.one, drawing.size);
		Assert.Equal (Color.green, drawing.color);
		// Position (1, 2, 3) and scale 2 put 2 on the diagonal and z = 3 in the translation
		// column, and the cube itself stays a unit cube.
		Assert.Equal (new float[] {2f, 3f, 2f}, new float[] {drawing.matrix[0, 0], drawing.matrix[2, 3], drawing.matrix[1, 1]});
	}

	[Fact]
	public void IconGizmoAddsItsIconOnlyWithACurrentCamera () {
		scene.Add<NiIconGizmo> ("Icon", m => {m.background = "back"; m.icon = "front"; m.transform.position = new Vector3 (0f, 0f, 10f);});
		Camera camera = scene.Add<Camera> ("Camera");
		scene.Load ();
		// With Camera.current null, only the background is drawn; once a current camera is set,
		// the background is drawn and then the icon.
		scene.Send ("OnDrawGizmos");
		Camera.current = camera;
		scene.Send ("OnDrawGizmos");

		Assert.Equal (new string[] {"NiGizmos/Backgrounds/back", "NiGizmos/Backgrounds/back", "NiGizmos/Icons/front"}, Gizmos.drawn.ConvertAll (d => d.icon));
		// The icon is drawn at z 9.99 rather than at the object's 10.
		Assert.Equal (9.99f, Gizmos.drawn[2].center.z, 5);
	}
}
