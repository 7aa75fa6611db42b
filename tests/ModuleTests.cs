/*
 * Builds small module graphs with Scene and checks, through Probe inputs and direct Pull calls,
 * how ports link, how values convert between types, and how pullers blend, rescale, clamp and fall
 * back to defaults. It also checks how the iterator, string list, selector, cloner and CCToInt
 * modules answer. Most tests link, call Load, then pull; each pull reads the source anew, so a
 * test can change a source's field between pulls and see the new value. Parallel test runs are off
 * for the whole assembly, because static state such as Graphics.blits, Gizmos.drawn and
 * Camera.current is shared by every test class.
 */
using System.Collections;
using OSC.NET;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Links, sources, pullers, iterator, selectors and CCToInt, in scenes built as the example
/// builds them.
/// </summary>
public class ModuleTests {

	private static StaticFloat Float (Scene scene, float value) {
		return scene.Add<StaticFloat> ("Float " + value, m => m.floatValue = value);
	}

	private static StaticString Text (Scene scene, string value) {
		return scene.Add<StaticString> ("String " + value, m => m.stringContent = value);
	}

	[Fact]
	public void LinksAreRebuiltOnBothEndsAndOneSidedLinksSkipped () {
		Scene scene = new Scene ();
		StaticFloat source = Float (scene, 4f);
		Probe linked = scene.Add<Probe> ("Linked");
		Probe oneSided = scene.Add<Probe> ("One-sided", m => m.floatInput.defaultValue = -1f);
		scene.Link (source.output, linked.floatInput);
		// The false argument leaves this link on the probe's side only. After Load that connection
		// has no targetConnection, so the probe falls back to its default of -1.
		scene.Link (oneSided.floatInput, source.output, false);
		scene.Load ();

		Assert.Equal (4f, linked.floatInput.GetValue ());
		// Load rebuilds the far end of the two-sided link so that it points back at the source's
		// output port.
		Assert.Same (source.output, linked.floatInput.connections[0].targetConnection.thisPort);
		Assert.Null (oneSided.floatInput.connections[0].targetConnection);
		Assert.Equal (-1f, oneSided.floatInput.GetValue ());
		// A Probe's five ports are numbered 1 to 5 in ListPorts order.
		Assert.Equal (new int[] {1, 2, 3, 4, 5}, System.Array.ConvertAll (linked.ListPorts (), p => p.identifier));
		// A lone PathPort with no links gives null.
		Assert.Null (new PathPort ().PullFloat ());
	}

	[Fact]
	public void ValidationRepairsRepeatedAndMissingIdentifiers () {
		Scene scene = new Scene ();
		// Two ports get identifier 1 and nextIdentifier is set to 2. No Load follows, so the
		// repair happens as the module is added: the first listed port keeps 1, the other two draw
		// 2 and 3 from the counter, and the counter ends at 4.
		FloatArrayInputSelector selector = scene.Add<FloatArrayInputSelector> ("Selector", m => {
			m.selectableInputs = new FloatArrayInputSelector.SelectableInput[] {new FloatArrayInputSelector.SelectableInput ()};
			m.selectableInputs[0].input.identifier = 1;
			m.selector.identifier = 1;
			m.nextIdentifier = 2;
		});
		Assert.Equal (new int[] {1, 2, 3}, System.Array.ConvertAll (selector.ListPorts (), p => p.identifier));
		Assert.Equal (4, selector.nextIdentifier);
	}

