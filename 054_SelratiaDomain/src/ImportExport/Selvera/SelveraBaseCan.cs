/*
 * A tracked model row describing a base can size, filled in from can data by the factory method.
 */
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.TintingAggregate;

namespace Selratia.Domain.ImportExport.Selvera;

public class SelveraBaseCan : ModelBase
{
    /// <summary>
    /// A null ingredient code becomes an empty string. Missing prefilled, nominal or capacity
    /// amounts become 0. The barcode is empty and the colorant minimum is 0.
    /// </summary>
    public static SelveraBaseCan CreateWithValuesInitialized(string sysBrandId, string? ingredientProcutCode, string label, CanData_Binder canDataBinder, bool hasBelvatiaPermission)
    {
        var selveraBaseCan = new SelveraBaseCan();

        selveraBaseCan.SysBrandId = sysBrandId;
        selveraBaseCan.IngredientId = ingredientProcutCode ?? "";
        selveraBaseCan.CanSizeLabel = label;
        selveraBaseCan.ShortFill = canDataBinder.PrefilledAmount.GetValueOrDefault();
        selveraBaseCan.FullFill = canDataBinder.NominalAmount.GetValueOrDefault();
        selveraBaseCan.CorrectFill = canDataBinder.Capacity.GetValueOrDefault();
        
        //if the user has belvatia permission, the overfill is equal to the capacity, otherwise it is a 6th of (capacity - nominalamount) + the nominalamount
        if (hasBelvatiaPermission)
        {
            selveraBaseCan.OverFill = selveraBaseCan.CorrectFill;
        }
        else
        {
            // Overfill lies one sixth of the way from full fill to capacity. For example, capacity
            // 5.0 and nominal 4.0 give (5.0 − 4.0) / 6.0 + 4.0 ≈ 4.1667. If nominal exceeds
            // capacity, the result falls below full fill.
            selveraBaseCan.OverFill = (selveraBaseCan.CorrectFill - selveraBaseCan.FullFill) / 6.0 + selveraBaseCan.FullFill;
        }
        selveraBaseCan.TotalColorantMin = 0;
        selveraBaseCan.Barcode = "";
        
        return selveraBaseCan;
    }
    
    /// <summary>
    /// The factory does not set this, so it keeps its default of 0.
    /// </summary>
    public long PrimaryKeyValidator { get; set; }
    public string SysBrandId { get; set; }
    public string IngredientId { get; set; }
    public string CanSizeLabel { get; set; }
    public double ShortFill { get; set; }
    public double FullFill { get; set; }
    public double OverFill { get; set; }
    public double CorrectFill { get; set; }
    public double TotalColorantMin { get; set; }
    public string Barcode { get; set; }
    
    public SelveraBaseCan()
    {
        
    }
}
