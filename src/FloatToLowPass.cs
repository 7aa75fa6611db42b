/*
 * Sets the cutoff frequency of a low-pass filter on this object from a pulled float whenever the
 * trigger port fires; Awake caches the filter and binds the handler.
 */
using UnityEngine;

/// <summary>
/// Module that calls a low-pass filter based on an input float
/// </summary>
public class FloatToLowPass : NiModularBase
{
	private AudioLowPassFilter lowPassFilter;
	
	[HideInInspector]
	public ImpulseSink trigger = new ImpulseSink();
	
	[HideInInspector]
	public FloatPuller input = new FloatPuller();
	
	public override void SetPortNames ()
	{
		trigger.portName = "Set LowPass";
		input.portName = "Get LowPass";
	}
	
	public override Port[] ListPorts ()
	{
		return new Port[] {trigger, input};
	}
	
	protected override void Awake ()
	{
		base.Awake ();
		trigger.onImpulse = OnImpulse;
		lowPassFilter = GetComponent<AudioLowPassFilter>();
	}
	
	private void OnImpulse ()
	{
		// The pulled value is used unchanged, in hertz.
		lowPassFilter.cutoffFrequency = input.GetValue();
	}
}
