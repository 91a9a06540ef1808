/*
 * Turns the typed rows of the combinatorics-parameter data set into the read-only interfaces the
 * domain reads. Each getter first tests the row's IsXNull flag and substitutes a fixed value for
 * an empty cell, so callers never read an empty cell through its typed property. The only writers
 * are the two optimization-mode properties on SumLimitsRow, which store the enum's int value in a
 * reused column.
 */
using System;
using Selratia.Domain.Constants;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;

/// <summary>
/// The read-only views of the parameter rows, so the data set can be read like the
/// <see cref="CombinatoricsParameters"/> entity. An empty cell reads as the value a loaded entity
/// gets for it (see LoadCombinatoricsParametersHandler): 0, an upper limit of 100, a base amount of
/// 100, constraints enforced.
/// </summary>
public partial class CombinatoricsParametersDS
{
    public partial class IngredientRow : IReadonlyCombiParamIngredient
    {
        Guid IReadonlyCombiParamIngredient.IngredientOid => Ingredient_OID;

        /// <summary>
        /// An empty cell gives 0, the same as an explicit 0, so callers cannot tell an unset
        /// sequence from position 0.
        /// </summary>
        int IReadonlyCombiParamIngredient.Sequence => IsSequenceNull() ? 0 : Sequence;

        double IReadonlyCombiParamIngredient.LowConcLimit => IsLowConcLimitNull() ? 0 : LowConcLimit;

        /// <summary>
        /// Unlike the other limits, an empty upper limit gives 100 rather than 0, so a row with
        /// both limits empty reads as the interval 0 to 100.
        /// </summary>
        double IReadonlyCombiParamIngredient.UpperConcLimit => IsUpperConcLimitNull() ? 100 : UpperConcLimit;

        double IReadonlyCombiParamIngredient.FixConc => IsfixConcNull() ? 0 : fixConc;

        /// <summary>
        /// The &amp;&amp; short-circuits, so the typed InCalculation is read only when the cell
        /// holds a value, and an empty cell reads as false.
        /// </summary>
        public bool GetIsInCalculation() => !IsInCalculationNull() && InCalculation;

        /// <summary>
        /// Concentration reads the fixed concentration; an unknown amount type throws.
        /// </summary>
        public double GetAmount(AmountTypeEnum amountType)
        {
            // Each case tests only its own column's null flag. For example, PasteInk on a row with
            // no PasteInkAmount returns 0 even when fixConc holds a value.
            return amountType switch
            {
                AmountTypeEnum.Concentration => IsfixConcNull() ? 0 : fixConc,
                AmountTypeEnum.Formulation => IsFormulationConcentrationNull() ? 0 : FormulationConcentration,
                AmountTypeEnum.HeavyInk => IsHeavyInkAmountNull() ? 0 : HeavyInkAmount,
                AmountTypeEnum.PasteInk => IsPasteInkAmountNull() ? 0 : PasteInkAmount,
                AmountTypeEnum.PrintReadyInk => IsPRInkAmountNull() ? 0 : PRInkAmount,
                _ => throw new ArgumentOutOfRangeException(nameof(amountType), amountType, null)
            };
        }

        public IngredientTypeSafe GetIngredientTypeSafeOrDefault() =>
            IngredientTypeSafe.FromEnumOrDefault((Selratia.Specify.Domain.Models.ColorantSetAggregate.IngredientType)IngredientType);

        /// <summary>
        /// An empty ColorGroup cell becomes enum value 0 before FromEnum maps it.
        /// </summary>
        public ColorGroupTypeSafe GetColorGroupTypeSafeOrDefault() =>
            ColorGroupTypeSafe.FromEnum((Selratia.Specify.Domain.Models.ColorantSetAggregate.ColorGroup)(IsColorGroupNull() ? 0 : ColorGroup));

        /// <summary>
        /// Reads the same fix column as the explicit Fix property below, and an empty cell means
        /// not fixed.
        /// </summary>
        public bool IsConcentrationFixed() => !IsfixNull() && fix;

        public bool IsIngredientFixed() => !IsFixFormulationConcentrationNull() && FixFormulationConcentration;

