/*
 * Holds one ingredient line of a sample's solid recipe as a change-tracked model. Each property
 * writes through a ModelBase setter and carries an attribute with a short property alias. Most
 * quantities are nullable, and the typed accessors give them to the recipe interfaces with a
 * default chosen per member: 0, 1, NaN, OFF, or a configured viscosity unit. Two enum-driven
 * dispatchers, keyed by SolidRecipePropertyName and AmountTypeEnum, reach the same amount and
 * addition fields, so callers can treat ink, formulation and concentration values generically.
 * SetSample links the owning Sample and keeps SampleOid in step with it, and CreateNewGuids gives
 * a cloned line a fresh identity.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Framework.SequentialGuids;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Specify.Domain.Models.SampleAggregate;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.DbEntities.SampleAggregate
{    
    /// <summary>
    /// One ingredient row of a sample. Its quantities stay null until they are set, so each getter
    /// method decides what an unset value reads as.
    /// </summary>
    public class SolidRecipe : ModelBase, ISolidRecipe, ICloneableDetailEntity
    {
        /// <summary>
        /// Each field backs exactly one property below and is written only through that property's
        /// setter, so every change goes through ModelBase's SetValue or SetValuePersistent.
        /// </summary>
        private Guid sampleOid;
        private int sequence;
        private Guid ingredientOid;
        private IngredientType ingredientType;
        /// <summary>
        /// This is the only string field that starts as an empty string. The other string fields
        /// start as null until they are assigned.
        /// </summary>
        private string ingredientName = string.Empty;
        private double? concentration;
        private double? volumetricContent;
        private double? formulationConcentration;
        /// <summary>
        /// GetAddition and SetAddition use this field as the addition that pairs with
        /// formulationConcentration, in the same way the ink fields pair an Amount with an
        /// Addition.
        /// </summary>
        private double? formulationConcentration1;
        private string supplier;
        private int? expertRating;
        private double? ingredientBindConc;
        private double? ingredientConc;
        private double? ingredientDensity;
        private string hyperLink;
        private double? physicalSampleConcentration;
        private double? viscosity;
        private double? solvConc;
        private double? inkConc;
        private VISCOSITY_UNIT? unit;
        private double? heavyInkViscosity;
        private double? pRInkAmount;
        private double? pRInkAddition;
        private double? inkPasteConc;
        private double? inkTechBinderConc;
        private double? heavyInkAmount;
        private double? heavyInkAddition;
        private double? pasteInkAmount;
        private double? pasteInkAddition;
        private bool? isFixed;
        private decimal? ingredientPrice;
        private string colorIndex;
        private string colorPreview;
        private ColorGroup? ingredientColorGroup;
        private double? concentrationFactor;
        private string productCode;
        private double? minimumConcentration;
        private double? maximumConcentration;
        private double? fixedConcentration;
        private string lotNo;
        private string comment;
        private bool? fixFormulationConcentration;
        /// <summary>
        /// Navigation to the owning sample. Assigning the Sample property alone does not update
        /// sampleOid; SetSample does both.
        /// </summary>
        private Sample sample;

        /// <summary>
        /// Identifier of the owning sample. SetSample copies it from the Sample it is given, but
        /// only when that Sample is not null.
        /// </summary>
        [ModelProperty(PropertyAlias = "SaOi")]
        public Guid SampleOid
        {
            get => sampleOid;
            set => SetValuePersistent(ref sampleOid, value);
        }

        /// <summary>
        /// Position of this row within its sample, also exposed through GetSequence and
        /// SetSequence.
        /// </summary>
        [ModelProperty(PropertyAlias = "Se")]
        public int Sequence
        {
            get => sequence;
            set => SetValuePersistent(ref sequence, value);
        }

        [ModelProperty(PropertyAlias = "InOi")]
        public Guid IngredientOid
        {
            get => ingredientOid;
            set => SetValuePersistent(ref ingredientOid, value);
        }

        [ModelProperty(PropertyAlias = "InTy")]
        public IngredientType IngredientType
        {
            get => ingredientType;
            set => SetValuePersistent(ref ingredientType, value);
        }

        [ModelProperty(PropertyAlias = "InNa")]
        public string IngredientName
        {
            get => ingredientName;
            set => SetValuePersistent(ref ingredientName, value);
        }

        /// <summary>
        /// Mass-based content. It is the Concentration amount for GetAmount and SetAmount, and the
        /// non-volumetric branch of GetContent, GetContentOrThrow and SetContent.
        /// </summary>
        [ModelProperty(PropertyAlias = "Con")]
        public double? Concentration
        {
            get => concentration;
            set
            {
                SetValuePersistent(ref concentration, value);
            }
        }
        
        /// <summary>
        /// Volumetric counterpart of Concentration. It is selected when the isVolumetric argument
        /// of GetContent, GetContentOrThrow or SetContent is true.
        /// </summary>
        [Transient(PropertyAlias = "VoCo")]
        public double? VolumetricContent
        {
            get => volumetricContent;
            set
            {
                SetValue(ref volumetricContent, value);
            }
        }

        [ModelProperty(PropertyAlias = "FoCo")]
        public double? FormulationConcentration
        {
            get => formulationConcentration;
            set => SetValuePersistent(ref formulationConcentration, value);
        }

        /// <summary>
        /// Read and written as the Formulation "addition" by GetAddition and SetAddition, and by
        /// the FormulationConcentration1 case of GetProperty and SetProperty.
        /// </summary>
        [ModelProperty(PropertyAlias = "FoCo1")]
        public double? FormulationConcentration1
        {
            get => formulationConcentration1;
            set => SetValuePersistent(ref formulationConcentration1, value);
        }

        [Transient(PropertyAlias = "Su")]
        public string Supplier
        {
            get => supplier;
            set => SetValue(ref supplier, value);
        }

        /// <summary>
        /// Stored as a plain int. GetExpertSystemRatingOrDefault casts it to EXPERTSYSTEM_RATING
        /// and reads null as OFF.
        /// </summary>
        [ModelProperty(PropertyAlias = "ExRa")]
        public int? ExpertRating
        {
            get => expertRating;
            set => SetValuePersistent(ref expertRating, value);
        }

        [ModelProperty(PropertyAlias = "InBiCo")]
        public double? IngredientBindConc
        {
            get => ingredientBindConc;
            set => SetValuePersistent(ref ingredientBindConc, value);
        }

        [ModelProperty(PropertyAlias = "IngCon")]
        public double? IngredientConc
        {
            get => ingredientConc;
            set => SetValuePersistent(ref ingredientConc, value);
        }

        /// <summary>
        /// When this is unset, GetIngredientDensityOrDefault reads it as 1 rather than 0, so a
        /// missing density leaves a multiplication unchanged and does not cause a division by zero.
        /// </summary>
        [ModelProperty(PropertyAlias = "InDe")]
        public double? IngredientDensity
        {
            get => ingredientDensity;
            set => SetValuePersistent(ref ingredientDensity, value);
        }

        [Transient(PropertyAlias = "HyLi")]
        public string HyperLink
        {
            get => hyperLink;
            set => SetValue(ref hyperLink, value);
        }

        [Transient(PropertyAlias = "PhSaCo")]
        public double? PhysicalSampleConcentration
        {
            get => physicalSampleConcentration;
            set => SetValue(ref physicalSampleConcentration, value);
        }

        /// <summary>
        /// Unset viscosity reads as NaN through GetViscosityOrDefault. This keeps "unknown" apart
        /// from a real value of 0.
        /// </summary>
        [ModelProperty(PropertyAlias = "Vi")]
        public double? Viscosity
        {
            get => viscosity;
            set => SetValuePersistent(ref viscosity, value);
        }

        [ModelProperty(PropertyAlias = "SoCo")]
        public double? SolvConc
        {
            get => solvConc;
            set => SetValuePersistent(ref solvConc, value);
        }

        [ModelProperty(PropertyAlias = "InkCon")]
        public double? InkConc
        {
            get => inkConc;
            set => SetValuePersistent(ref inkConc, value);
        }

        /// <summary>
        /// Both null and VISCOSITY_UNIT.undefined count as "no unit" in GetViscosityUnitOrDefault,
        /// which then falls back to the configured default unit.
        /// </summary>
        [ModelProperty(PropertyAlias = "Un")]
        public VISCOSITY_UNIT? Unit
        {
            get => unit;
            set => SetValuePersistent(ref unit, value);
        }

        [Transient(PropertyAlias = "HeInVi")]
        public double? HeavyInkViscosity
        {
            get => heavyInkViscosity;
            set => SetValuePersistent(ref heavyInkViscosity, value);
        }

        /// <summary>
        /// The print-ready ink amount. GetAmount and SetAmount reach it through PrintReadyInk, and
        /// GetProperty and SetProperty reach it through PrInkAmount.
        /// </summary>
        [Transient(PropertyAlias = "PrInAm")]
        public double? PrInkAmount
        {
            get => pRInkAmount;
            set => SetValuePersistent(ref pRInkAmount, value);
        }

        [Transient(PropertyAlias = "PrInAd")]
        public double? PrInkAddition
        {
            get => pRInkAddition;
            set => SetValuePersistent(ref pRInkAddition, value);
        }

        [ModelProperty(PropertyAlias = "InPaCo")]
        public double? InkPasteConc
        {
            get => inkPasteConc;
            set => SetValuePersistent(ref inkPasteConc, value);
        }

        [Transient(PropertyAlias = "InTeBiCo")]
        public double? InkTechBinderConc
        {
            get => inkTechBinderConc;
            set => SetValuePersistent(ref inkTechBinderConc, value);
        }

        [Transient(PropertyAlias = "HeInAm")]
        public double? HeavyInkAmount
        {
            get => heavyInkAmount;
            set => SetValuePersistent(ref heavyInkAmount, value);
        }

        [Transient(PropertyAlias = "HeInAd")]
        public double? HeavyInkAddition
        {
            get => heavyInkAddition;
            set => SetValuePersistent(ref heavyInkAddition, value);
        }

        [Transient(PropertyAlias = "PaInAm")]
        public double? PasteInkAmount
        {
            get => pasteInkAmount;
            set => SetValuePersistent(ref pasteInkAmount, value);
        }

        [Transient(PropertyAlias = "PaInAd")]
        public double? PasteInkAddition
        {
            get => pasteInkAddition;
            set => SetValuePersistent(ref pasteInkAddition, value);
        }

        [ModelProperty(PropertyAlias = "IsFi")]
        public bool? IsFixed
        {
            get => isFixed;
            set => SetValuePersistent(ref isFixed, value);
        }

        [ModelProperty(PropertyAlias = "InPr")]
        public decimal? IngredientPrice
        {
            get => ingredientPrice;
            set => SetValuePersistent(ref ingredientPrice, value);
        }

        [ModelProperty(PropertyAlias = "CoIn")]
        public string ColorIndex
        {
            get => colorIndex;
            set => SetValuePersistent(ref colorIndex, value);
        }

        [ModelProperty(PropertyAlias = "CoPr")]
        public string ColorPreview
        {
            get => colorPreview;
            set => SetValuePersistent(ref colorPreview, value);
        }

        /// <summary>
        /// When this is null, GetIngredientColorGroup returns the enum's default, which is the
        /// member with value 0.
        /// </summary>
        [ModelProperty(PropertyAlias = "InCoGr")]
        public ColorGroup? IngredientColorGroup
        {
            get => ingredientColorGroup;
            set => SetValuePersistent(ref ingredientColorGroup, value);
        }

        /// <summary>
        /// Multiplier that reads as 1 when unset, both in GetConcentrationFactorOrDefault and after
        /// SetDefaultConcentrationFactorIfIsNull stores it.
        /// </summary>
        [Transient(PropertyAlias = "CoFa")]
        public double? ConcentrationFactor
        {
            get => concentrationFactor;
            set => SetValue(ref concentrationFactor, value);
        }

        [ModelProperty(PropertyAlias = "PrCo")]
        public string ProductCode
        {
            get => productCode;
            set => SetValuePersistent(ref productCode, value);
        }

        [Transient(PropertyAlias = "MiCo")]
        public double? MinimumConcentration
        {
            get => minimumConcentration;
            set => SetValuePersistent(ref minimumConcentration, value);
        }

        [Transient(PropertyAlias = "MaCo")]
        public double? MaximumConcentration
        {
            get => maximumConcentration;
            set => SetValue(ref maximumConcentration, value);
        }

        [Transient(PropertyAlias = "FiCo")]
        public double? FixedConcentration
        {
            get => fixedConcentration;
            set => SetValue(ref fixedConcentration, value);
        }

        /// <summary>
        /// GetLotNo turns a null lot number into an empty string. GetComment does no such mapping
        /// for Comment.
        /// </summary>
        [ModelProperty(PropertyAlias = "LoNo")]
        public string LotNo
        {
            get => lotNo;
            set => SetValuePersistent(ref lotNo, value);
        }

        [ModelProperty(PropertyAlias = "Com")]
        public string Comment
        {
            get => comment;
            set => SetValuePersistent(ref comment, value);
        }

        [ModelProperty(PropertyAlias = "FiFoCo")]
        public bool? FixFormulationConcentration
        {
            get => fixFormulationConcentration;
            set => SetValuePersistent(ref fixFormulationConcentration, value);
        }

        #region Relationships
        [ReverseNavigationProperty(PropertyAlias = "St")]
        public virtual Sample Sample
        {
            get => sample;
            set => SetValue(ref sample, value);
        }

        /// <summary>
        /// Assigns the navigation first, then copies its Oid into SampleOid. Passing null clears
        /// Sample but leaves the previous SampleOid in place.
        /// </summary>
        public void SetSample(Sample newSample)
        {
            Sample = newSample;

            if (newSample != null)
            {
                this.SampleOid = newSample.Oid;
            }
        }
        #endregion

        #region ISlimSolidRecipe & ISolidRecipe

        /// <summary>
        /// Generic setter keyed by name. It covers the nine amount, addition, formulation and
        /// concentration values, and any other name throws ApplicationException with that name in
        /// the message. For example, SetProperty(2.5, SolidRecipePropertyName.HeavyInkAddition)
        /// sets HeavyInkAddition to 2.5. Null is allowed and clears the value.
        /// </summary>
        public void SetProperty(double? value, SolidRecipePropertyName propertyName)
        {
            switch (propertyName)
            {
                case SolidRecipePropertyName.PasteInkAmount:
                    this.PasteInkAmount = value;
                    break;
                case SolidRecipePropertyName.HeavyInkAmount:
                    this.HeavyInkAmount = value;
                    break;
                case SolidRecipePropertyName.PrInkAmount:
                    this.PrInkAmount = value;
                    break;

                case SolidRecipePropertyName.FormulationConcentration:
                    this.FormulationConcentration = value;
                    break;
                case SolidRecipePropertyName.FormulationConcentration1:
                    this.FormulationConcentration1 = value;
                    break;

                case SolidRecipePropertyName.PasteInkAddition:
                    this.PasteInkAddition = value;
                    break;
                case SolidRecipePropertyName.HeavyInkAddition:
                    this.HeavyInkAddition = value;
                    break;
                case SolidRecipePropertyName.PrInkAddition:
                    this.PrInkAddition = value;
                    break;
                case SolidRecipePropertyName.Concentration:
                    this.Concentration = value;
                    break;
                default:
                    throw new ApplicationException("The given SolidRecipePropertyName is not valid: " + propertyName);
            }
        }
        /// <summary>
        /// Mirror of SetProperty over the same nine names. It returns the raw nullable value with
        /// no default applied, unlike GetAmount and GetAddition.
        /// </summary>
        public double? GetProperty(SolidRecipePropertyName propertyName)
        {
            switch (propertyName)
            {
                case SolidRecipePropertyName.PasteInkAmount:
                    return this.PasteInkAmount;
                case SolidRecipePropertyName.HeavyInkAmount:
                    return this.HeavyInkAmount;
                case SolidRecipePropertyName.PrInkAmount:
                    return this.PrInkAmount;

                case SolidRecipePropertyName.FormulationConcentration:
                    return this.FormulationConcentration;
                case SolidRecipePropertyName.FormulationConcentration1:
                    return this.FormulationConcentration1;

                case SolidRecipePropertyName.PasteInkAddition:
                    return this.PasteInkAddition;
                case SolidRecipePropertyName.HeavyInkAddition:
                    return this.HeavyInkAddition;
                case SolidRecipePropertyName.PrInkAddition:
                    return this.PrInkAddition;
                case SolidRecipePropertyName.Concentration:
                    return this.Concentration;
                default:
                    throw new ApplicationException("The given SolidRecipePropertyName is not valid: " + propertyName);
            }
        }
        /// <summary>
        /// Returns the main amount for the given amount type. A null value reads as 0, so an unset
        /// HeavyInkAmount yields 0 and not NaN. An enum value without a case throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public double GetAmount(AmountTypeEnum amountType)
        {
            switch (amountType)
            {
                case AmountTypeEnum.Concentration:
                    return this.Concentration.GetValueOrDefault();
                case AmountTypeEnum.Formulation:
                    return this.FormulationConcentration.GetValueOrDefault();
                case AmountTypeEnum.HeavyInk:
                    return this.HeavyInkAmount.GetValueOrDefault();
                case AmountTypeEnum.PasteInk:
                    return this.PasteInkAmount.GetValueOrDefault();
                case AmountTypeEnum.PrintReadyInk:
                    return this.PrInkAmount.GetValueOrDefault();
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(amountType), amountType, null);
            }
        }
        /// <summary>
        /// Writes one of the same five fields that GetAmount reads. Because the parameter is a
        /// non-nullable double, this method can never clear a value; use SetProperty with null for
        /// that.
        /// </summary>
        public void SetAmount(double val, AmountTypeEnum amountType)
        {
            switch (amountType)
            {
                case AmountTypeEnum.Concentration:
                    this.Concentration = val;
                    break;
                case AmountTypeEnum.Formulation:
                    this.FormulationConcentration = val;
                    break;
                case AmountTypeEnum.HeavyInk:
                    this.HeavyInkAmount = val;
                    break;
                case AmountTypeEnum.PasteInk:
                    this.PasteInkAmount = val;
                    break;
                case AmountTypeEnum.PrintReadyInk:
                    this.PrInkAmount = val;
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(amountType), amountType, null);
            }
        }
        /// <summary>
        /// Returns the addition that pairs with each amount type, and null reads as 0. Formulation
        /// maps to FormulationConcentration1. Concentration has no addition, so it throws
        /// InvalidOperationException instead of returning 0.
        /// </summary>
        public double GetAddition(AmountTypeEnum amountType)
        {
            switch (amountType)
            {
                case AmountTypeEnum.Concentration:
                    throw new System.InvalidOperationException("No Addition for Concentration!");
                case AmountTypeEnum.Formulation:
                    return this.FormulationConcentration1.GetValueOrDefault();
                case AmountTypeEnum.HeavyInk:
                    return this.HeavyInkAddition.GetValueOrDefault();
                case AmountTypeEnum.PasteInk:
                    return this.PasteInkAddition.GetValueOrDefault();
                case AmountTypeEnum.PrintReadyInk:
                    return this.PrInkAddition.GetValueOrDefault();
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(amountType), amountType, null);
            }
        }
        /// <summary>
        /// Write-side counterpart of GetAddition. It has the same mapping, including the
        /// InvalidOperationException for Concentration.
        /// </summary>
        public void SetAddition(double val, AmountTypeEnum amountType)
        {
            switch (amountType)
            {
                case AmountTypeEnum.Concentration:
                    throw new System.InvalidOperationException("No Addition for Concentration!");
                case AmountTypeEnum.Formulation:
                    this.FormulationConcentration1 = val;
                    break;
                case AmountTypeEnum.HeavyInk:
                    this.HeavyInkAddition = val;
                    break;
                case AmountTypeEnum.PasteInk:
                    this.PasteInkAddition = val;
                    break;
                case AmountTypeEnum.PrintReadyInk:
                    this.PrInkAddition = val;
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(amountType), amountType, null);
            }
        }
        public IngredientType GetIngredientType()
        {
            return IngredientType;
        }
        public string GetColorPreview()
        {
            return ColorPreview;
        }
        #endregion

        #region ICloneableDetailEntity
        /// <summary>
        /// Gives this row a new sequential Oid so that a cloned copy does not share the source's
        /// identity. Passing true also marks the row as Added. SampleOid and Sample are left
        /// unchanged, so the caller re-links the copy to its new parent if needed.
        /// </summary>
        public void CreateNewGuids(bool setTrackingStateAdded)
        {
            this.Oid = SequentialGuidCreator.NewGuid();

            if (setTrackingStateAdded)
                this.TrackingState = TrackingState.Added;
        }
        /// <summary>
        /// This row holds no references that need detaching before export, so the method
        /// intentionally does nothing.
        /// </summary>
        public void UncoupleItemsForExport()
        {
            //NOOP!
        }
        #endregion

        #region ISolidRecipe & ISlimSolidRecipe
        /// <summary>
        /// A null group is returned as the ColorGroup member with value 0.
        /// </summary>
        public ColorGroup GetIngredientColorGroup()
        {
            return this.IngredientColorGroup.GetValueOrDefault();
        }
        /// <summary>
        /// An unset flag reads as false.
        /// </summary>
        public bool GetIsFixedOrDefault()
        {
            return this.IsFixed.GetValueOrDefault();
        }
        public void SetIsFixed(bool newIsFixed)
        {
            this.IsFixed = newIsFixed;
        }
        /// <summary>
        /// An unset flag reads as false, the same as IsFixed.
        /// </summary>
        public bool GetFixFormulationConcentration()
        {
            return this.FixFormulationConcentration.GetValueOrDefault();
        }
        public void SetFixFormulationConcentration(bool newFixFormulationConcentration)
        {
            this.FixFormulationConcentration = newFixFormulationConcentration;
        }
        /// <summary>
        /// Returns an empty string in place of null, so callers can concatenate or compare the
        /// result without a null check.
        /// </summary>
        public string GetLotNo()
        {
            return this.LotNo ?? string.Empty;
        }
        /// <summary>
        /// Unlike GetLotNo, this returns null when no comment is set.
        /// </summary>
        public string GetComment()
        {
            return this.Comment;
        }
        public void SetComment(string newComment)
        {
            this.Comment = newComment;
        }
        #endregion

        public void SetIngredientName(string newIngredientName)
        {
            this.IngredientName = newIngredientName;
        }
        public void SetProductCode(string newProductCode)
        {
            this.ProductCode = newProductCode;
        }
        /// <summary>
        /// Null maps to OFF, and any stored int is cast directly. The cast does no range check, so
        /// a number with no named EXPERTSYSTEM_RATING member comes back as that raw value.
        /// </summary>
        public EXPERTSYSTEM_RATING GetExpertSystemRatingOrDefault()
        {
            if (!ExpertRating.HasValue)
                return EXPERTSYSTEM_RATING.OFF;

            return (EXPERTSYSTEM_RATING)ExpertRating.Value;
        }
        public int GetSequence()
        {
            return this.Sequence;
        }
        public void SetSequence(int newSequence)
        {
            Sequence = newSequence;
        }
        /// <summary>
        /// Unset viscosity reads as NaN, so a calculation that uses it propagates NaN instead of
        /// silently using 0.
        /// </summary>
        public double GetViscosityOrDefault()
        {
            return this.Viscosity.GetValueOrDefault(double.NaN);
        }
        /// <summary>
        /// Reads NaN when unset, the same rule as GetViscosityOrDefault.
        /// </summary>
        public double GetHeavyInkViscosityOrDefault()
        {
            return this.HeavyInkViscosity.GetValueOrDefault(double.NaN);
        }
        /// <summary>
        /// For example, a Unit of null or VISCOSITY_UNIT.undefined returns
        /// Constants.DefaultViscosityUnit, and any other value is returned as stored.
        /// </summary>
        public VISCOSITY_UNIT GetViscosityUnitOrDefault()
        {
            return this.Unit != null && this.Unit != VISCOSITY_UNIT.undefined ? this.Unit.Value : Constants.Constants.DefaultViscosityUnit;
        }
        /// <summary>
        /// Reads NaN when unset, marking the solvent concentration as unknown.
        /// </summary>
        public double GetSolvConcOrDefault()
        {
            return this.SolvConc.GetValueOrDefault(double.NaN);
        }
        /// <summary>
        /// Reads NaN when unset, marking the ink concentration as unknown.
        /// </summary>
        public double GetInkConcOrDefault()
        {
            return this.InkConc.GetValueOrDefault(double.NaN);
        }
        /// <summary>
        /// Reads NaN when unset. By contrast, GetInkPasteConcOrDefault reads its value as 0.
        /// </summary>
        public double GetInkTechBinderConcOrDefault()
        {
            return this.InkTechBinderConc.GetValueOrDefault(double.NaN);
        }
        /// <summary>
        /// Reads the backing field directly and falls back to 1. For example, if ingredientDensity
        /// is null the result is 1.0, and if it is 0.8 the result is 0.8.
        /// </summary>
        public double GetIngredientDensityOrDefault()
        {
            return ingredientDensity.GetValueOrDefault(1);
        }
        /// <summary>
        /// Reads 0 when unset, not NaN.
        /// </summary>
        public double GetInkPasteConcOrDefault()
        {
            return InkPasteConc.GetValueOrDefault();
        }
        public void SetInkPasteConc(double val)
        {
            InkPasteConc = val;
        }
        public void SetInkTechBinderConc(double val)
        {
            InkTechBinderConc = val;
        }
        /// <summary>
        /// Reads 1 when unset, so a missing factor leaves a product unchanged.
        /// </summary>
        public double GetConcentrationFactorOrDefault()
        {
            return ConcentrationFactor.GetValueOrDefault(1);
        }
        /// <summary>
        /// Reads 0 when unset.
        /// </summary>
        public double GetIngredientConcOrDefault()
        {
            return IngredientConc.GetValueOrDefault();
        }
        /// <summary>
        /// Reads 0 when unset.
        /// </summary>
        public double GetIngredientBindConcOrDefault()
        {
            return IngredientBindConc.GetValueOrDefault();
        }
        /// <summary>
        /// Stores the same fallback of 1 that GetConcentrationFactorOrDefault applies, so later
        /// reads of the nullable property also see 1. A factor that is already set, even to 0, is
        /// left as it is.
        /// </summary>
        public void SetDefaultConcentrationFactorIfIsNull()
        {
            if (!ConcentrationFactor.HasValue)
                ConcentrationFactor = 1;
        }
        /// <summary>
        /// Reads 0 when unset.
        /// </summary>
        public double GetFixedConcentrationOrDefault()
        {
            return FixedConcentration.GetValueOrDefault();
        }
        /// <summary>
        /// Chooses VolumetricContent or Concentration by the flag, and either reads NaN when null.
        /// </summary>
        public double GetContent(bool isVolumetric)
        {
            if (isVolumetric)
                return VolumetricContent.GetValueOrDefault(double.NaN);
            else
                return Concentration.GetValueOrDefault(double.NaN);
        }
        /// <summary>
        /// Only the volumetric branch throws, with a NullReferenceException, when the value is
        /// missing. The mass branch still returns NaN for a null Concentration, so the two branches
        /// handle missing data differently.
        /// </summary>
        public double GetContentOrThrow(bool isVolumetric)
        {
            if (isVolumetric)
            {
                if (VolumetricContent == null)
                    throw new NullReferenceException("VolumetricContent was null!");

                return VolumetricContent.Value;
            }

            return Concentration.GetValueOrDefault(double.NaN);
        }
        /// <summary>
        /// Writes the same field that GetContent and GetContentOrThrow read for the same flag, so a
        /// set followed by a get with the same flag round-trips.
        /// </summary>
        public void SetContent(double newContent, bool isVolumetric)
        {
            if (isVolumetric)
                VolumetricContent = newContent;
            else
                Concentration = newContent;
        }

        /// <summary>
        /// Sets SolvConc, which GetSolvConcOrDefault reads back, with NaN when unset.
        /// </summary>
        public void SetSolventConcentration(double newSolventConcentration)
        {
            this.SolvConc = newSolventConcentration;
        }
        public void SetInkConcentration(double newInkConcentration)
        {
            this.InkConc = newInkConcentration;
        }
        public void SetViscosity(double newViscosity)
        {
            this.Viscosity = newViscosity;
        }
        /// <summary>
        /// Storing VISCOSITY_UNIT.undefined here is allowed, but GetViscosityUnitOrDefault will
        /// then report the default unit.
        /// </summary>
        public void SetViscosityUnit(VISCOSITY_UNIT newViscosityUnit)
        {
            this.Unit = newViscosityUnit;
        }
    }
}
