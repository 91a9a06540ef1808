/*
 * Creates SubTemplate entities that hold a template Oid, a template name and a colorant set Oid,
 * from values, from a read-only sub-template, or for a whole collection at once.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Framework.Architecture;

namespace Selratia.Biz.Factories.JobAggregate
{
    public class SubTemplateFactory : EntityFactoryBase<SubTemplate>, ISubTemplateFactory
    {
        public SubTemplate Create(IReadOnlySubTemplate subTemplate)
        {
            Check.ArgumentNullCheck(subTemplate, nameof(subTemplate), nameof(Create));
            return Create(subTemplate.GetTemplateOid(), subTemplate.GetTemplateName(), subTemplate.GetColorantSetOid());
        }

        /// <summary>
        /// Converts each element in enumeration order through the single-item Create, so each
        /// element gets its own null check; an empty collection yields an empty list.
        /// </summary>
        public List<SubTemplate> Create(IReadOnlyCollection<IReadOnlySubTemplate> subTemplates)
        {
            Check.ArgumentNullCheck(subTemplates, nameof(subTemplates), nameof(Create));
            var result = new List<SubTemplate>();
            foreach (var subTemplate in subTemplates)
            {
                result.Add(Create(subTemplate));
            }

            return result;
        }

        public SubTemplate Create(Guid templateOid, string templateName, Guid colorantSetOid)
        {
            var result = Create();
            result.TemplateOid = templateOid;
            result.TemplateName = templateName;
            result.ColorantSetOid = colorantSetOid;

            return result;
        }
    }
}
