/*
 * Spectrum export split by SCI and SCE: each has its own condition and its own value collections
 * over white and over black, four collections in all.
 */
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Biz.ImportExport;

public interface IExportSingleWhiteAndBlackWithSciAndSceSpectrum : IExportSpectrum
{
    IExportSpectrumCondition SpectrumConditionSci { get; }
    IExportSpectrumCondition SpectrumConditionSce { get; }
    IReadOnlyCollection<double> OverWhiteSci { get; }
    IReadOnlyCollection<double> OverWhiteSce { get; }
    IReadOnlyCollection<double> OverBlackSci { get; }
    IReadOnlyCollection<double> OverBlackSce { get; }
}
