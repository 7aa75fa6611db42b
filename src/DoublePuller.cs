/*
 * Pulls doubles from every connected port and merges them by the chosen blending mode. It then
 * optionally rescales, rounds and clamps the result, in that order. When no connection yields a
 * value, defaultValue goes through the same steps.
 */
using System;

/// <summary>
/// Double puller.
/// </summary>
[Serializable]
public class DoublePuller : NiModularBase.Port
{
    public enum Blending
    {
        Addition,
        Multiply,
        Average
    }
	
    public Blending blending;
    
    public float defaultValue;
    
    public bool rescale;
    public float rescaleFromFirst;
    public float rescaleFromSecond = 1f;
    public float rescaleToFirst;
    public float rescaleToSecond = 1f;

    public bool round;
   
    public bool clamp;
    public float clampMin;
    public float clampMax = 1f;

    public double GetValue()
    {
        double value = defaultValue;
        // Starts at one, so the first value found replaces the default instead of blending with
        // it.
        int valuesCount = 1;
    	for (int i = 0; i < connections.Count; i++)
    	{
            // Unlinked connections are skipped, and so are sources that return null.
            if (connections[i].targetConnection != null)
            {
                NiModularBase.Port targetThisPort = connections[i].targetConnection.thisPort;

                double? data = targetThisPort.PullDouble();
                if (data.HasValue)
                {
                    if (valuesCount == 1)
                    {
                        value = data.Value;
                    }
                    else
                    {
                        switch (blending)
                        {
                            case Blending.Addition:
                                value += data.Value;
                                break;
                            case Blending.Multiply:
                                value *= data.Value;
                                break;
                            case Blending.Average:
                                // Keeps a running mean. For 2 then 4, valuesCount is 2, so 2/2*1 +
                                // 4/2 = 3. A third value of 6 gives 3/3*2 + 6/3 = 4.
                                double previousValues = value / valuesCount * (valuesCount - 1);
                                double thisValue = data.Value / valuesCount;
                                value = previousValues + thisValue;
                                break;
                        }
                    }
                    
                    valuesCount++;
                }
            }
		}
		
		if (rescale)
		    value = rescaleToFirst + (value - rescaleFromFirst) * (rescaleToSecond - rescaleToFirst) / (rescaleFromSecond - rescaleFromFirst);
		
		if (round)
		    value = Math.Round(value);
		    
		if (clamp)
		{
		    // The minimum is checked first, so if clampMin exceeds clampMax the result is
		    // clampMax.
		    if (value < clampMin)
		        value = clampMin;
		        
		    if (value > clampMax)
		        value = clampMax;
		}

		return value;
    }
}
