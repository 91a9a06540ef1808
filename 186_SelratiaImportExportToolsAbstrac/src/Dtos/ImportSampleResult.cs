/*
 * Pairs the samples produced by an import with the warnings raised while producing them.
 */
using System.Collections.Generic;

namespace Selratia.ImportExportTools.Abstractions.Dtos
{
    public record ImportExportWarning(string Message);

    public record ImportSampleResult(IReadOnlyCollection<ImportExportAbstractSample> Samples, IReadOnlyCollection<ImportExportWarning> Warnings);
}
