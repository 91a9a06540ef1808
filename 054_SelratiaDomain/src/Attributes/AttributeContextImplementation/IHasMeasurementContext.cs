/*
 * Capability interface giving access to a single measurement evaluation context.
 */
namespace Selratia.Domain.Attributes.AttributeContextImplementation
{
    public interface IHasMeasurementContext
    {
        IJobMeasEvalContext JobMeasEvalContext { get; }
    }
}
