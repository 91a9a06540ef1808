namespace Selratia.Ui.Interfaces;

/// <summary>
/// The library module, resolved from the container and imported as a Ramphastos module.
/// </summary>
public interface ILibraryModule
{
}
