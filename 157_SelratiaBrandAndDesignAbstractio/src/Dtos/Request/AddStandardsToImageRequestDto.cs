using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Selratia.BrandAndDesign.Abstractions.Dtos.Request
{
    public class AddStandardsToImageRequestDto
    {
        /// <summary>
        /// Oid of the Standard
        /// </summary>
        [JsonPropertyName("standardOid")]
        [JsonProperty(Required = Required.Always)]
        public Guid? StandardOid { get; set; }

        /// <summary>
        /// List of all points to calculate the Standard for an Image
        /// </summary>
        [JsonPropertyName("points")]
        [JsonProperty(Required = Required.Always)]
        public IEnumerable<PointRequestDto>? Points { get; set; }

        /// <summary>
        /// TRUE if choosing to calculate the average of all the added points
        /// FALSE if using first Point
        /// </summary>
        [JsonPropertyName("useAverage")]
        [JsonProperty(Required = Required.Always)]
        public bool UseAverage { get; set; }
    }
}
