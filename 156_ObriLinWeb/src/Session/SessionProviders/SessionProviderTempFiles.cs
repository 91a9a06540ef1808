using System.IO;

namespace ObriLin.Web.Session.SessionProviders
{
    /// <summary>
    /// Session provider which stores the session files to the temporary folder
    /// </summary>
    public class SessionProviderTempFiles : SessionProviderFiles
    {
        private const string BelvanoSessionFolder = "BelvanoSessionFiles";

        /// <summary>
        /// Uses a fixed folder under the system temp path, so all instances share it.
        /// </summary>
        public SessionProviderTempFiles() : base(Path.Combine(Path.GetTempPath(), BelvanoSessionFolder))
        {
        }
    }
}
