/*
 * Sets the pitch of this object's audio from a pulled float each time the trigger port fires,
 * either as a raw multiplier or as semitones.
 */
using UnityEngine;

/// <summary>
/// Module that sets pitch based on an input float
/// </summary>
public class FloatToPitch : NiModularBase
{
	public bool getPitchAsNoteOffset;
	
	[HideInInspector]
	public ImpulseSink trigger = new ImpulseSink();
	
	[HideInInspector]
	public FloatPuller input = new FloatPuller();
	
	public override void SetPortNames ()
	{
		trigger.portName = "Set Pitch";
		input.portName = "Get Pitch";
	}
	
	public override Port[] ListPorts ()
	{
		return new Port[] {trigger, input};
	}
	
	protected override void Awake ()
	{
		base.Awake ();
		trigger.onImpulse = OnImpulse;
	}
	
	private void OnImpulse ()
	{
		if (!getPitchAsNoteOffset) {
			audio.pitch = input.GetValue();
		} else {
			// Semitones become a ratio: an input of 12 gives 2, doubling pitch, and -12 gives 0.5.
			audio.pitch = Mathf.Pow(2f, input.GetValue() / 12f);
		}
	}
}
