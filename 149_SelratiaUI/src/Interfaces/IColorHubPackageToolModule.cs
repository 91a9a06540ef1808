namespace Selratia.Ui.Interfaces;

/// <summary>
/// The ColorHub package tool module, resolved from the container and imported as a Ramphastos module.
/// </summary>
public interface IColorHubPackageToolModule
{
}
