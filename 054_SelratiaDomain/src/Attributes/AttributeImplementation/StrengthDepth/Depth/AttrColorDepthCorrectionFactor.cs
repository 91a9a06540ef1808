/*
 * Computes the colour depth correction factor as a limit-checked double. It watches the colour
 * strength parameters, the actual colour depth level, the spectrum and the illuminant-observer
 * attribute. From the parameters it takes the illuminant-observer, white-base spectrum and
 * Kubelka-Munk boundary condition. These go to CorrFati together with the measured spectrum and
 * the depth level converted for the compute layer. If the spectrum, parameters or depth level is
 * missing, it logs a warning and reports NaN.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.Depth;

public class AttrColorDepthCorrectionFactor
	: LimitAttribute<AttrResultCompoundDouble>
	, IJobMeasEvalAttr
{
	#region Properties
	private IColibriLogger log;
	private IColorDepthCalculator colorDepthCalculator;
	private AttrColorStrengthParameters attrColorStrengthParameters;
	private AttrActualColorDepthLevel attrActualColorDepthLevel;
	private AttrSpectrum attrSpectrum;
	private AttrStdIlluminantObserver attrStdIlluminantObserver;
	#endregion Properties

	#region Constructor

	public AttrColorDepthCorrectionFactor(IColibriLogger log, IColorDepthCalculator colorDepthCalculator)
	{
		this.log = log;
		this.colorDepthCalculator = colorDepthCalculator;
	}
	#endregion Constructor


	#region Overload

	protected override void InitDependencies()
	{
		// Initialize all node attributes
		attrColorStrengthParameters = Context.GetOrCreateAttribute<AttrColorStrengthParameters>();
		WatchDependencyChanges(attrColorStrengthParameters);

		attrActualColorDepthLevel = Context.GetOrCreateAttribute<AttrActualColorDepthLevel>();
		WatchDependencyChanges(attrActualColorDepthLevel);
		
		attrSpectrum = Context.GetOrCreateAttribute<AttrSpectrum>();
		WatchDependencyChanges(attrSpectrum);

		attrStdIlluminantObserver = Context.GetOrCreateAttribute<AttrStdIlluminantObserver>();
		WatchDependencyChanges(attrStdIlluminantObserver);
	}

	protected override AttrResultCompoundDouble CalculateValue()
	{
		var parameters = attrColorStrengthParameters.Value;
		// This is null when AttrActualColorDepthLevel was set to AUTO and lacked its inputs.
		var colorDepthLevel = attrActualColorDepthLevel.Value;
		// NaN stays as the result whenever the calculator is not called.
		double value = double.NaN;

		// Check required attributes and parameter
		if (attrSpectrum.Value == null || parameters == null || colorDepthLevel == null)
		{
			log.Warn("Cannot calculate color depth correction factor.");
		}
		else
		{
			var measuredSpectrum = attrSpectrum.Value?.SpectrumDto;

			// The out value of CorrFati is discarded. Only the returned factor is kept.
			value =
				colorDepthCalculator.CorrFati(
					parameters.IlluminantObserver,
					parameters.WhiteBaseSpectrum,
					measuredSpectrum,
					colorDepthLevel.ToCompute(),
					parameters.KubelkaMunkBoundaryCondition,
					out var _);
		}

		return CalcDoubleResultCompound(value);
	}
	#endregion Overload
}
