using UnityEngine;

/// <summary>
/// Reads values as a module does, with one puller of each kind, so that the example and the tests
/// can show what the linked ports give. Part of the example, not of the modules.
/// </summary>
public class Probe : NiModularBase {

	[HideInInspector]
	public FloatPuller floatInput = new FloatPuller ();
	[HideInInspector]
	public IntPuller intInput = new IntPuller ();
	[HideInInspector]
	public DoublePuller doubleInput = new DoublePuller ();
	[HideInInspector]
	public StringPuller stringInput = new StringPuller ();
	[HideInInspector]
	public FloatArrayPuller arrayInput = new FloatArrayPuller ();

	public override Port[] ListPorts () {
		return new Port[] {floatInput, intInput, doubleInput, stringInput, arrayInput};
	}
}
