/*
 * Names the templates a request uses: a product template oid, a color quality template id and,
 * optionally, a color match template business id.
 */
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using System;

namespace Selratia.Produce.ProductionAssessment.Domain.Models
{
    public class AssessmentRequestTemplateSelection : IAssessmentRequestTemplateSelection
    {
        /// <summary>
        /// colorMatchTemplateBusinessId defaults to null so callers can omit it. None of the
        /// arguments is validated, so Guid.Empty and null strings are stored as they are.
        /// </summary>
        public AssessmentRequestTemplateSelection(Guid productTemplateOid, string colorQualityTemplateId, string colorMatchTemplateBusinessId = null)
        {
            ProductTemplateOid = productTemplateOid;
            ColorQualityTemplateId = colorQualityTemplateId;
            ColorMatchTemplateBusinessId = colorMatchTemplateBusinessId;
        }

        public Guid ProductTemplateOid { get; }
        public string ColorMatchTemplateBusinessId { get; }
        public string ColorQualityTemplateId { get; }
    }
}
