/*
 * Immutable name and value for one query parameter; Json.NET rebuilds it through the constructor,
 * whose argument names match the properties.
 */
using Selratia.Domain.Interfaces.Persistence;
using Newtonsoft.Json;

namespace Selratia.Persistence.SqlServer.Legacy
{
    public class QueryParameter : IQueryParameter
    {
        [JsonConstructor]
        public QueryParameter(string name, object value)
        {
            Name = name;
            Value = value;
        }
        [JsonProperty]
        public string Name { get; }
        [JsonProperty]
        public object Value { get; }
    }
}
