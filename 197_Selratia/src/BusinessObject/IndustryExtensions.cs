using Selratia.Biz.Datasets;

namespace Selratia.Domain.Constants
{
    /// <summary>
    /// Industry helpers over the colorant set data set, imported with <c>using static</c>.
    /// </summary>
    public static class Industry
    {
        /// <summary>
        /// The colorant set's industry; an unknown Oid gives IndustryTypeSafe's Unknown, as ColorantSet.GetIndustryOrDefault does.
        /// </summary>
        public static IndustryTypeSafe GetIndustryOrDefault(this ColorantSetDS.ColorantSetRow colorantSet)
        {
            return IndustryTypeSafe.FromGuid(colorantSet.IsIndustry_OIDNull() ? (System.Guid?)null : colorantSet.Industry_OID);
        }
    }
}
