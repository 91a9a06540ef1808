/*
 * Builds JobMeasurementMetaDataCmykPrint entities, either from explicit values or from a sample.
 * The sample path has two overloads, one for AbstractSample and one for CQAbstractSample, which
 * apply the same rules. The print type of the sample's blob picks the classification and the field
 * that receives the breakdown level. Target density and TVI are then looked up from the blob's
 * semicolon-separated lists. Only the explicit-value Create forces NominalTvi and NominalSctv for
 * full-tone patches; the sample path never applies that override.
 */
using System;
using System.Linq;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Produce.Cq.Entities.Sample.Enums;

namespace Selratia.Biz.Factories.ColorQualityAggregate;

public class JobMeasurementMetaDataCmykPrintFactory :
    EntityFactoryBase<JobMeasurementMetaDataCmykPrint>, IJobMeasurementMetaDataCmykPrintFactory
{
    /// <summary>
    /// Routes through the explicit-value Create with zero CMYK, null breakdown, fulltone id -1 and
    /// null nominal and manual values. Because nominalTvi and nominalSctv are null, the full-tone
    /// override leaves both null.
    /// </summary>
    public JobMeasurementMetaDataCmykPrint CreateEmpty()
    {
        return Create(0, 0, 0, 0, null, PrintMeasurementClassification.SingleIndependentMeasurement, -1, 0, 0, null, null, null, null);
    }

    /// <summary>
    /// The sample is null-checked before the private helper runs, so the helper may dereference it
    /// directly.
    /// </summary>
    public JobMeasurementMetaDataCmykPrint Create(AbstractSample sample)
    {
        NullCheck(sample, nameof(sample));
        var jobMeasurementMetaDataCmykPrint = Create();
        SetClassificationAndBreakdownLevel(jobMeasurementMetaDataCmykPrint, sample);
        return jobMeasurementMetaDataCmykPrint;
    }

    /// <summary>
    /// Fills classification, one CMYK channel or BreakdownLevel, and optionally ManualDensity and
    /// NominalTvi from an AbstractSample.
    /// </summary>
    private static void SetClassificationAndBreakdownLevel(JobMeasurementMetaDataCmykPrint metaData, AbstractSample? sample)
    {
        // All four channels and BreakdownLevel are zeroed first, so after the switch only the
        // field chosen by the print type holds the level.
        metaData.Cyan = 0;
        metaData.Magenta = 0;
        metaData.Yellow = 0;
        metaData.Black = 0;
        metaData.BreakdownLevel = 0;
        // A sample that is not a Breakdown is treated as level 100.
        var breakdownLevel = (sample as Breakdown)?.BreakdownLevel ?? 100;
        var blobSample = sample.BlobSample;
        // When the sample has no blob, the print type comes from ClassicPrintType.Default().
        var classicPrintType = blobSample?.GetClassicPrintType() ?? ClassicPrintType.Default();
        // Solid and Tint store the level in BreakdownLevel, as SingleIndependentMeasurement and
        // DataSeries respectively. Each colour type stores it in its own channel as a
        // BreakdownMeasurement.
        switch (classicPrintType.TypeEnum)
        {
            case ClassicPrintTypeEnum.Solid:
                metaData.Classification = PrintMeasurementClassification.SingleIndependentMeasurement;
                metaData.BreakdownLevel = breakdownLevel;
                break;
            case ClassicPrintTypeEnum.Cyan:
                metaData.Classification = PrintMeasurementClassification.BreakdownMeasurement;
                metaData.Cyan = breakdownLevel;
                break;
            case ClassicPrintTypeEnum.Magenta:
                metaData.Classification = PrintMeasurementClassification.BreakdownMeasurement;
                metaData.Magenta = breakdownLevel;
                break;
            case ClassicPrintTypeEnum.Yellow:
                metaData.Classification = PrintMeasurementClassification.BreakdownMeasurement;
                metaData.Yellow = breakdownLevel;
                break;
            case ClassicPrintTypeEnum.Black:
                metaData.Classification = PrintMeasurementClassification.BreakdownMeasurement;
                metaData.Black = breakdownLevel;
                break;
            case ClassicPrintTypeEnum.Tint:
                metaData.Classification = PrintMeasurementClassification.DataSeries;
                metaData.BreakdownLevel = breakdownLevel;
                break;
            // Any print type outside these six cases throws, which stops creation of the entity.
            default:
                throw new ArgumentOutOfRangeException(nameof(classicPrintType), classicPrintType, "Unknown print type");
        }

        // Without a blob there are no target lists, so ManualDensity and NominalTvi keep whatever
        // Create() gave them.
        if (blobSample == null)
        {
            return;
        }

        // A missing string on the blob becomes an empty list, so the lookups below just find
        // nothing.
        var breakdownLevels = blobSample.GetBreakdownLevels()?.GetDoubleValuesFromSemicolonSeparatedString() ?? [];
        var targetDensityIsoEValues = blobSample.GetTargetDensityIsoEValues()?.GetDoubleValuesFromSemicolonSeparatedString() ?? [];
        var targetTviValues = blobSample.GetTargetTviValues()?.GetDoubleValuesFromSemicolonSeparatedString() ?? [];
        // IndexOf compares doubles exactly, so the level must match a listed value precisely.
        // Example: levels "25;50;75" with level 50 give index 1.
        var index = breakdownLevels.IndexOf(breakdownLevel);
        // The density list is read one position ahead of the levels list. With densities
        // "1.5;0.2;0.4;0.6" and index 1, ManualDensity becomes 0.4.
        if (index >= 0 && index + 1 < targetDensityIsoEValues.Count)
        {
            metaData.ManualDensity = targetDensityIsoEValues.ElementAt(index + 1);
        }
        else if (breakdownLevel.Equal(100) && targetDensityIsoEValues.Count > 0)
        {
            // This applies only when the level was not matched with a following density and
            // breakdownLevel.Equal(100) holds; it then takes the first density. In the example
            // above a non-breakdown sample gets 1.5.
            metaData.ManualDensity = targetDensityIsoEValues.ElementAt(0);
        }

        // TVI uses the same index with no offset. With TVI values "10;15;12" and index 1,
        // NominalTvi becomes 15; an unmatched level leaves it unchanged.
        if (index >= 0 && index < targetTviValues.Count)
        {
            metaData.NominalTvi = targetTviValues.ElementAt(index);
        }
    }

    /// <summary>
    /// Same rules for a CQAbstractSample, except that a missing blob defaults the print type to
    /// Tint, so such a sample is classified as DataSeries with level 100.
    /// </summary>
    private static void SetClassificationAndBreakdownLevel(JobMeasurementMetaDataCmykPrint metaData, Produce.Cq.Entities.Sample.CQAbstractSample sample)
    {
        metaData.Cyan = 0;
        metaData.Magenta = 0;
        metaData.Yellow = 0;
        metaData.Black = 0;
        metaData.BreakdownLevel = 0;
        var breakdownLevel = (sample as Produce.Cq.Entities.Sample.CQBreakdown)?.BreakdownLevel ?? 100;
        var blobSample = sample.BlobSample;
        var classicPrintType = blobSample?.PrintType ?? CQClassicPrintTypeEnum.Tint;
        switch (classicPrintType)
        {
            case CQClassicPrintTypeEnum.Solid:
                metaData.Classification = PrintMeasurementClassification.SingleIndependentMeasurement;
                metaData.BreakdownLevel = breakdownLevel;
                break;
            case CQClassicPrintTypeEnum.Cyan:
                metaData.Classification = PrintMeasurementClassification.BreakdownMeasurement;
                metaData.Cyan = breakdownLevel;
                break;
            case CQClassicPrintTypeEnum.Magenta:
                metaData.Classification = PrintMeasurementClassification.BreakdownMeasurement;
                metaData.Magenta = breakdownLevel;
                break;
            case CQClassicPrintTypeEnum.Yellow:
                metaData.Classification = PrintMeasurementClassification.BreakdownMeasurement;
                metaData.Yellow = breakdownLevel;
                break;
            case CQClassicPrintTypeEnum.Black:
                metaData.Classification = PrintMeasurementClassification.BreakdownMeasurement;
                metaData.Black = breakdownLevel;
                break;
            case CQClassicPrintTypeEnum.Tint:
                metaData.Classification = PrintMeasurementClassification.DataSeries;
                metaData.BreakdownLevel = breakdownLevel;
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(blobSample.PrintType), blobSample.PrintType, "Unknown print type");
        }

        if (blobSample == null)
        {
            return;
        }

        // These lists come from the blob's AsList helpers. The density list is read from the ISO T
        // target values, although the variable name says IsoE.
        var breakdownLevels = blobSample.GetBreakdownLevelsAsList();
        var targetDensityIsoEValues = blobSample.GetTargetDensityIsoTValuesAsList();
        var targetTviValues = blobSample.GetTargetTviValuesAsList();
        var index = breakdownLevels.IndexOf(breakdownLevel);
        if (index >= 0 && index + 1 < targetDensityIsoEValues.Count)
        {
            metaData.ManualDensity = targetDensityIsoEValues.ElementAt(index + 1);
        }
        else if (breakdownLevel.Equal(100) && targetDensityIsoEValues.Count > 0)
        {
            metaData.ManualDensity = targetDensityIsoEValues.ElementAt(0);
        }

        if (index >= 0 && index < targetTviValues.Count)
        {
            metaData.NominalTvi = targetTviValues.ElementAt(index);
        }
    }

    /// <summary>
    /// Assigns every value as given, except NominalTvi and NominalSctv, which are overridden for
    /// full-tone patches.
    /// </summary>
    public JobMeasurementMetaDataCmykPrint Create(double cyan, double magenta, double yellow, double black, double? breakdown, PrintMeasurementClassification classification, int fulltoneId, int xCoord, int yCoord, double? nominalTvi, double? nominalSctv, double? manualDensity, double? manualDensityLambdaMax)
    {
        var jobMeasurementMetaDataCmykPrint = Create();
        jobMeasurementMetaDataCmykPrint.Cyan = cyan;
        jobMeasurementMetaDataCmykPrint.Magenta = magenta;
        jobMeasurementMetaDataCmykPrint.Yellow = yellow;
        jobMeasurementMetaDataCmykPrint.Black = black;
        // Classification is assigned before the checks below because they read it from the entity,
        // as well as calling the IsPrimaryPure methods after the channels are set.
        jobMeasurementMetaDataCmykPrint.Classification = classification;
        jobMeasurementMetaDataCmykPrint.FulltoneId = fulltoneId;
        jobMeasurementMetaDataCmykPrint.BreakdownLevel = breakdown;
        jobMeasurementMetaDataCmykPrint.XCoord = xCoord;
        jobMeasurementMetaDataCmykPrint.YCoord = yCoord;
        // A non-null nominalTvi is replaced by 0.0 when a pure primary's own channel is at least
        // 99.9, or when a DataSeries has a breakdown of at least 99.9. Example: DataSeries,
        // breakdown 100 and nominalTvi 14 give 0.0. A null breakdown fails the comparison, so the
        // value is kept.
        if (nominalTvi == null || !(jobMeasurementMetaDataCmykPrint.IsPrimaryPureCyan() && cyan >= 99.9 ||
                                    jobMeasurementMetaDataCmykPrint.IsPrimaryPureMagenta() && magenta >= 99.9 ||
                                    jobMeasurementMetaDataCmykPrint.IsPrimaryPureYellow() && yellow >= 99.9 ||
                                    jobMeasurementMetaDataCmykPrint.IsPrimaryPureBlack() && black >= 99.9 ||
                                    jobMeasurementMetaDataCmykPrint.Classification == PrintMeasurementClassification.DataSeries && breakdown >= 99.9))
        {
            jobMeasurementMetaDataCmykPrint.NominalTvi = nominalTvi;
        }
        else
        {
            jobMeasurementMetaDataCmykPrint.NominalTvi = 0.0;
        }

        // Same full-tone test as for TVI, but a non-null nominalSctv is replaced by 100.0. In the
        // example above, nominalSctv 80 becomes 100.0. A null input always stays null.
        if (nominalSctv == null || !(jobMeasurementMetaDataCmykPrint.IsPrimaryPureCyan() && cyan >= 99.9 ||
                                     jobMeasurementMetaDataCmykPrint.IsPrimaryPureMagenta() && magenta >= 99.9 ||
                                     jobMeasurementMetaDataCmykPrint.IsPrimaryPureYellow() && yellow >= 99.9 ||
                                     jobMeasurementMetaDataCmykPrint.IsPrimaryPureBlack() && black >= 99.9 ||
                                     jobMeasurementMetaDataCmykPrint.Classification == PrintMeasurementClassification.DataSeries && breakdown >= 99.9))
        {
            jobMeasurementMetaDataCmykPrint.NominalSctv = nominalSctv;
        }
        else
        {
            jobMeasurementMetaDataCmykPrint.NominalSctv = 100.0;
        }

        // Manual density values are never adjusted by the full-tone test.
        jobMeasurementMetaDataCmykPrint.ManualDensity = manualDensity;
        jobMeasurementMetaDataCmykPrint.ManualDensityLambdaMax = manualDensityLambdaMax;
        return jobMeasurementMetaDataCmykPrint;
    }

    public JobMeasurementMetaDataCmykPrint Create(Produce.Cq.Entities.Sample.CQAbstractSample cqSample)
    {
        NullCheck(cqSample, nameof(cqSample));
        var jobMeasurementMetaDataCmykPrint = Create();
        SetClassificationAndBreakdownLevel(jobMeasurementMetaDataCmykPrint, cqSample);
        return jobMeasurementMetaDataCmykPrint;
    }
}
