/*
 * Selects templates by product template GUID, match template business id or quality template id,
 * each optional.
 */
namespace Selratia.Produce.ProductionAssessment.Abstractions.Dto;

public class TemplateSelectionDto
{
    public Guid? ProductTemplateOid { get; set; }

    public string ColorMatchTemplateBusinessId { get; set; }

    public string ColorQualityTemplateId { get; set; }
}