	[Fact]
	public void ConstantSourcesAnswerEveryPullerAndNameTheirValue () {
		Scene scene = new Scene ();
		// Each source's first port is linked to all five of its probe's inputs, so every source is
		// read as a float, int, double, string and array.
		NiModularBase[] sources = {
			scene.Add<StaticInt> ("Int", m => m.intValue = 3),
			scene.Add<StaticFloat> ("Float", m => m.floatValue = 2.5f),
			scene.Add<StaticDouble> ("Double", m => m.doubleValue = 3.5),
			scene.Add<StaticString> ("String", m => m.stringContent = "3"),
			scene.Add<StaticFloatArray> ("Array", m => m.floatArray = new float[] {3f, 4f}),
			scene.Add<StaticVector3> ("Vector", m => m.vector3 = new Vector3 (1f, 2f, 3f))};
		Probe[] probes = new Probe[sources.Length];
		for (int i = 0; i < sources.Length; i ++) {
			probes[i] = scene.Add<Probe> ("Probe " + i, m => m.floatInput.defaultValue = -1f);
			foreach (NiModularBase.Port input in probes[i].ListPorts ())
				scene.Link (sources[i].ListPorts ()[0], input);
		}
		scene.Load ();

		// A string or array gives its first number. A Vector3 gives no float, so the probe's -1
		// default, and no int, so 0. On the int input 2.5 gives 2 and 3.5 gives 4.
		float[] floats = {3f, 2.5f, 3.5f, 3f, 3f, -1f};
		int[] ints = {3, 2, 4, 3, 3, 0};
		string[] strings = {"3", "2.5", "3.5", "3", "3", "(1, 2, 3)"};
		string[] names = {"Int: 3", "Float: 2.5", "Double: 3.5", "String: 3", "Float Array", "Vector3: (1, 2, 3)"};
		for (int i = 0; i < sources.Length; i ++) {
			// SetPortNames writes the value into the output port's name; the array source's name
			// carries no value.
			sources[i].SetPortNames ();
			Assert.Equal (names[i], sources[i].ListPorts ()[0].portName);
			Assert.Equal (floats[i], probes[i].floatInput.GetValue ());
			Assert.Equal (ints[i], probes[i].intInput.GetValue ());
			Assert.Equal (strings[i], probes[i].stringInput.GetString ());
		}
		Assert.Equal (new float[] {3f, 4f}, probes[4].arrayInput.GetValue ());
		// The Vector3 comes out as the array {1, 2, 3}, and the double keeps 3.5 unrounded.
		Assert.Equal (new float[] {1f, 2f, 3f}, probes[5].arrayInput.GetValue ());
		Assert.Equal (3.5, probes[2].doubleInput.GetValue ());
	}

	[Fact]
	public void ConversionsRejectWhatTheyCannotRead () {
		Scene scene = new Scene ();
		StaticString decimals = Text (scene, "2.5");
		StaticString words = Text (scene, "two");
		StaticFloatArray empty = scene.Add<StaticFloatArray> ("Empty", m => m.floatArray = new float[0]);
		StaticFloatArray pair = scene.Add<StaticFloatArray> ("Pair", m => m.floatArray = new float[] {1f, 2f});
		scene.Load ();

		// A string with a decimal point is refused as an int but read as a float. A word gives
		// null as a double and an empty array.
		Assert.Null (decimals.output.PullInt ());
		Assert.Equal (2.5f, decimals.output.PullFloat ());
		Assert.Null (words.output.PullDouble ());
		Assert.Empty (words.output.PullFloatArray ());
		// An empty array has no number or vector to give, while a two-number array fills the
		// missing z with 0.
		Assert.Null (empty.output.PullFloat ());
		Assert.Null (empty.output.PullVector3 ());
		Assert.Equal (new Vector3 (1f, 2f, 0f), pair.output.PullVector3 ());
	}

	[Fact]
	public void PullersBlendEveryLinkedInputInEachMode () {
		Scene scene = new Scene ();
		Probe probe = scene.Add<Probe> ("Probe");
		// Each of 2, 4 and 9 feeds the float, int and double inputs; the string "none" feeds only
		// the float input.
		foreach (float value in new float[] {2f, 4f, 9f}) {
			StaticFloat source = Float (scene, value);
			scene.Link (source.output, probe.floatInput);
			scene.Link (source.output, probe.intInput);
			scene.Link (source.output, probe.doubleInput);
		}
		scene.Link (Text (scene, "none").output, probe.floatInput);
		scene.Load ();

		// For modes 0 to 4 the expected values are the sum 15, the product 72, the least 2, the
		// greatest 9 and the mean 5. The mean is 15 / 3 and not 15 / 4, so the unreadable string
		// is left out rather than counted.
		float[] expected = {15f, 72f, 2f, 9f, 5f};
		for (int mode = 0; mode < expected.Length; mode ++) {
			probe.floatInput.blending = (FloatPuller.Blending) mode;
			probe.intInput.blending = (IntPuller.Blending) mode;
			Assert.Equal (expected[mode], probe.floatInput.GetValue (), 4);
			// The int puller, fed the same three values, must give the same whole numbers in each
			// mode.
			Assert.Equal ((int) expected[mode], probe.intInput.GetValue ());
		}
		probe.doubleInput.blending = DoublePuller.Blending.Average;
		Assert.Equal (5.0, probe.doubleInput.GetValue (), 4);
	}

