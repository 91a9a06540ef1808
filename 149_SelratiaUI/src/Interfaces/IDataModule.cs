namespace Selratia.Ui.Interfaces;

/// <summary>
/// The data browser module, resolved from the container and imported as a Ramphastos module.
/// </summary>
public interface IDataModule
{
}
