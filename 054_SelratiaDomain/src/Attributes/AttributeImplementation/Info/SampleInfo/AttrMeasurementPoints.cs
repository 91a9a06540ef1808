/*
 * Finds the label of the target measurement point that belongs to the current target job
 * measurement.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using System.Linq;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info.SampleInfo
{
  public class AttrMeasurementPoints : AttributeCore<string>, IJobMeasEvalAttr
  {
    private AttrTargetJobMeas attrJobMeasTarget;

    protected override void InitDependencies()
    {
      attrJobMeasTarget = Context.GetOrCreateAttribute<AttrTargetJobMeas>();
      WatchDependencyChanges(attrJobMeasTarget);
    }

    protected override string CalculateValue()
    {
      var jobInstance = GetTypedContextWithCheck<IHasJobContext>().JobContext;
      var targetImages = jobInstance.JobTarget?.Images;
      var sequence = attrJobMeasTarget?.Value?.Id;

      // When the image list exists but is empty, or there is no target measurement Id,
      // ValueNotAvailableString is returned. A null image list does not take this branch, because
      // null == 0 is false.
      if (targetImages?.Count == 0 || !sequence.HasValue)
        return ValueNotAvailableString;

      // Flattens the points of all target images and matches on the target measurement's Id. A
      // null image list or no matching point yields null, not ValueNotAvailableString.
      return targetImages
        ?.SelectMany(t => t.Points)
        .FirstOrDefault(p => p.Id == sequence)
        ?.Label;
    }
  }
}
