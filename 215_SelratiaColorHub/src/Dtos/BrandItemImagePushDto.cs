/*
 * Carries one brand item image for a push: the raw image bytes, its width and height, a numeric
 * type, and the measurement points placed on that image.
 */
namespace Selratia.ColorHub.Dtos;

public class BrandItemImagePushDto
{
    public BrandItemImagePushDto(Guid imageId, string name, byte[] imageBlob, int width, int height, int type, List<BrandItemMeasurementPointPushDto> measurementPoints)
    {
        ImageId = imageId;
        Name = name;
        ImageBlob = imageBlob;
        Width = width;
        Height = height;
        Type = type;
        MeasurementPoints = measurementPoints;
    }
    public Guid ImageId { get; set; }
    public string Name { get; set; }

    public byte[] ImageBlob { get; set; }

    public int Width { get; set; }
    public int Height { get; set; }
    public int Type { get; set; }
    /// <summary>
    /// Unlike the other properties, MeasurementPoints can only be set in the constructor or in an
    /// object initializer.
    /// </summary>
    public List<BrandItemMeasurementPointPushDto> MeasurementPoints { get; init; }
}
