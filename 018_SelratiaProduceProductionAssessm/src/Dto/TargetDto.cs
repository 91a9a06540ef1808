/*
 * Target to assess against: id, spectra as a jagged array, its measurement condition, and optional
 * contrast, opacity and 60-degree gloss.
 */
namespace Selratia.Produce.ProductionAssessment.Abstractions.Dto;

public class TargetDto
{
    public string Id { get; set; }
    public double[][] Spectra { get; set; }

    public FactsConditionDto Condition { get; set; }

    public double? Contrast { get; set; }
    public double? Opacity { get; set; }
    public double? Gloss60 { get; set; }
}
