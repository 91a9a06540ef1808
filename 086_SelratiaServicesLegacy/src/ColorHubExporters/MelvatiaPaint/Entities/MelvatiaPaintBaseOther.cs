namespace Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint.Entities;

/// <summary>
/// Base record with neutral defaults; the 16 spectral columns per group cover 400 to 700 nm in 20
/// nm steps.
/// </summary>
public class MelvatiaPaintBaseOther
{
    public long PrimaryKeyValidator { get; set; }
    public string SysBrandId { get; set; }
    public string IngredientId { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public int TopoffParam { get; set; }
    /// <summary>
    /// <h3>Always written as 1</h3>
    /// </summary>
    public int AutoSelectable { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double GlossVal { get; set; }
    /// <summary>
    /// <h3>Always written as ""</h3>
    /// </summary>
    public string TopoffId { get; set; }
    /// <summary>
    /// <h3>Always written as 100</h3>
    /// </summary>
    public double TopoffStren { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double PercentPaste { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double InputFilmThickness { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double OutputFilmThickness { get; set; }
    
    // refColorant/absolute
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double AbsoluteS400 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double AbsoluteS420 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double AbsoluteS440 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double AbsoluteS460 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double AbsoluteS480 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double AbsoluteS500 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double AbsoluteS520 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double AbsoluteS540 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double AbsoluteS560 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double AbsoluteS580 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double AbsoluteS600 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double AbsoluteS620 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double AbsoluteS640 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double AbsoluteS660 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double AbsoluteS680 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double AbsoluteS700 { get; set; }
    
    // refWhiteBkgr/white/reference
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double RefWhiteBkgr400 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double RefWhiteBkgr420 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double RefWhiteBkgr440 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double RefWhiteBkgr460 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double RefWhiteBkgr480 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double RefWhiteBkgr500 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double RefWhiteBkgr520 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double RefWhiteBkgr540 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double RefWhiteBkgr560 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double RefWhiteBkgr580 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double RefWhiteBkgr600 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double RefWhiteBkgr620 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double RefWhiteBkgr640 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double RefWhiteBkgr660 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double RefWhiteBkgr680 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double RefWhiteBkgr700 { get; set; }
    
    // refBlackBkgr/black/standard
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double RefBlackBkgr400 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double RefBlackBkgr420 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double RefBlackBkgr440 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double RefBlackBkgr460 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double RefBlackBkgr480 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double RefBlackBkgr500 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double RefBlackBkgr520 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double RefBlackBkgr540 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double RefBlackBkgr560 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double RefBlackBkgr580 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double RefBlackBkgr600 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double RefBlackBkgr620 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double RefBlackBkgr640 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double RefBlackBkgr660 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double RefBlackBkgr680 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double RefBlackBkgr700 { get; set; }
    
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double BaseOpacityTolerance { get; set; }
    /// <summary>
    /// <h3>Always written as 2</h3>
    /// </summary>
    public int MaterialType { get; set; }
    /// <summary>
    /// <h3>Always written as ""</h3>
    /// </summary>
    public string Barcode { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public int BaseOpacityFillType { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double MaxColorantPercent { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double MinColorantPercent { get; set; }

    /// <summary>
    /// Every field except the brand id and ingredient id gets a fixed constant, and a null product
    /// code is stored as an empty string. PrimaryKeyValidator is left at 0.
    /// </summary>
    public static MelvatiaPaintBaseOther CreateSelveraBaseOtherWithDefaultValues(string sysBrandId, string productCode)
    {
        return new MelvatiaPaintBaseOther
        {
            SysBrandId = sysBrandId,
            IngredientId = productCode ?? "",
            TopoffParam = 0,
            AutoSelectable = 1, 
            GlossVal = 0, 
            TopoffId = "", 
            TopoffStren = 100, 
            PercentPaste = 0, 
            InputFilmThickness = 0, 
            OutputFilmThickness = 0,
            AbsoluteS400 = 0, 
            AbsoluteS420 = 0, 
            AbsoluteS440 = 0, 
            AbsoluteS460 = 0, 
            AbsoluteS480 = 0, 
            AbsoluteS500 = 0, 
            AbsoluteS520 = 0, 
            AbsoluteS540 = 0, 
            AbsoluteS560 = 0, 
            AbsoluteS580 = 0, 
            AbsoluteS600 = 0, 
            AbsoluteS620 = 0, 
            AbsoluteS640 = 0, 
            AbsoluteS660 = 0, 
            AbsoluteS680 = 0, 
            AbsoluteS700 = 0,
            RefWhiteBkgr400 = 0, 
            RefWhiteBkgr420 = 0, 
            RefWhiteBkgr440 = 0, 
            RefWhiteBkgr460 = 0, 
            RefWhiteBkgr480 = 0, 
            RefWhiteBkgr500 = 0, 
            RefWhiteBkgr520 = 0,
            RefWhiteBkgr540 = 0, 
            RefWhiteBkgr560 = 0, 
            RefWhiteBkgr580 = 0, 
            RefWhiteBkgr600 = 0, 
            RefWhiteBkgr620 = 0, 
            RefWhiteBkgr640 = 0, 
            RefWhiteBkgr660 = 0, 
            RefWhiteBkgr680 = 0, 
            RefWhiteBkgr700 = 0,
            RefBlackBkgr400 = 0, 
            RefBlackBkgr420 = 0, 
            RefBlackBkgr440 = 0, 
            RefBlackBkgr460 = 0, 
            RefBlackBkgr480 = 0, 
            RefBlackBkgr500 = 0, 
            RefBlackBkgr520 = 0, 
            RefBlackBkgr540 = 0, 
            RefBlackBkgr560 = 0, 
            RefBlackBkgr580 = 0, 
            RefBlackBkgr600 = 0, 
            RefBlackBkgr620 = 0, 
            RefBlackBkgr640 = 0, 
            RefBlackBkgr660 = 0, 
            RefBlackBkgr680 = 0, 
            RefBlackBkgr700 = 0,
            BaseOpacityTolerance = 0, 
            MaterialType = 2, 
            Barcode = "", 
            BaseOpacityFillType = 0, 
            MaxColorantPercent = 0, 
            MinColorantPercent = 0
        };
    }
}
