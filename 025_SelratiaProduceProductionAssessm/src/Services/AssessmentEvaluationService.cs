/*
 * Picks the HTML color for a sample evaluation from the limit template whose Index equals the
 * evaluation's index.
 */
using Selratia.Domain.Constants;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Services.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Client.Services
{
    public class AssessmentEvaluationService : IAssessmentEvaluationService
    {
        public string GetHtmlColor(
            IReadOnlyCollection<IAssessmentLimitTemplate> limitTemplates,
            IAssessmentSampleEvaluation? assessmentSampleEvaluation)
        {
            // Without an evaluation, passed info or index there is nothing to match, so the empty
            // color is returned.
            if (assessmentSampleEvaluation?.PassedInfo?.EvaluationIndex == null)
            {
                return ColorConstants.Empty;
            }

            var limitTemplate =
                limitTemplates.FirstOrDefault(i => i.Index == assessmentSampleEvaluation?.PassedInfo?.EvaluationIndex);

            // An index with no matching template gives the half-opacity undefined color, and if
            // indexes repeat, the first template wins.
            return limitTemplate?.HtmlColor ?? ColorConstants.UndefinedWithHalfOpacity;
        }
    }
}
