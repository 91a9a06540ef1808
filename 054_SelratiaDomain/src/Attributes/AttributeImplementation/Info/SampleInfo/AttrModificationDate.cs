/*
 * Exposes the modification date of the watched job measurement. It is null when no measurement is
 * present.
 */
using System;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info.SampleInfo
{
    public class AttrModificationDate : AttributeCore<DateTime?>, IJobMeasEvalAttr
    {
        private AttrJobMeas attrJobMeas;
        
        protected override void InitDependencies()
        {
            this.attrJobMeas = Context.GetOrCreateAttribute<AttrJobMeas>();
            WatchDependencyChanges(attrJobMeas);
        }


        protected override DateTime? CalculateValue() => attrJobMeas.Value?.ModificationDate;
    }
}
