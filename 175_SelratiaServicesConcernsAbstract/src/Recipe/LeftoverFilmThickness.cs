/*
 * Film thickness stored as an amount with its unit; equality compares both.
 */
namespace Selratia.Services.Concerns.Abstractions.DTOs.Recipe;

public record LeftoverFilmThickness(
    double Amount, 
    LeftoverFilmThicknessUnitEnum Unit)
{ }
