/*
 * Gloss takes a geometry type, a specular type string and a spectrum, and returns a boolean
 * result.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Interfaces.Computation;

public interface IGlossComputer
{
    bool Gloss(GeometryType geometryType, string specularType, Spectrum spectrumRowOrSequence);
}
