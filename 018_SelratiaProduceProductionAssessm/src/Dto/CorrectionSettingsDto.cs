/*
 * Parameters for correcting a batch: strategy, weight or volume basis, optional amount, delta E
 * and can capacity limits, contrast bounds, and SKUs to keep fixed. Limits left unset stay null.
 */
using Selratia.Produce.ProductionAssessment.Abstractions.Enum;

namespace Selratia.Produce.ProductionAssessment.Abstractions.Dto;

public class CorrectionSettingsDto
{
    public BatchCorrectionStrategy BatchCorrectionStrategy { get; set; }
    public FormulationType FormulationType { get; set; }

    public double? TargetAmount { get; set; }
    public double? MaxAdditionAmount { get; set; }
    public double? MaxAdditionDeltaE { get; set; }
    public double? MaximumCanCapacity { get; set; }

    public double? ContrastLowerLimit { get; set; }
    public double? ContrastUpperLimit { get; set; }
    public string[] FixedIngredientSkus { get; set; }
}
