/*
 * Read-only IAssessmentColorPreview holding a preview string and three integers, fixed at
 * construction; any int value is accepted.
 */
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Domain.Models;

public class AssessmentColorPreview(string selratiaColorPreview, int r, int g, int b) : IAssessmentColorPreview
{
    public string SelratiaColorPreview { get; } = selratiaColorPreview;
    public int R { get; } = r;
    public int G { get; } = g;
    public int B { get; } = b;
}
