using System.Collections;
using System.Data;
using Microsoft.Data.SqlClient;

namespace Selratia.Persistence.SqlServer.Legacy
{
    /// <summary>
    /// Discovers the parameters of a stored procedure once per connection string and procedure and
    /// hands out copies of them (the parameter cache of SqlHelper's data access block).
    /// </summary>
    public static class SqlHelperParameterCache
    {
        private static readonly Hashtable ParamCache = Hashtable.Synchronized(new Hashtable());

        /// <summary>
        /// The procedure's parameters without the return value, in declaration order.
        /// </summary>
        public static SqlParameter[] GetSpParameterSet(SqlConnection connection, string spName)
        {
            string hashKey = connection.ConnectionString + ":" + spName;

            if (ParamCache[hashKey] is not SqlParameter[] cachedParameters)
            {
                cachedParameters = DiscoverSpParameterSet(connection, spName);
                ParamCache[hashKey] = cachedParameters;
            }

            return CloneParameters(cachedParameters);
        }

        private static SqlParameter[] DiscoverSpParameterSet(SqlConnection connection, string spName)
        {
            using var cn = (SqlConnection)((ICloneable)connection).Clone();
            using var cmd = new SqlCommand(spName, cn) { CommandType = CommandType.StoredProcedure };
            cn.Open();
            SqlCommandBuilder.DeriveParameters(cmd);

            // The first parameter derived is the procedure's return value.
            cmd.Parameters.RemoveAt(0);
            var discoveredParameters = new SqlParameter[cmd.Parameters.Count];
            cmd.Parameters.CopyTo(discoveredParameters, 0);

            foreach (SqlParameter discoveredParameter in discoveredParameters)
                discoveredParameter.Value = DBNull.Value;

            return discoveredParameters;
        }

        private static SqlParameter[] CloneParameters(SqlParameter[] originalParameters)
        {
            var clonedParameters = new SqlParameter[originalParameters.Length];
            for (int i = 0; i < originalParameters.Length; i++)
                clonedParameters[i] = (SqlParameter)((ICloneable)originalParameters[i]).Clone();
            return clonedParameters;
        }
    }
}
