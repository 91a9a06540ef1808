/*
 * Server-side request body for filling a dataset, with every property get-only and set through the
 * JsonConstructor. Queries is typed as the concrete FillDataSetQuery, so the default serializer
 * can create its items with no custom converter.
 */
using Selratia.Persistence.SqlServer.Legacy;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Selratia.Persistence.WebApiPersistence.RequestModels.Server
{
    public class FillDatasetParametersWithDefaultTimeoutServerSide
    {
        [JsonConstructor()]
        public FillDatasetParametersWithDefaultTimeoutServerSide(
            Guid clientId,
            string schemaData,
            List<FillDataSetQuery> queries,
            int defaultTimeout)
        {
            ClientId = clientId;
            SchemaData = schemaData;
            Queries = queries;
            DefaultTimeout = defaultTimeout;
        }

        [JsonProperty()]
        public Guid ClientId { get; }

        [JsonProperty()]
        public string SchemaData { get; }

        [JsonProperty()]
        public List<FillDataSetQuery> Queries { get; }

        [JsonProperty()]
        public int DefaultTimeout { get; }
    }
}
