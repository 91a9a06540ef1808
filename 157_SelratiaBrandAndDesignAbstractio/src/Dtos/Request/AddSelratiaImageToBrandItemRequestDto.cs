/*
 * Carries an image already read into memory, with its file name and content type, serialized under
 * camelCase keys that must all be present.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Selratia.BrandAndDesign.Abstractions.Dtos.Request;

public class AddSelratiaImageToBrandItemRequestDto
{
    /// <summary>
    /// Factory that fills all three properties from the arguments; it applies no checks, so null or
    /// empty values pass through unchanged.
    /// </summary>
    public static AddSelratiaImageToBrandItemRequestDto Create(string fileName, string contentType, byte[] imageBlob)
    {
        return new AddSelratiaImageToBrandItemRequestDto()
        {
            FileName = fileName,
            ContentType = contentType,
            ImageBlob = imageBlob
        };
    }

    [JsonProperty(Required = Required.Always)]
    [JsonPropertyName("fileName")]
    public string FileName { get; set; } = null!;

    [JsonProperty(Required = Required.Always)]
    [JsonPropertyName("contentType")]
    public string ContentType { get; set; } = null!;

    [JsonProperty(Required = Required.Always)]
    [JsonPropertyName("imageBlob")]
    public byte[] ImageBlob { get; set; } = null!;
}
