/*
 * Component that exposes a fixed int through an IntSource, so readers can also take it as a float,
 * double, string, vector or one-element array.
 */
using UnityEngine;

public class StaticInt : NiModularBase {

	public int intValue;
	[HideInInspector]
	public IntSource output = new IntSource ();
	
	public override void SetPortNames () {
		output.portName = "Int: " + intValue.ToString();
	}
	
	public override Port[] ListPorts () {
		return new Port[] {output};
	}
	
	protected override void Awake () {
		base.Awake ();
		output.onGetValue = new IntSource.OnGetValue (GetValue);
	}
	
	private int? GetValue () {
		return intValue;
	}

}