	[Fact]
	public void IntPullerAveragesInFloat () {
		Scene scene = new Scene ();
		Probe probe = scene.Add<Probe> ("Probe", m => m.intInput.blending = IntPuller.Blending.Average);
		scene.Link (scene.Add<StaticInt> ("One", m => m.intValue = 1).output, probe.intInput);
		scene.Link (scene.Add<StaticInt> ("Other one", m => m.intValue = 1).output, probe.intInput);
		scene.Load ();

		Assert.Equal (1, probe.intInput.GetValue ());
	}

	[Fact]
	public void PullersRescaleThenRoundThenClamp () {
		Scene scene = new Scene ();
		Probe probe = scene.Add<Probe> ("Probe", m => {
			m.floatInput.rescale = m.intInput.rescale = true;
			// Only the second bound of the source range is set, to 4. With rounding on, 3 comes
			// out of the float input as 1, and the int input also gives 1.
			m.floatInput.rescaleFromSecond = m.intInput.rescaleFromSecond = 4f;
			m.floatInput.round = true;
		});
		scene.Link (Float (scene, 3f).output, probe.floatInput);
		scene.Link (Float (scene, 3f).output, probe.intInput);
		scene.Load ();

		Assert.Equal (1f, probe.floatInput.GetValue ());
		Assert.Equal (1, probe.intInput.GetValue ());
		probe.floatInput.rescaleToSecond = 10f;
		probe.floatInput.clamp = true;
		probe.floatInput.clampMax = 7.7f;
		// With the target's second bound at 10, rounding leaves a whole number, so 7.7 can only
		// come out if the clamp runs after the rounding.
		Assert.Equal (7.7f, probe.floatInput.GetValue ());
	}

	[Fact]
	public void PullersWithNothingLinkedGiveTheirDefaults () {
		Scene scene = new Scene ();
		Probe probe = scene.Add<Probe> ("Probe", m => {
			m.floatInput.defaultValue = 0.5f;
			m.intInput.defaultValue = 3;
			m.doubleInput.defaultValue = 2f;
			m.stringInput.defaultString = "default";
		});
		scene.Load ();

		Assert.Equal (0.5f, probe.floatInput.GetValue ());
		Assert.Equal (3, probe.intInput.GetValue ());
		Assert.Equal (2.0, probe.doubleInput.GetValue ());
		Assert.Equal ("default", probe.stringInput.GetString ());
		// An unlinked array input gives the one-element {0}, not an empty array.
		Assert.Equal (new float[] {0f}, probe.arrayInput.GetValue ());
	}

	[Fact]
	public void ArrayAndStringPullersJoinTheirInputs () {
		Scene scene = new Scene ();
		Probe probe = scene.Add<Probe> ("Probe", m => m.stringInput.defaultString = "default");
		scene.Link (scene.Add<StaticFloatArray> ("Three", m => m.floatArray = new float[] {1f, 2f, 3f}).output, probe.arrayInput);
		scene.Link (scene.Add<StaticFloatArray> ("Empty", m => m.floatArray = new float[0]).output, probe.arrayInput);
		scene.Link (scene.Add<StaticFloatArray> ("Two", m => m.floatArray = new float[] {10f, 20f}).output, probe.arrayInput);
		scene.Link (Text (scene, "a").output, probe.stringInput);
		scene.Link (Text (scene, null).output, probe.stringInput);
		scene.Link (Text (scene, "b").output, probe.stringInput);
		scene.Load ();

		// The arrays add element by element up to the longest, giving 1+10, 2+20 and 3; the empty
		// one adds nothing. The null string is skipped, and because other inputs are present, the
		// default string is not used.
		Assert.Equal (new float[] {11f, 22f, 23f}, probe.arrayInput.GetValue ());
		Assert.Equal ("ab", probe.stringInput.GetString ());
	}

