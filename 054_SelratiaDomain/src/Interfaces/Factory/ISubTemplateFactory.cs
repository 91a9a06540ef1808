/*
 * Declares how SubTemplate entities are created: from one read-only sub-template, as a list from a
 * collection of them, or from a template id, template name and colorant set id.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;

namespace Selratia.Domain.Interfaces.Factory;

public interface ISubTemplateFactory : IEntityFactoryBase<SubTemplate>
{
    SubTemplate Create(IReadOnlySubTemplate subTemplate);
    List<SubTemplate> Create(IReadOnlyCollection<IReadOnlySubTemplate> subTemplates);

    SubTemplate Create(Guid templateOid, string templateName, Guid colorantSetOid);
}
