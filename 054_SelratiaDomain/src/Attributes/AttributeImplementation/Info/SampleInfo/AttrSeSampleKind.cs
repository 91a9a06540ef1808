/*
 * Determines the sample kind for the context. An explicit kind supplied through IHasSeSampleKind
 * always wins. Only when that kind is null does the code guess one from the watched job type and
 * facts-condition attributes, using KubelkaMunkBoundaryConditionType.GuessSeSampleKind.
 */
using Selratia.Domain.Attributes.AttributeImplementation.Info.JobInfo;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Constants;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info.SampleInfo;

public class AttrSeSampleKind : AttributeCore<SeSampleKind>, IJobMeasEvalAttr
{
    AttrJobType attrJobType;
    AttrFactsCondition attrFactsCondition;

    protected override void InitDependencies()
    {
        attrJobType = Context.GetOrCreateAttribute<AttrJobType>();
        WatchDependencyChanges(attrJobType);

        attrFactsCondition = Context.GetOrCreateAttribute<AttrFactsCondition>();
        WatchDependencyChanges(attrFactsCondition);
    }

    protected override SeSampleKind CalculateValue()
    {
        var seSampleKind = GetTypedContextWithCheck<IHasSeSampleKind>().SeSampleKind;
        if (seSampleKind != null)
            return seSampleKind.Value;

        var jobType = attrJobType.Value;
        // A null facts-condition value passes a null specular geometry type into the guess instead
        // of failing here.
        var specGeot = attrFactsCondition.Value?.GetSpecularGeometryType();
        return KubelkaMunkBoundaryConditionType.GuessSeSampleKind(jobType, specGeot);
    }
}
