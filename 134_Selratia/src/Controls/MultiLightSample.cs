using System.Collections.Generic;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Colorimetry;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;

namespace Selratia.Controls;

/// <summary>
/// A sample of the CIELab chart that also knows its spectrum, so that its coordinates can be
/// worked out under other illuminants (metamerism and colour inconstancy views).
/// </summary>
public class MultiLightSample : Sample
{
	/// <summary>Coordinates already worked out, by illuminant and delta type.</summary>
	private readonly Dictionary<(string Illuminant, DELTA_TYPE DeltaType), Coordinates> coordinatesByLight = new();

	public MultiLightSample()
	{
	}

	public MultiLightSample(ColorCoordinateDS coord, DELTA_TYPE deltaType, int index) : base(coord, deltaType, index)
	{
	}

	/// <summary>The measured spectrum the sample's coordinates come from.</summary>
	public ISpectrumLegacy Spectrum { get; set; }

	/// <summary>The condition (illuminant, observer, gloss subtraction) of the sample's own coordinates.</summary>
	public ICoordCalcCondition CoordCalcCondition { get; set; }

	/// <summary>
	/// The sample's coordinates under the given illuminant, with the observer and gloss settings of
	/// CoordCalcCondition, calculated from the spectrum.
	/// </summary>
	public Coordinates GetCoordinates(string illuminant, DELTA_TYPE deltaType)
	{
		if (!coordinatesByLight.TryGetValue((illuminant, deltaType), out Coordinates coordinates))
		{
			var condition = new CoordCalcConditionImpl(CoordCalcCondition.Observer, illuminant,
				CoordCalcCondition.SubtractGlossStd, CoordCalcCondition.GlossSubtractionStd,
				CoordCalcCondition.SubtractGlossSample, CoordCalcCondition.GlossSubtractionSample);
			coordinates = new Coordinates(Spectrum.GetColorCoordinate(condition), deltaType);
			coordinatesByLight[(illuminant, deltaType)] = coordinates;
		}

		return coordinates;
	}
}
