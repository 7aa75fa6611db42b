/*
 * Input port that gathers float arrays from every resolved link and merges them into one array
 * with the chosen blending mode. Arrays are pulled in connection order. Shorter arrays are
 * stretched by repeating their last element. The first non-empty array seeds the result, and later
 * ones are blended into it element by element.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class FloatArrayPuller : NiModularBase.Port {

	public enum Blending { Addition, Multiply, Lowest, Highest, Average };

	public Blending blending;
	/// <summary>
	/// Returned as-is when no link is resolved, and holds a single zero.
	/// </summary>
	private float[] defaultValue = new float[1];

	/// <summary>
	/// Blends all connected non-empty arrays element by element into an array as long as the longest source.
	/// With no linked connections the result is a one-element zero array.
	/// </summary>
	public float[] GetValue () {
		int highestLength = 0;
		List<float[]> sources = new List<float[]> ();
		for (int i = 0; i < connections.Count; i ++) {
			if (connections[i].targetConnection != null) {
				float[] newFloatArray = connections[i].targetConnection.thisPort.PullFloatArray();
				// Empty arrays are still added to sources, but they do not count toward the output
				// length and are skipped when blending.
				if (newFloatArray.Length != 0) {
					highestLength = Mathf.Max(highestLength, newFloatArray.Length);
				}
				sources.Add (newFloatArray);
			}
		}
		if (sources.Count == 0)
			return defaultValue;
		// Equals one plus the number of non-empty arrays handled so far, and the value 1 means the
		// next array seeds the result instead of blending.
		int blendersApplied = 1;
		float[] floatArray = new float[highestLength];
		for (int i = 0; i < sources.Count; i ++) {
			float[] blenderFloatArray = sources[i];
			if (blenderFloatArray.Length == 0)
				continue;
			for (int j = 0; j < highestLength; j ++) {
				if (blendersApplied == 1) {
					floatArray[j] = GetFloatAtIndex(blenderFloatArray, j);
				} else {
					switch (blending) {
					case Blending.Addition:
						floatArray[j] = floatArray[j] + GetFloatAtIndex(blenderFloatArray, j);
						break;
					case Blending.Multiply:
						floatArray[j] = floatArray[j] * GetFloatAtIndex(blenderFloatArray, j);
						break;
					case Blending.Lowest:
						floatArray[j] = Mathf.Min(floatArray[j], GetFloatAtIndex(blenderFloatArray, j));
						break;
					case Blending.Highest:
						floatArray[j] = Mathf.Max(floatArray[j], GetFloatAtIndex(blenderFloatArray, j));
						break;
					case Blending.Average:
                        // Running mean where blendersApplied is n: the mean of the earlier n-1
                        // values is scaled by (n-1)/n and the new value adds value/n, so a mean of
                        // 4 followed by 10 gives 2 + 5 = 7.
                        float previousValues = floatArray[j] / blendersApplied * (blendersApplied - 1);
                        float thisValue = GetFloatAtIndex(blenderFloatArray, j) / blendersApplied;
						floatArray[j] = previousValues + thisValue;
						break;
					}
				}
			}
			blendersApplied ++;
		}
		return floatArray;
	}

	public float GetFloatAtIndex (float[] floatArray, int index) {
		// Indexes past the end fall back to the last element, so [3, 5] read at index 4 gives 5,
		// and the array must not be empty.
		return floatArray[Mathf.Min(floatArray.Length - 1, index)];
	}

}
