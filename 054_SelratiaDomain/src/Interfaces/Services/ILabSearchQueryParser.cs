/*
 * Parses a culture-dependent query into optional CIE L, a and b values and three delta E values.
 */
using System.Globalization;

namespace Selratia.Domain.Interfaces.Services;

public interface ILabSearchQueryParser
{
    bool TryParse(string query, CultureInfo cultureInfo, out double? cieL, out double? cieA, out double? cieB, out double? deltaE, out double? deltaE00, out double? deltaECmc);
}
