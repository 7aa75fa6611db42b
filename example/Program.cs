// Plays the engine's part: builds small scenes of modules, sends them the engine's messages, steps
// frames, sends OSC messages and prints what each module gave.
using System;
using System.Collections;
using UnityEngine;
using OSC.NET;

public static class Program {

	public static void Main () {
		Modules ();
		Impulses ();
		AudioZones ();
		ImageEffectsAndGizmos ();
	}

	/// <summary>
	/// One scene serves sections 1 to 8. Every link is made before Load, which resolves links on
	/// both ends.
	/// </summary>
	private static void Modules () {
		Scene scene = new Scene ();
		StaticInt seven = scene.Add<StaticInt> ("Seven", m => m.intValue = 7);
		StaticFloat twoAndAHalf = scene.Add<StaticFloat> ("Two and a half", m => m.floatValue = 2.5f);
		StaticDouble quarter = scene.Add<StaticDouble> ("Quarter", m => m.doubleValue = 0.25);
		StaticString three = scene.Add<StaticString> ("Three", m => m.stringContent = "3");
		StaticFloatArray array = scene.Add<StaticFloatArray> ("Array", m => m.floatArray = new float[] {1f, 2f, 3f});
		StaticVector3 vector = scene.Add<StaticVector3> ("Vector", m => m.vector3 = new Vector3 (4f, 5f, 6f));
		StaticInt one = scene.Add<StaticInt> ("One", m => m.intValue = 1);
		StaticInt otherOne = scene.Add<StaticInt> ("Other one", m => m.intValue = 1);
		StaticFloatArray tens = scene.Add<StaticFloatArray> ("Tens", m => m.floatArray = new float[] {10f, 20f});
		StaticString hello = scene.Add<StaticString> ("Hello", m => m.stringContent = "hello ");
		StaticString world = scene.Add<StaticString> ("World", m => m.stringContent = "world");

		Probe blend = scene.Add<Probe> ("Blend");
		// The string "3" reads as 3, so Addition of these three gives 7 + 2.5 + 3 = 12.5.
		foreach (NiModularBase.Port source in new NiModularBase.Port[] {seven.output, twoAndAHalf.output, three.output})
			scene.Link (source, blend.floatInput);
		scene.Link (one.output, blend.intInput);
		// Two equal links into one int input: their sum is 2 and their product 1.
		scene.Link (otherOne.output, blend.intInput);
		scene.Link (quarter.output, blend.doubleInput);
		scene.Link (seven.output, blend.doubleInput);
		scene.Link (array.output, blend.arrayInput);
		// Arrays add element by element, and the shorter one repeats its last value: {1, 2, 3}
		// plus {10, 20} gives {11, 22, 23}.
		scene.Link (tens.output, blend.arrayInput);
		scene.Link (hello.output, blend.stringInput);
		// Strings are joined in link order, so the trailing space in "hello " gives "hello world".
		scene.Link (world.output, blend.stringInput);
		Probe unlinked = scene.Add<Probe> ("Unlinked", m => {m.floatInput.defaultValue = 0.5f; m.stringInput.defaultString = "default";});
		Probe oneSided = scene.Add<Probe> ("One-sided", m => m.floatInput.defaultValue = -1f);
		// This link is recorded only on the probe's side (false). Load leaves it unresolved, so
		// the probe falls back to -1.
		scene.Link (oneSided.floatInput, seven.output, false);

		Probe[] converted = new Probe[6];
		NiModularBase.Port[] sources = {seven.output, twoAndAHalf.output, quarter.output, three.output, array.output, vector.output};
		for (int i = 0; i < sources.Length; i ++) {
			converted[i] = scene.Add<Probe> ("Converted " + i);
			// Every input of the probe takes the same source, so each row shows that source read
			// as every type.
			foreach (NiModularBase.Port input in converted[i].ListPorts ())
				scene.Link (sources[i], input);
		}

		// Each pull advances the iterator: 0, 1, 2, then back to 0.
		Iterator iterator = scene.Add<Iterator> ("Iterator", m => m.size = 3);
		Probe counter = scene.Add<Probe> ("Counter");
		scene.Link (iterator.output, counter.intInput);

		Iterator selection = scene.Add<Iterator> ("Selection", m => m.size = 5);
		StringList colours = scene.Add<StringList> ("Colours", m => m.strings = new string[] {"red", "green", "blue"});
		StringList empty = scene.Add<StringList> ("Empty", m => m.strings = new string[0]);
		Probe colour = scene.Add<Probe> ("Colour");
		// Iterator values 0 to 4 select among three strings, and selections past the end clamp to
		// the last: red green blue blue blue.
		scene.Link (selection.output, colours.stringSelector);
		scene.Link (colours.output, colour.stringInput);

		Iterator alternate = scene.Add<Iterator> ("Alternate", m => m.size = 2);
		FloatArrayInputSelector selector = scene.Add<FloatArrayInputSelector> ("Selector", m => m.selectableInputs = new FloatArrayInputSelector.SelectableInput[] {
			new FloatArrayInputSelector.SelectableInput {title = "Array"}, new FloatArrayInputSelector.SelectableInput {title = "Tens"}});
		Probe selected = scene.Add<Probe> ("Selected");
		scene.Link (array.output, selector.selectableInputs[0].input);
		scene.Link (tens.output, selector.selectableInputs[1].input);
		// Size 2 alternates the selector 0, 1, 0, so the output switches arrays on each pull.
		scene.Link (alternate.output, selector.selector);
		scene.Link (selector.output, selected.arrayInput);

		// Each offset is added to a copy of the input: {10, 20, 110, 120}.
		FloatArrayOffsetCloner cloner = scene.Add<FloatArrayOffsetCloner> ("Cloner", m => m.clones = new float[] {0f, 100f});
		Probe cloned = scene.Add<Probe> ("Cloned");
		scene.Link (tens.output, cloner.input);
		scene.Link (cloner.output, cloned.arrayInput);

		// This module listens only to /midi/cc for channel 1, controller 7, and gives null until
		// such a message arrives.
		CCToInt cc = scene.Add<CCToInt> ("CC", m => {m.title = "Volume knob"; m.channel = 1; m.controller = 7;});

		scene.Load ();

		Console.WriteLine ("1. Graph links");
		foreach (NiModularBase module in new NiModularBase[] {seven, blend, selector, colours}) {
			Console.Write ("   " + module.name + ": identifiers");
			// Only resolved links are counted, so a one-sided link does not show.
			foreach (NiModularBase.Port port in module.ListPorts ())
				Console.Write (" " + port.identifier + " (" + port.connections.FindAll (c => c.targetConnection != null).Count + " linked)");
			Console.WriteLine ();
		}
		Console.WriteLine ("   one-sided link: linked " + (oneSided.floatInput.connections[0].targetConnection != null) + ", pulls its default " + oneSided.floatInput.GetValue ());
		PathPort path = new PathPort ();
		// A bare PathPort gives null for a float, printed as none.
		Console.WriteLine ("   PathPort pulls: float " + Show (path.PullFloat ()) + ", array of " + path.PullFloatArray ().Length);

		Console.WriteLine ("2. Constant sources");
		for (int i = 0; i < sources.Length; i ++) {
			// SetPortNames writes the current value into the port name, as in "Int: 7".
			sources[i].thisComponent.SetPortNames ();
			Probe probe = converted[i];
			// Conversions round half to even, so 2.5 reads as int 2 and 0.25 as 0. The vector
			// gives no float or int, so its probe shows its defaults.
			Console.WriteLine ("   " + sources[i].portName + " -> float " + probe.floatInput.GetValue () + ", int " + probe.intInput.GetValue () + ", double " + probe.doubleInput.GetValue ()
				+ ", string \"" + probe.stringInput.GetString () + "\", array " + Show (probe.arrayInput.GetValue ()));
		}

		Console.WriteLine ("3. Pullers");
		foreach (FloatPuller.Blending blending in Enum.GetValues (typeof (FloatPuller.Blending))) {
			blend.floatInput.blending = blending;
			// These casts assume IntPuller and FloatArrayPuller list their modes in the same order
			// as FloatPuller.
			blend.intInput.blending = (IntPuller.Blending) blending;
			blend.arrayInput.blending = (FloatArrayPuller.Blending) blending;
			Console.WriteLine ("   " + blending + " of 7, 2.5, \"3\": " + blend.floatInput.GetValue () + "; of 1, 1: " + blend.intInput.GetValue ()
				+ "; of {1, 2, 3}, {10, 20}: " + Show (blend.arrayInput.GetValue ()));
		}
		// The steps run rescale, round, clamp: 12.5 taken from 0..10 to 0..1 is 1.25, rounds to 1,
		// and stays 1 after the clamp.
		blend.floatInput.blending = FloatPuller.Blending.Addition;
		blend.floatInput.rescale = true;
		blend.floatInput.rescaleFromSecond = 10f;
		blend.floatInput.round = true;
		blend.floatInput.clamp = true;
		Console.WriteLine ("   Addition rescaled 0..10 to 0..1, rounded, clamped to 0..1: " + blend.floatInput.GetValue ());
		foreach (DoublePuller.Blending blending in Enum.GetValues (typeof (DoublePuller.Blending))) {
			blend.doubleInput.blending = blending;
			Console.WriteLine ("   double " + blending + " of 0.25 and 7: " + blend.doubleInput.GetValue ());
		}
		Console.WriteLine ("   strings joined: \"" + blend.stringInput.GetString () + "\"");
		// With nothing linked, the inputs give their defaults 0.5 and "default", and the array
		// puller gives {0}.
		Console.WriteLine ("   nothing linked: float " + unlinked.floatInput.GetValue () + ", int " + unlinked.intInput.GetValue () + ", double " + unlinked.doubleInput.GetValue ()
			+ ", string \"" + unlinked.stringInput.GetString () + "\", array " + Show (unlinked.arrayInput.GetValue ()));

		Console.Write ("4. Iterator of size 3, pulled 5 times:");
		for (int i = 0; i < 5; i ++)
			Console.Write (" " + counter.intInput.GetValue ());
		Console.WriteLine ();

		Console.Write ("5. StringList of red, green, blue, selected by an iterator of size 5:");
		for (int i = 0; i < 5; i ++)
			Console.Write (" " + colour.stringInput.GetString ());
		// An empty list gives null, which prints as none.
		Console.WriteLine ("; an empty list gives " + (empty.output.PullString () ?? "none"));

		Console.Write ("6. FloatArrayInputSelector, selector alternating 0 and 1:");
		for (int i = 0; i < 3; i ++)
			Console.Write (" " + Show (selected.arrayInput.GetValue ()));
		Console.WriteLine ();

		Console.WriteLine ("7. FloatArrayOffsetCloner of {10, 20} with clones 0 and 100: " + Show (cloned.arrayInput.GetValue ()));

		Console.WriteLine ("8. CCToInt, channel 1, controller 7");
		// The int? from PullInt converts implicitly to float?, so it is printed by Show (float?).
		Console.WriteLine ("   before any message: " + Show (cc.ccValue.PullInt ()));
		// Only the first and last messages match channel 1, controller 7, so the value reads 64,
		// 64, 64, 127.
		object[][] messages = {new object[] {"/midi/cc", 1, 7, 64}, new object[] {"/midi/cc", 1, 8, 100}, new object[] {"/midi/note", 1, 7, 90}, new object[] {"/midi/cc", 1, 7, 127}};
		foreach (object[] values in messages) {
			OSCMessage message = new OSCMessage ((string) values[0]);
			// The address is dropped, leaving channel, controller and value.
			message.Values.AddRange (new ArrayList (values).GetRange (1, 3));
			scene.Send ("OSCMessageReceived", message);
			Console.WriteLine ("   after " + values[0] + " " + values[1] + " " + values[2] + " " + values[3] + ": " + Show (cc.ccValue.PullInt ()));
		}
	}

