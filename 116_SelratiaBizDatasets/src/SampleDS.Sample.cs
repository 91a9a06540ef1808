using System.Collections.Generic;
using System.Data;
using System.Linq;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Framework.SequentialGuids;
using Selratia.Localization.Abstractions;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Biz.Datasets {
    // Hand-kept: the sample row read and changed as the domain Sample (ISamplePoco) and Standard
    // (IHasOffset) do it; a null column gives null, an unset offset 0, and the solid recipe lines are
    // the sample's SolidRecipe rows.
    public partial class SampleDS {
        public partial class SampleRow : ISamplePoco, IHasOffset {
            public string GetName() => this.IsNameNull() ? null : this.Name;

            public bool? GetMetallic() => this.IsMetallicNull() ? (bool?)null : this.Metallic;

            public double? GetConcentration() => this.IsConcentrationNull() ? (double?)null : this.Concentration;

            public double? GetTiter() => this.IsTiterNull() ? (double?)null : this.Titer;

            public double? GetViscosity() => this.IsViscosityNull() ? (double?)null : this.Viscosity;

            public double? GetTopcoat() => this.IsTopcoatNull() ? (double?)null : this.Topcoat;

            public bool? GetSelectedCalibration() => this.IsSelectedCalibrationNull() ? (bool?)null : this.SelectedCalibration;

            public double? GetBatchAmount() => this.IsBatchAmountNull() ? (double?)null : this.BatchAmount;

            public int? GetContact() => this.IsContactNull() ? (int?)null : this.Contact;

            public double? GetRenderCorrection() => this.IsRenderCorrectionNull() ? (double?)null : this.RenderCorrection;

            public bool? GetManuallyChanged() => this.IsManuallyChangedNull() ? (bool?)null : this.ManuallyChanged;

            public double? GetSamplingAmount() => this.IsSamplingAmountNull() ? (double?)null : this.SamplingAmount;

            public double? GetContrast() => this.IsContrastNull() ? (double?)null : this.Contrast;

            /// <summary>
            /// The thickness, 0 when none is stored.
            /// </summary>
            public double SampleThickness => this.IsThicknessNull() ? 0 : this.Thickness;

            // Working state during formulation; not stored.
            public double TransientInkFilmThickness { get; set; }

            public double TransientInkFilmThicknessMinimum { get; set; }

            /// <summary>
            /// The scientific engine's warnings (the SEWarning column) under the name ISamplePoco gives them.
            /// </summary>
            public string SeWarning {
                get => this.IsSEWarningNull() ? null : this.SEWarning;
                set => this.SEWarning = value;
            }

            /// <summary>
            /// The stored status as the sample life cycle state; null when the column is null.
            /// </summary>
            public SampleLifeCycleStatus GetLifecycleStatusOrNull() =>
                SampleLifeCycleStatus.GetStatusOrNull(this.IsStatusNull() ? (SampleLifeCycleStatusEnum?)null : (SampleLifeCycleStatusEnum)this.Status);

            public void SetViscosity(double? newViscosity) {
                if (newViscosity.HasValue) {
                    this.Viscosity = newViscosity.Value;
                } else {
                    this.SetViscosityNull();
                }
            }

            public bool IsInkMatch() =>
                global::Selratia.Domain.Constants.SampleType.FromEnumOrDefault((SAMPLE_TYPE)this.SampleType).IsInkMatch();

            public double GetOffsetLOrDefault() => this.IsOffset_LNull() ? default : this.Offset_L;

            public double GetOffsetAOrDefault() => this.IsOffset_aNull() ? default : this.Offset_a;

            public double GetOffsetBOrDefault() => this.IsOffset_bNull() ? default : this.Offset_b;

            public double GetOffsetCOrDefault() => this.IsOffset_CNull() ? default : this.Offset_C;

            public double GetOffsetHOrDefault() => this.IsOffset_hNull() ? default : this.Offset_h;

            public double GetOffsetGlossOrDefault() => this.IsOffset_GlossNull() ? default : this.Offset_Gloss;

            /// <summary>
            /// The sample's solid recipe lines that are not deleted, by Sequence.
            /// </summary>
            public IReadOnlyCollection<ISolidRecipe> GetOrderedSolidRecipes() => this.GetOrderedSolidRecipeRows(sr => true);

            /// <summary>
            /// Amounts at or below 1e-7 count as zero, as in the domain Sample.
            /// </summary>
            public IReadOnlyCollection<ISolidRecipe> GetOrderedNonZeroSolidRecipes(AmountTypeEnum amountTypeEnum) =>
                this.GetOrderedSolidRecipeRows(sr => sr.GetAmount(amountTypeEnum) > 0.0000001);

            private IReadOnlyCollection<ISolidRecipe> GetOrderedSolidRecipeRows(System.Func<SolidRecipeRow, bool> predicate) =>
                this.GetSolidRecipeRows()
                    .Where(sr => sr.RowState != DataRowState.Deleted && sr.RowState != DataRowState.Detached && predicate(sr))
                    .OrderBy(sr => sr.Sequence)
                    .ToList<ISolidRecipe>();

            // The highest Sequence of the lines, 0 when there are none, so a new line goes last.
            private int GetLargestSequence() => this.GetOrderedSolidRecipeRows(sr => true).Select(sr => ((SolidRecipeRow)sr).Sequence).DefaultIfEmpty(0).Last();

            /// <summary>
            /// Adds a solvent line after every existing line, with the defaults of the domain
            /// Sample: full strength, density 1, no amounts until the recipe is recalculated.
            /// </summary>
            public void AddSolvent() =>
                this.AddSupportLine(INGREDIENT_GUID.SOLVENT_OID, IngredientType.Solvent, LiteralsResx.SOLVENT, 0, 0, VISCOSITY_UNIT.Ford_Cup_4);

            // ImporterExporter recipe export: the colorant set's solvent name
            /// <summary>
            /// As AddSolvent(), the line named <paramref name="solventName"/> (the generic solvent
            /// literal when it is empty).
            /// </summary>
            public void AddSolvent(string solventName) =>
                this.AddSupportLine(INGREDIENT_GUID.SOLVENT_OID, IngredientType.Solvent, string.IsNullOrEmpty(solventName) ? LiteralsResx.SOLVENT : solventName, 0, 0, VISCOSITY_UNIT.Ford_Cup_4);

            /// <summary>
            /// Adds a technical binder line after every existing line; like the solvent line but
            /// with the given viscosities and unit.
            /// </summary>
            public void AddTechnicalBinder(double viscosity, double heavyInkViscosity, VISCOSITY_UNIT viscosityUnit) =>
                this.AddSupportLine(INGREDIENT_GUID.TECHNICAL_BINDER_OID, IngredientType.TechBinder, LiteralsResx.TECHNICAL_BINDER, viscosity, heavyInkViscosity, viscosityUnit);

            public void RemoveSolvent() => this.DeleteLines(IngredientType.Solvent);

            public void RemoveTechnicalBinder() => this.DeleteLines(IngredientType.TechBinder);

            private void AddSupportLine(System.Guid ingredientOid, IngredientType ingredientType, string name, double viscosity, double heavyInkViscosity, VISCOSITY_UNIT unit) {
                var sampleDs = (SampleDS)this.Table.DataSet;
                sampleDs.SolidRecipe.AddSolidRecipeRow(
                    SequentialGuidCreator.NewGuid(), this, this.GetLargestSequence() + 1, ingredientOid, (int)ingredientType, name,
                    0, 0, 0, "", 0, 0, 100, 1, "", 0, viscosity, 0, 0, (int)unit, heavyInkViscosity, 0, 0, 100, 0,
                    0, 0, 0, 0, false, 0, "", "", (int)ColorGroup.None, 1, "", 0, 100, 0, "", "", false);
            }

            // Every line of the type is deleted, not just the first.
            private void DeleteLines(IngredientType ingredientType) {
                foreach (var line in this.GetSolidRecipeRows()) {
                    if (line.RowState != DataRowState.Deleted && line.Ingredient_Type == (int)ingredientType) {
                        line.Delete();
                    }
                }
            }
        }
    }
}
