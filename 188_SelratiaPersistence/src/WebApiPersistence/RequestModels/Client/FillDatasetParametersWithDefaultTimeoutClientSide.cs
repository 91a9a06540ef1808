using Selratia.Domain.Interfaces.Persistence;
using Selratia.Persistence.SqlServer.Legacy;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Selratia.Persistence.WebApiPersistence.RequestModels.Client
{
    /// <summary>
    /// SchemaData is settable so a cached schema key can replace the full schema before sending.
    /// </summary>
    public class FillDatasetParametersWithDefaultTimeoutClientSide
    {
        [JsonConstructor()]
        public FillDatasetParametersWithDefaultTimeoutClientSide(
            Guid clientId,
            string schemaData,
            List<IFillDataSetQuery> queries,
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
        public string SchemaData { get; set; }

        /// <summary>
        /// The converter materialises FillDataSetQuery instances so the interface list can be
        /// deserialized.
        /// </summary>
        [JsonConverter(typeof(Domain.ConcreteConverter<FillDataSetQuery[]>))]
        public List<IFillDataSetQuery> Queries { get; }

        [JsonProperty()]
        public int DefaultTimeout { get; }
    }
}
