/*
 * Builds a route string for a given ColorQuality entity.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Ui.Interfaces;

public interface IRouteCreatorUiService
{
    string ColorQualityRoute(ColorQuality colorQuality);
}
