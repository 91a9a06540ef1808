/*
 * Fills messages for the given request queue client from content of type T, where T is
 * contravariant.
 */
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Services
{
    public interface IMessageCreator<in T> where T : class
    {
        Task FillContentIntoMessageCollectionAsync(IQueueClient requestClient, T content, CancellationToken cancellationToken);
    }
}
