/*
 * Describes a stored procedure call: its name, an optional timeout multiplier, and an ordered
 * parameter list that AddParameter extends in place, returning the same instance for chaining.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Interfaces.Persistence;
using Newtonsoft.Json;

namespace Selratia.Persistence.SqlServer.Legacy
{
    public class Query : IQuery
    {
        private readonly int? timeoutMultiplier;
        private readonly List<QueryParameter> queryParameters;

        public static Query Create(string storedProcedureName, params QueryParameter[] parameters)
        {
            return new Query(storedProcedureName, parameters);
        }

        public static Query Create(string storedProcedureName, int? timeoutMultiplier, params QueryParameter[] parameters)
        {
            return new Query(storedProcedureName, timeoutMultiplier, parameters);
        }

        public Query(string storedProcedureName, params QueryParameter[] parameters)
        {
            StoredProcedureName = storedProcedureName;
            timeoutMultiplier = null;
            // Passing a null array explicitly, rather than no arguments, makes ToList throw
            // ArgumentNullException.
            queryParameters = parameters.ToList();
        }

        [JsonConstructor]
        public Query(string storedProcedureName, int? timeoutMultiplier, params QueryParameter[] parameters)
        {
            StoredProcedureName = storedProcedureName;
            this.timeoutMultiplier = timeoutMultiplier;
            queryParameters = parameters.ToList();
        }

        /// <summary>
        /// Parameter names are not checked, so adding the same name twice keeps both entries.
        /// </summary>
        public Query AddParameter(string parameterName, object parameterValue)
        {
            queryParameters.Add(new QueryParameter(parameterName, parameterValue));
            return this;
        }

        [JsonProperty]
        public string StoredProcedureName { get; }
        [JsonProperty]
        public int? TimeoutMultiplier => timeoutMultiplier;
        /// <summary>
        /// Returns a new array on each call, so callers who edit it change nothing here; parameters
        /// keep the order they were added in.
        /// </summary>
        [JsonProperty]
        public IQueryParameter[] Parameters => queryParameters.Cast<IQueryParameter>().ToArray();
    }
}
