/*
 * Supplies the connection object from which the stored settings string is read.
 */
namespace Selratia.SpectroServer.Abstraction.Interfaces;

public interface ISpectroServerConnectionProvider
{
    ISpectroServerConnection GetConnection();
}
