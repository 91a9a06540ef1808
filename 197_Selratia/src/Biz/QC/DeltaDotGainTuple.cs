/*
 * Optional cyan, magenta and yellow values; null means no value was set.
 */
namespace Selratia.Biz.QC
{
    public class DeltaDotGainTuple
    {
        public double? Cyan { get; set; }
        public double? Magenta { get; set; }
        public double? Yellow { get; set; }
    }
}
