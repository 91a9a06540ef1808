/*
 * Immutable pairing of a can's data with the names of the system and product folders it was found
 * under.
 */
using Selratia.Domain.DbEntities.TintingAggregate;

namespace Selratia.Services.Legacy.ColorHubExporters.ColibriReader.Entities;

public class ColorHubCan {
  public ColorHubCan(string system, string product, CanData canData) {
    System = system;
    Product = product;
    CanData = canData;
  }

  public string System { get; }
  public string Product { get; }
  public CanData CanData { get; }
}
