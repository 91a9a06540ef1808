/*
 * Replaces each User ID and Password value in a connection string with x. Matching is
 * case-sensitive, and each value ends at a semicolon, a double quote or the end of the string.
 */
using System.Text.RegularExpressions;

namespace Selratia.Services.Database
{
    public static class ConnectionStringBuilder
    {
        public static string CreateAnonymousConnectionString(string connectionString)
        {
            return Regex.Replace(Regex.Replace(connectionString, "(User[\\s]*ID[\\s]*=[\\s]*).*?(?=(;|\"|$))", "User ID=x"), "(Password[\\s]*=[\\s]*).*?(?=(;|\"|$))", "Password=x"); 
        }
    }
}
