/*
 * Component that exposes its text through a StringSource. Readers asking for numbers get the
 * parsed value, or null when the text does not parse.
 */
using UnityEngine;

public class StaticString : NiModularBase {

	public string stringContent;
	[HideInInspector]
	public StringSource output = new StringSource ();

	public override void SetPortNames () {
		output.portName = "String: " + stringContent;
	}

	public override Port[] ListPorts () {
		return new Port[] {output};
	}

	protected override void Awake () {
		base.Awake ();
		output.onGetValue = new StringSource.OnGetValue (GetString);
	}

	private string GetString () {
		return stringContent;
	}

}
