/*
 * Output port backed by a delegate that returns a nullable float. Each pull calls the delegate and
 * converts the value, passing null on as null. An array pull wraps the value in a one-element
 * array, or returns an empty array for null.
 */
using UnityEngine;

[System.Serializable]
public class FloatSource : NiModularBase.Port {
	
	public delegate float? OnGetValue ();
	public OnGetValue onGetValue;
	
	public override float? PullFloat () {
		return onGetValue ();
	}
	
	public override double? PullDouble () {
		float? value = onGetValue();
		if (value != null)
			return value.Value;
		return null;
	}

	public override int? PullInt () {
		float? value = onGetValue();
		if(value != null)
			return Mathf.RoundToInt(value.Value);
		return null;
	}

	public override string PullString () {
		float? value = onGetValue();
		if(value != null)
			return value.Value.ToString ();
		return null;
	}

	public override Vector3? PullVector3 () {
		float? value = onGetValue();
		if(value != null)
			return new Vector3 (value.Value, value.Value, value.Value);
		return null;
	}
	public override float[] PullFloatArray () {
		float? value = onGetValue();
		if(value != null)
			return new float[1] {value.Value};
		return new float[0];
	}

	public override void PushImpulse () {
		onGetValue ();
	}
}
