/*
 * Computes the mid-tone spread of cyan, magenta and yellow at the target breakdown level.
 * CalculateValue walks every measurement context of the same sequence and keeps those whose TVI
 * percent truncates to the same integer as the design level. It stores each kept context's delta
 * TVI in a cyan, magenta or yellow slot and hands the three values to the calculator's
 * CalculateAlternative. The spread becomes NaN when the target's print metadata is CMYK with a
 * pure black primary. Only the target breakdown level is watched; values read from other contexts
 * register no watch here.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.DotGain;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Domain.Attributes.AttributeImplementation.Density;

public class AttrSpreadResult : AttributeCore<SpreadResult>, IJobMeasEvalAttr {
    private readonly IColibriLoggerSingleton logger;
    private readonly IMidToneSpreadCalculator calculator;
    private AttrTargetBreakdownLevel attrTargetBreakdownLevel = null!;

    public AttrSpreadResult( IColibriLoggerSingleton log, IMidToneSpreadCalculator midToneSpreadCalculator ) {
        logger = log;
        calculator = midToneSpreadCalculator;
    }

    protected override void InitDependencies() {
        attrTargetBreakdownLevel = Context.GetOrCreateAttribute<AttrTargetBreakdownLevel>();
        WatchDependencyChanges( attrTargetBreakdownLevel );
    }

    protected override SpreadResult CalculateValue() {
        //get design data
        double designBreakdownLevel = attrTargetBreakdownLevel.Value;

        // The explicit NaN test is needed because NaN fails both range comparisons and would
        // otherwise pass. Levels outside 0.1 to 99.9 give the empty result.
        if( double.IsNaN( designBreakdownLevel ) || designBreakdownLevel < 0.1 || designBreakdownLevel > 99.9 )
            return EmptyResult();
        // Matching uses truncated integers. A design level of 49.7 becomes 49, so a patch at 49.2
        // matches while one at 50.0 does not.
        int breakdownLevelAsDesigned = (int)designBreakdownLevel;

        //cycle through context
        IReadOnlyCollection<IJobMeasEvalContext>? contexts = this.GetTypedContextWithCheck<IHasAllMeasurementContextsOfThisSequence>( Context )?.AllMeasurementContextsOfThisSequence;
        // When there is no collection of sequence contexts, an error is logged and the empty
        // result is returned.
        if( contexts == null ) {
            logger.ErrorFormat( "No measurement contexts." );
            return EmptyResult();
        }
        // Slots start as NaN, so a colour with no matching patch reaches the calculator as NaN.
        CmyTuple deltatviTuple = new();
        foreach( IJobMeasEvalContext context in contexts ) {
            AttrTviResult attrTviResult = context.GetOrCreateAttribute<AttrTviResult>();

            //extract measurement breakdown level
            double measBreakdownLevel = attrTviResult.Value?.Percent ?? double.NaN;
            if( double.IsNaN( measBreakdownLevel ) ) continue;
            int measurementBreakdownLevel = (int)measBreakdownLevel;
            if( breakdownLevelAsDesigned != measurementBreakdownLevel ) continue;

            //extract delta tone value increase and assign tone value to matching tuple slot
            AttrDeltaTvi attrDeltaTvi = context.GetOrCreateAttribute<AttrDeltaTvi>();
            Constants.ProcessColorIndex processColorIndex = attrTviResult.Value?.ProcessColorIndex ?? Constants.ProcessColorIndex.Undefined;
            double deltaTonevalueIncrease = attrDeltaTvi.Value?.Value ?? double.NaN;
            // If several matching patches have the same colour, the last one processed overwrites
            // the slot.
            deltatviTuple.SetValue( processColorIndex.TypeEnum, deltaTonevalueIncrease );
        }
        double spreadValue = calculator.CalculateAlternative( deltatviTuple.CyanValue, deltatviTuple.MagentaValue, deltatviTuple.YellowValue );

        // if target is digital primary for black, neutral colorants are undefined (spacer, fake black).
        IAttributeContext? jobMeasurementContext = Context.GetOrCreateAttribute<AttrTargetContext>()?.Value;
        // The check reads print metadata from the target context, not from this measurement's
        // context. Any other metadata type leaves the spread unchanged.
        if( (jobMeasurementContext?.GetOrCreateAttribute<AttrJobMeasMetaDataPrint>()?.Value) is JobMeasurementMetaDataCmykPrint cmykPrint
            && cmykPrint.IsPrimaryPureBlack() ) {
            spreadValue = double.NaN;
        }


        // The stored level is the unrounded design value, not the truncated one used for matching.
        return new SpreadResult( designBreakdownLevel, spreadValue );
    }

    private static SpreadResult EmptyResult() {
        return new SpreadResult( double.NaN, double.NaN );
    }

    /// <summary>
    /// Holds one delta TVI per process colour. SetValue ignores Black, Undefined and any other
    /// member.
    /// </summary>
    private class CmyTuple {
        public CmyTuple() {
            CyanValue = double.NaN;
            MagentaValue = double.NaN;
            YellowValue = double.NaN;
        }

        public double CyanValue { get; private set; }
        public double MagentaValue { get; private set; }
        public double YellowValue { get; private set; }

        public void SetValue( Constants.ProcessColorIndexEnum processColorIndex, double deltaToneValueIncrease ) {
            switch( processColorIndex ) {
                case Constants.ProcessColorIndexEnum.Cyan:
                    CyanValue = deltaToneValueIncrease;
                    break;
                case Constants.ProcessColorIndexEnum.Magenta:
                    MagentaValue = deltaToneValueIncrease;
                    break;
                case Constants.ProcessColorIndexEnum.Yellow:
                    YellowValue = deltaToneValueIncrease;
                    break;
                case Constants.ProcessColorIndexEnum.Undefined:
                case Constants.ProcessColorIndexEnum.Black:
                    //nothing to do
                    break;
                default:
                    break;
            }
        }
    }
}
