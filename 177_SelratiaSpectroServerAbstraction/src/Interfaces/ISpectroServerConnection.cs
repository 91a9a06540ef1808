namespace Selratia.SpectroServer.Abstraction.Interfaces;

public interface ISpectroServerConnection
{
    /// <summary>
    /// Get the string that is used for saving the settings that you got from the initialization of
    /// the SpectroServer device connection
    /// </summary>
    /// <returns>Json string which was received from the initialization of the services</returns>
    string GetConnectionString();
}
