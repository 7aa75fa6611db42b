/*
 * Component that exposes a fixed double on its output port and returns it unchanged on each pull.
 * SetPortNames puts the value into the port name.
 */
using UnityEngine;

public class StaticDouble : NiModularBase {
	
	public double doubleValue;
	[HideInInspector]
	public DoubleSource output = new DoubleSource ();
	
	public override void SetPortNames () {
		output.portName = "Double: " + doubleValue.ToString();
	}
	
	public override Port[] ListPorts () {
		return new Port[] {output};
	}
	
	protected override void Awake () {
		base.Awake ();
		output.onGetValue = new DoubleSource.OnGetValue (GetValue);
	}
	
	private double? GetValue () {
		return doubleValue;
	}
	
}
