/*
 * Repeats an incoming float array once per entry in clones, adding that entry to every element of
 * its copy, and serves the result each time the output is pulled.
 */
using UnityEngine;

public class FloatArrayOffsetCloner : NiModularBase {

	public float[] clones;
	[HideInInspector]
	public FloatArrayPuller input = new FloatArrayPuller ();
	[HideInInspector]
	public FloatArraySource output = new FloatArraySource ();

	public override void SetPortNames () {
		input.portName = "Input";
		output.portName = "Output";
	}

	public override Port[] ListPorts () {
		return new Port[] {input, output};
	}

	protected override void Awake () {
		base.Awake ();
		output.onGetValue = new FloatArraySource.OnGetValue (GetValue);
	}

	private float[] GetValue () {
		float[] floatArray = input.GetValue();
		// An empty input gives an empty result whatever clones holds.
		if (floatArray.Length == 0)
			return new float[0];
		float[] clonedFloatArray = new float[floatArray.Length * clones.Length];
		int ci = 0;
		// The outer loop runs over offsets, so copies are laid out block by block: input [1, 2]
		// with clones [0, 10] gives [1, 2, 11, 12].
		for (int ai=0; ai<clones.Length; ai ++) {
			for (int bi=0; bi<floatArray.Length; bi ++) {
				clonedFloatArray[ci] = clones[ai] + floatArray[bi];
				ci ++;
			}
		}
		return clonedFloatArray;
	}
}
