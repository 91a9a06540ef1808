/*
 * Pairs an index with an HTML colour string for a limit template. Both values are stored as given
 * and never change.
 */
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Domain.Models;

public class AssessmentLimitTemplate : IAssessmentLimitTemplate
{
    public AssessmentLimitTemplate(int index, string htmlColor)
    {
        Index = index;
        HtmlColor = htmlColor;
    }
    public int Index { get; }
    public string HtmlColor { get; }
}
