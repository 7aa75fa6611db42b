using UnityEngine;

[System.Serializable]
public class Vector3Source : NiModularBase.Port {

	public delegate Vector3? OnGetValue ();
	public OnGetValue onGetValue;

	public override Vector3? PullVector3 () {
		return onGetValue ();
	}

	/// <summary>
	/// Array pulls give the three axes in order and string pulls the vector's text. A vector has no
	/// single number, so number pulls keep the base null.
	/// </summary>
	public override string PullString () {
		Vector3? value = onGetValue();
		if(value != null)
			return value.Value.ToString ();
		return null;
	}

	public override float[] PullFloatArray () {
		Vector3? value = onGetValue();
		if(value != null)
			return new float[3] {value.Value.x, value.Value.y, value.Value.z};
		return new float[0];
	}

	public override void PushImpulse () {
		onGetValue ();
	}
}
