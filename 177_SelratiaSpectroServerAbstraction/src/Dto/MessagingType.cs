/*
 * Chooses the messaging transport; values start at 1, so the default 0 matches none.
 */
namespace Selratia.SpectroServer.Abstraction.Dto;

public enum MessagingType
{
    EventHub = 1,
    MessageQueue = 2,
    Topic = 3
}
