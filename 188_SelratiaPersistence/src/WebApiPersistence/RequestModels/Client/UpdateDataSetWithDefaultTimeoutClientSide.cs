/*
 * Client-side request body for applying dataset changes: a transaction id, schema data, diffgram
 * strings, update parameters and a timeout, built by Newtonsoft.Json through the JsonConstructor.
 */
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Persistence.SqlServer.Legacy;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Selratia.Persistence.WebApiPersistence.RequestModels.Client
{
    public class UpdateDataSetWithDefaultTimeoutClientSide
    {
        [JsonConstructor()]
        public UpdateDataSetWithDefaultTimeoutClientSide(
            Guid transactionOid,
            string schemaData,
            List<string> diffGramData,
            List<IUpdateDatasetParameter> parameters,
            int defaultTimeout)
        {
            TransactionOid = transactionOid;
            SchemaData = schemaData;
            DiffGramData = diffGramData;
            Parameters = parameters;
            DefaultTimeout = defaultTimeout;
        }

        [JsonProperty()]
        public Guid TransactionOid { get; }

        /// <summary>
        /// Unlike the other properties, SchemaData has a setter and can be replaced after
        /// construction.
        /// </summary>
        [JsonProperty()]
        public string SchemaData { get; set; }

        [JsonProperty()]
        public List<string> DiffGramData { get; }

        /// <summary>
        /// Parameters is typed as the interface IUpdateDatasetParameter, so the private converter
        /// reads the JSON array as concrete UpdateDatasetParameter objects and wraps them in an
        /// interface list; writing uses the serializer's default handling.
        /// </summary>
        [JsonConverter(typeof(ParametersConverter))]
        public List<IUpdateDatasetParameter> Parameters { get; }

        [JsonProperty()]
        public int DefaultTimeout { get; }

        private class ParametersConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return true;
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                var items = serializer.Deserialize<UpdateDatasetParameter[]>(reader);
                // A JSON null becomes a null list rather than an empty one.
                return items == null ? null : new List<IUpdateDatasetParameter>(items);
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                serializer.Serialize(writer, value);
            }
        }
    }
}
