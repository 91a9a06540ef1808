/*
 * Exposes the job sequence context from the attribute context implementation namespace.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;

namespace Selratia.Domain.DataContext.DataSource.Interface
{
    public interface IHasSequenceContext
    {
        IJobSequenceContext SequenceContext { get; }
    }
}
