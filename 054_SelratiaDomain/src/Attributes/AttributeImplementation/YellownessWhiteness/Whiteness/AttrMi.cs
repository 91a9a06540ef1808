/*
 * Exposes the melanin index from AttrMiResult as a compound limit result; it is NaN whenever that
 * attribute reports no available value.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
namespace Selratia.Domain.Attributes.AttributeImplementation.YellownessWhiteness.Whiteness;

public class AttrMi : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
	private AttrMiResult attrMiResult;

	protected override void InitDependencies()
	{
		attrMiResult = base.Context.GetOrCreateAttribute<AttrMiResult>();
		WatchDependencyChanges(attrMiResult);
	}

	protected override AttrResultCompoundDouble CalculateValue()
	{
		return CalcDoubleResultCompound((!attrMiResult.ValueAvailable) ? double.NaN : attrMiResult.Value);
	}
}
