/*
 * Holds one shade tolerance for an illuminant/observer: the tolerance type, by both id and name,
 * and four limits. Both lower limits are nullable, while both upper limits are plain doubles.
 */
using Selratia.ColorHub.Domain.ColorAggregate;

namespace Selratia.ColorHub.PackageImporter.JsonModels
{
    public class JsonShadeTolerance
    {
        public JsonShadeTolerance(IlluminantObserverEnum illuminantObserverEnum, Guid toleranceTypeId, string toleranceTypeName, double? lowerOuter, double? lowerInner, double upperInner, double upperOuter)
        {
            IlluminantObserverEnum = illuminantObserverEnum;
            ToleranceTypeId = toleranceTypeId;
            ToleranceTypeName = toleranceTypeName;
            LowerOuter = lowerOuter;
            LowerInner = lowerInner;
            UpperInner = upperInner;
            UpperOuter = upperOuter;
        }
        public IlluminantObserverEnum IlluminantObserverEnum { get; set; }
        public Guid ToleranceTypeId { get; set; }
        /// <summary>
        /// Carried in the JSON only; JsonShadeToleranceMapper.ToEntity uses the id and leaves this
        /// name out.
        /// </summary>
        public string ToleranceTypeName { get; set; }
        public double? LowerOuter { get; set; }
        public double? LowerInner { get; set; }
        public double UpperInner { get; set; }
        public double UpperOuter { get; set; }
    }
}
