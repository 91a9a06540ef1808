/*
 * Produces the Solvotia colour scale result by passing the sample's spectrum to the injected
 * calculator. The result is null while no spectrum exists, and AttrSolvotiaColorScaleDisplayString
 * shows that null as empty text.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes;
using Selratia.Domain.Attributes.Levels;
namespace Selratia.Domain.Attributes.AttributeImplementation.YellownessWhiteness.Scale;

/// <summary>
/// Solvotia colour scale result computed from the sample spectrum.
/// </summary>
public class AttrSolvotiaColorScaleResult(ISolvotiaColorScaleCalculator solvotiaColorScaleCalculator) : AttributeCore<SolvotiaColorScaleResultDto>, IJobMeasEvalAttr
{
	private readonly ISolvotiaColorScaleCalculator solvotiaColorScaleCalculator = solvotiaColorScaleCalculator;

	private AttrSpectrum attrSpectrum;

	protected override void InitDependencies()
	{
		attrSpectrum = base.Context.GetOrCreateAttribute<AttrSpectrum>();
		WatchDependencyChanges(attrSpectrum);
	}

	protected override SolvotiaColorScaleResultDto CalculateValue()
	{
		// A missing spectrum value or a missing SpectrumDto gives null. attrSpectrum itself is not
		// checked, so InitDependencies must run first.
		var spectrumDto = attrSpectrum.Value?.SpectrumDto;
		if (spectrumDto == null)
		{
			return null;
		}
		return solvotiaColorScaleCalculator.CalculateColorScaleSolvotia(spectrumDto);
	}
}
