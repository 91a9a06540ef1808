using Selratia.DORRORO.Colibri.Domain.Objects;
using Selratia.Domain;

namespace Selratia.DORRORO.Colibri.Domain.Interfaces;

/// <summary>
///     Defines methods to read Evmeria Colour Match request files and create an object that contains the information about
///     the request that is of interest to us.
/// </summary>
public interface IEvmeriaControlCxF3RequestReader
{
    /// <summary>
    /// Reads only the parts of a request that are used here; progress reporting is optional.
    /// </summary>
    ColibriRequest CreateRequestFromStream(Stream xmlStream, IProgress<ProgressInformation>? progress = null);
}
