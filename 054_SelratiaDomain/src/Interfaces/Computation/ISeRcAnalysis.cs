/*
 * Declares analysis of integer return codes. Only the batch-correction analysis returns a bool and
 * receives warnings.
 */
using Selratia.Framework.Collections;

namespace Selratia.Domain.Interfaces.Computation;

public interface ISeRcAnalysis
{
    bool AnalyzeBatchCorrectionRc(int rc, KeyValuePairs seWarnings);
    void AnalyzeCalcRecipeRc(int rc, int iter);
    void AnalyzeCalcCombinatoricsRc(int rc);

}
