/*
 * Component that returns a fixed Vector3 on each pull, and SetPortNames puts the vector's text
 * form in the port name.
 */
using UnityEngine;

public class StaticVector3 : NiModularBase {

	public Vector3 vector3;
	[HideInInspector]
	public Vector3Source output = new Vector3Source ();
	
	public override void SetPortNames () {
		output.portName = "Vector3: " + vector3.ToString();
	}
	
	public override Port[] ListPorts () {
		return new Port[] {output};
	}
	
	protected override void Awake () {
		base.Awake ();
		output.onGetValue = new Vector3Source.OnGetValue (GetVector3);
	}
	
	private Vector3? GetVector3 () {
		return vector3;
	}
}
