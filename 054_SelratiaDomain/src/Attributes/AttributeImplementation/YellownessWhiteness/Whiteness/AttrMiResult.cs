/*
 * Computes the melanin index from the sample spectrum and the alpha parameter of this attribute.
 * It returns NaN when no spectrum exists or the configured alpha is not one of the parameter's
 * allowed values.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Attributes.Levels;
namespace Selratia.Domain.Attributes.AttributeImplementation.YellownessWhiteness.Whiteness;

public class AttrMiResult : AttrWithParameters<double, ParameterMelaninIndex>, IJobMeasEvalAttr
{
	private readonly IMelaninIndexCalculator melaninIndexCalculator;

	private AttrSpectrum attrSpectrum;

	public AttrMiResult(IMelaninIndexCalculator calculator)
	{
		melaninIndexCalculator = calculator;
	}

	protected override void InitDependencies()
	{
		attrSpectrum = base.Context.GetOrCreateAttribute<AttrSpectrum>();
		WatchDependencyChanges(attrSpectrum);
	}

	protected override double CalculateValue()
	{
		ParameterMelaninIndex parameter = GetParameter();
		var spectrumDto = attrSpectrum?.Value?.SpectrumDto;
		// The alpha value must be in PossibleAlphaValues before the calculator is called.
		if (!parameter.PossibleAlphaValues.Contains(parameter.Alpha) || spectrumDto == null)
		{
			return double.NaN;
		}
		return melaninIndexCalculator.Calculate(parameter.Alpha, spectrumDto);
	}
}
