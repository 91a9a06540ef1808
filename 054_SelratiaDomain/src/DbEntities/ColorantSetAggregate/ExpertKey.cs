/*
 * An expert key record: a text key, an optional EXPERT_LIMITKIND, an optional default value and a
 * memo, each stored through SetValuePersistent. Expert options and ingredients reach it through
 * ExpertOption_ExpertKey and Ingredient_ExpertKey link rows. This type only exposes those
 * collections and holds no logic of its own.
 */
using Selratia.Domain.Abstractions.Tracking;
using System;

namespace Selratia.Domain.DbEntities.ColorantSetAggregate
{
    public class ExpertKey : ModelBase, IReadOnlyExpertKey
    {
        #region PersistentProperties

        private String expertKey1;
        private Selratia.Domain.Constants.EXPERT_LIMITKIND? limitKind;
        /// <summary>
        /// Nullable, so "no default given" stays distinct from a default of 0.
        /// </summary>
        private double? defaultValue;
        private String memo;

        #endregion PersistentProperties

        #region Navigation properties

        private ManualTrackingCollection<ExpertOption_ExpertKey> expertOptionExpertKey;
        private ManualTrackingCollection<Ingredient_ExpertKey> ingredientExpertKey;

        #endregion Navigation properties

        #region ModelProperties

        [Domain.Abstractions.ModelProperty(PropertyAlias = "ExKe1")]
        public String ExpertKey1
        {
            get { return expertKey1; }
            set { SetValuePersistent(ref expertKey1, value); }
        }

        [Domain.Abstractions.ModelProperty(PropertyAlias = "LiKi")]
        public Selratia.Domain.Constants.EXPERT_LIMITKIND? LimitKind
        {
            get { return limitKind; }
            set { SetValuePersistent(ref limitKind, value); }
        }

        [Domain.Abstractions.ModelProperty(PropertyAlias = "DeVa")]
        public double? DefaultValue
        {
            get { return defaultValue; }
            set { SetValuePersistent(ref defaultValue, value); }
        }

        [Domain.Abstractions.ModelProperty(PropertyAlias = "Me")]
        public String Memo
        {
            get { return memo; }
            set { SetValuePersistent(ref memo, value); }
        }

        [Domain.Abstractions.ReverseNavigationProperty(PropertyAlias = "ExOpExKe")]
        public virtual ManualTrackingCollection<ExpertOption_ExpertKey> ExpertOption_ExpertKey
        {
            // The collection is created on first read and reused afterwards, so this getter never
            // returns null. A key with no links shows an empty collection. The
            // Ingredient_ExpertKey getter below behaves the same way.
            get { return this.expertOptionExpertKey ??= []; }
        }

        [Domain.Abstractions.ReverseNavigationProperty(PropertyAlias = "InExKe")]
        public virtual ManualTrackingCollection<Ingredient_ExpertKey> Ingredient_ExpertKey
        {
            get { return this.ingredientExpertKey ??= []; }
        }

        #endregion ModelProperties

        #region Constructors

        public ExpertKey()
            : base()
        {

        }

        #endregion Constructors
    }
}
