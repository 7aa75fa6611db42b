/*
 * Counter component whose output returns nextValue and then advances it, wrapping to zero after
 * size - 1. Every pull or impulse on the output moves it on by one.
 */
using UnityEngine;

public class Iterator : NiModularBase {
	
	public int size = 16;
	public int nextValue = 0;
	[HideInInspector]
	public IntSource output = new IntSource ();

	public override void SetPortNames () {
		output.portName = "Iterator, size " + size.ToString();
	}
	
	public override Port[] ListPorts () {
		return new Port[] {output};
	}
	
	protected override void Awake () {
		base.Awake ();
		output.onGetValue = new IntSource.OnGetValue (GetValue);
	}
	
	private int? GetValue () {
		int result = nextValue;
		// With size 16 the values run from 0 to 15 and then start again at 0.
		nextValue = (nextValue + 1) % size;
		return result;
	}
	
}
