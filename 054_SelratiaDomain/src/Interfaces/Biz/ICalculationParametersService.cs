namespace Selratia.Domain.Interfaces.Biz;

/// <summary>
/// Service for recipe calculation parameters; it has no members yet.
/// </summary>
public interface ICalculationParametersService
{
}
