/*
 * Cuts a connection string before its first "Password" key, else its first "Pwd" key, ignoring
 * case; null or key-free input is returned unchanged.
 */
namespace Selratia.Persistence.SqlServer.Legacy
{
    public static class ConnectionStringService
    {
        public static string ConnectionStringWithoutPassword(string aConnectionString)
        {
            if (aConnectionString != null)
            {
                int index = aConnectionString.IndexOf("Password", System.StringComparison.OrdinalIgnoreCase);
                if (index < 0)
                    index = aConnectionString.IndexOf("Pwd", System.StringComparison.OrdinalIgnoreCase);
                // Settings after the key are lost too: "Server=a;Pwd=x;Database=b" becomes
                // "Server=a;".
                if (index >= 0)
                    return aConnectionString.Substring(0, index);
            }

            return aConnectionString;
        }
    }
}
