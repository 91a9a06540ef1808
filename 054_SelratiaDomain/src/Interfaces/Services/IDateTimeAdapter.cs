/*
 * Exposes the current UTC time, local time and today's date as read-only properties.
 */
namespace Selratia.Domain.Interfaces.Services;

public interface IDateTimeAdapter
{
    DateTime UtcNow { get; }
    DateTime Now { get; }
    DateTime Today { get; }
}
