/*
 * Reports one ingredient by pairing the physical recipe line with the predicted one. Identity
 * fields come from whichever line exists. Sample values come from the physical line and recipe
 * values from the predicted line. The chosen amountType decides which amount the formulation
 * values read.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Biz.Reporting;

namespace Selratia.Domain.Reporting
{
    internal class IngredientReport : IIngredientData
    {
        private readonly SolidRecipe solidRecipePhysical;
        private readonly SolidRecipe solidRecipePredicted;
        private readonly AmountTypeEnum amountType;

        public IngredientReport(SolidRecipe solidRecipePhysical, SolidRecipe solidRecipePredicted, AmountTypeEnum amountType)
        {
            this.solidRecipePhysical = solidRecipePhysical;
            this.solidRecipePredicted = solidRecipePredicted;
            this.amountType = amountType;
        }

        public string Name => SolidRecipe.IngredientName;
        public string ProductCode => SolidRecipe.ProductCode;
        public string LotNumber => SolidRecipe.LotNo;
        public string Comment => this.SolidRecipe.Comment;
        /// <summary>
        /// A missing line yields null here; concentration is always read as Concentration
        /// regardless of amountType.
        /// </summary>
        public double? SampleConcentration => this.solidRecipePhysical?.GetAmount(AmountTypeEnum.Concentration);
        public double? SampleFormulation => this.solidRecipePhysical?.GetAmount(this.amountType);
        public string SampleFormulationInUnits { get; }
        public double? RecipeConcentration => this.solidRecipePredicted?.GetAmount(AmountTypeEnum.Concentration);
        public double? RecipeFormulation => this.solidRecipePredicted?.GetAmount(this.amountType);
        public string RecipeFormulationInUnits { get; }
        /// <summary>
        /// A missing side counts as zero, so the result is never null. For example, recipe 5.0 with
        /// no physical line gives 5.0 - 0 = 5.0.
        /// </summary>
        public double? DeltaFormulation => this.RecipeFormulation.GetValueOrDefault() - this.SampleFormulation.GetValueOrDefault();
        public string DeltaFormulationInUnits { get; }
        public double CostPerUnit { get; }
        public double ProductionCost { get; }
        public double? ColorantConcentration { get; }
        public double? BinderConcentration { get; }

        public Guid IngredientOid => this.SolidRecipe.IngredientOid;

        public string DispenseCode { get; set; }
        public int DispenseType { get; set; }
        public double DispenseAmount { get; set; }

        /// <summary>
        /// Prefers the physical line; if both lines are null, the identity getters above throw.
        /// </summary>
        private SolidRecipe SolidRecipe => this.solidRecipePhysical ?? this.solidRecipePredicted;
    }
}
