/*
 * A link row between a dispenser and an ingredient that adds a per-dispenser code and an integer
 * dispense type. Foreign keys and scalars go through SetValuePersistent, the two navigation
 * references go through SetValue, and nothing in this class keeps a key equal to its navigation's
 * Oid.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Abstractions.Interfaces;
using System;

namespace Selratia.Domain.DbEntities.TintingAggregate
{
    public class Dispenser_Ingredient : ModelBase, ICloneableDetailEntity
    {
        private Guid? dispenserOid;
        private Guid? ingredientOid;
        private string code;
        /// <summary>
        /// Stored as a raw int with no enum applied.
        /// </summary>
        private int? ingredientDispenseType;

        private Dispenser dispenser;
        private Ingredient ingredient;

        [ModelProperty(PropertyAlias = "DiOi")]
        public Guid? DispenserOid
        {
            set { SetValuePersistent(ref dispenserOid, value, nameof(DispenserOid)); }
            get { return dispenserOid; }
        }

        [ModelProperty(PropertyAlias = "InOi")]
        public Guid? IngredientOid
        {
            set { SetValuePersistent(ref ingredientOid, value, nameof(IngredientOid)); }
            get { return ingredientOid; }
        }

        [ModelProperty(PropertyAlias = "Co")]
        public string Code
        {
            get { return code; }
            set { SetValuePersistent(ref code, value, nameof(Code)); }
        }

        [ModelProperty(PropertyAlias = "InDiTy")]
        public int? IngredientDispenseType
        {
            get { return ingredientDispenseType; }
            set { SetValuePersistent(ref ingredientDispenseType, value, nameof(IngredientDispenseType)); }
        }

        [ReverseNavigationProperty(PropertyAlias = "Di")]
        public virtual Dispenser Dispenser
        {
            set { SetValue(ref dispenser, value, nameof(Dispenser)); }
            get { return dispenser; }
        }

        [ReverseNavigationProperty(PropertyAlias = "In")]
        public virtual Ingredient Ingredient
        {
            set { SetValue(ref ingredient, value, nameof(Ingredient)); }
            get { return ingredient; }
        }

        /// <summary>
        /// Assigns a new sequential Guid and, if asked, marks the row Added. Unlike
        /// Dispenser_ColorantSet, it keeps the Dispenser reference, so a clone still points at the
        /// source dispenser object until the caller changes it.
        /// </summary>
        public void CreateNewGuids(bool setTrackingStateAdded)
        {
            Oid = Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid();
            if (setTrackingStateAdded)
                TrackingState = TrackingState.Added;
        }

        /// <summary>
        /// The body is empty, so export leaves both navigation references and both keys untouched.
        /// </summary>
        public void UncoupleItemsForExport()
        {
        }
    }
}
