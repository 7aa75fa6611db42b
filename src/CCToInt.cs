/*
 * Exposes one MIDI control change, received as an OSC message, through an integer output port. The
 * port's pull callback returns the last matching value and yields null until a match arrives.
 */
using System.Collections;
using UnityEngine;
using OSC.NET;

/// <summary>
/// CC to int.
/// </summary>
public class CCToInt : NiModularBase
{
    protected override void Awake()
    {
        base.Awake();
        // Hooks the port's pull callback to this module, so anything pulling the port reads
        // lastCC.
        ccValue.onGetValue = new IntSource.OnGetValue(this.OnGetValue);
    }
	
	int? OnGetValue()
	{
	    return lastCC;
	}

    [HideInInspector] public IntSource ccValue = new IntSource();
    public string title = string.Empty;
    public int channel;
    public int controller;
    public int defaultValue;

    public override Port[] ListPorts()
    {
        return new Port[] { ccValue };
    }
    
    public override void SetPortNames()
    {
        ccValue.portName = title;
    }
    
    public void OSCMessageReceived(OSCMessage message)
	{
	    string address = message.Address;
		ArrayList data = message.Values;
		
		// Only a three-value message whose first two values equal channel and controller updates
		// the stored value.
		if (address == "/midi/cc" && data.Count == 3 && (int) data[0] == channel && (int) data[1] == controller)
		{
		    lastCC = (int) data[2];
		}
	}

    /// <summary>
    /// Holds null until the first matching message.
    /// </summary>
    private int? lastCC;
}
