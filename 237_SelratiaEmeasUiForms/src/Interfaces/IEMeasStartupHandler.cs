/*
 * Handles startup arguments asynchronously and reports the outcome as a boolean.
 */
namespace Selratia.Emeas.Ui.Forms.Interfaces;

public interface IEMeasStartupHandler
{
    Task<bool> HandleStartupUrlParametersAsync(string[] args, CancellationToken ct);
}
