/*
 * Runs the color strength calculation chosen by the context's evaluation condition on the
 * parameters built by AttrColorStrengthParameters, its only watched dependency. The context must
 * implement both IHasSpectralData and IHasEvaluationCondition and must have a condition set, or
 * CalculateValue throws. Missing spectral data instead gives a null result.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth;

public class AttrColorStrengthResultByCondition : AttributeCore<ColorStrengthResultDto>, IJobMeasEvalAttr
{
    private IColibriLogger logger;

    public AttrColorStrengthResultByCondition(IColibriLogger logger, IGlobalColorStrengthCalculator globalColorStrengthCalculator)
    {
        this.logger = logger;

        strengthCalculator = globalColorStrengthCalculator;
    }

    /// <summary>
    /// An injected calculator that receives the mapped method and the parameters; it is the sole
    /// producer of the returned result.
    /// </summary>
    private IGlobalColorStrengthCalculator strengthCalculator;

    private AttrColorStrengthParameters attrColorStrengthParameters;

    protected override void InitDependencies()
    {
        attrColorStrengthParameters = Context.GetOrCreateAttribute<AttrColorStrengthParameters>();
        WatchDependencyChanges(attrColorStrengthParameters);
    }

    protected override ColorStrengthResultDto CalculateValue()
    {
        if (Context is not IHasSpectralData spectralContext)
        {
            throw new InvalidOperationException("This attribute can only be used on an attribute context that implements IHasSpectralData");
        }

        if (Context is not IHasEvaluationCondition conditionContext)
        {
            throw new InvalidOperationException("This attribute can only be used on an attribute context that implements IHasCondition.");
        }

        var condition = conditionContext.EvaluationCondition;

        if (condition is null)
        {
            throw new InvalidOperationException("No condition defined!");
        }

        // A null parameters value is only logged; if spectral data exists, it is still handed to
        // the calculator.
        var parameters = attrColorStrengthParameters.Value;

        if (parameters == null)
        {
            logger.Warn("no parameters!");
        }

        if (spectralContext.SpectralData == null)
        {
            logger.Warn("No spectral data found!");
            return null;
        }

        // The method comes from the condition's spectrum adjustment mode and is converted by
        // ColorStrengthMethodEnumMapper before the call.
        ColorStrengthMethodEnum strengthMethodType = condition.GetSpectrumAdjustmentMode().StrengthMethodEnum;

        ColorStrengthResultDto result = strengthCalculator.CalculateColorStrength(ColorStrengthMethodEnumMapper.Map(strengthMethodType), parameters);

        return result;
    }
}
