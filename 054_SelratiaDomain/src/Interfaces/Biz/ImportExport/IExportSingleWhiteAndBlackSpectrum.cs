/*
 * Spectrum export with one condition and separate value collections over white and over black.
 */
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Biz.ImportExport;

public interface IExportSingleWhiteAndBlackSpectrum : IExportSpectrum
{
    IExportSpectrumCondition SpectrumCondition { get; }
    IReadOnlyCollection<double> OverWhite { get; }
    IReadOnlyCollection<double> OverBlack { get; }
}
