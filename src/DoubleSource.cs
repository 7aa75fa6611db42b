/*
 * Output port that serves one double-returning callback as every pull type. It converts the value
 * per type and passes null through, except for arrays, which come back empty.
 */
using System;
using UnityEngine;

/// <summary>
/// Number source.
/// </summary>
[Serializable]
public class DoubleSource : NiModularBase.Port
{
    public delegate double? OnGetValue();
    /// <summary>
    /// Must be assigned before any pull. Each pull calls it again rather than caching a value.
    /// </summary>
    public OnGetValue onGetValue;
    
    public override double? PullDouble()
    {
        return onGetValue();
    }
    
    public override float? PullFloat()
    {
        double? data = onGetValue();
        if (data.HasValue)
            return (float) data.Value;
        else
            return null;
    }
	
	public override int? PullInt()
    {
        double? data = onGetValue();
        if (data.HasValue) {
            // Narrows to float, then rounds halves to even, so 2.5 gives 2.
            return Mathf.RoundToInt((float)data.Value);
        }
        else
        {
            return null;
        }
    }

    public override string PullString()
    {
        double? data = onGetValue();
        // Formatting follows the current culture.
        if (data.HasValue)
            return data.Value.ToString();
        else
            return null;
    }
	
    public override Vector3? PullVector3()
    {
        double? data = onGetValue();
        
        if (data.HasValue)
            return new Vector3((float) data.Value, (float) data.Value, (float) data.Value);
        else
            return null;
    }

    public override float[] PullFloatArray()
    {
        double? data = onGetValue();
        
        if (data.HasValue)
            return new float[] {(float) data.Value};
        else
            return new float[0];
    }
	
	public override void PushImpulse()
	{
		// Runs the callback for its side effects and discards the value.
		onGetValue();
	}
}
