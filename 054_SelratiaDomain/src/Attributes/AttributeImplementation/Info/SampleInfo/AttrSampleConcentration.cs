/*
 * Reads the concentration from its own context through IHasThicknessAndConcentration, mapping a
 * missing value to NaN. No attributes are watched.
 */
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.AttributeContextImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info.SampleInfo;

public class AttrSampleConcentration : AttributeCore<double>, IJobMeasEvalAttr
{
    protected override void InitDependencies() { }

    protected override double CalculateValue() =>
        GetTypedContextWithCheck<IHasThicknessAndConcentration>().Concentration ?? double.NaN;
}
