/*
 * Capability interface for a context that may supply an ambient temperature.
 */
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Domain.Attributes.AttributeContextImplementation;

public interface IHasAmbientTemperature
{
    Temperature? AmbientTemperature { get; }
}
