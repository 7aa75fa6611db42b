/*
 * Output port backed by a delegate that returns a nullable int. Each pull calls the delegate and
 * widens or formats the value, passing null on as null. Array pulls give a one-element array, or
 * an empty one for null.
 */
using UnityEngine;

[System.Serializable]
public class IntSource : NiModularBase.Port {
	
	public delegate int? OnGetValue ();
	public OnGetValue onGetValue;
	
	public override int? PullInt () {
		return onGetValue ();
	}
	
	public override double? PullDouble () {
		int? value = onGetValue();
		if (value != null)
			return value.Value;
		return null;
	}
	
	public override float? PullFloat () {
		int? value = onGetValue();
		if(value != null)
			return value.Value;
		return null;
	}

	public override string PullString () {
		int? value = onGetValue();
		if(value != null)
			return value.Value.ToString ();
		return null;
	}

	public override Vector3? PullVector3 () {
		int? value = onGetValue();
		// The int is copied to every axis.
		if(value != null)
			return new Vector3 (value.Value, value.Value, value.Value);
		return null;
	}

	public override float[] PullFloatArray () {
		int? value = onGetValue();
		if(value != null)
			return new float[1] {value.Value};
		return new float[0];
	}
	public override void PushImpulse () {
		// An impulse evaluates the delegate and discards the result, which still advances stateful
		// providers such as Iterator.
		onGetValue ();
	}
}
