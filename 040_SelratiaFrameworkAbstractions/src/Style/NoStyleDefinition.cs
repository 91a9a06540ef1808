/*
 * Style placeholder whose flag is always false, serialized by System.Text.Json as hasStyleDefined.
 */
using System.Text.Json.Serialization;

namespace Selratia.Framework.Abstractions.Style
{
    public class NoStyleDefinition : IStyleDefinition
    {
        [JsonPropertyName("hasStyleDefined")]
        public bool HasStyleDefined => false;
    }
}
