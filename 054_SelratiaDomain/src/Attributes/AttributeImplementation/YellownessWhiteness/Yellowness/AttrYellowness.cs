/*
 * Abstract base for yellowness attributes. Subclasses choose the norm. CalculateValue passes the
 * illuminant/observer, the XYZxy coordinates and the norm to the yellowness calculator, without
 * computing a white point. An empty compound result is returned when either input is missing.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
namespace Selratia.Domain.Attributes.AttributeImplementation.YellownessWhiteness.Yellowness;

public abstract class AttrYellowness(IYellownessCalculator yellownessCalculator) : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
	private readonly IYellownessCalculator yellownessCalculator = yellownessCalculator;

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
		if (cieCoordinatesDto == null || illuminantObserver == null)
		{
			return new AttrResultCompoundDouble();
		}
		var value = yellownessCalculator.Calculate(illuminantObserver, cieCoordinatesDto, Norm);
		return CalcDoubleResultCompound(value);
	}

	/// <summary>
	/// Selects the yellowness formula; read on each calculation.
	/// </summary>
	protected abstract TechnicalNormEnum Norm { get; }
}
