/*
 * Abstract base for whiteness attributes. Subclasses choose the norm. CalculateValue needs both
 * the XYZxy coordinates and the illuminant/observer. It derives the white point for that
 * illuminant/observer and passes coordinates, white point and norm to the whiteness calculator.
 * The number is wrapped in a compound result; missing inputs give an empty result.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
namespace Selratia.Domain.Attributes.AttributeImplementation.YellownessWhiteness.Whiteness;

public abstract class AttrWhiteness(IWhitenessCalculator whitenessCalculator, ICieCoordinateCalculator cieCoordinateCalculator) : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
	private readonly IWhitenessCalculator whitenessCalculator = whitenessCalculator;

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
		// Unlike the tint base, a null coordinate value also stops the calculation here.
		if (illuminantObserver == null || cieCoordinatesDto == null)
		{
			return new AttrResultCompoundDouble();
		}
		var whitePoint = cieCoordinateCalculator.GetWhitePoint(illuminantObserver);
		var value = whitenessCalculator.Calculate(illuminantObserver, cieCoordinatesDto, whitePoint, Norm);
		return CalcDoubleResultCompound(value);
	}

	/// <summary>
	/// Chooses the whiteness formula; read on each calculation.
	/// </summary>
	protected abstract TechnicalNormEnum Norm { get; }
}
