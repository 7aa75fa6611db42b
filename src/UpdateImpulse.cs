using UnityEngine;

/// <summary>
/// Sends an impulse every frame.
/// </summary>
public class UpdateImpulse : NiModularBase {

	[HideInInspector]
	public ImpulsePusher impulsePusher = new ImpulsePusher ();

	public override void SetPortNames () {
		impulsePusher.portName = "Update";
	}

	public override Port[] ListPorts () {
		return new Port[] {impulsePusher};
	}

	/// <summary>
	/// Runs once per frame, so every linked sink fires each frame.
	/// </summary>
	void Update () {
		impulsePusher.SendImpulse ();
	}
}
