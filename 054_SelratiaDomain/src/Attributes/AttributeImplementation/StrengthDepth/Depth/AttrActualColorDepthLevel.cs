/*
 * Determines the colour depth level used by later depth calculations. A configured level is
 * returned as is; only the AUTO setting triggers an estimate from the measured spectrum. The
 * estimate needs the spectrum, standard observer and standard illuminant attributes, which are
 * registered as watched dependencies in InitDependencies, plus the facts condition from the typed
 * context. Spectra in the R3601043 layout are first converted to the default maximum range. A
 * light is then built from the spectrum length, observer, illuminant and bandpass state, and the
 * colorimetry engine picks the nearest standard depth.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.Converters;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework.Interfaces;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.Depth;

public class AttrActualColorDepthLevel : AttrWithParameters<ColorDepthLevel, ParametersColorDepthLevel>, IJobMeasEvalAttr
{
	private readonly IColibriLogger log;
	private readonly ILightFactory lightFactory;
	private readonly IColorimetryEngine colorimetryEngine;
	private readonly ISpectrumHelper spectrumHelper;

	public AttrActualColorDepthLevel(
		IColorimetryEngine colorimetryEngine,
		ILightFactory lightFactory,
		IColibriLogger log,
		ISpectrumHelper spectrumHelper
	)
	{
		this.log = log;
		this.spectrumHelper = spectrumHelper;
		this.lightFactory = lightFactory;
		this.colorimetryEngine = colorimetryEngine;
	}

	protected override void InitDependencies()
	{
		attrSpectrum = Context.GetOrCreateAttribute<AttrSpectrum>();
		WatchDependencyChanges(attrSpectrum);

		attrStdObserver = Context.GetOrCreateAttribute<AttrStdObserver>();
		WatchDependencyChanges(attrStdObserver);

		attrStdIlluminant = Context.GetOrCreateAttribute<AttrStdIlluminant>();
		WatchDependencyChanges(attrStdIlluminant);
	}

	private AttrSpectrum attrSpectrum;
	private AttrStdObserver attrStdObserver;
	private AttrStdIlluminant attrStdIlluminant;

	protected override ColorDepthLevel CalculateValue()
	{
		var colorDepthLevel = GetParameter().ColorDepthLevel;
		// An explicit level short-circuits the calculation, so the spectrum, observer and
		// illuminant are read only for AUTO.
		if (colorDepthLevel != ColorDepthLevel.AUTO)
		{
			return colorDepthLevel;
		}

		var spectrumDto = attrSpectrum.Value?.SpectrumDto;
		var spectralData = spectrumDto?.SpectralData;
		var stdIlluminant = attrStdIlluminant.Value;
		var stdObserver = attrStdObserver.Value;

		// Missing spectral data, illuminant or observer gives a null level rather than AUTO.
		// AttrColorDepthCorrectionFactor treats null as not calculable.
		if (spectralData == null || stdIlluminant == null || stdObserver == null)
		{
			log.Warn("Cannot calculate ActualColorDepth!");
			return null;
		}

		// Only spectra whose value count equals the R3601043 count are converted. All other
		// lengths pass through unchanged.
		if (spectralData.Length == SpectrumFormat.R3601043.ValuesCount)
		{
			spectralData = spectrumHelper.ConvertSpectrumFormat(spectralData, SpectrumFormat.NewDefaultMaxRange);
		}

		var factsCondition = GetTypedContextWithCheck<IHasFactsCondition>().FactsCondition;
		// The light is sized by spectralData.Length, so this call must follow the format
		// conversion.
		var light = lightFactory.GetInstance(spectralData.Length, stdObserver, stdIlluminant, factsCondition.BandpassCorrectedState.ConvertToSpectrometer());
		// This is passed by ref to the engine. Only the engine's return value is used afterwards.
		IColorDepthLevel outputColorDepth = ColorDepthLevel.AUTO;

		// Measurement conditions come from spectrumDto, which is non-null here because
		// spectralData was read from it.
		var specularGeometry = MeasGeometryConverter.GetSpecularGeometryType(spectrumDto.MeasurementConditions.MeasGeometryType);
		var specularType = specularGeometry.GetSpecularType();
		var colibriSpectrum = new ReadOnlyColibriSpectrum(spectralData, specularType); // BandpassCorrectedState: Off
		return (ColorDepthLevel)colorimetryEngine.NearestColorDepthStandard(light, colibriSpectrum, ref outputColorDepth);
	}
}
