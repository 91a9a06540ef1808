/*
 * Computes a DeltaE2000 result between the target LabCh and a LabCh derived from the adjusted
 * spectrum, for other attributes to read. The target, illuminant/observer and adjusted spectrum
 * attributes are watched, so a change in any of them triggers recalculation. CalculateValue
 * converts the spectrum under the illuminant and passes both LabCh values and the kL, kC and kH
 * weights to the calculator. Any missing input or exception yields null.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.LabCh;
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.Attributes.Levels;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.E2000;

/// <summary>
/// AdjustedDeltaE2000 - Adjusted CIE (1994), a modified DeltaE92 color-difference.
/// The DeltaE2000 is not fully defined.
/// The kL,kC,kH weights can be different from 1, the range of H1 and H2 angles can be [0..360] or [-180..180].
/// </summary>
public class AttrAdjustedDeltaE2000Result(
	IColibriLogger log,
	ICieCoordinateCalculator cieCoordinateCalculator,
	IDeltaE2000Calculator deltaE2000Calculator) : AttrWithParameters<DeltaE2000ResultDto,
	ParameterSpectrumAdjustement>, IJobMeasEvalAttr
{
	private AttrTargetLabCh targetAttrLabCh;
	private AttrIlluminantObserver attrIlluminantObserver;
	private AttrExtraAdjustedSpectrum attrExtraAdjustedSpectrum;

	protected override void InitDependencies()
	{
		targetAttrLabCh = Context.GetOrCreateAttribute<AttrTargetLabCh>();
		attrIlluminantObserver = Context.GetOrCreateAttribute<AttrIlluminantObserver>();
		attrExtraAdjustedSpectrum = Context.GetOrCreateAttribute<AttrExtraAdjustedSpectrum>();

		WatchDependencyChanges(targetAttrLabCh);
		WatchDependencyChanges(attrIlluminantObserver);
		WatchDependencyChanges(attrExtraAdjustedSpectrum);
	}

	/// <summary>
	/// Calculates on demand
	/// </summary>
	protected override DeltaE2000ResultDto CalculateValue()
	{
		// When this attribute belongs to the linked JobMeasEvalAttributeContext itself, no
		// difference is computed.
		if (Context == Context.GetLinkedContext<JobMeasEvalAttributeContext>())
		{
			return null;
		}

		try
		{
			var parameters = this.GetParameter<ParametersDeltaE2000>(AttributeType.DeltaE2000Result.AttributeOid);
			var targetLabCh = targetAttrLabCh?.Value!;

			IlluminantObserver? illuminant = attrIlluminantObserver?.Value;
			if (illuminant == null)
			{
				log.Debug("Missing illuminant/observer. Cannot calculate adjusted DeltaE00.");
				return null;
			}

			var adjustedSpectrum = attrExtraAdjustedSpectrum?.Value;
			// A null or zero-length SpectralData array counts as missing, so conversion never runs
			// on an empty spectrum.
			if (adjustedSpectrum?.SpectrumDto?.SpectralData == null || adjustedSpectrum.SpectrumDto?.SpectralData.Length == 0)
			{
				log.Debug("Missing adjusted spectral data. Cannot calculate adjusted DeltaE00.");
				return null;
			}

			var adjustedLabCh = cieCoordinateCalculator.LabChFromSpectrum(adjustedSpectrum.SpectrumDto, illuminant);
			// Target and parameters are fetched earlier but checked only here, after the
			// conversion has run. Unlike the debug-level misses above, this case is logged as an
			// error.
			if (targetLabCh == null || adjustedLabCh == null || parameters == null)
			{
				log.Error("targetLabCh == null || adjustedLabCh == null || parametersDeltaE2000 == null. Cannot calculate adjusted DeltaE00.");
				return null;
			}

			// The target goes first and the adjusted sample second, followed by the weights.
			return deltaE2000Calculator.Calculate(targetLabCh, adjustedLabCh, parameters.DeltaE2000Kl, parameters.DeltaE2000Kc, parameters.DeltaE2000Kh);
		}
		catch (Exception ex)
		{
			// Failures in parameter lookup, conversion or calculation are logged and become a null
			// result instead of propagating.
			log.Error(ex);
			return null;
		}
	}
}
