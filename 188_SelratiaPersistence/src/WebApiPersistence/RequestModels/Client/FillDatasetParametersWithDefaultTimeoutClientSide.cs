/*
 * Client-side request body for filling a dataset: client id, schema data, queries and a timeout.
 * Queries is typed as the interface IFillDataSetQuery, so a private converter reads the JSON array
 * as concrete FillDataSetQuery objects and writes the value with the serializer's default
 * handling.
 */
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Persistence.SqlServer.Legacy;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Selratia.Persistence.WebApiPersistence.RequestModels.Client
{
    public class FillDatasetParametersWithDefaultTimeoutClientSide
    {
        /// <summary>
        /// Newtonsoft.Json builds the object through this constructor, matching JSON names to
        /// parameter names, since most properties have no setter.
        /// </summary>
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

        /// <summary>
        /// Unlike the other properties, SchemaData has a setter and can be replaced after
        /// construction.
        /// </summary>
        [JsonProperty()]
        public string SchemaData { get; set; }

        [JsonConverter(typeof(QueriesConverter))]
        public List<IFillDataSetQuery> Queries { get; }

        [JsonProperty()]
        public int DefaultTimeout { get; }

        private class QueriesConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                // Applied only through the property attribute, so accepting every type does not
                // widen its use.
                return true;
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                var items = serializer.Deserialize<FillDataSetQuery[]>(reader);
                // A JSON null becomes a null list rather than an empty one.
                return items == null ? null : new List<IFillDataSetQuery>(items);
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                serializer.Serialize(writer, value);
            }
        }
    }
}
