namespace Selratia.Ui.Interfaces;

/// <summary>
/// The import/export module, resolved from the container and imported as a Ramphastos module.
/// </summary>
public interface IImportExportModule
{
}
