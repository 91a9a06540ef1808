/*
 * Server-side request body for applying dataset changes: transaction id, schema data, diffgram
 * strings, update parameters and timeout. Parameters is typed as the concrete
 * UpdateDatasetParameter, so no custom converter is needed; every property is get-only and set
 * through the JsonConstructor.
 */
using Selratia.Persistence.SqlServer.Legacy;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Selratia.Persistence.WebApiPersistence.RequestModels.Server
{
    public class UpdateDataSetWithDefaultTimeoutServerSide
    {
        [JsonConstructor()]
        public UpdateDataSetWithDefaultTimeoutServerSide(
           Guid transactionOid,
           string schemaData,
           List<string> diffGramData,
           List<UpdateDatasetParameter> parameters,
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

        [JsonProperty()]
        public string SchemaData { get; }

        [JsonProperty()]
        public List<string> DiffGramData { get; }

        [JsonProperty()]
        public List<UpdateDatasetParameter> Parameters { get; }

        [JsonProperty()]
        public int DefaultTimeout { get; }
    }
}