	private static void Impulses () {
		Scene scene = new Scene ();
		UpdateImpulse update = scene.Add<UpdateImpulse> ("Update");
		Iterator beat = scene.Add<Iterator> ("Beat", m => m.size = 4);
		Iterator steps = scene.Add<Iterator> ("Steps", m => m.size = 13);
		CCToInt cc = scene.Add<CCToInt> ("CC", m => {m.channel = 1; m.controller = 1;});
		AudioSource rawSource = scene.Add<AudioSource> ("Raw pitch");
		// This shares its name with the AudioSource above and sets that source's pitch. 0..127 is
		// rescaled to 0.5..2, so CC 30 gives 0.5 + 1.5 × 30 / 127 ≈ 0.854.
		FloatToPitch raw = scene.Add<FloatToPitch> ("Raw pitch", m => {m.input.rescale = true; m.input.rescaleFromSecond = 127f; m.input.rescaleToFirst = 0.5f; m.input.rescaleToSecond = 2f;});
		AudioSource noteSource = scene.Add<AudioSource> ("Note pitch");
		// The input is read as semitones, giving pitch 2^(n/12). The steps iterator gives 0, 1, 2,
		// 3, so the pitch is 1, then about 1.059.
		FloatToPitch note = scene.Add<FloatToPitch> ("Note pitch", m => m.getPitchAsNoteOffset = true);
		AudioLowPassFilter filter = scene.Add<AudioLowPassFilter> ("Low pass");
		// CC 30 gives a cutoff of 30 / 127 × 22000 ≈ 5197.
		FloatToLowPass lowPass = scene.Add<FloatToLowPass> ("Low pass", m => {m.input.rescale = true; m.input.rescaleFromSecond = 127f; m.input.rescaleToSecond = 22000f;});
		// The beat iterator advances once per impulse, and the other two modules pull their inputs
		// when triggered.
		foreach (NiModularBase.Port port in new NiModularBase.Port[] {beat.output, raw.trigger, note.trigger, lowPass.trigger})
			scene.Link (update.impulsePusher, port);
		scene.Link (cc.ccValue, raw.input);
		scene.Link (steps.output, note.input);
		scene.Link (cc.ccValue, lowPass.input);
		scene.Load ();

		Console.WriteLine ("9-11. Impulses: an UpdateImpulse fires FloatToPitch (raw and as semitones), FloatToLowPass and an Iterator each frame");
		for (int frame = 1; frame <= 4; frame ++) {
			OSCMessage message = new OSCMessage ("/midi/cc");
			message.Values.AddRange (new object[] {1, 1, frame * 30});
			// The CC arrives before the frame, so that frame's impulse already reads it.
			scene.Send ("OSCMessageReceived", message);
			scene.Frame (0.05f);
			// The beat iterator's next value runs 1, 2, 3, 0.
			Console.WriteLine ("   frame " + frame + ": CC " + frame * 30 + ", raw pitch " + rawSource.pitch + ", semitone pitch " + noteSource.pitch
				+ ", cutoff " + filter.cutoffFrequency + ", beat iterator next " + beat.nextValue);
		}
	}

