/*
 * Attribute context bound to one job sequence, which Initialize stores after construction;
 * Sequence reads the sequence number only from a concrete JobSequence.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Domain.Attributes.AttributeContextImplementation
{
    public class JobSequenceAttributeContext : AttributeContext, IJobSequenceContext
    {
        protected readonly IObjectFactory ObjectFactory;

        public JobSequenceAttributeContext(IObjectFactory factory) : base(factory)
        {
            ObjectFactory = factory;
        }

        [DoNotSerializeToUi]
        protected AbstractJobSequence? JobSequence { get; private set; }

        public virtual void Initialize(AbstractJobSequence jobSequence)
        {
            JobSequence = jobSequence;
        }

        [DoNotSerializeToUi]
        public int? Sequence => (JobSequence as JobSequence)?.Sequence;
    }
}
