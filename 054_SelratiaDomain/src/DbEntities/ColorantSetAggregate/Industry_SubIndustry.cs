/*
 * Link row joining one industry to one sub-industry, using non-nullable Guid keys and matching
 * object references. SetIndustry and SetSubIndustry assign a reference and, when it is not null,
 * copy its Oid into the key.
 */
using Selratia.Domain.Abstractions.Tracking;
using System;

namespace Selratia.Domain.DbEntities.ColorantSetAggregate
{
    public class Industry_SubIndustry : ModelBase
    {
        #region PersistentProperties

        /// <summary>
        /// Non-nullable keys mean this row cannot record a missing side as null, unlike the expert
        /// link rows.
        /// </summary>
        private Guid industryOid;
        private Guid subIndustryOid;

        #endregion PersistentProperties

        #region Navigation properties

        private Industry industry;
        private SubIndustry subIndustry;

        #endregion Navigation properties

        #region ModelProperties

        [Domain.Abstractions.ModelProperty(PropertyAlias = "InOi")]
        public Guid IndustryOid
        {
            get { return industryOid; }
            set { SetValuePersistent(ref industryOid, value); }
        }

        [Domain.Abstractions.ModelProperty(PropertyAlias = "SuInOi")]
        public Guid SubIndustryOid
        {
            get { return subIndustryOid; }
            set { SetValuePersistent(ref subIndustryOid, value); }
        }

        [Domain.Abstractions.ReverseNavigationProperty(PropertyAlias = "In")]
        public virtual Industry Industry
        {
            get { return industry; }
            set { SetValue(ref industry, value); }
        }

        [Domain.Abstractions.ReverseNavigationProperty(PropertyAlias = "SuIn")]
        public virtual SubIndustry SubIndustry
        {
            get { return subIndustry; }
            set { SetValue(ref subIndustry, value); }
        }

        /// <summary>
        /// Passing null clears the Industry reference but keeps IndustryOid at its earlier value.
        /// After SetIndustry(null), check the reference, not the key, to tell whether a side is
        /// attached.
        /// </summary>
        public void SetIndustry(Industry newIndustry)
        {
            this.Industry = newIndustry;
            if (newIndustry != null)
            {
                IndustryOid = newIndustry.Oid;
            }
        }

        /// <summary>
        /// The same rule applies to the sub-industry side: SubIndustryOid is copied only from a
        /// non-null argument, at the moment of the call.
        /// </summary>
        public void SetSubIndustry(SubIndustry newSubIndustry)
        {
            this.SubIndustry = newSubIndustry;
            if (newSubIndustry != null)
            {
                SubIndustryOid = newSubIndustry.Oid;
            }
        }
        #endregion ModelProperties

        #region Constructors

        public Industry_SubIndustry()
            : base()
        {

        }

        #endregion Constructors

    }
}
