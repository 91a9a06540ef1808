/*
 * Models one ingredient row for the palette data: brand and ingredient ids, a one-letter type,
 * calculation factors, amount limits, display position and two reflectance curves of sixteen
 * points each, suffixed 400 to 700 in steps of 20. The static factory is the shown way to build a
 * row. It fills the identifiers and type from its arguments and sets every factor and curve point
 * to a fixed starting value. Rows built this way carry no measured curve data, so both curves stay
 * all zeros until other code assigns them.
 */
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint.Entities;

/// <summary>
/// <h2>Data about MELVATIA ingredients specific to the calculation model</h2>
/// <p>Provides the necessary information to relate a base or ingredient code to calculation relevant data</p>
/// </summary>
public class MelvatiaPaintIngredientData
{
    /// <summary>
    /// Primary key for database usage.
    /// </summary>
    public long PrimaryKeyValidator { get; set; }
    public string SysBrandId { get; set; }
    public string IngredientId { get; set; }
    /// <summary>
    /// B for bases C for colorants
    /// </summary>
    public string Type { get; set; }
    /// <summary>
    /// <h3>Number between 0.5 and 3.0</h3>
    /// </summary>
    public double DryPasteFactor { get; set; }
    /// <summary>
    /// <h3>Number between 0.3 and 3.59</h3>
    /// </summary>
    public double DensityFactor { get; set; }
    /// <summary>
    /// Set to 100 by the factory, while the dry paste and density factors start at 1.
    /// </summary>
    public double PerformanceFactor { get; set; }
    public double MinAmount { get; set; }
    
    /// <summary>
    /// The factory does not assign this, so a created row keeps the double default of 0 here, the
    /// same as MinAmount.
    /// </summary>
    public double MaxAmount { get; set; }
    public int DisplayOder { get; set; }
    public int PaletteIndex { get; set; }
    
    #region SpectralCurve

    /// <summary>
    /// The factory sets each curve point to 0; the white and black series use the same sixteen
    /// suffixes.
    /// </summary>
    public double RefWhite400 { get; set; }
    public double RefWhite420 { get; set; }
    public double RefWhite440 { get; set; }
    public double RefWhite460 { get; set; }
    public double RefWhite480 { get; set; }
    public double RefWhite500 { get; set; }
    public double RefWhite520 { get; set; }
    public double RefWhite540 { get; set; }
    public double RefWhite560 { get; set; }
    public double RefWhite580 { get; set; }
    public double RefWhite600 { get; set; }
    public double RefWhite620 { get; set; }
    public double RefWhite640 { get; set; }
    public double RefWhite660 { get; set; }
    public double RefWhite680 { get; set; }
    public double RefWhite700 { get; set; }

    public double RefBlack400 { get; set; }
    public double RefBlack420 { get; set; }
    public double RefBlack440 { get; set; }
    public double RefBlack460 { get; set; }
    public double RefBlack480 { get; set; }
    public double RefBlack500 { get; set; }
    public double RefBlack520 { get; set; }
    public double RefBlack540 { get; set; }
    public double RefBlack560 { get; set; }
    public double RefBlack580 { get; set; }
    public double RefBlack600 { get; set; }
    public double RefBlack620 { get; set; }
    public double RefBlack640 { get; set; }
    public double RefBlack660 { get; set; }
    public double RefBlack680 { get; set; }
    public double RefBlack700 { get; set; }
    #endregion

    /// <summary>
    /// A null ingredient id becomes an empty string and a null density becomes a density factor of
    /// 1, so ("X", null, null, IngredientType.Base) gives IngredientId "", DensityFactor 1 and Type
    /// "B".
    /// </summary>
    public static MelvatiaPaintIngredientData CreateWithValuesInitialized(string sysBrandId, string ingredientId, double? density, IngredientType ingredientType)
    {
        // PrimaryKeyValidator stays 0 here, and every ingredient type other than Base maps to "C",
        // not only colorants.
        return new MelvatiaPaintIngredientData
        {
            SysBrandId = sysBrandId,
            IngredientId = ingredientId ?? "",
            DryPasteFactor = 1,
            DensityFactor = density ?? 1,
            PerformanceFactor = 100,
            MinAmount = 0,
            
            DisplayOder = 0, 
            PaletteIndex = 0, 
            
            RefWhite400 = 0, 
            RefWhite420 = 0, 
            RefWhite440 = 0, 
            RefWhite460 = 0, 
            RefWhite480 = 0, 
            RefWhite500 = 0, 
            RefWhite520 = 0, 
            RefWhite540 = 0, 
            RefWhite560 = 0, 
            RefWhite580 = 0, 
            RefWhite600 = 0, 
            RefWhite620 = 0, 
            RefWhite640 = 0, 
            RefWhite660 = 0, 
            RefWhite680 = 0, 
            RefWhite700 = 0, 
            
            RefBlack400 = 0, 
            RefBlack420 = 0, 
            RefBlack440 = 0, 
            RefBlack460 = 0, 
            RefBlack480 = 0, 
            RefBlack500 = 0, 
            RefBlack520 = 0, 
            RefBlack540 = 0, 
            RefBlack560 = 0, 
            RefBlack580 = 0, 
            RefBlack600 = 0, 
            RefBlack620 = 0, 
            RefBlack640 = 0, 
            RefBlack660 = 0, 
            RefBlack680 = 0, 
            RefBlack700 = 0,
            
            Type = ingredientType == IngredientType.Base ? "B" : "C"
        };
    }
}
