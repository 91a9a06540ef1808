/*
 * Serializable value that carries an image's bytes, width, height and image type, each stored
 * under the short alias given on its property.
 */
using Selratia.Domain.Abstractions;
namespace Selratia.Domain.DbEntities.ColorQualityAggregate;

[Serializable]
public class JobTargetImageData
{
    [ModelProperty(PropertyAlias = "By")]
	public byte[] Bytes { get; set; }

    [ModelProperty(PropertyAlias = "Wi")]
	public int Width { get; set; }

    [ModelProperty(PropertyAlias = "He")]
	public int Height { get; set; }

	[ModelProperty(PropertyAlias = "ImTy")]
	public JobImageType ImageType { get; set; }
}
