/*
 * Holds the current connection per instance plus one connection name shared by all instances
 * through a static field. Setting CurrentConnection updates that shared name to the connection's
 * DisplayName, or to an empty string for null. The static methods change only the name, so the
 * name and any instance's connection can differ.
 */
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.Biz.AppState.Connection
{
    public class UserDbConnectionRichClientKeeper
    {
        private static string currentConnectionName;
        private IReadonlyColibriDbConnection currentConnection;

        internal IReadonlyColibriDbConnection CurrentConnection
        {
            get => currentConnection;
            set
            {
                currentConnection = value;
                currentConnectionName = currentConnection?.DisplayName ?? "";
            }
        }
        
        /// <summary>
        /// Returns an empty string before anything has set the name.
        /// </summary>
        public static string GetCurrentConnectionName() => currentConnectionName ?? "";
        public static void SetCurrentConnectionKey(string newConnectionName) => currentConnectionName = newConnectionName;
        public static void ClearCurrentConnectionKey() => currentConnectionName = "";
    }
}
