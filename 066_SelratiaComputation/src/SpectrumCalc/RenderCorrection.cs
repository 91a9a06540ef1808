/*
 * Applies an instrument gain and a percentage offset to spectrum values in place, or reverses
 * them. Apply scales first and then adds offset/100. InverseApply subtracts offset/100 first and
 * then divides, so each undoes the other. With correction 2 and offset 50, the value 1 becomes
 * 2.5, and 2.5 returns to 1.
 */
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework;

namespace Selratia.Computation.SpectrumCalc;

public class RenderCorrection : IRenderCorrection
{
    public static void Apply(double? instrumentCorrection, double? instrumentOffset, double[] yData)
    {
        // A missing correction, or one that Equal reports as 1, leaves the data untouched.
        if (instrumentCorrection.HasValue && !instrumentCorrection.Equal(1))
        {
            for (var i = 0; i < yData.Length; i++)
            {
                yData[i] *= instrumentCorrection.Value;
            }
        }

        if (instrumentOffset.HasValue && !instrumentOffset.Equal(0))
        {
            // The offset is given in percent. Dividing the local nullable turns 50 into 0.5 and
            // leaves the caller's argument unchanged.
            instrumentOffset /= 100;
            for (var i = 0; i < yData.Length; i++)
            {
                yData[i] += instrumentOffset.Value;
            }
        }
    }

    public static void InverseApply(double? instrumentCorrection, double? instrumentOffset, double[] yData)
    {
        
        if (instrumentOffset != null && !instrumentOffset.Equals(0.0))
        {
            instrumentOffset /= 100;
            for (var i = 0; i < yData.Length; i++)
            {
                yData[i] -= instrumentOffset.Value;
            }
        }

        if (instrumentCorrection != null && !instrumentCorrection.Equals(1.0))
        {
            for (var i = 0; i < yData.Length; i++)
            {
                yData[i] /= instrumentCorrection.Value;
            }
        }
    }

    void IRenderCorrection.InverseApply(double? instrumentCorrection, double? instrumentOffset, double[] yData)
    {
        InverseApply(instrumentCorrection, instrumentOffset, yData);
    }

    void IRenderCorrection.Apply(double? instrumentCorrection, double? instrumentOffset, double[] yData)
    {
        Apply(instrumentCorrection, instrumentOffset, yData);
    }
}
