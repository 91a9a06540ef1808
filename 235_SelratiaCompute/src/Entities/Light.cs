/*
 * Builds and holds the X, Y and Z tristimulus weighting factors, white point and checksums for one
 * illuminant and observer pair. The public constructor maps the enum to a precomputed table entry,
 * picking one of two table families by bandpass state. A write-only property copies that entry's
 * arrays and verifies their sums. User-defined pairs, and the internal constructor, instead
 * compute a table from a discrete spectrum with a 10-unit step and copy it into fixed-size arrays.
 * Callers read only the three public arrays, which are set once during construction.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Services.Colorimetry.AstmE2022;

namespace Selratia.Compute.Entities;

/// <summary>
/// The three public arrays are rows indexed 0, 1, 2 for X, Y and Z, so Xyz[1], Norm[1] and
/// CheckSum[1] all describe the Y factors.
/// </summary>
public class Light
{
    /// <summary>
    /// Weighting factors per component; on the computed path each row has exactly 43 entries, with
    /// trailing zeros if the source is shorter.
    /// </summary>
    public double[][] Xyz { get; private set; }
    /// <summary>
    /// White point per component, taken from the table entry or from the computed table.
    /// </summary>
    public double[] Norm { get; private set; }
    /// <summary>
    /// Expected sum of each Xyz row; on the table path it is compared against the actual sum, on
    /// the computed path it is derived from the same data.
    /// </summary>
    public double[] CheckSum { get; private set; }
    
    /// <summary>
    /// Write-only, so assigning it acts as a loader: it replaces all three public arrays and then
    /// throws if any row's sum differs from its checksum.
    /// </summary>
    private Astm308TableEntry Astm308TableEntry
    {
        set
        {
            Xyz = value.Xyz;
            Norm = (double[]) value.WhitePoint;
            CheckSum = (double[])value.CheckSums;
            SumCheck(Xyz, CheckSum);
        }
    }
    
    /// <summary>
    /// Same loading and checking as the Astm308 setter, for the other entry type; the two setters
    /// must stay in step.
    /// </summary>
    private NonStandardTableEntry NonStandardTableEntry
    {
        set
        {
            Xyz = value.Xyz;
            Norm = (double[]) value.WhitePoint;
            CheckSum = (double[])value.CheckSums;
            SumCheck(Xyz, CheckSum);
        }
    }

    /// <summary>
    /// Stored before the table lookup so SumCheck can name the pair in its error message; the
    /// internal constructor leaves both properties at their defaults.
    /// </summary>
    private IlluminantObserver IlluminantObserver { get; }
    private BandpassCorrectedState BandpassCorrected { get; }

    /// <summary>
    /// Every case returns straight after one assignment, so exactly one setter or the spectrum path
    /// runs per instance.
    /// </summary>
    public Light(IlluminantObserver illuminantObserver, BandpassCorrectedState bandpassCorrected)
    {
        this.IlluminantObserver = illuminantObserver;
        this.BandpassCorrected = bandpassCorrected;

        // Corrected data pick the table-5 style entries;
        // every other state picks the table-6 style entries.
        var isBandPassCorrected = bandpassCorrected is BandpassCorrectedState.Corrected;
        // Each enum value maps to a Two entry with the 3110 suffix and a Ten entry with the 6410
        // suffix, so adding a value needs both tables.
        switch (illuminantObserver.TypeEnum)
        {
            case IlluminantObserverEnum.ATwo:
                Astm308TableEntry = isBandPassCorrected ? Astm308Tables5.E308A3110 : Astm308Tables6.E308A3110;
                return;
            case IlluminantObserverEnum.ATen:
                Astm308TableEntry = isBandPassCorrected ? Astm308Tables5.E308A6410 : Astm308Tables6.E308A6410;
                return;
            case IlluminantObserverEnum.CTwo:
                Astm308TableEntry = isBandPassCorrected ? Astm308Tables5.E308C3110 : Astm308Tables6.E308C3110;
                return;
            case IlluminantObserverEnum.CTen:
                Astm308TableEntry = isBandPassCorrected ? Astm308Tables5.E308C6410 : Astm308Tables6.E308C6410;
                return;
            case IlluminantObserverEnum.D50Two:
                Astm308TableEntry = isBandPassCorrected ? Astm308Tables5.E308D503110 : Astm308Tables6.E308D503110;
                return;
            case IlluminantObserverEnum.D50Ten:
                Astm308TableEntry = isBandPassCorrected ? Astm308Tables5.E308D506410 : Astm308Tables6.E308D506410;
                return;
            case IlluminantObserverEnum.D55Two:
                Astm308TableEntry = isBandPassCorrected ? Astm308Tables5.E308D553110 : Astm308Tables6.E308D553110;
                return;
            case IlluminantObserverEnum.D55Ten:
                Astm308TableEntry = isBandPassCorrected ? Astm308Tables5.E308D556410 : Astm308Tables6.E308D556410;
                return;
            case IlluminantObserverEnum.D65Two:
                Astm308TableEntry = isBandPassCorrected ? Astm308Tables5.E308D653110 : Astm308Tables6.E308D653110;
                return;
            case IlluminantObserverEnum.D65Ten:
                Astm308TableEntry = isBandPassCorrected ? Astm308Tables5.E308D656410 : Astm308Tables6.E308D656410;
                return;
            case IlluminantObserverEnum.D75Two:
                Astm308TableEntry = isBandPassCorrected ? Astm308Tables5.E308D753110 : Astm308Tables6.E308D753110;
                return;
            case IlluminantObserverEnum.D75Ten:
                Astm308TableEntry = isBandPassCorrected ? Astm308Tables5.E308D756410 : Astm308Tables6.E308D756410;
                return;
            case IlluminantObserverEnum.F2Two:
                Astm308TableEntry = isBandPassCorrected ? Astm308Tables5.E308F23110 : Astm308Tables6.E308F23110;
                return;
            case IlluminantObserverEnum.F2Ten:
                Astm308TableEntry = isBandPassCorrected ? Astm308Tables5.E308F26410 : Astm308Tables6.E308F26410;
                return;
            case IlluminantObserverEnum.F7Two:
                Astm308TableEntry = isBandPassCorrected ? Astm308Tables5.E308F73110 : Astm308Tables6.E308F73110;
                return;
            case IlluminantObserverEnum.F7Ten:
                Astm308TableEntry = isBandPassCorrected ? Astm308Tables5.E308F76410 : Astm308Tables6.E308F76410;
                return;
            case IlluminantObserverEnum.F11Two:
                Astm308TableEntry = isBandPassCorrected ? Astm308Tables5.E308F113110 : Astm308Tables6.E308F113110;
                return;
            case IlluminantObserverEnum.F11Ten:
                Astm308TableEntry = isBandPassCorrected ? Astm308Tables5.E308F116410 : Astm308Tables6.E308F116410;
                return;
            // For the LED cases the uncorrected choice comes from NonStandardTable6Data but still
            // goes through the Astm308 setter, so that data must be usable as an
            // Astm308TableEntry.
            case IlluminantObserverEnum.LedB1Ten:
                Astm308TableEntry = isBandPassCorrected ? Astm308Tables5.E308LEDB16410 : NonStandardTable6Data.LedB1Ten;
                return;
            case IlluminantObserverEnum.LedB1Two:
                Astm308TableEntry = isBandPassCorrected ? Astm308Tables5.E308LEDB13110 : NonStandardTable6Data.LedB1Two;
                return;
            case IlluminantObserverEnum.LedB2Ten:
                Astm308TableEntry = isBandPassCorrected ? Astm308Tables5.E308LEDB26410 : NonStandardTable6Data.LedB2Ten;
                return;
            case IlluminantObserverEnum.LedB2Two:
                Astm308TableEntry = isBandPassCorrected ? Astm308Tables5.E308LEDB23110 : NonStandardTable6Data.LedB2Two;
                return;
            case IlluminantObserverEnum.LedB3Ten:
                Astm308TableEntry = isBandPassCorrected ? Astm308Tables5.E308LEDB36410 : NonStandardTable6Data.LedB3Ten;
                return;
            case IlluminantObserverEnum.LedB3Two:
                Astm308TableEntry = isBandPassCorrected ? Astm308Tables5.E308LEDB33110 : NonStandardTable6Data.LedB3Two;
                return;
            case IlluminantObserverEnum.LedB4Ten:
                Astm308TableEntry = isBandPassCorrected ? Astm308Tables5.E308LEDB46410 : NonStandardTable6Data.LedB4Ten;
                return;
            case IlluminantObserverEnum.LedB4Two:
                Astm308TableEntry = isBandPassCorrected ? Astm308Tables5.E308LEDB43110 : NonStandardTable6Data.LedB4Two;
                return;
            case IlluminantObserverEnum.LedB5Ten:
                Astm308TableEntry = isBandPassCorrected ? Astm308Tables5.E308LEDB56410 : NonStandardTable6Data.LedB5Ten;
                return;
            case IlluminantObserverEnum.LedB5Two:
                Astm308TableEntry = isBandPassCorrected ? Astm308Tables5.E308LEDB53110 : NonStandardTable6Data.LedB5Two;
                return;
            case IlluminantObserverEnum.LedBh1Ten:
                Astm308TableEntry = isBandPassCorrected ? Astm308Tables5.E308LEDBH16410 : NonStandardTable6Data.LedBh1Ten;
                return;
            case IlluminantObserverEnum.LedBh1Two:
                Astm308TableEntry = isBandPassCorrected ? Astm308Tables5.E308LEDBH13110 : NonStandardTable6Data.LedBh1Two;
                return;
            case IlluminantObserverEnum.LedRgb1Ten:
                Astm308TableEntry = isBandPassCorrected ? Astm308Tables5.E308LEDRGB16410 : NonStandardTable6Data.LedRgb1Ten;
                return;
            case IlluminantObserverEnum.LedRgb1Two:
                Astm308TableEntry = isBandPassCorrected ? Astm308Tables5.E308LEDRGB13110 : NonStandardTable6Data.LedRgb1Two;
                return;
            case IlluminantObserverEnum.LedV1Ten:
                Astm308TableEntry = isBandPassCorrected ? Astm308Tables5.E308LEDV16410 : NonStandardTable6Data.LedV1Ten;
                return;
            case IlluminantObserverEnum.LedV1Two:
                Astm308TableEntry = isBandPassCorrected ? Astm308Tables5.E308LEDV13110 : NonStandardTable6Data.LedV1Two;
                return;
            case IlluminantObserverEnum.LedV2Ten:
                Astm308TableEntry = isBandPassCorrected ? Astm308Tables5.E308LEDV26410 : NonStandardTable6Data.LedV2Ten;
                return;
            case IlluminantObserverEnum.LedV2Two:
                Astm308TableEntry = isBandPassCorrected ? Astm308Tables5.E308LEDV23110 : NonStandardTable6Data.LedV2Two;
                return;
            // From here the entries use the NonStandardTableEntry setter; the corrected choice
            // comes from NonStandardWeightingFactorsTables.
            case IlluminantObserverEnum.NaTwo:
                NonStandardTableEntry = isBandPassCorrected ? NonStandardWeightingFactorsTables.Na3110 : NonStandardTable6Data.NaTwo;
                return;
            case IlluminantObserverEnum.NaTen:
                NonStandardTableEntry = isBandPassCorrected ? NonStandardWeightingFactorsTables.Na6410 : NonStandardTable6Data.NaTen;
                return;
            case IlluminantObserverEnum.Ul30Two:
                NonStandardTableEntry = isBandPassCorrected ? NonStandardWeightingFactorsTables.Ul303110 : NonStandardTable6Data.Ul30Two;
                return;
            case IlluminantObserverEnum.Ul30Ten:
                NonStandardTableEntry = isBandPassCorrected ? NonStandardWeightingFactorsTables.Ul306410 : NonStandardTable6Data.Ul30Ten;
                return;
            case IlluminantObserverEnum.D65UvCutTwo:
                NonStandardTableEntry = isBandPassCorrected ? NonStandardWeightingFactorsTables.D65UvCut3110 : NonStandardTable6Data.D65UvCutTwo;
                return;
            case IlluminantObserverEnum.D65UvCutTen:
                NonStandardTableEntry = isBandPassCorrected ? NonStandardWeightingFactorsTables.D65UvCut6410 : NonStandardTable6Data.D65UvCutTen;
                return;
            // The two Horizon cases ignore the bandpass state and always load the same entry.
            case IlluminantObserverEnum.HorizonTwo:
                NonStandardTableEntry = NonStandardTable6Data.HorizonObs31For10Nm;
                return;
            case IlluminantObserverEnum.HorizonTen:
                NonStandardTableEntry = NonStandardTable6Data.HorizonObs64For10Nm;
                return;
            // Unknown enum values are accepted only when the pair reports itself as user-defined;
            // anything else throws, with the pair in the message.
            default:
                if (!illuminantObserver.IsUserDefined)
                {
                    throw new Exception($"IlluminantObserver '{IlluminantObserver}' not supported!");
                }
                // The user-defined pair is turned into a spectrum plus observer and then follows
                // the same path as the internal constructor, so no SumCheck is run here.
                var discreteSpectrumWithObserver = 
                    DiscreteSpectrumWithObserver.FromUserDefinedIlluminantObserver(illuminantObserver);

                InitFromDiscreteSpectrumWithObserver(discreteSpectrumWithObserver, bandpassCorrected);
                return;
        }
    }

    /// <summary>
    /// Expects at least three rows and three checksums; shorter arrays throw
    /// IndexOutOfRangeException, and any extra rows are not checked.
    /// </summary>
    private void SumCheck(double[][] xyz, double[] checksums)
    {
        SumCheck(xyz[0], checksums[0]);
        SumCheck(xyz[1], checksums[1]);
        SumCheck(xyz[2], checksums[2]);
    }

    /// <summary>
    /// Compares the plain sum of a row with its expected value using an absolute tolerance of
    /// 0.001, e.g. a sum of 100.0004 against 100.000 passes while 100.002 throws.
    /// </summary>
    private void SumCheck(double[] values, double expectedSum)
    {
        var sum = values.Sum();
        // The tolerance is absolute rather than relative, so it is equally strict for small and
        // large sums.
        if (Math.Abs(sum - expectedSum) > 0.001)
        {
            throw new Exception($"CheckSum error for '{IlluminantObserver}' ({BandpassCorrected}), was '{sum}' and expected '{expectedSum}'");
        }
    }

    
    /// <summary>
    /// Lets code in the same assembly build a light straight from a spectrum; IlluminantObserver
    /// and BandpassCorrected stay unset.
    /// </summary>
    internal Light(DiscreteSpectrumWithObserver discreteSpectrumWithObserver, BandpassCorrectedState bandpassCorrected)
    {
        InitFromDiscreteSpectrumWithObserver(discreteSpectrumWithObserver, bandpassCorrected);
    }


    /// <summary>
    /// Builds a user table with a step size of 10 and the ThreeV1 correction type, then copies X, Y
    /// and Z into freshly allocated arrays with checksum and white point per row.
    /// </summary>
    private void InitFromDiscreteSpectrumWithObserver(
        DiscreteSpectrumWithObserver discreteSpectrumWithObserver, BandpassCorrectedState bandpassCorrected)
    {
        // Bandpass correction is switched off in the builder only for Corrected data; every other state
        // builds the weights with the correction.
        bool allowRounding = bandpassCorrected != BandpassCorrectedState.Corrected; // corrected data use Annex A1.2 (no weight re-sizing)
        // Only allowRounding varies with the bandpass state; the step size and correction type
        // passed here are the same for every call.
        var table = TristimulusWeightingFactorsTableFactory.CreateUserTable(
            discreteSpectrumWithObserver.Spectrum, discreteSpectrumWithObserver.ObserverType,
            new TristimulusWeightingFactorsTableFactory.TableRange{StepSize = 10}, 
            allowRounding, TristimulusWeightingFactorsTableFactory.BandpassCorrectionType.ThreeV1);
        
        var arrays = new[] { table.X, table.Y, table.Z };
        // Must run before the loop, because the copy needs the destination rows to exist and it
        // also replaces any arrays already loaded.
        InitArray();
        for (int i = 0; i < 3; i++)
        {
            // Span CopyTo throws if the table row has more than 43 values; a shorter row fills the
            // front and leaves the remaining entries at zero.
            arrays[i].AsReadOnlySpan().CopyTo(Xyz[i]);
            
            // The checksum comes back as text and is parsed with the invariant culture, so a
            // period is read as the decimal separator whatever the current culture is.
            CheckSum[i] = double.Parse(arrays[i].ComputeChecksum(3), System.Globalization.CultureInfo.InvariantCulture);
            Norm[i] = arrays[i].WhitePoint;
        }
    }

    /// <summary>
    /// Allocates new arrays instead of reusing the old ones, so arrays a caller read earlier are
    /// not changed by a later load.
    /// </summary>
    private void InitArray()
    {
        Xyz = new double[3][];
        Norm = new double[3];
        CheckSum = new double[3];
        for (int i = 0; i < 3; i++)
        {
            // The row length of 43 is fixed; the table path is not bound by it, since the setters
            // take the entry's own arrays as they are.
            Xyz[i] = new double[43];
        }
    }
}
