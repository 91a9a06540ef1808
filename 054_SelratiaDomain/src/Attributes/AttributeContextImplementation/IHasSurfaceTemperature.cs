/*
 * Capability interface for a context that may supply a surface temperature.
 */
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Domain.Attributes.AttributeContextImplementation;

public interface IHasSurfaceTemperature
{
    Temperature? SurfaceTemperature { get; }
}
