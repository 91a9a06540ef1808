
/*
 * A queue message that carries calc node server content and is settled by Abandon or Complete.
 */
namespace Selratia.Domain.Interfaces.Services
{
    public interface IMessage
    {
        ICalcNodeServerMessageContent Content { get; }
        void Abandon();
        void Complete();
    }
}
