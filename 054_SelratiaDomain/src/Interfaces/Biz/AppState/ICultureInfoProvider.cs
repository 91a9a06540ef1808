/*
 * Supplies a read-only CultureInfo for consumers to format and parse with.
 */
using System.Globalization;

namespace Selratia.Domain.Interfaces.Biz.AppState;

public interface ICultureInfoProvider
{
    CultureInfo CultureInfo { get; }
}
