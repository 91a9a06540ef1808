/*
 * Base export spectrum that only gives access to the underlying read-only spectrum.
 */
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Domain.Interfaces.Biz.ImportExport;

public interface IExportSpectrum
{
    IReadonlySpectrum GetReadonlySpectrum();
}
