/*
 * Component that returns its inspector float array on every pull. The same array instance is
 * handed out each time, so the source's conversions read its current first element.
 */
using UnityEngine;

public class StaticFloatArray : NiModularBase {

	public float[] floatArray;
	[HideInInspector]
	public FloatArraySource output = new FloatArraySource ();
	
	public override void SetPortNames () {
		output.portName = "Float Array";
	}
	
	public override Port[] ListPorts () {
		return new Port[] {output};
	}
	
	protected override void Awake () {
		base.Awake ();
		output.onGetValue = new FloatArraySource.OnGetValue (GetValue);
	}
	
	private float[] GetValue () {
		return floatArray;
	}
}
