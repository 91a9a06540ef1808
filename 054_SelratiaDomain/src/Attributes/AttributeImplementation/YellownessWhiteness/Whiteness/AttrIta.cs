using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.LabCh;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
namespace Selratia.Domain.Attributes.AttributeImplementation.YellownessWhiteness.Whiteness;

/// <summary>
/// Computes the individual type angle from the sample's Lab/LCh coordinates through the injected
/// calculator and wraps the number in a compound result. The LabCh value is passed on without a
/// null check.
/// </summary>
public class AttrIta(IIndividualTypeAngleCalculator individualTypeAngleCalculator) : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
	private readonly IIndividualTypeAngleCalculator individualTypeAngleCalculator = individualTypeAngleCalculator;

	private AttrLabCh attrLabCh;

	protected override void InitDependencies()
	{
		attrLabCh = base.Context.GetOrCreateAttribute<AttrLabCh>();
		WatchDependencyChanges(attrLabCh);
	}

	protected override AttrResultCompoundDouble CalculateValue()
	{
		LabChDto labChDto = attrLabCh.Value;
		double value = individualTypeAngleCalculator.Calculate(labChDto);
		return CalcDoubleResultCompound(value);
	}
}
