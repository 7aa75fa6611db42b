/*
 * Input port that pulls integers from resolved links and blends them as floats in connection
 * order. It optionally rescales and clamps the result, then rounds it to an int. Null results are
 * skipped, and with no usable link defaultValue goes through the same steps.
 */
using UnityEngine;

[System.Serializable]
public class IntPuller : NiModularBase.Port {
	
	public enum Blending { Addition, Multiply, Lowest, Highest, Average };
	
	public Blending blending;
	public int defaultValue;
	public bool rescale;
	public float rescaleFromFirst;
	public float rescaleFromSecond = 1f;
	public float rescaleToFirst;
	public float rescaleToSecond = 1f;
	public bool clamp;
	public int clampMin;
	public int clampMax = 1;
	
	public int GetValue () {
		// Working in float keeps fractional averages and rescaled values until the final rounding.
		float result = defaultValue;
		int blendersApplied = 1;
		for (int i = 0; i < connections.Count; i ++) {
			if (connections[i].targetConnection != null) {
				NiModularBase.Port blenderPort = connections[i].targetConnection.thisPort;
				int? portInt = blenderPort.PullInt();
				if (portInt != null) {
					if (blendersApplied == 1) {
						result = portInt.Value;
					} else {
						switch (blending) {
						case Blending.Addition:
							result = result + portInt.Value;
							break;
						case Blending.Multiply:
							result = result * portInt.Value;
							break;
						case Blending.Lowest:
							result = Mathf.Min(result, portInt.Value);
							break;
						case Blending.Highest:
							result = Mathf.Max(result, portInt.Value);
							break;
						case Blending.Average:
                            float previousValues = result / blendersApplied * (blendersApplied - 1);
                            // The cast keeps the division fractional, so averaging 1 and 2 gives
                            // 0.5 + 1 = 1.5 before the final rounding.
                            float thisValue = (float) portInt.Value / blendersApplied;
                            result = previousValues + thisValue;
							break;
						}
					}
					blendersApplied ++;
				}
			}
		}
		if (rescale) {
			result = rescaleToFirst + (result - rescaleFromFirst) * (rescaleToSecond - rescaleToFirst)  / (rescaleFromSecond - rescaleFromFirst);
		}
		// The integer bounds are applied to the float before rounding.
		if (clamp)
			result = Mathf.Clamp(result, clampMin, clampMax);
		// Mathf.RoundToInt sends halves to the even neighbour, so 2.5 becomes 2 and 3.5 becomes 4.
		return Mathf.RoundToInt(result);
	}
}
