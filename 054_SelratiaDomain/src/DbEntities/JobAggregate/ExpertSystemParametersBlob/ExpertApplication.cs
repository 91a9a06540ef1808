/*
 * Holds one expert-system application entry: an identifier, a name, an integer TreatAs value and
 * two flags. Each is backed by a private field and written through ModelBase's SetValuePersistent
 * under a short alias given by ModelProperty. ExpertSystemParameters keeps these entries in its
 * ExpertApplications collection and takes the first one with DefaultApplication set as the
 * default.
 */
using System;
using System.ComponentModel;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob
{
    public class ExpertApplication : ModelBase, IReadOnlyExpertApplication
    {
        private Guid applicationOid;
        private string name;
        private int treatAs;
        private bool defaultApplication;
        private bool keepBadIngredients;

        /// <summary>
        /// Same alias as ExpertSystemParameter.ApplicationOid; GetDefaultParameters links
        /// parameters to the default application by comparing these two values.
        /// </summary>
        [ModelProperty(PropertyAlias = "ApOi")]
        public Guid ApplicationOid
        {
            get { return applicationOid; }
            set { SetValuePersistent(ref applicationOid, value); }
        }

        /// <summary>
        /// DefaultValue is metadata only and does not assign the field, so Name stays null until a
        /// value is set.
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        [ModelProperty(PropertyAlias = "Na")]
        public string Name
        {
            get { return name; }
            set { SetValuePersistent(ref name, value); }
        }

        [System.ComponentModel.DefaultValue(0)]
        [ModelProperty(PropertyAlias = "TrAs")]
        public int TreatAs
        {
            get { return treatAs; }
            set { SetValuePersistent(ref treatAs, value); }
        }

        [DefaultValue(false)]
        [ModelProperty(PropertyAlias = "DeAp")]
        public bool DefaultApplication
        {
            get { return defaultApplication; }
            set { SetValuePersistent(ref defaultApplication, value); }
        }

        [DefaultValue(false)]
        [ModelProperty(PropertyAlias = "KeBaIn")]
        public bool KeepBadIngredientsOrDefault
        {
            // GetRemoveRecipesWithBadExpertRating reads this flag on the default application and
            // suppresses removal when it is true.
            get { return keepBadIngredients; }
            set { SetValuePersistent(ref keepBadIngredients, value); }
        }
    }
}
