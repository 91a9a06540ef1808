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
        /// Outside the ink industry the amount type is Formulation; for inks it follows the colorant
        /// set's default ink display type (its default when none is stored), as ColorantSet.GetAmountType does.
        /// </summary>
        public static AmountType GetAmountType(this ColorantSetDS.ColorantSetRow colorantSet)
        {
            if (!colorantSet.GetIndustryOrDefault().IsInkIndustry)
            {
                return AmountType.Formulation;
            }

            var inkDisplayType = InkDisplayTypeSafe.FromIntOrDefault(colorantSet.IsDefaultInkDisplayTypeNull() ? (int?)null : colorantSet.DefaultInkDisplayType);
            return AmountType.GetAmountTypeFromInkDisplayType(inkDisplayType.EnumType);
        }
    }
}
