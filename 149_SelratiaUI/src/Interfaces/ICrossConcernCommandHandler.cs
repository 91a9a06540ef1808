/*
 * Post-message command handling: incoming commands arrive with an id, origin and data strings,
 * responses are sent with that id, and outgoing commands are sent as objects.
 */
using System.Threading.Tasks;

namespace Selratia.Ui.Interfaces
{
    public interface ICrossConcernCommandHandler
    {
        Task<bool> HandlePostMessageCommand(int commandMessageId, string origin, string data);

        void RespondToPostMessageCommand(int commandMessageId, object responseObject);

        void SendPostMessageCommand(object commandObjJson);
    }
}
