/*
 * Picks one string from a list by an integer selector input and returns it on each pull of the
 * output. The selector value is clamped into the list's range.
 */
using UnityEngine;

public class StringList : NiModularBase {
	
	public string[] strings;
	[HideInInspector]
	public IntPuller stringSelector = new IntPuller();
	[HideInInspector]
	public StringSource output = new StringSource ();
	
	public override void SetPortNames () {
		stringSelector.portName = "String Selector";
		output.portName = "String Output";
	}
	
	public override Port[] ListPorts () {
		return new Port[] {stringSelector, output};
	}
	
	protected override void Awake () {
		base.Awake ();
		output.onGetValue = new StringSource.OnGetValue (GetValue);
	}
	
	private string GetValue () {
		// An empty list gives null before the selector is read, so the selector's sources are not
		// pulled in that case.
		if (strings.Length == 0)
			return null;
		// With five strings, a selector of -3 picks the first and 99 picks the last.
		int index = Mathf.Clamp(stringSelector.GetValue(), 0, strings.Length - 1);
		return strings[index];
	}
}
