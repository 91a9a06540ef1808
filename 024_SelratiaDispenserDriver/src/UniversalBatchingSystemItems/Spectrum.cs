/*
 * Pairs a measurement condition with its remission values and renders them as one tab-separated
 * line of five-decimal numbers.
 */
namespace Selratia.Dispenser.Driver.UniversalBatchingSystemItems
{
    public class Spectrum
    {
        public string MeasurementCondition { get; set; }
        public string RemissionString
        {
            get
            {
                // An empty or zero-length array yields "", but a null Remission throws here, so it
                // must be set before this is read.
                string remission = "";
                foreach (double item in Remission)
                {
                    // Each value already starts with a tab, so values end up two tabs apart: {0.1,
                    // 0.2} gives "\t0.10000\t\t0.20000".
                    if (!string.IsNullOrEmpty(remission))
                    {
                        remission += "\t";
                    }
                    remission += $"\t{item.ToString("N5", UniversalBatchingSystemRecipe.NumberFormatInfo)}";
                }
                return remission;
            }
        }
        public double[] Remission { get; set; }
    }
}
