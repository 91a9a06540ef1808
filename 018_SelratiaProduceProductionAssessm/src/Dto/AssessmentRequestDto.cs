/*
 * Carries what the adapter returns for one sample barcode: identifier, template choice, physical
 * sample, correction settings, target, evaluation and properties.
 */
namespace Selratia.Produce.ProductionAssessment.Abstractions.Dto;

public class AssessmentRequestDto
{
    public required AssessmentIdentifierDto Identifier { get; init; }

    /// <summary>
    /// TemplateSelection, PhysicalSample, Target and Evaluation start as empty instances, and their
    /// setters turn a null assignment into a fresh one, so readers can dereference them without
    /// checks.
    /// </summary>
    private TemplateSelectionDto templateSelection = new TemplateSelectionDto();
    public TemplateSelectionDto TemplateSelection
    {
        get => templateSelection;
        set => templateSelection = value ?? new TemplateSelectionDto();
    }

    private PhysicalSampleDto physicalSample = new PhysicalSampleDto();
    public PhysicalSampleDto PhysicalSample
    {
        get => physicalSample;
        set => physicalSample = value ?? new PhysicalSampleDto();
    }

    /// <summary>
    /// Unlike the guarded properties above, this and Properties have no default and may be null.
    /// </summary>
    public CorrectionSettingsDto CorrectionSettings { get; set; }

    private TargetDto target = new TargetDto();
    public TargetDto Target
    {
        get => target;
        set => target = value ?? new TargetDto();
    }

    private AssessmentEvaluationDto evaluation = new AssessmentEvaluationDto();
    public AssessmentEvaluationDto Evaluation
    {
        get => evaluation;
        set => evaluation = value ?? new AssessmentEvaluationDto();
    }

    public PropertyDto[] Properties { get; set; }
}
