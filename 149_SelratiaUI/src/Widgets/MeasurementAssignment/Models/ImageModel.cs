/*
 * Holds one image: its Oid, the target ids it covers, its job target image data and the encoded
 * image string with its type. ImageMeasurementPointViewModel matches targets and points against
 * Ids.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Ui.Widgets.MeasurementAssignment.Models;

public class ImageModel
{
    public ImageModel(Guid oid, List<int> ids, JobTargetImageData jobTargetImageData, string encodedImageString, string imageType)
    {
        Oid = oid;
        Ids = ids;
        JobTargetImageData = jobTargetImageData;
        EncodedImageString = encodedImageString;
        ImageType = imageType;
    }

    public Guid Oid { get; }
    public List<int> Ids { get; }
    public JobTargetImageData JobTargetImageData { get; }
    public string? EncodedImageString { get; }
    public string? ImageType { get; }
}
