using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;

namespace Selratia.BusinessObject
{
    /// <summary>
    /// Amount-type helpers over the colorant set data set, imported with <c>using static</c>.
    /// </summary>
    public static class AmountConversion
    {
        /// <summary>
        /// The row's own GetAmountType, which calls resolve to first; kept for the using static
        /// import of this class.
        /// </summary>
        public static AmountType GetAmountType(this ColorantSetDS.ColorantSetRow colorantSet) => colorantSet.GetAmountType();
    }
}