	[Fact]
	public void IteratorCountsAndWraps () {
		Scene scene = new Scene ();
		Iterator iterator = scene.Add<Iterator> ("Iterator", m => m.size = 3);
		Probe probe = scene.Add<Probe> ("Probe");
		scene.Link (iterator.output, probe.intInput);
		scene.Load ();

		int[] counted = new int[4];
		// Each GetValue is one pull, and each pull advances the iterator, which wraps at size 3.
		for (int i = 0; i < counted.Length; i ++)
			counted[i] = probe.intInput.GetValue ();
		Assert.Equal (new int[] {0, 1, 2, 0}, counted);
	}

	[Fact]
	public void StringListGivesTheClampedSelection () {
		Scene scene = new Scene ();
		StaticInt selection = scene.Add<StaticInt> ("Selection");
		StringList list = scene.Add<StringList> ("List", m => m.strings = new string[] {"red", "green", "blue"});
		StringList empty = scene.Add<StringList> ("Empty", m => m.strings = new string[0]);
		scene.Link (selection.output, list.stringSelector);
		scene.Load ();

		// The selection is clamped into 0..2, so -1 gives the first string and 10 the last.
		string[] expected = {"red", "red", "green", "blue"};
		int[] selectors = {-1, 0, 1, 10};
		for (int i = 0; i < selectors.Length; i ++) {
			selection.intValue = selectors[i];
			Assert.Equal (expected[i], list.output.PullString ());
		}
		// A list with no strings gives null.
		Assert.Null (empty.output.PullString ());
	}

	[Fact]
	public void InputSelectorPassesOnTheSelectedArray () {
		Scene scene = new Scene ();
		StaticInt selection = scene.Add<StaticInt> ("Selection", m => m.intValue = 1);
		FloatArrayInputSelector selector = scene.Add<FloatArrayInputSelector> ("Selector", m => m.selectableInputs = new FloatArrayInputSelector.SelectableInput[] {
			new FloatArrayInputSelector.SelectableInput (), new FloatArrayInputSelector.SelectableInput ()});
		scene.Link (Float (scene, 1f).output, selector.selectableInputs[0].input);
		scene.Link (scene.Add<StaticFloatArray> ("Array", m => m.floatArray = new float[] {5f, 6f}).output, selector.selectableInputs[1].input);
		scene.Link (selection.output, selector.selector);
		scene.Load ();

		// Selection 1 passes the array on unchanged; selection 0 passes the single float as a
		// one-element array.
		Assert.Equal (new float[] {5f, 6f}, selector.output.PullFloatArray ());
		selection.intValue = 0;
		Assert.Equal (new float[] {1f}, selector.output.PullFloatArray ());
	}

	[Fact]
	public void OffsetClonerCopiesItsInputOncePerOffset () {
		Scene scene = new Scene ();
		FloatArrayOffsetCloner cloner = scene.Add<FloatArrayOffsetCloner> ("Cloner", m => m.clones = new float[] {0f, 10f});
		scene.Link (scene.Add<StaticFloatArray> ("Array", m => m.floatArray = new float[] {1f, 2f}).output, cloner.input);
		scene.Load ();

		// Each offset in clones is added to the whole input, and the copies are joined in offset
		// order: {1, 2} + 0, then {1, 2} + 10.
		Assert.Equal (new float[] {1f, 2f, 11f, 12f}, cloner.output.PullFloatArray ());
	}

	[Fact]
	public void CCToIntTakesOnlyItsOwnControlChanges () {
		Scene scene = new Scene ();
		CCToInt cc = scene.Add<CCToInt> ("CC", m => {m.channel = 2; m.controller = 7;});
		scene.Load ();

		// Before any message arrives, there is no value to pull.
		Assert.Null (cc.ccValue.PullInt ());
		string[] addresses = {"/midi/cc", "/midi/cc", "/midi/cc", "/midi/note"};
		// The values are read as channel, controller and value. Only the first message matches
		// /midi/cc, channel 2 and controller 7. The next three each differ in controller, channel
		// or address, and 64 stays.
		int[][] values = {new int[] {2, 7, 64}, new int[] {2, 8, 1}, new int[] {3, 7, 2}, new int[] {2, 7, 3}};
		for (int i = 0; i < addresses.Length; i ++) {
			OSCMessage message = new OSCMessage (addresses[i]);
			message.Values.AddRange (values[i]);
			scene.Send ("OSCMessageReceived", message);
			Assert.Equal (64, cc.ccValue.PullInt ());
		}
	}
}
