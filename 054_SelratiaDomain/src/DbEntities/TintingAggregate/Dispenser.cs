/*
 * Persists one dispenser's configuration: type, driver and name strings, shot settings, integer
 * codes for the missing-ingredient action and formulation type, a dispenser-specific string, site,
 * modification date and multiplier. It also owns two link collections to colorant sets and
 * ingredients. Every scalar is nullable, so an unset value stays null rather than becoming zero,
 * and each setter passes its property name to SetValuePersistent. Callers attach
 * Dispenser_ColorantSet and Dispenser_Ingredient rows through the lazily created collections.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using System;

namespace Selratia.Domain.DbEntities.TintingAggregate
{
    public class Dispenser : ModelBase
    {
        private string dispenserType;
        private string dispenserDriver;
        private string dispenserName;
        /// <summary>
        /// ShotFraction is an integer, while the volume, round-off and minimum are doubles; all
        /// four can be null independently.
        /// </summary>
        private double? shotVolume;
        private int? shotFraction;
        private double? shotRoundOff;
        private double? minimumShots;
        /// <summary>
        /// Both of these codes are stored as raw ints with no enum applied, so this class accepts
        /// any integer.
        /// </summary>
        private int? ingredientMissingAction;
        /// <summary>
        /// Stored as one free-form string; this class does not parse it.
        /// </summary>
        private string dispenserSpecific;
        private int? formulationType;
        private string site;
        private DateTime? modificationDate;
        private double? multiplier;

        private ManualTrackingCollection<Dispenser_ColorantSet> dispenserColorantSet;
        private ManualTrackingCollection<Dispenser_Ingredient> dispenserIngredient;

        [ModelProperty(PropertyAlias = "DiTy")]
        public string DispenserType
        {
            get { return dispenserType; }
            set { SetValuePersistent(ref dispenserType, value, nameof(DispenserType)); }
        }

        [ModelProperty(PropertyAlias = "DiDr")]
        public string DispenserDriver
        {
            get { return dispenserDriver; }
            set { SetValuePersistent(ref dispenserDriver, value, nameof(DispenserDriver)); }
        }

        [ModelProperty(PropertyAlias = "DiNa")]
        public string DispenserName
        {
            get { return dispenserName; }
            set { SetValuePersistent(ref dispenserName, value, nameof(DispenserName)); }
        }

        [ModelProperty(PropertyAlias = "ShVo")]
        public double? ShotVolume
        {
            get { return shotVolume; }
            set { SetValuePersistent(ref shotVolume, value, nameof(ShotVolume)); }
        }

        [ModelProperty(PropertyAlias = "ShFr")]
        public int? ShotFraction
        {
            get { return shotFraction; }
            set { SetValuePersistent(ref shotFraction, value, nameof(ShotFraction)); }
        }

        [ModelProperty(PropertyAlias = "ShRoOf")]
        public double? ShotRoundOff
        {
            get { return shotRoundOff; }
            set { SetValuePersistent(ref shotRoundOff, value, nameof(ShotRoundOff)); }
        }

        [ModelProperty(PropertyAlias = "MiSh")]
        public double? MinimumShots
        {
            get { return minimumShots; }
            set { SetValuePersistent(ref minimumShots, value, nameof(MinimumShots)); }
        }

        [ModelProperty(PropertyAlias = "InMiAc")]
        public int? IngredientMissingAction
        {
            get { return ingredientMissingAction; }
            set { SetValuePersistent(ref ingredientMissingAction, value, nameof(IngredientMissingAction)); }
        }

        [ModelProperty(PropertyAlias = "DiSp")]
        public string DispenserSpecific
        {
            get { return dispenserSpecific; }
            set { SetValuePersistent(ref dispenserSpecific, value, nameof(DispenserSpecific)); }
        }

        [ModelProperty(PropertyAlias = "FoTy")]
        public int? FormulationType
        {
            get { return formulationType; }
            set { SetValuePersistent(ref formulationType, value, nameof(FormulationType)); }
        }

        [ModelProperty(PropertyAlias = "Si")]
        public string Site
        {
            get
            {
                return site;
            }
            set
            {
                SetValuePersistent(ref site, value, nameof(Site));
            }
        }

        /// <summary>
        /// Declared with new, so reading ModificationDate through a ModelBase-typed reference does
        /// not reach this field.
        /// </summary>
        [ModelProperty(PropertyAlias = "MoDa")]
        public new DateTime? ModificationDate
        {
            get
            {
                return modificationDate;
            }
            set
            {
                SetValuePersistent(ref modificationDate, value, nameof(ModificationDate));
            }
        }
        
        /// <summary>
        /// Nullable, so null stays distinct from 0 or 1, and callers reading it must pick their own
        /// default.
        /// </summary>
        [ModelProperty(PropertyAlias = "Mu")]
        public double? Multiplier
        {
            get
            {
                return multiplier;
            }
            set
            {
                SetValuePersistent(ref multiplier, value, nameof(Multiplier));
            }
        }

        /// <summary>
        /// Unlike SharedBlob's collections, these links are marked ModelProperty rather than
        /// ReverseNavigationProperty. The getter uses ?? to create the collection once and then
        /// returns that same instance.
        /// </summary>
        [ModelProperty(PropertyAlias = "DiCoSe")]
        public virtual ManualTrackingCollection<Dispenser_ColorantSet> DispenserColorantSet
        {
            get { return dispenserColorantSet ?? (dispenserColorantSet = new ManualTrackingCollection<Dispenser_ColorantSet>()); }
        }

        [ModelProperty(PropertyAlias = "DiIn")]
        public virtual ManualTrackingCollection<Dispenser_Ingredient> DispenserIngredient
        {
            get { return dispenserIngredient ?? (dispenserIngredient = new ManualTrackingCollection<Dispenser_Ingredient>()); }
        }
    }
}
