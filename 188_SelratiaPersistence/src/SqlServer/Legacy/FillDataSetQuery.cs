/*
 * Immutable pair of table names and the query that fills them; the array and the query are kept as
 * given, not copied.
 */
using Selratia.Domain;
using Selratia.Domain.Interfaces.Persistence;
using Newtonsoft.Json;

namespace Selratia.Persistence.SqlServer.Legacy
{
    public class FillDataSetQuery : IFillDataSetQuery
    {
        public static FillDataSetQuery Create(string[] tableNames, IQuery query)
        {
            return new FillDataSetQuery(tableNames, query);
        }

        [JsonConstructor]
        public FillDataSetQuery(string[] tableNames, IQuery storedProcedureQuery)
        {
            TableNames = tableNames;
            StoredProcedureQuery = storedProcedureQuery;
        }

        [JsonProperty]
        public string[] TableNames { get; }
        /// <summary>
        /// Json.NET cannot create an interface, so deserializing this property goes through
        /// ConcreteConverter&lt;Query&gt;.
        /// </summary>
        [JsonConverter(typeof(ConcreteConverter<Query>))]
        public IQuery StoredProcedureQuery { get; }
    }
}
