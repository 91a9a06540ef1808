/*
 * Contract that imports a dealer package from its parsed JSON model.
 */
namespace Selratia.ColorHub.Services.Interfaces;
using PackageImporter.JsonModels;
public interface IPackageImporterService
{
  Task ImportDealerPackage(JsonDealerPackage jsonDealerPackage);
}
