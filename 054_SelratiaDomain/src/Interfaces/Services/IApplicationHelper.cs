/*
 * Exposes three application name strings: full, simple, and measurement.
 */
namespace Selratia.Domain.Interfaces.Services;

public interface IApplicationHelper
{
    string ApplicationName { get; }
    string SimpleApplicationName { get; }
    string MeasurementApplicationName { get; }
}
