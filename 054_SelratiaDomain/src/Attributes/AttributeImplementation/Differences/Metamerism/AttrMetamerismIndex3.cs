/*
 * Exposes MetamerismIndex3 from the same context's AttrMetamerismResultIndex result as a compound
 * double, recalculated when that attribute changes. A null result DTO gives a default
 * AttrResultCompoundDouble, and a null index inside the DTO becomes NaN.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.Metamerism;

public class AttrMetamerismIndex3 : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
    private AttrMetamerismResultIndex? attrMetamerismResultIndex;

    protected override void InitDependencies()
    {
        attrMetamerismResultIndex = Context.GetOrCreateAttribute<AttrMetamerismResultIndex>();
        WatchDependencyChanges(attrMetamerismResultIndex);
    }

    protected override AttrResultCompoundDouble CalculateValue()
    {
        MetamerismIndexResultDto? metamerismResultIndex = attrMetamerismResultIndex!.Value;
        if (metamerismResultIndex == null)
        {
            // CreateEmpty in AttrMetamerismResultIndex returns a DTO with null fields rather than
            // null, so its cases take the NaN path below instead.
            return new AttrResultCompoundDouble();
        }

        double value = metamerismResultIndex.MetamerismIndex3 ?? double.NaN;
        return CalcDoubleResultCompound(value);
    }
}
