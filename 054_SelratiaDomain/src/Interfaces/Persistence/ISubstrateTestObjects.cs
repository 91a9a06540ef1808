/*
 * Creates a Substrate from an illuminant-observer pair, a specular geometry and a
 * SampleTechnologyType, the same first two inputs the standard builders use.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Interfaces.Persistence;

public interface ISubstrateTestObjects
{
   Substrate CreateSubstrate( StdIlluminantObserver stdIlluminantObserver,
                              SpecularGeometryType specularGeometryType,
                              SampleTechnologyType sampleTechnologyType );
}
