/*
 * A viscosity amount paired with the unit it is given in.
 */
namespace Selratia.Services.Concerns.Abstractions.DTOs.Recipe;

public record LeftoverViscosity(double Amount, LeftoverViscosityUnitEnum Unit);
