/*
 * Abstract base for tint index attributes. Each subclass supplies only the norm. CalculateValue
 * reads the XYZxy coordinates and the illuminant/observer, gets the matching white point, and
 * passes all of these with the norm to the tinting calculator. The number is wrapped in a compound
 * result.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
namespace Selratia.Domain.Attributes.AttributeImplementation.YellownessWhiteness.Tint;

public abstract class AttrTintIndex(ITintingCalculator tintingCalculator, ICieCoordinateCalculator cieCoordinateCalculator) : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
	private readonly ITintingCalculator tintingCalculator = tintingCalculator;

	private readonly ICieCoordinateCalculator cieCoordinateCalculator = cieCoordinateCalculator;

	private AttrXYZxy attrXyz;

	private AttrIlluminantObserver attrIlluminantObserver;

	protected override void InitDependencies()
	{
		attrXyz = base.Context.GetOrCreateAttribute<AttrXYZxy>();
		WatchDependencyChanges(attrXyz);
		attrIlluminantObserver = base.Context.GetOrCreateAttribute<AttrIlluminantObserver>();
		WatchDependencyChanges(attrIlluminantObserver);
	}

	protected override AttrResultCompoundDouble CalculateValue()
	{
		var cieCoordinatesDto = attrXyz?.Value;
		var illuminantObserver = attrIlluminantObserver?.Value;
		// Only a missing illuminant/observer yields the empty result; the coordinates go to the
		// calculator even when they are null.
		if (illuminantObserver == null)
		{
			return new AttrResultCompoundDouble();
		}
		var whitePoint = cieCoordinateCalculator.GetWhitePoint(illuminantObserver);
		var value = tintingCalculator.Calculate(illuminantObserver, cieCoordinatesDto, whitePoint, Norm);
		return CalcDoubleResultCompound(value);
	}

	/// <summary>
	/// Read on every calculation; it selects the tint formula inside the calculator.
	/// </summary>
	protected abstract TechnicalNormEnum Norm { get; }
}
