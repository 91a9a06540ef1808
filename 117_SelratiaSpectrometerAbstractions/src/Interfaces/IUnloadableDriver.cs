/*
 * A driver contract with a single Unload call returning nothing.
 */
namespace Selratia.Spectrometer.Abstractions.OnTheWayOut.Interfaces;

public interface IUnloadableDriver
{
    void Unload();
}
