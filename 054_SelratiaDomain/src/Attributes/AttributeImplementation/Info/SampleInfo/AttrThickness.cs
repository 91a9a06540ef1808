/*
 * Reads the thickness of its own context through IHasThicknessAndConcentration, returning NaN when
 * no thickness is set.
 */
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.AttributeContextImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info.SampleInfo;

public class AttrThickness : AttributeCore<double>, IJobMeasEvalAttr
{
    protected override void InitDependencies() { }

    protected override double CalculateValue() =>
        GetTypedContextWithCheck<IHasThicknessAndConcentration>().Thickness ?? double.NaN;
}
