/*
 * Built-in defaults for the recipe save folder and path schema, the recipe age limit in days,
 * three penalty weightings, and the port.
 */
namespace Selratia.DORRORO.Colibri.Domain.Constants;

public static class EvmeriaControlDefaults
{
    public const string RecipeDestinationPath = "EvmeriaControl";
    public const string SavePathSchema = "<User>/<Date,yyyy>/<Date,MM>/<Date,dd>/<Date,HH:mm:ss>";
    public const int NumberOfDaysWhenRecipeIsTooOldAndCanBeDeleted = 30;
    public const double DeltaEPenaltyWeighting = 100;
    public const double MetamerismPenaltyWeighting = 50.0;
    public const double BatchAdditionPenaltyWeighting = 5.0;
    public const int Port = 5123;
}
