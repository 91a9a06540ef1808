/*
 * Declares conversion between solids and volumetric content. It works either on an array plus a
 * density array, returning a new array, or on one or more samples with no return value.
 */
using Selratia.Domain.Interfaces.Domain;
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Computation;

public interface IVolumetricGravimetricService
{
    double[] FromSolidsToVolumetricContent(double[] solids, double[] density);
    double[] FromVolumetricContentToSolids(double[] volumetricContent, double[] density);

    void FromVolumetricContentToSolids(ISamplePoco sample);
    void FromSolidsToVolumetricContent(ISamplePoco sample);

    void FromSolidsToVolumetricContent(IEnumerable<ISamplePoco> samples);
}
