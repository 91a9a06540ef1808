/*
 * Declares three ways to build SubstrateAbsorbencyParameters: an empty instance, a copy from a
 * read-only view, or an instance from explicit values.
 */
using System;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;

namespace Selratia.Domain.Interfaces.Factory;

public interface ISubstrateAbsorbencyParametersFactory : IEntityFactoryBase<SubstrateAbsorbencyParameters>
{
    SubstrateAbsorbencyParameters CreateEmpty();

    SubstrateAbsorbencyParameters Create(IReadOnlySubstrateAbsorbencyParameters substrateAbsorbencyParameters);

    /// <summary>
    /// The factor is nullable, so a caller can supply the flag and definition id without any
    /// factor.
    /// </summary>
    SubstrateAbsorbencyParameters Create(
        bool useSubstrateAbsorbency,
        Guid absorbencyDefinitionOid,
        double? factor);
}
