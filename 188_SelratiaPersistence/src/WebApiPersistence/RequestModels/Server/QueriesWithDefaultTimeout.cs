/*
 * Server-side request bodies pairing a timeout with a list of queries or a single query. Both are
 * typed as the concrete Query class, so plain JsonProperty attributes suffice, and Newtonsoft.Json
 * fills the get-only properties through the JsonConstructor.
 */
using Selratia.Persistence.SqlServer.Legacy;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Selratia.Persistence.WebApiPersistence.RequestModels.Server
{
    public class QueriesWithDefaultTimeoutServerSide
    {
        [JsonConstructor()]
        public QueriesWithDefaultTimeoutServerSide(
            List<Query> queries,
            int defaultTimeout)
        {
            Queries = queries;
            DefaultTimeout = defaultTimeout;
        }

        [JsonProperty()]
        public List<Query> Queries { get; }

        [JsonProperty()]
        public int DefaultTimeout { get; }
    }

    public class QueryWithDefaultTimeoutServerSide
    {
        [JsonConstructor()]
        public QueryWithDefaultTimeoutServerSide(
            Query query,
            int defaultTimeout)
        {
            Query = query;
            DefaultTimeout = defaultTimeout;
        }

        [JsonProperty()]
        public Query Query { get; }

        [JsonProperty()]
        public int DefaultTimeout { get; }
    }
}
