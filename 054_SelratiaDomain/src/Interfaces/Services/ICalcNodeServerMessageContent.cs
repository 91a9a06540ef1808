/*
 * Describes a message exchanged with a calculation node: its identifiers, issuer, machine and
 * thread, related task and node ids, dead-letter reason and description, and a raw property
 * dictionary.
 */
namespace Selratia.Domain.Interfaces.Services;

public interface ICalcNodeServerMessageContent
{
    string MessageId { get; }
    string Name { get; }
    string Id { get; }
    string Issuer { get; }
    string MachineName { get; }
    string CurrentManagedThreadId { get; }
    /// <summary>
    /// Formats the message's properties as one string, useful for logging.
    /// </summary>
    string GetMessagePropertiesString();
    Guid ColibriTaskOid { get; }
    Guid NodeId { get; }
    Guid NodeTaskId { get; }
    DateTime NodeCreationDate { get; }
    string MessageDeadLetterReason { get; }
    string MessageDeadLetterErrorDescription { get; }
    IDictionary<string, object> Properties { get; }
}
