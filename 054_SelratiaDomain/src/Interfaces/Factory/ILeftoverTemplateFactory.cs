/*
 * Declares three ways to get a LeftoverTemplate: empty, copied from a read-only template, or from
 * an id, a name and a flag.
 */
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using System;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface ILeftoverTemplateFactory : IEntityFactoryBase<LeftoverTemplate>
    {
        LeftoverTemplate CreateEmpty();
        LeftoverTemplate Create(IReadOnlyLeftoverTemplate leftoverTemplate);
        LeftoverTemplate Create(Guid templateOid, string templateName, bool useCurrentSettings);
    }
}
