/*
 * Carries the name for a cloned brand item; the name key must be present and non-null.
 */
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace Selratia.BrandAndDesign.Abstractions.Dtos.Request;

public class CloneBrandItemRequestDto
{
    [JsonProperty(Required = Required.Always)]
    [JsonPropertyName("name")]
    public string? Name { get; set; }
}
