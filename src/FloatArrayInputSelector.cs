/*
 * Routes one of several float array inputs to a single output, chosen by an integer selector port.
 * Awake binds the output's delegate to GetValue, so each pull on the output first reads the
 * selector and then pulls only the chosen input. The port list places the selectable inputs first,
 * then the selector, then the output.
 */
using UnityEngine;

public class FloatArrayInputSelector : NiModularBase {

	[System.Serializable]
	public class SelectableInput {
		public string title;
		[HideInInspector]
		public FloatArrayPuller input = new FloatArrayPuller();
	}

	public SelectableInput[] selectableInputs = new SelectableInput[1];
	[HideInInspector]
	public IntPuller selector = new IntPuller();
	[HideInInspector]
	public FloatArraySource output = new FloatArraySource();

	public override void SetPortNames () {
		for (int i = 0; i < selectableInputs.Length; i++) {
			// Each input port takes the title entered for it in the inspector as its name.
			selectableInputs[i].input.portName = selectableInputs[i].title;
		}
		selector.portName = "Selector";
		output.portName = "Output";
	}

	public override Port[] ListPorts () {
		Port[] ports = new Port[selectableInputs.Length + 2];
		for (int i = 0; i < selectableInputs.Length; i++) {
			ports[i] = selectableInputs[i].input;
		}
		ports[selectableInputs.Length] = selector;
		ports[selectableInputs.Length + 1] = output;
		return ports;
	}

	protected override void Awake () {
		base.Awake ();
		output.onGetValue = new FloatArraySource.OnGetValue (GetValue);
	}

	private float[] GetValue () {
		// Clamping keeps the index in range: with three inputs, a selector value of 7 picks the
		// last input and -2 picks the first.
		return selectableInputs[Mathf.Clamp(selector.GetValue(), 0, selectableInputs.Length - 1)].input.GetValue();
	}
}
