/*
 * Declares creation of a JobTargetImage from image data, where the measurement point list is
 * optional and defaults to null.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IJobTargetImageFactory : IEntityFactoryBase<JobTargetImage>
    {
        JobTargetImage Create(JobTargetImageData jobTargetImageData, IList<JobTargetImageMeasurementPoint> jobTargetImageMeasurementPoints = null);
    }
}
