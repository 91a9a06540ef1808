/*
 * Declares an asynchronous conversion that takes a report stream and returns another stream.
 */
namespace Selratia.Domain.Interfaces.Services;

public interface ICodeDomToXmlReportConverter
{
    Task<Stream> ConvertReportAsync(Stream stream, CancellationToken ct = default);
}
