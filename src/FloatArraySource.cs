/*
 * Output port whose value comes from the onGetValue delegate set by its owning component. Each
 * pull calls the delegate again and converts the array to the requested type, mostly from its
 * first element. An empty array gives null.
 */
using UnityEngine;

[System.Serializable]
public class FloatArraySource : NiModularBase.Port {

	public delegate float[] OnGetValue ();
	public OnGetValue onGetValue;

    public override float[] PullFloatArray () {
		return onGetValue ();
	}

	public override int? PullInt () {
		float[] floatArray = onGetValue();
		// The first element is rounded to the nearest whole number, so 2.6 gives 3.
		if(floatArray.Length >= 1)
			return Mathf.RoundToInt (floatArray[0]);
		return null;
	}

	public override float? PullFloat () {
		float[] floatArray = onGetValue();
		if(floatArray.Length >= 1)
			return floatArray[0];
		return null;
	}

	public override double? PullDouble () {
		float[] floatArray = onGetValue();
		if (floatArray.Length >= 1)
			return floatArray[0];
		return null;
	}

	public override string PullString () {
		float[] floatArray = onGetValue();
		if(floatArray.Length >= 1)
			return floatArray[0].ToString ();
		return null;
	}

	public override Vector3? PullVector3 () {
		float[] floatArray = onGetValue();
		// One element fills all three axes, two elements leave z at zero, and any elements past
		// the third are ignored.
		if(floatArray.Length == 1)
			return new Vector3 (floatArray[0], floatArray[0], floatArray[0]);
		if(floatArray.Length == 2)
			return new Vector3 (floatArray[0], floatArray[1], 0f);
		if(floatArray.Length >= 3)
			return new Vector3 (floatArray[0], floatArray[1], floatArray[2]);
		return null;
	}

	public override void PushImpulse () {
		// An impulse only evaluates the delegate and discards the array, so whatever work the
		// provider does on a pull still runs.
		onGetValue ();
	}
}
