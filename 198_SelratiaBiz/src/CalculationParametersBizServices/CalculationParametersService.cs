/*
 * Implements ICalculationParametersService with an empty body and adds no members.
 */
using Selratia.Domain.Interfaces.Biz;

namespace Selratia.Biz.CalculationParametersBizServices;

public class CalculationParametersService : ICalculationParametersService
{
}
