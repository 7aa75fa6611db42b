/*
 * Component whose output port returns the inspector float on every pull. It never returns null,
 * and SetPortNames embeds the value in the port name.
 */
using UnityEngine;

public class StaticFloat : NiModularBase {
	
	public float floatValue;
	[HideInInspector]
	public FloatSource output = new FloatSource ();
	
	public override void SetPortNames () {
		output.portName = "Float: " + floatValue.ToString();
	}
	
	public override Port[] ListPorts () {
		return new Port[] {output};
	}
	
	protected override void Awake () {
		base.Awake ();
		output.onGetValue = new FloatSource.OnGetValue (GetValue);
	}
	
	private float? GetValue () {
		return floatValue;
	}
	
}
