/*
 * Returns the condition name straight from the attribute context, which must implement
 * IHasConditionName. There are no dependencies to watch.
 */
using System;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.AttributeContextImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info.SampleInfo
{
    public class AttrConditionName : AttributeCore<string>, IJobMeasEvalAttr
    {
        protected override void InitDependencies()
        {
        }

        protected override string CalculateValue()
        {
            // The type check runs on every calculation rather than at setup, so an unsuitable
            // context only fails when the value is requested.
            if (!(Context is IHasConditionName contextHasConditionName))
                throw new InvalidOperationException("This attribute can only be used on an attribute context that implements IHasConditionName");

            return contextHasConditionName.ConditionName;

        }
    }
}
