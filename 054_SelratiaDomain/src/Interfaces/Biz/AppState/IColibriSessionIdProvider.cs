/*
 * Holds the current session identifier as a settable string.
 */
namespace Selratia.Domain.Interfaces.Biz.AppState;

public interface IColibriSessionIdProvider
{
    string SessionId { get; set; }
}
