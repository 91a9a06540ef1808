/*
 * Describes a sub-industry by a name, a status flag and an optional translation code. It holds two
 * link collections: Industry_SubIndustry rows, and SubIndustry_ColorantSet rows that tie it to
 * colorant sets.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.ColorantSetAggregate
{
    public class SubIndustry : ModelBase
    {
        private string name;
        private bool status;
        private int? translationCode;

        private ManualTrackingCollection<Industry_SubIndustry> industrySubIndustry;
        private ManualTrackingCollection<SubIndustry_ColorantSet> subIndustryColorantSet;

        [ModelProperty(PropertyAlias = "Na")]
        public string Name { get => name; set => SetValuePersistent(ref name, value); }

        [ModelProperty(PropertyAlias = "St")]
        public bool Status { get => status; set => SetValuePersistent(ref status, value); }

        [ModelProperty(PropertyAlias = "TrCo")]
        public int? TranslationCode { get => translationCode; set => SetValuePersistent(ref translationCode, value); }

        /// <summary>
        /// Get-only and created on first read, so callers always get a collection and never null.
        /// They add or remove link rows in this instance rather than replacing it.
        /// SubIndustryColorantSet works the same way.
        /// </summary>
        [ModelProperty(PropertyAlias = "InSuIn")]
        public virtual ManualTrackingCollection<Industry_SubIndustry> IndustrySubIndustry => this.industrySubIndustry ?? (industrySubIndustry = new ManualTrackingCollection<Industry_SubIndustry>());

        [ModelProperty(PropertyAlias = "SuInCoSe")]
        public virtual ManualTrackingCollection<SubIndustry_ColorantSet> SubIndustryColorantSet => this.subIndustryColorantSet ?? (subIndustryColorantSet = new ManualTrackingCollection<SubIndustry_ColorantSet>());
    }
}
