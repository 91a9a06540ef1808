using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Biz.Datasets {
    // Hand-kept: the ingredient type numbers the recipe summary code compares ingredients with, and
    // the summary row read as an intermediate result (the domain's IntermediateResult): a null number reads
    // as NaN, a null cost as 0, a missing rating as OFF.
    public partial class RecipeSummaryDS {
        public partial class RecipeSummaryRow : ICommonIntermediateResult, IHasExpertRating {
            /// <summary>
            /// A leftover ingredient (IngredientType.Leftover).
            /// </summary>
            public const int LEFTOVER = (int)IngredientType.Leftover;

            /// <summary>
            /// A colorant concentrate, the pigment of a recipe (IngredientType.Colorant).
            /// </summary>
            public const int CONCENTRATE = (int)IngredientType.Colorant;

            public double GetContrast() => this.IsContrastNull() ? double.NaN : this.Contrast;

            public double GetDeltaEWithOffset() => this.IsDeltaEWithOffsetNull() ? double.NaN : this.DeltaEWithOffset;

            public double GetMetamericIndex1() => this.IsMetamericIndex1Null() ? double.NaN : this.MetamericIndex1;

            public double GetMetamericIndex2() => this.IsMetamericIndex2Null() ? double.NaN : this.MetamericIndex2;

            public decimal GetCostPerUnit() => this.IsCostPerUnitNull() ? 0m : this.CostPerUnit;

            public EXPERTSYSTEM_RATING GetExpertRating() => this.IsExpertRatingNull() ? EXPERTSYSTEM_RATING.OFF : (EXPERTSYSTEM_RATING)this.ExpertRating;

            public string GetColorantsList() => this.IsColorantsListNull() ? null : this.ColorantsList;
        }
    }
}
