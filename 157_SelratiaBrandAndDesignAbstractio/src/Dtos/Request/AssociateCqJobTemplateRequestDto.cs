/*
 * Carries the cqJobTemplateOid to associate, which Newtonsoft deserialization requires to be
 * present and non-null.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Selratia.BrandAndDesign.Abstractions.Dtos.Request
{
    public class AssociateCqJobTemplateRequestDto
    {
        [JsonPropertyName("cqJobTemplateOid")]
        [JsonProperty(Required = Required.Always)]
        public Guid? CqJobTemplateOid { get; set; }
    }
}
