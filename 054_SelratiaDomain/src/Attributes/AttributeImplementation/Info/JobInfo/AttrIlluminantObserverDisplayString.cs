/*
 * Builds the display text for the illuminant and observer pair from the standard observer and
 * standard illuminant attributes of the same context. Setup fails hard if either attribute cannot
 * be obtained. At calculation time, a null value in either attribute just yields an empty string.
 */
using System;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Computation;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info.JobInfo;

public class AttrIlluminantObserverDisplayString : AttributeCore<string>, IJobMeasEvalAttr
{
    AttrStdObserver? attrStdObserver;
    AttrStdIlluminant? attrStdIlluminant;

    protected override void InitDependencies()
    {
        attrStdObserver = Context.GetOrCreateAttribute<AttrStdObserver>();
        attrStdIlluminant = Context.GetOrCreateAttribute<AttrStdIlluminant>();
        if (attrStdObserver == null || attrStdIlluminant == null)
        {
            // This is reached only when GetOrCreateAttribute returns null. The message names this
            // attribute and both required attribute types.
            throw new Exception(Name + " is only valid in contexts which have an " + typeof(AttrStdObserver).Name +
                                " and " + typeof(AttrStdIlluminant).Name + ".");
        }

        WatchDependencyChanges(attrStdObserver);
        WatchDependencyChanges(attrStdIlluminant);
    }

    protected override string CalculateValue()
    {
        // Note the argument order passed to ToString: the illuminant comes first, then the
        // observer.
        return attrStdObserver!.Value != null && attrStdIlluminant!.Value != null
            ? IlluminantObserverPoco.ToString(attrStdIlluminant.Value, attrStdObserver.Value)
            : "";
    }
}
