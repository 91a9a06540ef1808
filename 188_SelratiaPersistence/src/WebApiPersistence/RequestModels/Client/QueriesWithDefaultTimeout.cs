/*
 * Client-side request bodies that pair a timeout with either a list of queries or a single query.
 * The interface-typed properties carry ConcreteConverter attributes naming Query[] and Query as
 * the concrete types; construction goes through the JsonConstructor because no property has a
 * setter.
 */
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Persistence.SqlServer.Legacy;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Selratia.Persistence.WebApiPersistence.RequestModels.Client
{
    public class QueriesWithDefaultTimeoutClientSide
    {
        [JsonConstructor()]
        public QueriesWithDefaultTimeoutClientSide(
            IList<IQuery> queries,
            int defaultTimeout)
        {
            Queries = queries;
            DefaultTimeout = defaultTimeout;
        }

        [JsonConverter(typeof(Domain.ConcreteConverter<Query[]>))]
        public IList<IQuery> Queries { get; }

        [JsonProperty()]
        public int DefaultTimeout { get; }
    }

    public class QueryWithDefaultTimeoutClientSide
    {
        [JsonConstructor()]
        public QueryWithDefaultTimeoutClientSide(
            IQuery query,
            int defaultTimeout)
        {
            Query = query;
            DefaultTimeout = defaultTimeout;
        }

        [JsonConverter(typeof(Domain.ConcreteConverter<Query>))]
        public IQuery Query { get; }

        [JsonProperty()]
        public int DefaultTimeout { get; }
    }
}
