/*
 * Creates SubstrateAbsorbencyParameters that record whether substrate absorbency is used, which
 * absorbency definition applies and an optional factor. Each public method funnels into
 * CreateInternal, so a field added there applies to every path.
 */
namespace Selratia.Biz.Factories.JobAggregate
{
    using System;
    using Selratia.Domain.Constants;
    using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
    using Selratia.Domain.Interfaces.Factory;
    using Framework.Architecture;

    public class SubstrateAbsorbencyParametersFactory : EntityFactoryBase<SubstrateAbsorbencyParameters>, ISubstrateAbsorbencyParametersFactory
    {
        /// <summary>
        /// Defaults have absorbency switched off but still carry the default definition Oid and
        /// factor from Constants rather than empty values.
        /// </summary>
        public SubstrateAbsorbencyParameters CreateEmpty()
        {
            return CreateInternal(false, Constants.DefaultAbsorbencyDefinitionOid, Constants.DefaultAbsorbencyDefinitionFactor);
        }

        /// <summary>
        /// The source is null-checked, then its getter values are passed to CreateInternal
        /// unchanged.
        /// </summary>
        public SubstrateAbsorbencyParameters Create(IReadOnlySubstrateAbsorbencyParameters substrateAbsorbencyParameters)
        {
            Check.ArgumentNullCheck(substrateAbsorbencyParameters, nameof(substrateAbsorbencyParameters), nameof(Create));
            return CreateInternal(substrateAbsorbencyParameters.GetUseAbsorbency(), substrateAbsorbencyParameters.GetAbsorbencyDefinitionOid(), substrateAbsorbencyParameters.GetFactor());
        }

        /// <summary>
        /// The factor is nullable and is stored as given; no range is enforced here.
        /// </summary>
        public SubstrateAbsorbencyParameters Create(bool useSubstrateAbsorbency, Guid absorbencyDefinitionOid, double? factor)
        {
            return CreateInternal(useSubstrateAbsorbency, absorbencyDefinitionOid, factor);
        }

        private SubstrateAbsorbencyParameters CreateInternal(bool useSubstrateAbsorbency, Guid absorbencyDefinitionOid, double? factor)
        {
            var result = Create();
            result.UseAbsorbency = useSubstrateAbsorbency;
            result.AbsorbencyDefinitionOid = absorbencyDefinitionOid;
            result.Factor = factor;

            return result;
        }
    }
}