	private static void AudioZones () {
		Scene scene = new Scene ();
		UpdateImpulse update = scene.Add<UpdateImpulse> ("Update");
		StaticFloat volume = scene.Add<StaticFloat> ("Volume", m => m.floatValue = 0.8f);
		StaticFloat pitch = scene.Add<StaticFloat> ("Pitch", m => m.floatValue = 2f);
		Iterator position = scene.Add<Iterator> ("Position", m => m.size = 20);
		AudioSource template = scene.Add<AudioSource> ("Template");
		FloatToAudioZone zones = scene.Add<FloatToAudioZone> ("Zones", m => {
			m.templateAudioSource = template;
			// A linear curve keeps volume at 0.8 × volumeMultiplier × fade.
			m.crossfadeCurve = new AnimationCurve (new Keyframe (0f, 0f), new Keyframe (1f, 1f));
			// Pitch in semitones is the pitch input plus basePitch: for rain, 2 − 12 = −10 gives
			// 2^(−10/12) ≈ 0.561. Rain's end is closed, so at zone 2 both rain and storm play.
			m.audioZones = new FloatToAudioZone.AudioZone[] {
				new FloatToAudioZone.AudioZone {clip = new AudioClip {name = "wind"}, volumeMultiplier = 1f, start = 0f, end = 1f},
				new FloatToAudioZone.AudioZone {clip = new AudioClip {name = "rain"}, volumeMultiplier = 0.5f, basePitch = -12f, start = 1f, end = 2f, endInclusive = true},
				new FloatToAudioZone.AudioZone {clip = new AudioClip {name = "storm"}, volumeMultiplier = 1f, basePitch = 12f, start = 2f, end = 3f}};
			// 0..4 is rescaled to 0..1, so iterator value n is zone n / 4. Values 12 to 19 lie
			// past every zone.
			m.zoneInput.rescale = true;
			m.zoneInput.rescaleFromSecond = 4f;
		});
		scene.Link (update.impulsePusher, zones.impulseSink);
		scene.Link (volume.output, zones.volumeInput);
		scene.Link (pitch.output, zones.pitchInput);
		scene.Link (position.output, zones.zoneInput);
		scene.Load ();

		Console.WriteLine ("12. FloatToAudioZone: zones wind [0, 1), rain [1, 2], storm [2, 3); the zone moves by 0.25 a frame of 0.05 s");
		// A zone fades in by 0.3 a frame once its source exists. A zone that is left fades out,
		// then pauses a few frames later.
		for (int frame = 0; frame < 20; frame ++) {
			scene.Frame (0.05f);
			Console.Write ("   zone " + frame / 4f + ":");
			foreach (FloatToAudioZone.AudioZone zone in zones.audioZones)
				Console.Write (" " + zone.source.name + " volume " + zone.source.volume.ToString ("0.###") + " pitch " + zone.source.pitch.ToString ("0.###") + (zone.source.isPlaying ? " playing;" : " paused;"));
			Console.WriteLine ();
		}
	}

