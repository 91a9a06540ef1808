/*
 * Weights the absolute DeltaL of the context by a factor taken from the breakdown level in the
 * CMYK print metadata attribute, and recalculates when either one changes. The factor is 1 -
 * max(0, (level - 50) / 50 * 0.75). Levels up to 50 leave |DeltaL| unchanged, and higher levels
 * shrink it. A missing metadata value, a missing breakdown level or any exception is logged and
 * gives NaN.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences;

public class AttrWeightedDeltaL : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
    private readonly IColibriLogger log;

    private AttrDeltaL? attrDeltaL;

    private AttrJobMeasMetaDataCmykPrint? attrJobMeasMetaDataCmykPrint;

    public AttrWeightedDeltaL(IColibriLogger log)
    {
        this.log = log;
    }

    protected override void InitDependencies()
    {
        attrDeltaL = Context.GetOrCreateAttribute<AttrDeltaL>();
        WatchDependencyChanges(attrDeltaL);

        attrJobMeasMetaDataCmykPrint = Context.GetOrCreateAttribute<AttrJobMeasMetaDataCmykPrint>();
        WatchDependencyChanges(attrJobMeasMetaDataCmykPrint);
    }

    protected override AttrResultCompoundDouble CalculateValue()
    {
        try
        {
            // A null metadata value or breakdown level skips the calculation and reaches the error
            // log below.
            if (attrJobMeasMetaDataCmykPrint.Value is not null)
            {
                double? breakDownLevel = attrJobMeasMetaDataCmykPrint.Value.GetRealBreakdownLevel();
                if (breakDownLevel is not null)
                {
                    double breakDownLevelValue = breakDownLevel.Value;
                    // negative wmindex for <50% including 0% or <0%
                    double value =
                        Math.Abs(attrDeltaL.Value.Value) * (1 - Math.Max(0, (breakDownLevelValue - 50) / 50 * 0.75));

                    return CalcDoubleResultCompound(value);
                }
            }

            log.ErrorFormat(
                "Could not evaluate AttrWeightedDeltaL. Value would only make sense in the print case. Maybe could not determine tone-value.");
        }
        catch (Exception e)
        {
            log.ErrorFormat("Could not evaluate AttrWeightedDeltaL. Exception occured.", e);
        }

        return CalcDoubleResultCompound(double.NaN);
    }
}