        bool IReadonlyCombiParamIngredient.Pot1 => !IsPot1Null() && Pot1;

        bool IReadonlyCombiParamIngredient.Pot2 => !IsPot2Null() && Pot2;

        bool IReadonlyCombiParamIngredient.Pot3 => !IsPot3Null() && Pot3;

        bool IReadonlyCombiParamIngredient.Fix => !IsfixNull() && fix;

        /// <summary>
        /// This is the only nullable member: an empty cell stays null instead of collapsing to
        /// false, so callers can tell unset from false.
        /// </summary>
        bool? IReadonlyCombiParamIngredient.FixFormulationConcentration => IsFixFormulationConcentrationNull() ? null : FixFormulationConcentration;

        decimal IReadonlyCombiParamIngredient.Price => IsPriceNull() ? 0 : Price;
    }

    public partial class AttachedIngredientRow : IReadOnlyAttachedIngredient
    {
        Guid IReadOnlyAttachedIngredient.ParentIngredientOid => ParentIngredient_OID;

        Guid IReadOnlyAttachedIngredient.IngredientOid => Ingredient_OID;

        double IReadOnlyAttachedIngredient.Ratio => IsRatioNull() ? 0 : Ratio;

        double IReadOnlyAttachedIngredient.ParentPercentage => IsParentPercentageNull() ? 0 : ParentPercentage;
    }

    public partial class SumLimitsRow : ISumLimits
    {
        /// <summary>
        /// An empty unit cell is cast as enum value 0.
        /// </summary>
        public MIN_MAX_UNIT GetMinMaxUnit() => (MIN_MAX_UNIT)(IsMinMaxUnitNull() ? 0 : MinMaxUnit);

        public double GetMinMaxBaseAmount() => IsMinMaxBaseAmountNull() ? 100 : MinMaxBaseAmount;

        /// <summary>
        /// Stored in the NumberOfBinderLimits column.
        /// </summary>
        public PIGMENT_OPTIMIZATION_MODE BinderLimitsOptimizationMode
        {
            // The mode is stored in the int column NumberOfBinderLimits. The getter casts the int
            // back to the enum, and an empty cell gives enum value 0.
            get => (PIGMENT_OPTIMIZATION_MODE)(IsNumberOfBinderLimitsNull() ? 0 : NumberOfBinderLimits);
            // Writing stores the enum's int value, so a later read of NumberOfBinderLimits returns
            // that int.
            set => NumberOfBinderLimits = (int)value;
        }

        /// <summary>
        /// Stored in the NumberOfColorantLimits column.
        /// </summary>
        public PIGMENT_OPTIMIZATION_MODE ColorantLimitsOptimizationMode
        {
            get => (PIGMENT_OPTIMIZATION_MODE)(IsNumberOfColorantLimitsNull() ? 0 : NumberOfColorantLimits);
            set => NumberOfColorantLimits = (int)value;
        }

        /// <summary>
        /// The || makes an empty cell read as true, so the value is false only when the column
        /// explicitly holds false.
        /// </summary>
        bool ISumLimits.EnforceConstraintsInCorrection => IsEnforceConstraintsInCorrectionNull() || EnforceConstraintsInCorrection;

        double ISumLimits.ColorantsLower => IsColorantsLowerNull() ? 0 : ColorantsLower;

        double ISumLimits.ColorantsUpper => IsColorantsUpperNull() ? 0 : ColorantsUpper;
    }

    public partial class LeftoversRow : IReadOnlyLeftover
    {
        public Guid GetInkLeftoverOid() => InkLeftoverOid;

        public double GetAmount() => IsAmountNull() ? 0 : Amount;

        /// <summary>
        /// Location keeps null for an empty cell instead of substituting a value.
        /// </summary>
        public string GetLocation() => IsLocationNull() ? null : Location;
    }

    public partial class LeftoverIngredientRow : IReadOnlyLeftoverIngredient
    {
        public Guid GetLeftoversOid() => LeftoversOid;

        public Guid GetIngredientOid() => Ingredient_OID;

        public double GetAmount() => IsAmountNull() ? 0 : Amount;
    }
}
