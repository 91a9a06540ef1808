namespace Selratia.Ui.Interfaces;

/// <summary>
/// The web matching module, resolved from the container and imported as a Ramphastos module.
/// </summary>
public interface IWebMatchingModule
{
}
