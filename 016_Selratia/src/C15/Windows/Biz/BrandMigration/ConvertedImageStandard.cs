/*
 * Links one standard, by OID, to the measurement points placed on an image; the converter creates
 * one for each artwork sample.
 */
using Selratia.Domain.Tuples.BrandAndDesign;

namespace C15.Windows.Biz.BrandMigration
{
    public class ConvertedImageStandard : IConvertedImageStandard
    {
        public ConvertedImageStandard(
            Guid standardOid,
            IReadOnlyCollection<IConvertedMeasurementPoint> points
        )
        {
            StandardOid = standardOid;
            Points = points;
        }

        public Guid StandardOid { get; }
        public IReadOnlyCollection<IConvertedMeasurementPoint> Points { get; }
    }
}
