/*
 * Immutable measurement point on an image, holding its position, label, full name, sort order and
 * OID. The converter passes X and Y already divided by 100 from the stored coordinates, which is
 * why they are doubles.
 */
using Selratia.Domain.Tuples.BrandAndDesign;

namespace C15.Windows.Biz.BrandMigration
{
    public class ConvertedMeasurementPoint : IConvertedMeasurementPoint
    {
        public ConvertedMeasurementPoint(
            double x,
            double y,
            string label,
            string fullName,
            int sortOrder,
            Guid oid
            )
        {
            X = x;
            Y = y;
            Label = label;
            FullName = fullName;
            SortOrder = sortOrder;
            Oid = oid;
        }

        public double X { get; }
        public double Y { get; }
        public string Label { get; }
        public string FullName { get; }
        public int SortOrder { get; }
        public Guid Oid { get; }
    }
}
