using Selratia.Domain.DbEntities.TintingAggregate;

namespace Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint.Entities;

/// <summary>
/// One base can entry for a brand and ingredient. The fill values are amounts in ounces or
/// millilitres, and their limits are not checked here.
/// </summary>
public class MelvatiaPaintBaseCan
{
    public long PrimaryKeyValidator { get; set; }
    public string SysBrandId { get; set; }
    public string IngredientId { get; set; }
    public string CanSizeLabel { get; set; }

    /// <summary>
    /// <b>Contents</b><br/>
    /// Total amount of base that is considered to equal an actually ‘short fill’ can of base.<br/>
    /// Stated in fluid ounces or milliliters.<br/>
    /// The value typically matches the ‘Prefilled Amount'<br/>
    /// <b>Constraint</b><br/>
    /// Value must not exceed 99.99(oz) / 999.99(mL).<br/>
    /// <b>Default value</b><br/>
    /// 0<br/>
    ///1, 4, 5, 6, 10
    /// </summary>
    public double ShortFill { get; set; }
    /// <summary>
    /// <b>Contents</b><br/>
    /// Total amount of base that is considered to equal an actually ‘full fill’ can of base.<br/>
    /// Stated in fluid ounces or milliliters.<br/>
    /// The value typically matches the ‘Nominal Amount'<br/>
    /// <b>Constraint</b><br/>
    /// Value must be larger than 0 to be considered valid.<br/>
    /// Value must not exceed 99.99(oz) / 999.99(mL).<br/>
    /// <b>Default value</b><br/>
    /// 8 (oz)<br/>
    /// 1, 4, 5, 6, 10
    /// </summary>
    public double FullFill { get; set; }
    /// <summary>
    /// <b>Contents</b><br/>
    /// Total amount of the corresponding can size, including all headspace or overfill.<br/>
    /// Stated in fluid ounces or milliliters.<br/>
    /// The value typically matches the thickening point.<br/>
    /// <b>Constraint</b><br/>
    /// Value must not exceed 99.99(oz) / 999.99(mL).<br/>
    /// Overfill must be equal or larger than 'correct fill'.<br/>
    /// <b>Default value</b><br/>
    /// 8.6666 (oz)<br/>
    /// 1, 4, 5, 6, 10
    /// </summary>
    public double OverFill { get; set; }

    /// <summary>
    /// Total amount of the variable base width that is dispensed by Color - The value typically matches the ‘Capacity'<br/>
    /// <b>Default value</b><br/>
    /// 8.6666 (oz)<br/>
    /// 1, 4, 5, 6, 10
    /// </summary>
    public double CorrectFill { get; set; }
    
    /// <summary>
    /// <b>This value is depricated</b><br/>
    /// Value must be 0 to maintain legacy behaviour of MELVATIA.<br/>
    /// <b>Default value</b><br/>
    /// 0<br/>
    /// 6
    /// </summary>
    public double TotalColorantMin { get; set; }
    /// <summary>
    /// <b>This value is depricated</b><br/>
    /// Value must be empty string to maintain legacy behaviour of MELVATIA.<br/>
    /// <b>Default value</b><br/>
    /// ""
    /// </summary>
    public string Barcode { get; set; }

    /// <summary>
    /// Fills a can from binder data. Missing binder amounts become 0 through GetValueOrDefault, so
    /// a binder without a nominal amount gives a FullFill of 0.
    /// </summary>
    public static MelvatiaPaintBaseCan CreateWithValuesInitialized(string sysBrandId,string ingredientProcutCode
                                                                    ,string label
                                                                    ,CanData_Binder canDataBinder
                                                                    ,bool hasBelvatiaPermission)
    {
        var input = new MelvatiaPaintBaseCan();

        input.SysBrandId = sysBrandId;
        // A null ingredient code is stored as an empty string.
        input.IngredientId = ingredientProcutCode?? "";
        input.CanSizeLabel = label;
        input.ShortFill = canDataBinder.PrefilledAmount.GetValueOrDefault();
        input.FullFill = canDataBinder.NominalAmount.GetValueOrDefault();
        input.CorrectFill = canDataBinder.Capacity.GetValueOrDefault();
        if (hasBelvatiaPermission)
        {
            // With this permission set, overfill is simply the capacity.
            input.OverFill = input.CorrectFill;
        }
        else
        {
            // Otherwise overfill lies one sixth of the way from full fill to capacity. For
            // example, full fill 8 and capacity 12 give (12 - 8) / 6 + 8 = 8.6667. If capacity is
            // below full fill, overfill ends up below full fill.
            input.OverFill = (input.CorrectFill - input.FullFill) /6 + input.FullFill;
        }

        // These two are fixed legacy values and do not come from the binder.
        input.TotalColorantMin = 0;
        input.Barcode = "";

        return input;
    }
}
