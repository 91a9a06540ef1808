/*
 * An industry record with a name, a status flag, an optional TranslationCode, an optional
 * PhysRequestPrice and an optional default thickness. It also holds the link rows that attach
 * sub-industries. All five values are stored through SetValuePersistent, and the sub-industry link
 * collection is built on first read.
 */
using Selratia.Domain.Abstractions.Tracking;
using System;

namespace Selratia.Domain.DbEntities.ColorantSetAggregate
{
    public class Industry : ModelBase
    {
        #region PersistentProperties

        private String name;
        /// <summary>
        /// Non-nullable, so a new industry reads Status as false until it is set.
        /// </summary>
        private bool status;
        private int? translationCode;
        /// <summary>
        /// Decimal keeps the price as an exact base-10 value. Null means no price is recorded,
        /// which is distinct from 0.
        /// </summary>
        private decimal? physRequestPrice;
        /// <summary>
        /// Nullable, so a missing thickness is not confused with a thickness of 0.
        /// </summary>
        private double? defaultThickness;

        #endregion PersistentProperties

        #region Navigation properties

        private ManualTrackingCollection<Industry_SubIndustry> industrySubIndustry;

        #endregion Navigation properties

        #region ModelProperties

        [Domain.Abstractions.ModelProperty(PropertyAlias = "Na")]
        public String Name
        {
            get { return name; }
            set { SetValuePersistent(ref name, value); }
        }

        [Domain.Abstractions.ModelProperty(PropertyAlias = "St")]
        public bool Status
        {
            get { return status; }
            set { SetValuePersistent(ref status, value); }
        }

        [Domain.Abstractions.ModelProperty(PropertyAlias = "TrCo")]
        public int? TranslationCode
        {
            get { return translationCode; }
            set { SetValuePersistent(ref translationCode, value); }
        }

        [Domain.Abstractions.ModelProperty(PropertyAlias = "PhRePr")]
        public decimal? PhysRequestPrice
        {
            get { return physRequestPrice; }
            set { SetValuePersistent(ref physRequestPrice, value); }
        }

        [Domain.Abstractions.ModelProperty(PropertyAlias = "DeTh")]
        public double? DefaultThickness
        {
            get { return defaultThickness; }
            set { SetValuePersistent(ref defaultThickness, value); }
        }


        /// <summary>
        ///     Gets the tracking container <see cref="Industry_SubIndustry" />
        /// </summary>
        [Domain.Abstractions.ModelProperty(PropertyAlias = "InSuIn")]
        public ManualTrackingCollection<Industry_SubIndustry> Industry_SubIndustry
        {
            // Created on first read and reused afterwards, so the getter never returns null and an
            // industry without sub-industries shows an empty collection.
            get { return this.industrySubIndustry ??= []; }
        }


        #endregion ModelProperties

        #region Constructors

        public Industry()
            : base()
        {

        }

        #endregion Constructors

    }
}
