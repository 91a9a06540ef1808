/*
 * Creates LeftoverTemplate entities that hold a template Oid, a template name and a
 * use-current-settings flag. They can be blank, copied from a read-only template or built from
 * explicit values, and all three routes go through the three-argument Create.
 */
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Biz.Factories;
using Selratia.Domain.Interfaces;
using Selratia.Framework.Architecture;
using System;

namespace Selratia.Biz.Factories.JobAggregate
{   
    public class LeftoverTemplateFactory : EntityFactoryBase<LeftoverTemplate>, ILeftoverTemplateFactory
    {
        /// <summary>
        /// A blank template has Guid.Empty as its Oid, an empty name, and UseCurrentSettings set to
        /// true.
        /// </summary>
        public LeftoverTemplate CreateEmpty()
        {
            return this.Create(templateOid: Guid.Empty,
                templateName: "",
                useCurrentSettings: true);
        }

        public LeftoverTemplate Create(IReadOnlyLeftoverTemplate leftoverTemplate)
        {
            Check.ArgumentNullCheck(leftoverTemplate, nameof(leftoverTemplate), nameof(Create));

            return this.Create(
                templateOid: leftoverTemplate.GetTemplateOid(),
                templateName: leftoverTemplate.GetTemplateName(),
                useCurrentSettings: leftoverTemplate.GetUseCurrentSettings());
        }

        public LeftoverTemplate Create(Guid templateOid, string templateName, bool useCurrentSettings)
        {
            // Create() is the parameterless base-factory method that supplies the fresh entity.
            var cData = Create();
            cData.TemplateOid = templateOid;
            cData.TemplateName = templateName;
            cData.UseCurrentSettings = useCurrentSettings;
            return cData;
        }
    }
}
