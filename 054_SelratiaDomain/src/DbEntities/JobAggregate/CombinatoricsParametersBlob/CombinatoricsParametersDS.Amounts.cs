using System;
using System.Data;
using System.Linq;
using Selratia.Domain.Constants;

namespace Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;

/// <summary>
/// Hand-kept, used by the classic client: writing an ingredient amount by amount type (the mirror of
/// IngredientRow.GetAmount) and finding an attached ingredient by its (parent, ingredient) pair.
/// </summary>
public partial class CombinatoricsParametersDS
{
    public partial class IngredientRow
    {
        /// <summary>
        /// Mirror of GetAmount: Concentration writes the fixed concentration; an unknown amount
        /// type throws before anything changes.
        /// </summary>
        public void SetAmount(double val, AmountTypeEnum amountType)
        {
            switch (amountType)
            {
                case AmountTypeEnum.Concentration:
                    fixConc = val;
                    break;
                case AmountTypeEnum.Formulation:
                    FormulationConcentration = val;
                    break;
                case AmountTypeEnum.HeavyInk:
                    HeavyInkAmount = val;
                    break;
                case AmountTypeEnum.PasteInk:
                    PasteInkAmount = val;
                    break;
                case AmountTypeEnum.PrintReadyInk:
                    PRInkAmount = val;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(amountType), amountType, null);
            }
        }
    }

    public partial class AttachedIngredientDataTable
    {
        /// <summary>
        /// The attached ingredient row of the pair (parent ingredient, ingredient), null when the
        /// pair is not attached. Each pair is attached at most once.
        /// </summary>
        public AttachedIngredientRow FindByParentIngredient_OIDIngredient_OID(Guid parentIngredientOid, Guid ingredientOid)
        {
            return this.Cast<AttachedIngredientRow>().FirstOrDefault(r => r.RowState != DataRowState.Deleted &&
                                                                          r.ParentIngredient_OID == parentIngredientOid &&
                                                                          r.Ingredient_OID == ingredientOid);
        }
    }
}
