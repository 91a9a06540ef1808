/*
 * Scores the difference between a standard and a sample measured at six viewing angles, giving one
 * weighted distance per angle plus their mean and maximum. Each angle's lightness and chroma
 * tolerances grow with how fast the sample's lightness and chroma change between neighbouring
 * angles, and with the sample's chroma at 45°. A flag switches the three weighting divisors from 1
 * to larger values. The result type below carries the three outputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Computation.Colorimetry.Implementations;

public class DeltaAudi2000Calculator : IDeltaAudi2000Calculator
{
    const int Angle45Index = 3;
    const int Angle75Index = 4;

    /// <summary>
    /// The order of these angles fixes the index meaning of both input lists, and the gradient
    /// steps divide by differences of these values.
    /// </summary>
    private static readonly double[] Angles = new double[] { -15, 15, 25, 45, 75, 110 };

    public static IDeltaAudi2000Result CalculateDeltaAudi2000(IList<IColorCoordLabCh> standards,
        IList<IColorCoordLabCh> samples, bool carParts)
    {
        // Both lists must hold exactly six entries in Angles order. Otherwise, or when either list
        // is null, the mean and max are NaN and no per-angle array is returned.
        if (standards?.Count != Angles.Length || samples?.Count != Angles.Length)
        {
            return new DeltaAudi2000Result(double.NaN, double.NaN, null);
        }

        double ky = 1, kc = 1, kh = 1;
        if (carParts)
        {
            kh = 1.2;
            ky = 1.8;
            kc = 2;
        }

        // The sample chroma at 45° feeds the tolerances of every angle.
        double chromaForStop = samples[Angle45Index].C;

        IList<double> deltas = new List<double>();
        for (int i = 0; i < Angles.Length; i++)
        {
            double delta = 0;

            double deltaLys = samples[i].L - standards[i].L;
            double deltaAs = samples[i].a - standards[i].a;
            double deltaBs = samples[i].b - standards[i].b;

            double fy = 1;
            int j = i;
            // The outer angles lack a neighbour on one side, so they borrow a neighbouring pair:
            // −15° uses 15°→25° scaled by 1.2, and 110° uses 75°→110° scaled by 0.5. Every other
            // index i uses the pair i→i+1.
            if (i == 0)
            {
                fy = 1.2;
                j = 1;
            }
            else if (i == Angles.Length - 1)
            {
                fy = 0.5;
                j = Angle75Index;
            }

            double deltaLysLocal = Math.Abs(samples[j].L - samples[j + 1].L);
            double deltaNorm = Angles[j + 1] - Angles[j];
            // Example: at i = 0, a lightness change of 8 over 15°→25° with a 45° chroma of 50
            // gives 1.2 × 0.8^(2/3) + 0.1 + 0.33 ≈ 1.464.
            double fL = fy * Math.Pow(deltaLysLocal / deltaNorm, 2 / 3d) + 0.002 * chromaForStop + 0.33;

            double deltaE = Math.Sqrt(deltaLys * deltaLys + deltaAs * deltaAs + deltaBs * deltaBs);

            //Berechnung von Ch mit von Lxy ausgehend
            double deltaCs = samples[i].C - standards[i].C;
            // If the ΔL and ΔC terms exceed ΔE because of rounding, the value under the root is
            // taken as zero.
            double deltaHs = Math.Sqrt(Math.Max(0, deltaE * deltaE - deltaLys * deltaLys - deltaCs * deltaCs));

            double deltaCsLocal = Math.Abs(samples[j].C - samples[j + 1].C);
            double fCcar = fy * 1.478 * (deltaCsLocal / deltaNorm) + 0.014 * chromaForStop + 0.27;
            double fCcache = fy * 0.8 * (deltaCsLocal / deltaNorm) + 0.004 * chromaForStop + 0.3;

            // When the first chroma tolerance is below the second, both are replaced by their
            // mean, so the chroma divisor never ends up smaller than the hue divisor.
            if (fCcar < fCcache)
            {
                fCcar = 0.5 * (fCcar + fCcache);
                fCcache = fCcar;
            }

            // ΔL is divided by kc·fL, ΔC by ky·fCcar and ΔH by kh·fCcache. With carParts set,
            // these weights are 2, 1.8 and 1.2.
            delta += Math.Pow(deltaLys / (kc * fL), 2);
            delta += Math.Pow(deltaCs / (ky * fCcar), 2);
            delta += Math.Pow(deltaHs / (kh * fCcache), 2);
            delta = Math.Sqrt(delta);
            deltas.Add(delta);
        }

        // The list always holds six values at this point, so Max and Average never see an empty
        // sequence.
        double maxDelta = deltas.Max();
        return new DeltaAudi2000Result(deltas.Average(), maxDelta, deltas.ToArray());
    }

    IDeltaAudi2000Result IDeltaAudi2000Calculator.CalculateDeltaAudi2000(IList<IColorCoordLabCh> standards,
        IList<IColorCoordLabCh> samples, bool carParts)
    {
        return CalculateDeltaAudi2000(standards, samples, carParts);
    }
}

/// <summary>
/// Read-only carrier for the mean, the maximum and the per-angle distances in Angles order.
/// AngleDeltas is null when the inputs were rejected.
/// </summary>
internal class DeltaAudi2000Result : IDeltaAudi2000Result
{
    public DeltaAudi2000Result(double deltaMeanAudio2000, double deltaMaxAudio2000, double[] angleDeltas)
    {
        DeltaMeanAudi2000 = deltaMeanAudio2000;
        DeltaMaxAudi2000 = deltaMaxAudio2000;
        AngleDeltas = angleDeltas;
    }

    public double DeltaMeanAudi2000 { get; }

    public double DeltaMaxAudi2000 { get; }

    public double[] AngleDeltas { get; }
}
