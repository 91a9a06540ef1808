/*
 * Creates a JobTargetImage holding the given image data and any supplied measurement points. Image
 * data is required, while the points are optional.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories.ColorQualityAggregate;

/// <inheritdoc cref="IJobTargetImageFactory"/>
public class JobTargetImageFactory : EntityFactoryBase<JobTargetImage>, IJobTargetImageFactory
{
    /// <inheritdoc/>
    public JobTargetImage Create(JobTargetImageData jobTargetImageData, IList<JobTargetImageMeasurementPoint>? jobTargetImageMeasurementPoints = null)
    {
        NullCheck(jobTargetImageData, nameof(jobTargetImageData));

        // A missing point list becomes empty, so the new image starts with no points.
        jobTargetImageMeasurementPoints ??= new List<JobTargetImageMeasurementPoint>();

        var jobTargetImage = Create();
        jobTargetImage.ImageData = jobTargetImageData;
        jobTargetImage.Points.AddRange(jobTargetImageMeasurementPoints);

        return jobTargetImage;
    }
}
