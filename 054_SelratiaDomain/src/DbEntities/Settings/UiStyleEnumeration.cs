/*
 * UI styles with fixed numbers 0 and 2 to 8; no member has value 1.
 */
namespace Selratia.Domain.DbEntities.Settings;

public enum UiStyleEnumeration
{
    LightMosaic,
    Halloween = 2,
    Christmas,
    StarWars,
    StPatricksDay,
    Standard = 6, Dark = 7, DesertSand = 8,
}
