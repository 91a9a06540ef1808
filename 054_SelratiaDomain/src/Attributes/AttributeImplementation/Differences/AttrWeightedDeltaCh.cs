/*
 * Weights the context's DeltaCh value by a factor taken from the breakdown level in the CMYK print
 * metadata attribute, and recalculates when either one changes. The factor is 1 - max(0, (level -
 * 50) / 50 * 0.75). Levels up to 50 leave DeltaCh unchanged, and higher levels shrink it. A
 * missing metadata value, a missing breakdown level or any exception is logged and gives NaN.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences;

public class AttrWeightedDeltaCh : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
    private readonly IColibriLogger log;

    private AttrDeltaCh? attrDeltaCh;

    private AttrJobMeasMetaDataCmykPrint? attrJobMeasMetaDataCmykPrint;


    public AttrWeightedDeltaCh(IColibriLogger log)
    {
        this.log = log;
    }
    protected override void InitDependencies()
    {
        attrDeltaCh = Context.GetOrCreateAttribute<AttrDeltaCh>();
        WatchDependencyChanges(attrDeltaCh);

        attrJobMeasMetaDataCmykPrint = Context.GetOrCreateAttribute<AttrJobMeasMetaDataCmykPrint>();
        WatchDependencyChanges(attrJobMeasMetaDataCmykPrint);
    }

    protected override AttrResultCompoundDouble CalculateValue()
    {
        try
        {
            // This access has no null-forgiving guard; if InitDependencies had not run, the
            // exception lands in the catch and NaN is returned.
            if (attrJobMeasMetaDataCmykPrint.Value is not null)
            {
                double? breakDownLevel = attrJobMeasMetaDataCmykPrint.Value.GetRealBreakdownLevel();
                if (breakDownLevel is not null)
                {
                    double breakDownLevelValue = breakDownLevel.Value;
                    // negative wmindex for <50% including 0% or <0%
                    double value =
                        attrDeltaCh!.Value.Value * (1 - Math.Max(0, ((breakDownLevelValue - 50) / 50 * 0.75)));

                    return CalcDoubleResultCompound(value);
                }
            }

            log.ErrorFormat(
                "Could not evaluate AttrWeightedDeltaCh. Value would only make sense in the print case. Maybe could not determine tone-value.");
        }
        catch (Exception e)
        {
            log.ErrorFormat("Could not evaluate AttrWeightedDeltaCh. Exception occured.", e);
        }

        return CalcDoubleResultCompound(double.NaN);
    }
}
