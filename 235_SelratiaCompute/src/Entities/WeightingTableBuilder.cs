using System.Collections.Concurrent;
using System.Globalization;
using Selratia.Compute.Services.Colorimetry.AstmE2022;
using static Selratia.Compute.Services.Colorimetry.AstmE2022.TristimulusWeightingFactorsTableFactory;

namespace Selratia.Compute.Entities;

/// <summary>
/// Builds the 10 nm weighting tables (360 to 780 nm, 43 rows per channel) of an illuminant and
/// observer the ASTM E2022 way, from the illuminant's relative spectral power. Without bandpass
/// correction the table suits corrected spectra (ASTM table 5); with the three-point correction
/// it suits uncorrected spectra (ASTM table 6). Rows are rounded to three decimals as printed
/// tables are; the checksums are the sums of the rounded rows and the white point the sums of the
/// unrounded weights. Each table is built once and cached under its name.
/// </summary>
internal static class WeightingTableBuilder
{
    private static readonly ConcurrentDictionary<string, object> Cache = new();

    internal static T GetOrBuild<T>(string name, Func<T> build) where T : class
        => (T)Cache.GetOrAdd(name, _ => build());

    /// <summary>
    /// Spectral power at 10 nm from 360 to 780 nm, refined to 5 nm for the table factory.
    /// </summary>
    internal static DiscreteSpectrum From10Nm(double[] values)
        => new DiscreteSpectrum(StandardIlluminantSpectra.StartWavelength, StandardIlluminantSpectra.EndWavelength,
            StandardIlluminantSpectra.Step, values).RefineStep(5);

    /// <summary>
    /// Spectral power at 5 nm from 380 to 780 nm (81 values), as StandardIlluminantSpectra holds D55, F2, F7 and F11.
    /// </summary>
    internal static DiscreteSpectrum From5NmFrom380(double[] values)
        => new DiscreteSpectrum(StandardIlluminantSpectra.Start5Nm, StandardIlluminantSpectra.EndWavelength, 5, values);

    /// <summary>
    /// Spectral power at 5 nm from 370 to 780 nm (83 values), as LightTables holds it.
    /// </summary>
    internal static DiscreteSpectrum From5NmFrom370(double[] values)
        => new DiscreteSpectrum(370, 780, 5, values);

    internal static (double[][] Xyz, double[] CheckSums, double[] WhitePoint) Build(
        DiscreteSpectrum illuminantSpd, ObserverType observer, bool bandpassCorrection, int stepSize = 10)
    {
        var table = CreateUserTable(illuminantSpd, observer, new TableRange { StepSize = stepSize },
            bandpassCorrection, BandpassCorrectionType.ThreeV1);
        var channels = new[] { table.X, table.Y, table.Z };
        return (
            channels.Select(c => c.GetRoundedValues().ToArray()).ToArray(),
            channels.Select(c => double.Parse(c.ComputeChecksum(), CultureInfo.InvariantCulture)).ToArray(),
            channels.Select(c => c.WhitePoint).ToArray());
    }

    internal static Astm308Table5Entry Table5(DiscreteSpectrum spd, ObserverType observer)
    {
        var (xyz, sums, white) = Build(spd, observer, false);
        return new Astm308Table5Entry(xyz, new Astm308TableCheckSums(sums[0], sums[1], sums[2]),
            new Astm308TableWhitePoint(white[0], white[1], white[2]));
    }

    internal static Astm308Table6Entry Table6(DiscreteSpectrum spd, ObserverType observer)
    {
        var (xyz, sums, white) = Build(spd, observer, true);
        return new Astm308Table6Entry(xyz, new Astm308TableCheckSums(sums[0], sums[1], sums[2]),
            new Astm308TableWhitePoint(white[0], white[1], white[2]));
    }

    internal static NonStandardTable5Entry NonStandardTable5(DiscreteSpectrum spd, ObserverType observer)
    {
        var (xyz, sums, white) = Build(spd, observer, false);
        return new NonStandardTable5Entry(xyz, new NonStandardTableCheckSums(sums[0], sums[1], sums[2]),
            new NonStandardTableWhitePoint(white[0], white[1], white[2]));
    }

    internal static NonStandardTable6Entry NonStandardTable6(DiscreteSpectrum spd, ObserverType observer)
    {
        var (xyz, sums, white) = Build(spd, observer, true);
        return new NonStandardTable6Entry(xyz, new NonStandardTableCheckSums(sums[0], sums[1], sums[2]),
            new NonStandardTableWhitePoint(white[0], white[1], white[2]));
    }

    /// <summary>
    /// The 20 nm tables (360 to 780 nm, 22 weights per channel) come out of the same Build. Each
    /// row is laid out as ASTM E308 prints it: the weights, then the channel's checksum and its
    /// white point (24 entries), which is the layout the 20 nm readers expect.
    /// </summary>
    internal static Astm308Table5Entry Table5For20Nm(DiscreteSpectrum spd, ObserverType observer)
    {
        var (xyz, sums, white) = Build(spd, observer, false, 20);
        return new Astm308Table5Entry(WithSumAndWhite(xyz, sums, white), new Astm308TableCheckSums(sums[0], sums[1], sums[2]),
            new Astm308TableWhitePoint(white[0], white[1], white[2]));
    }

    internal static Astm308Table6Entry Table6For20Nm(DiscreteSpectrum spd, ObserverType observer)
    {
        var (xyz, sums, white) = Build(spd, observer, true, 20);
        return new Astm308Table6Entry(WithSumAndWhite(xyz, sums, white), new Astm308TableCheckSums(sums[0], sums[1], sums[2]),
            new Astm308TableWhitePoint(white[0], white[1], white[2]));
    }

    private static double[][] WithSumAndWhite(double[][] xyz, double[] sums, double[] white)
        => xyz.Select((row, c) => row.Concat(new[] { sums[c], white[c] }).ToArray()).ToArray();

    internal static NotSupportedException NoSpectrum(string illuminant)
        => new($"No spectral power distribution of illuminant {illuminant} is available to build its weighting table.");
}
