/*
 * Describes one read-only change-log record with an optional date, a user, a message and an event
 * type.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Biz;

public interface IChangeLogEntry
{
    DateTime? Date { get; }
    string User { get; }
    string ChangeMessage { get; }
    EventType EventType { get; }
}
