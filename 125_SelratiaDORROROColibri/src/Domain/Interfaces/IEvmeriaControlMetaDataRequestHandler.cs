/*
 * Contract that produces MetaData asynchronously; the result may be null.
 */
using Selratia.DORRORO.Colibri.Domain.Objects;

namespace Selratia.DORRORO.Colibri.Domain.Interfaces;

public interface IEvmeriaControlMetaDataRequestHandler
{
    Task<MetaData?> MetaDataAsync(CancellationToken cancellationToken);
}
