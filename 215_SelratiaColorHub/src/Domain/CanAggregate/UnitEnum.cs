/*
 * Domain units of measure. Numbering starts at 1, so the default 0 names no unit.
 */
namespace Selratia.ColorHub.Domain.CanAggregate;

public enum UnitEnum
{
    Kg = 1,
    Gram = 2,
    Liter = 3
}
