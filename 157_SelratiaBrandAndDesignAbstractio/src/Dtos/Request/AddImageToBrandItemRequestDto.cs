/*
 * Carries an uploaded image file bound from a form; the Required attribute makes model validation
 * reject requests without one.
 */
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace Selratia.BrandAndDesign.Abstractions.Dtos.Request
{
    public class AddImageToBrandItemRequestDto
    {
        [Required(ErrorMessage = "Image is required")]
        [JsonProperty(Required = Required.Always)]
        [JsonPropertyName("image")]
        public IFormFile Image { get; set; } = null!;
    }
}
