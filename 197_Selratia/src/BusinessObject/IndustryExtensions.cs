using Selratia.Biz.Datasets;

namespace Selratia.Domain.Constants
{
    /// <summary>
    /// Industry helpers over the colorant set data set, imported with <c>using static</c>.
    /// </summary>
    public static class Industry
    {
        /// <summary>
        /// The row's own GetIndustryOrDefault, which calls resolve to first; kept for the using
        /// static import of this class.
        /// </summary>
        public static IndustryTypeSafe GetIndustryOrDefault(this ColorantSetDS.ColorantSetRow colorantSet) => colorantSet.GetIndustryOrDefault();
    }
}
