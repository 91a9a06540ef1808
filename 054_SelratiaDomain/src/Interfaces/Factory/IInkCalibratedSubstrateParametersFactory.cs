using System;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Interfaces.Factory
{
    /// <summary>
    /// Builds the calibrated substrate of calculation parameters: empty, copied from read-only
    /// parameters, or from the substrate's spectrum, measuring condition and L, a, b, C, h.
    /// </summary>
    public interface IInkCalibratedSubstrateParametersFactory : IEntityFactoryBase<InkCalibratedSubstrateParameters>
    {
        InkCalibratedSubstrateParameters CreateEmpty();

        InkCalibratedSubstrateParameters Create(IReadOnlyInkCalibratedSubstrateParameters parameters);

        InkCalibratedSubstrateParameters Create(
            Guid? scientificEngineSubstrateOid,
            string name,
            double[] spectrum,
            StdIlluminantEnum illuminant,
            StdObserverEnum observer,
            int specularFormatFirstValue,
            int specularFormatStep,
            SpecularGeometryTypeEnum spectralGeometryType,
            double l,
            double a,
            double b,
            double c,
            double h,
            string filterTypeId);
    }
}
