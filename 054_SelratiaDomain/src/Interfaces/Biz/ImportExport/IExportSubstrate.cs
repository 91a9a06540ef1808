/*
 * Substrate export view: an abstract sample plus its technology type.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Biz.ImportExport;

public interface IExportSubstrate : IExportAbstractSample
{
    SampleTechnologyType TechnologyType { get; }
}
