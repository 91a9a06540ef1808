/*
 * Turns JSON color coordinates into two domain shapes: a recipe coordinate with a fresh id of its
 * own, and a color coordinate with no id. It also turns API coordinates back into JSON. Only
 * export converts the illuminant/observer value, through ToHubDomainEnum; both import paths pass
 * the JSON value through unchanged.
 */
using Selratia.ColorHub.Adapters;
using Selratia.ColorHub.ApiExporter.ApiDtos;
using Selratia.ColorHub.Domain;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.RecipeAggregate;
using Selratia.ColorHub.PackageImporter.JsonModels;

namespace Selratia.ColorHub.PackageImporter.Mappers;

public static class JsonColorCoordinateMapper
{
    public static RecipeColorCoordinate ToRecipeColorCoordinate(JsonColorCoordinate jsonColorCoordinate)
    {
        // Each call creates a new sequential GUID, so importing the same JSON twice gives
        // coordinates with different ids.
        return new RecipeColorCoordinate(
            id: SequentialGuidCreatorStatic.NewGuid(),
            ciel: jsonColorCoordinate.Ciel,
            ciea: jsonColorCoordinate.Ciea,
            cieb: jsonColorCoordinate.Cieb,
            c: jsonColorCoordinate.C,
            h: jsonColorCoordinate.H,
            illuminantObserver: jsonColorCoordinate.IlluminantObserver
        );
    }

    public static ColorCoordinate ToColorCoordinate(JsonColorCoordinate jsonColorCoordinate)
    {
        // These arguments are positional, so their order must match the ColorCoordinate
        // constructor: L, a, b, C, h, then illuminant/observer.
        return new ColorCoordinate(
            jsonColorCoordinate.Ciel,
            jsonColorCoordinate.Ciea,
            jsonColorCoordinate.Cieb,
            jsonColorCoordinate.C,
            jsonColorCoordinate.H,
            jsonColorCoordinate.IlluminantObserver
        );
    }

    public static JsonColorCoordinate ToJson(ColorCoordinateApiDto coordinate)
    {
        return new JsonColorCoordinate(
            coordinate.Ciel,
            coordinate.Ciea,
            coordinate.Cieb,
            coordinate.C,
            coordinate.H,
            coordinate.IlluminantObserver.ToHubDomainEnum()
        );
    }
}
