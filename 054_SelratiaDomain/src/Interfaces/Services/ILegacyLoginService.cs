namespace Selratia.Domain.Interfaces.Services
{
    /// <summary>
    /// Provides methods to perform actions related to the legacy layout of the PlugIns.
    /// </summary>
    public interface ILegacyLoginService
    {
        /// <summary>
        /// Method should be executed before the login is done in OW.
        /// </summary>
        void InitializeBeforeLogin();
        
        /// <summary>
        /// Method should be executed after the login is done in OW.
        /// </summary>
        /// <param name="initializeUip">Indicates if the valid UIProcess object must be initialized.</param>
        void InitializeAfterLogin(bool initializeUip);
    }
}
