using System.Collections.Generic;
using System.Data;
using System.Linq;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Extensions;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Biz.Datasets {
    // Hand-kept: ingredient, viscosity and optical data rows read as the Ingredient, Viscosity and
    // OpticalData entities read themselves; a null column gives null unless the entity gives a
    // default.
    public partial class ColorantSetDS {
        public partial class IngredientRow : IReadOnlyCommonIngredient {
            public ColorGroupTypeSafe ColorGroupTypeSafe => this.GetColorGroupOrDefault();

            public string GetDisplayColorOverWhiteBlack() => this.IsDisplayColorOverWhiteBlackNull() ? null : this.DisplayColorOverWhiteBlack;

            public void SetDisplayColorOverWhiteBlack(string newPreview) => this.DisplayColorOverWhiteBlack = newPreview;

            /// <summary>
            /// Never null; a missing name is empty.
            /// </summary>
            public string GetName() => this.IsNameNull() ? "" : this.Name;

            /// <summary>
            /// Never null; a missing product code is empty.
            /// </summary>
            public string GetProductCode() => this.IsProductCodeNull() ? "" : this.ProductCode;

            /// <summary>
            /// The trade name, or the name when there is no trade name.
            /// </summary>
            public string GetTradeNameOrName() =>
                this.IsTradeNameNull() || string.IsNullOrEmpty(this.TradeName) ? (this.IsNameNull() ? null : this.Name) : this.TradeName;

            /// <summary>
            /// As the entity: approved (a missing approval counts as approved) and the given
            /// visibility is not Hidden; null stands for the default visibility.
            /// </summary>
            public bool IsAllowedInCalculation(IngredientUserGroupVisibility visibility) =>
                this.GetApprovedOrDefault() && (visibility ?? IngredientUserGroupVisibility.Default()) != IngredientUserGroupVisibility.Hidden;

            public IEnumerable<IReadOnlyCommonViscosity> GetViscosityEnumerable() =>
                this.GetViscosityRows().Where(r => r.RowState != DataRowState.Deleted);

            IngredientType IReadOnlyCommonIngredient.IngredientType => this.IsIngredientTypeNull() ? default : (IngredientType)this.IngredientType;

            ColorGroup? IReadOnlyCommonIngredient.ColorGroup => this.IsColorGroupNull() ? (ColorGroup?)null : (ColorGroup)this.ColorGroup;

            bool? IReadOnlyCommonIngredient.IsConcCorr => this.IsIsConcCorrNull() ? (bool?)null : this.IsConcCorr;

            int? IReadOnlyCommonIngredient.Effect => this.IsEffectNull() ? (int?)null : this.Effect;

            double? IReadOnlyCommonIngredient.Density => this.IsDensityNull() ? (double?)null : this.Density;

            double? IReadOnlyCommonIngredient.MinConc => this.IsMinConcNull() ? (double?)null : this.MinConc;

            double? IReadOnlyCommonIngredient.MaxConc => this.IsMaxConcNull() ? (double?)null : this.MaxConc;

            double? IReadOnlyCommonIngredient.BindConc => this.IsBindConcNull() ? (double?)null : this.BindConc;

            double? IReadOnlyCommonIngredient.Conc => this.IsConcNull() ? (double?)null : this.Conc;

            double? IReadOnlyCommonIngredient.Strength => this.IsStrengthNull() ? (double?)null : this.Strength;

            /// <summary>
            /// The ingredient's optical data rows that are not deleted.
            /// </summary>
            public IReadOnlyCollection<IReadOnlyCommonOpticalData> OpticalData =>
                this.GetOpticalDataRows().Where(r => r.RowState != DataRowState.Deleted).ToList<IReadOnlyCommonOpticalData>();

            /// <summary>
            /// Never null; a missing lot number is empty, as SolidRecipe.GetLotNo gives it.
            /// </summary>
            public string GetLotNo() => this.IsLotNoNull() ? string.Empty : this.LotNo;
        }

        /// <summary>
        /// The ingredients that are not deleted and are neither solvent, hardener nor technical
        /// binder, as ColorantSetExtensions.FilterColorantSetIngredients keeps them for the entity.
        /// </summary>
        public List<IngredientRow> FilterColorantSetIngredients() =>
            this.Ingredient.Where(i => i.RowState != DataRowState.Deleted
                                       && ((IReadOnlyCommonIngredient)i).IngredientType.IsNotSolventOrHardenerOrTechBinder())
                .ToList();

        public partial class Ingredient_ExpertKeyRow : IReadOnlyIngredientExpertKey {
            public System.Guid Oid => this.Ingredient_ExpertKey_OID;

            public System.Guid? IngredientOid => this.IsIngredient_OIDNull() ? (System.Guid?)null : this.Ingredient_OID;

            public System.Guid? ExpertKeyOid => this.IsExpertKey_OIDNull() ? (System.Guid?)null : this.ExpertKey_OID;

            double? IReadOnlyIngredientExpertKey.Value => this.IsValueNull() ? (double?)null : this.Value;

            string IReadOnlyIngredientExpertKey.ExpertKey => this.IsExpertKeyNull() ? null : this.ExpertKey;
        }

        public partial class ViscosityRow : IReadOnlyCommonViscosity {
            public bool HasViscosityDefined() => !this.IsViscosityNull();

            /// <summary>
            /// Check HasViscosityDefined first: a missing reading throws, as in the entity.
            /// </summary>
            public double GetViscosity() {
                if (this.IsViscosityNull()) {
                    throw new System.InvalidOperationException();
                }
                return this.Viscosity;
            }

            public VISCOSITY_UNIT GetViscosityUnitOrDefault() => this.IsUnitNull() ? VISCOSITY_UNIT.undefined : (VISCOSITY_UNIT)this.Unit;

            // A missing solvent concentration counts as 0, a missing ink concentration as 100.
            public double GetSolvConcOrDefault() => this.IsSolvConcNull() ? 0 : this.SolvConc;

            public double GetInkConcOrDefault() => this.IsInkConcNull() ? 100 : this.InkConc;
        }

        /// <summary>
        /// Whether every ingredient that is not deleted has the density 1 (a missing density counts
        /// as 1, the value weight and volume share when no density is known).
        /// </summary>
        public static bool AreAllIngredientDensitiesOne(IngredientDataTable ingredients) =>
            ingredients.Where(r => r.RowState != DataRowState.Deleted).All(r => r.IsDensityNull() || r.Density == 1d);

        public partial class OpticalDataRow : IReadOnlyCommonOpticalData {
            public IReadonlyCommonSpectrumConditionWithOid ReadonlyCommonSpectrumConditionWithOid => this.SpectrumConditionsRow;
        }
    }
}