	private static void ImageEffectsAndGizmos () {
		Scene scene = new Scene ();
		Camera camera = scene.Add<Camera> ("Camera");
		camera.transform.position = new Vector3 (0f, 0f, -10f);
		GrayscaleEffect grayscale = scene.Add<GrayscaleEffect> ("Camera", m => {m.shader = new Shader {name = "Grayscale"}; m.textureRamp = new Texture {name = "ramp"}; m.rampOffset = 0.1f;});
		scene.Add<SepiaToneEffect> ("Camera", m => m.shader = new Shader {name = "Sepia"});
		scene.Add<TwirlEffect> ("Camera", m => {m.shader = new Shader {name = "Twirl"}; m.angle = 90f; m.center = new Vector2 (0.25f, 0.75f);});
		scene.Add<VortexEffect> ("Camera", m => {m.shader = new Shader {name = "Vortex"}; m.angle = -30f; m.radius = new Vector2 (0.2f, 0.6f);});
		SepiaToneEffect noShader = scene.Add<SepiaToneEffect> ("Camera");
		scene.Add<NiCubeGizmo> ("Cube", m => {m.gizmoColor = new Color (1f, 0f, 0f); m.transform.position = new Vector3 (1f, 2f, 3f); m.transform.rotation = Quaternion.Euler (0f, 90f, 0f); m.transform.localScale = new Vector3 (2f, 2f, 2f);});
		scene.Add<NiIconGizmo> ("Icon", m => {m.background = "circle"; m.icon = "speaker"; m.transform.position = new Vector3 (0f, 0f, 10f);});
		scene.Load ();

		Console.WriteLine ("13. Image effects: the sepia effect without a shader is enabled: " + noShader.enabled);
		camera.Render ();
		grayscale.enabled = false;
		// This is read after disabling, so the line below shows whether disabling dropped the
		// material and the second render built another.
		Material dropped = Graphics.blits[0].material;
		grayscale.enabled = true;
		camera.Render ();
		// Graphics.blits keeps the blits of both renders in order: the first render's four come
		// first, and the second render's grayscale is taken to be at 4.
		foreach (Graphics.BlitCall blit in Graphics.blits.GetRange (0, 4)) {
			Material material = blit.material;
			string drawn = "   " + blit.source.name + " -> " + (blit.destination == null ? "screen" : blit.destination.name) + " through " + material.shader.name;
			if (material.shader.name == "Grayscale")
				drawn += ", _RampTex " + material.GetTexture ("_RampTex").name + ", _RampOffset " + material.GetFloat ("_RampOffset");
			if (material.shader.name == "Twirl" || material.shader.name == "Vortex") {
				Matrix4x4 rotation = material.GetMatrix ("_RotationMatrix");
				Vector4 centerRadius = material.GetVector ("_CenterRadius");
				// For a rotation about z, entries [0,0] and [1,0] are its cosine and sine.
				drawn += ", rotation cos " + rotation[0, 0].ToString ("0.###") + " sin " + rotation[1, 0].ToString ("0.###") + ", centre (" + centerRadius.x + ", " + centerRadius.y + ") radius (" + centerRadius.z + ", " + centerRadius.w + ")";
			}
			Console.WriteLine (drawn);
		}
		Console.WriteLine ("   grayscale disabled and enabled between the renders: first material destroyed " + (dropped == null) + ", second render made a new one " + (Graphics.blits[4].material != dropped));

		Console.WriteLine ("14. Gizmos, drawn without and then with a current camera");
		scene.Send ("OnDrawGizmos");
		// The second send draws with this camera as current, and Gizmos.drawn keeps both passes.
		Camera.current = camera;
		scene.Send ("OnDrawGizmos");
		foreach (Gizmos.Drawing drawing in Gizmos.drawn) {
			// The cube sits at (1, 2, 3), turned 90° about y and scaled 2, so column 3 is (1, 2,
			// 3) and column 0 is (0, 0, -2).
			if (drawing.icon != null)
				Console.WriteLine ("   icon " + drawing.icon + " at " + drawing.center);
			else
				Console.WriteLine ("   cube " + drawing.size + " at " + drawing.center + " in " + drawing.color + ", matrix moving it to " + Column (drawing.matrix, 3) + ", its x axis to " + Column (drawing.matrix, 0));
		}
	}

	private static string Show (float[] values) {
		return "{" + string.Join (", ", values) + "}";
	}

	private static string Column (Matrix4x4 matrix, int column) {
		return "(" + matrix[0, column].ToString ("0.###") + ", " + matrix[1, column].ToString ("0.###") + ", " + matrix[2, column].ToString ("0.###") + ")";
	}

	private static string Show (float? value) {
		return value == null ? "none" : value.ToString ();
	}
}
