/*
 * Positional record describing one ink leftover: its id, name, amount and location, plus nested
 * film thickness, viscosity, recipe and sample colour.
 */
namespace Selratia.Services.Concerns.Abstractions.DTOs.Recipe;

public record InkLeftoverDto(
    Guid InkMatchLeftoverOid,
    string Name,
    double Amount,
    string Location,
    LeftoverFilmThickness FilmThickness,
    LeftoverViscosity Viscosity,
    LeftoverRecipeToSave Recipe,
    LeftoverSampleRgb SampleRgb)
{
}
