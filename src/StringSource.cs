/*
 * Output port backed by a delegate that returns a string. Numeric and vector pulls parse the text
 * with the TryParse methods, which use the current culture's number format. They return null, or
 * an empty array, when the string is null or does not parse.
 */
using UnityEngine;

[System.Serializable]
public class StringSource : NiModularBase.Port {
	
	public delegate string OnGetValue ();
	public OnGetValue onGetValue;
	
	public override string PullString () {
		return onGetValue ();
	}
	
	public override double? PullDouble () {
		string stringValue = onGetValue();
		if (stringValue != null) {
			double result;
			if (double.TryParse(stringValue, out result))
				return result;
		}
		return null;
	}
	
	public override float? PullFloat () {
		string stringValue = onGetValue();
		if (stringValue != null) {
			float result;
			if (float.TryParse(stringValue, out result))
				return result;
		}
		return null;
	}
	
	public override int? PullInt () {
		string stringValue = onGetValue();
		int result;
		if (stringValue != null) {
			// Text such as "2.5" fails int parsing, so it yields null instead of a rounded value.
			if (int.TryParse(stringValue, out result))
				return result;
		}
		return null;
	}

	public override Vector3? PullVector3 () {
		string stringValue = onGetValue();
		if (stringValue != null) {
			float result;
			// A single parsed number fills all three axes, and text listing three numbers does not
			// parse and yields null.
			if (float.TryParse(stringValue, out result))
				return new Vector3 (result, result, result);
		}
		return null;
	}

	public override float[] PullFloatArray () {
		string stringValue = onGetValue();
		if (stringValue != null) {
			float result;
			if (float.TryParse(stringValue, out result))
				return new float[1] {result};
		}
		return new float[0];
	}
	
	public override void PushImpulse () {
		// An impulse runs the delegate and discards the string.
		onGetValue ();
	}
}
