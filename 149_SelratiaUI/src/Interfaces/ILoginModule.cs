namespace Selratia.Ui.Interfaces;

/// <summary>
/// The login module, resolved from the container and imported as a Ramphastos module.
/// </summary>
public interface ILoginModule
{
}
