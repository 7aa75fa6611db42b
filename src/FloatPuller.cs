/*
 * Input port that pulls a float from each resolved link and blends the values in connection order.
 * It then optionally rescales, rounds and clamps the result, in that order. Links that return null
 * are skipped. With no usable link, defaultValue passes through the same post-processing.
 */
using UnityEngine;

[System.Serializable]
public class FloatPuller : NiModularBase.Port {

	public enum Blending { Addition, Multiply, Lowest, Highest, Average };

	public Blending blending;
	public float defaultValue;
	public bool rescale;
	public float rescaleFromFirst;
	public float rescaleFromSecond = 1f;
	public float rescaleToFirst;
	public float rescaleToSecond = 1f;
	public bool round;
	public bool clamp;
	public float clampMin;
	public float clampMax = 1f;

	public float GetValue () {
		float result = defaultValue;
		// Stays at 1 until the first non-null value seeds the result, then equals one plus the
		// number of values taken, which the Average case uses as n.
		int blendersApplied = 1;
		for (int i = 0; i < connections.Count; i ++) {
			if (connections[i].targetConnection != null) {
				NiModularBase.Port blenderPort = connections[i].targetConnection.thisPort;
				float? portFloat = blenderPort.PullFloat();
				if (portFloat != null) {
					if (blendersApplied == 1) {
						result = portFloat.Value;
					} else {
						switch (blending) {
						case Blending.Addition:
							result = result + portFloat.Value;
							break;
						case Blending.Multiply:
							result = result * portFloat.Value;
							break;
						case Blending.Lowest:
							result = Mathf.Min(result, portFloat.Value);
							break;
						case Blending.Highest:
							result = Mathf.Max(result, portFloat.Value);
							break;
						case Blending.Average:
                            // Running mean: values 2, 4 and 9 give 2, then 1 + 2 = 3, then 2 + 3 =
                            // 5.
                            float previousValues = result / blendersApplied * (blendersApplied - 1);
                            float thisValue = portFloat.Value / blendersApplied;
                            result = previousValues + thisValue;
							break;
						}
					}
					blendersApplied ++;
				}
			}
		}
		if (rescale) {
			// Maps the from range linearly onto the to range: from 0..1 to 10..20 turns 0.25 into
			// 12.5, and values outside the from range extrapolate.
			result = rescaleToFirst + (result - rescaleFromFirst) * (rescaleToSecond - rescaleToFirst)  / (rescaleFromSecond - rescaleFromFirst);
		}
		if (round)
			result = Mathf.Round(result);
		// Clamping comes last, so it bounds the value after rescaling and rounding.
		if (clamp)
			result = Mathf.Clamp(result, clampMin, clampMax);
		return result;
	}
}
