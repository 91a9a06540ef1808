/*
 * Describes one point placed on an image, with coordinates, label, comment, sort order and an
 * optional oid.
 */
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace Selratia.BrandAndDesign.Abstractions.Dtos.Request;

public class PointRequestDto
{
    /// <summary>
    /// Required.Always makes Newtonsoft reject JSON where x is missing or null, even though the
    /// property type is nullable.
    /// </summary>
    [JsonPropertyName("x")]
    [JsonProperty(Required = Required.Always)]
    public double? X { get; set; }
    
    [JsonPropertyName("y")]
    [JsonProperty(Required = Required.Always)]
    public double? Y { get; set; }

    [JsonPropertyName("label")]
    [JsonProperty(Required = Required.Always)]
    public string Label { get; set; }

    [JsonPropertyName("comment")]
    [JsonProperty(Required = Required.Always)]
    public string Comment { get; set; }

    [JsonPropertyName("sortOrder")]
    [JsonProperty(Required = Required.Always)]
    public int SortOrder { get; set; }

    /// <summary>
    /// The oid key must still appear in the JSON but, unlike the other keys, may be null.
    /// </summary>
    [JsonPropertyName("oid")]
    [JsonProperty(Required = Required.AllowNull)]
    public Guid? Oid { get; set; }

    /// <summary>
    /// Defaults give a point at (0, 0) with empty label and comment, sort order 0 and no oid.
    /// </summary>
    public PointRequestDto()
    {
        X = 0.00;
        Y = 0.00;
        Label = "";
        Comment = "";
        SortOrder = 0;
        Oid = null;
    }
    public PointRequestDto(double? x, double? y, string label, string comment, int sortOrder, Guid? oid)
    {
        X = x;
        Y = y;
        Label = label;
        Comment = comment;
        SortOrder = sortOrder;
        Oid = oid;
    }
}
