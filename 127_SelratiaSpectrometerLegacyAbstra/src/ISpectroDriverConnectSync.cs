/*
 * Synchronous connection check that returns success as a bool and the message through an out
 * parameter.
 */
namespace Selratia.Spectrometer.Legacy.Abstractions;

public interface ISpectroDriverConnectSync
{
    bool CheckConnection(out string message, bool suppressMessageBoxes = false);
}
