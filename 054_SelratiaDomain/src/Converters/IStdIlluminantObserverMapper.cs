/*
 * Maps a domain StdIlluminantObserver value to the compute layer's IlluminantObserver type.
 */
using Selratia.Compute.Abstractions.Enums;
using Selratia.Domain.Constants;

namespace Selratia.Domain.Converters
{
    public interface IStdIlluminantObserverMapper
    {
        IlluminantObserver ToCompute(StdIlluminantObserver illuminantObserver);
    }
}
