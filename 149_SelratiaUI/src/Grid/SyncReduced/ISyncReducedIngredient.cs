/*
 * Five settable ingredient fields: display color string, IngredientTypeSafe value, name, trade
 * name and product code.
 */
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Ui.Grid.SyncReduced
{
    public interface ISyncReducedIngredient
    {
        string DisplayColorOverWhiteBlack { get; set; }
        IngredientTypeSafe IngredientTypeSafe { get; set; }
        string Name { get; set; }
        string TradeName { get; set; }
        string ProductCode { get; set; }
    }
}
