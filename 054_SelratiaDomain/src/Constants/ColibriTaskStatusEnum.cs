/*
 * Task states numbered implicitly from 0, where Unknown is the default and Deleted is 9.
 */
namespace Selratia.Domain.Constants
{
    public enum ColibriTaskStatusEnum
    {
        Unknown,
        Created,
        Starting,
        Running,
        Finished,
        Error,
        CancellationRequested,
        Cancelling,
        Cancelled,
        Deleted
    }
}
