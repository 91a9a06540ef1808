/*
 * Mutable triple of double X, Y and Z values that all start at zero.
 */
namespace Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz
{
    public class SmnxXyz
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
    }
}
