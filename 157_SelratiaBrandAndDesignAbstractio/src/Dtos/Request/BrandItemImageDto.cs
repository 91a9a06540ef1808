/*
 * Describes an image of a brand item: its raw bytes, pixel size, numeric type and the measurement
 * points placed on it.
 */
using System.Collections.Generic;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response;

namespace Selratia.BrandAndDesign.Abstractions.Dtos.Request;

public class BrandItemImageDto
{
    public BrandItemImageDto(Guid imageId, 
                             string name,
                             byte[] imageBlob, 
                             int width,
                             int height,
                             int type,
                             List<BrandItemMeasurementPointDto> measurementPoints)
    {
        // Stores every argument unchanged; width and height are not compared with the blob, and
        // MeasurementPoints can only be replaced during object initialization.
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

    public List<BrandItemMeasurementPointDto> MeasurementPoints { get; init; }
}
