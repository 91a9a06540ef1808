namespace Selratia.Persistence.SqlServer.Legacy
{
    public static class ConnectionStringService
    {
        public static string ConnectionStringWithoutPassword(string aConnectionString)
        {
            if (aConnectionString != null && aConnectionString.Contains("Password"))
            {
                int index = aConnectionString.IndexOf("Password");
                return aConnectionString.Substring(0, index);
            }

            return aConnectionString;
        }
    }
}
