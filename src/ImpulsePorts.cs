/*
 * Carries impulses between components. ImpulsePusher forwards SendImpulse to the PushImpulse of
 * every resolved link. ImpulseSink runs its onImpulse delegate both on an impulse and on any pull,
 * then returns no value.
 */
using UnityEngine;

// Push impulses

[System.Serializable]
public class ImpulsePusher : NiModularBase.Port {

	public void SendImpulse () {
		for (int i = 0; i < connections.Count; i ++) {
			// Links whose far end was not resolved in Awake are skipped.
			if (connections[i].targetConnection != null) {
				NiModularBase.Port otherPort = connections[i].targetConnection.thisPort;
				otherPort.PushImpulse ();
			}
		}
	}
}

[System.Serializable]
public class ImpulseSink : NiModularBase.Port {
	public delegate void OnImpulse ();
	public OnImpulse onImpulse;
	public override void PushImpulse () {
		onImpulse ();
	}

	/// <summary>
	/// Any pull also counts as an impulse, so a value reader linked to a sink triggers it and gets
	/// null or an empty array.
	/// </summary>
	public override double? PullDouble () {
		onImpulse ();
		return null;
	}

	public override float? PullFloat () {
		onImpulse ();
		return null;
	}

	public override int? PullInt () {
		onImpulse ();
		return null;
	}

	public override string PullString () {
		onImpulse ();
		return null;
	}

	public override Vector3? PullVector3 () {
		onImpulse ();
		return null;
	}

	public override float[] PullFloatArray () {
		onImpulse ();
		return new float[0];
	}
}
