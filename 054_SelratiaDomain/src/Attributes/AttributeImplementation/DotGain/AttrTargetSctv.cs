/*
 * Computes a target value for a print measurement from the CMYK print metadata of the target
 * context. It returns NaN whenever that data is missing or the classification is unsupported.
 * InitDependencies must run first, because CalculateValue dereferences the target-context field
 * that it assigns.
 */
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Constants;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Attributes.AttributeImplementation.DotGain;

public class AttrTargetSctv : AttrWithParameters<double, ParameterSctv>, IJobMeasEvalAttr
{
    AttrTargetContext? attrTargetContext;
    readonly IColibriLogger logger;

    public AttrTargetSctv(IColibriLogger logger)
    {
        this.logger = logger;
    }

    protected override void InitDependencies()
    {
        attrTargetContext = Context.GetOrCreateAttribute<AttrTargetContext>();
        WatchDependencyChanges(attrTargetContext);
    }

    protected override double CalculateValue()
    {
        if (attrTargetContext!.Value == null)
        {
            logger.Debug("There is no target context - cannot calculate Target TVI.");
            return double.NaN;
        }

        var printMetaData = attrTargetContext.Value.GetOrCreateAttribute<AttrJobMeasMetaDataCmykPrint>()?.Value;
        if (printMetaData == null)
        {
            logger.Debug("No print meta data - cannot decide on the classification - cannot calculate target TVI.");
            return double.NaN;
        }

        // Substrate measurements get a fixed target of 0. Any classification other than spot color
        // then yields NaN.
        if (printMetaData.Classification == PrintMeasurementClassification.Substrate)
            return 0;

        if (printMetaData.Classification != PrintMeasurementClassification.SpotColor)
            return double.NaN;

        // A missing breakdown level, or one of 100, gives 100. For example, a spot color at level
        // 50 falls through to its NominalSctv, or to NaN if that is null.
        if (printMetaData.BreakdownLevel == null || (int)printMetaData.BreakdownLevel.Value == 100)
            return 100;

        return printMetaData.NominalSctv ?? double.NaN;
    }
}
