/*
 * Body of the results endpoint: container and sample ids, formulation and assessment type, three
 * ingredient lists, evaluations, properties, user and an optional sequence.
 */
using Selratia.Produce.ProductionAssessment.Abstractions.Enum;

namespace Selratia.Produce.ProductionAssessment.Abstractions.Dto;

public class AssessmentResultDto
{
    /// <summary>
    /// Both ids default to empty strings, not null; the lists and Properties have no default.
    /// </summary>
    public string BatchContainerId { get; set; } = "";
    public string SampleId { get; set; } = "";

    public FormulationType FormulationType { get; set; }
    public ProductionAssessmentType AssessmentType { get; set; }

    public List<IngredientDto> IngredientAdditions { get; set; }
    public List<IngredientDto> IngredientsSample { get; set; }
    public List<IngredientDto> IngredientTotals { get; set; }

    public List<EvaluationDto> Evaluations { get; set; }
    public PropertyDto[] Properties { get; set; }
    public string UserId { get; set; }
    public int? Sequence { get; set; }
}
