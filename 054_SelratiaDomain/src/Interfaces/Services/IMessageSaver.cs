/*
 * Saves messages received through the answer queue client to the database.
 */
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Services
{
    public interface IMessageSaver
    {
        Task SaveMessagesToDbAsync(IQueueClient answerClient, CancellationToken cancellationToken);
    }
}
