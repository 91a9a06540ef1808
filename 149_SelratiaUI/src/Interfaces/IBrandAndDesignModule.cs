namespace Selratia.Ui.Interfaces;

/// <summary>
/// The brand-and-design module, resolved from the container and imported as a Ramphastos module.
/// </summary>
public interface IBrandAndDesignModule
{
}
