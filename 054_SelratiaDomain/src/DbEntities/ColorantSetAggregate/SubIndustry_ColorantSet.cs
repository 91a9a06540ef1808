/*
 * A link row pairing one SubIndustry with one ColorantSet through two non-nullable keys and their
 * navigation references. SubIndustry.SubIndustryColorantSet holds rows of this type.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.ColorantSetAggregate
{
    public class SubIndustry_ColorantSet : ModelBase
    {
        private Guid subIndustryOid;
        private Guid colorantSetOid;

        [ModelProperty(PropertyAlias = "SuInOi")]
        public Guid SubIndustryOid { get => subIndustryOid; set => SetValuePersistent(ref subIndustryOid, value); }

        [ModelProperty(PropertyAlias = "CoSeOi")]
        public Guid ColorantSetOid { get => colorantSetOid; set => SetValuePersistent(ref colorantSetOid, value); }

        private ColorantSet colorantSet;
        [ReverseNavigationProperty(PropertyAlias = "CoSe")]
        public ColorantSet ColorantSet { get => colorantSet; set => SetValue(ref colorantSet, value); }

        private SubIndustry subIndustry;
        [ReverseNavigationProperty(PropertyAlias = "SuIn")]
        public SubIndustry SubIndustry { get => subIndustry; set => SetValue(ref subIndustry, value); }

        /// <summary>
        /// Sets the reference, then copies its Oid into ColorantSetOid. With null, the reference is
        /// cleared but the previous key stays, so reference and key can disagree afterward.
        /// SetSubIndustry behaves the same way.
        /// </summary>
        public void SetColorantSet(ColorantSet newColorantSet)
        {
            ColorantSet = newColorantSet;

            if (newColorantSet != null)
            {
                ColorantSetOid = newColorantSet.Oid;
            }
        }

        public void SetSubIndustry(SubIndustry newSubIndustry)
        {
            SubIndustry = newSubIndustry;

            if (newSubIndustry != null)
            {
                SubIndustryOid = newSubIndustry.Oid;
            }
        }
    }
}
