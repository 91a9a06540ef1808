/*
 * Contract for any message that carries an integer code.
 */
namespace Selratia.DORRORO.Colibri.Domain.Interfaces;

public interface IMessage
{
    int Code { get; }
}
