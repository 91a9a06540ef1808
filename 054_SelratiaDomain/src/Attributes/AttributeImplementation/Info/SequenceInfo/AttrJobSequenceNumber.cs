/*
 * Reads the sequence number from the job sequence context of the attribute context. It is null
 * when that sequence context is absent.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info.SequenceInfo
{
    public class AttrJobSequenceNumber : AttributeCore<int?>, IJobMeasEvalAttr
    {
        protected override void InitDependencies()
        {
        }


        protected override int? CalculateValue() => GetTypedContextWithCheck<IHasJobSequenceContext>().JobSequenceContext?.Sequence;
    }
}
