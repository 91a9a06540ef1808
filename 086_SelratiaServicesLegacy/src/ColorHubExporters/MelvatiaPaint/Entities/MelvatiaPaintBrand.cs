using System;

namespace Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint.Entities;

/// <summary>
/// Brand or palette header record; its FormulaDetailsKey links it to a formula details row.
/// </summary>
public class MelvatiaPaintBrand
{
    /// <summary>
    /// Set from the colorant set passed to CreateDefaultInitialized.
    /// </summary>
    public Guid ColorantSetOid { get; set; }
    /// <summary>
    /// PaletteName is filled with this same value.
    /// </summary>
    public string SystemName { get; set; }
    
    /// <summary>
    /// <h3>Always written as ""</h3>
    /// </summary>
    public string BrandName { get; set; }
    /// <summary>
    /// Key shared with the base can, base and ingredient records of this brand.
    /// </summary>
    public string SysBrandId { get; set; }
    /// <summary>
    /// <h3>Always written as 2</h3>
    /// </summary>
    public int TopoffType { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public double GlossValBrand { get; set; }
    /// <summary>
    /// <h3>Always written as 2</h3>
    /// </summary>
    public int GlossGeoBrand { get; set; }
    /// <summary>
    /// <h3>Always written as 0.04</h3>
    /// </summary>
    public double FrontSurfaceRefCoef { get; set; }
    /// <summary>
    /// <h3>Always written as 0.6</h3>
    /// </summary>
    public double InternalRefCoef { get; set; }
    /// <summary>
    /// Current calculation model saves this as NULL. Does nothing during calculation.
    /// </summary>
    public double SpecialSpecularCoef { get; set; } //Currently calculation model saves this as NULL
    /// <summary>
    /// <b>Employees General Illumination key from MELVATIA Paint</b><br/>
    /// <h3>Always written as "1_Tageslicht"</h3>
    /// </summary>
    public string DefaultIlluminant { get; set; } //Works cross tables with COLOR.MDB/tblIlluminants.IllumID
    /// <summary>
    /// <h3>Always written as ""</h3>
    /// </summary>
    public string PaletteFile { get; set; }
    /// <summary>
    /// <h3>Always written as <see cref="SystemName"/></h3>
    /// </summary>
    public string PaletteName { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public int DisplayOrder { get; set; } //useless
    /// <summary>
    /// <h3>Always written as ""</h3>
    /// </summary>
    public string Region { get; set; }
    /// <summary>
    /// <h3>Always written as 1</h3>
    /// </summary>
    public double FilmThickness { get; set; }
    
    /// <summary>
    /// <h3>Always written as 1</h3>
    /// </summary>
    public double AbsoluteS400 { get; set; }
    /// <summary>
    /// <h3>Always written as 1</h3>
    /// </summary>
    public double AbsoluteS420 { get; set; }
    /// <summary>
    /// <h3>Always written as 1</h3>
    /// </summary>
    public double AbsoluteS440 { get; set; }
    /// <summary>
    /// <h3>Always written as 1</h3>
    /// </summary>
    public double AbsoluteS460 { get; set; }
    /// <summary>
    /// <h3>Always written as 1</h3>
    /// </summary>
    public double AbsoluteS480 { get; set; }
    /// <summary>
    /// <h3>Always written as 1</h3>
    /// </summary>
    public double AbsoluteS500 { get; set; }
    /// <summary>
    /// <h3>Always written as 1</h3>
    /// </summary>
    public double AbsoluteS520 { get; set; }
    /// <summary>
    /// <h3>Always written as 1</h3>
    /// </summary>
    public double AbsoluteS540 { get; set; }
    /// <summary>
    /// <h3>Always written as 1</h3>
    /// </summary>
    public double AbsoluteS560 { get; set; }
    /// <summary>
    /// <h3>Always written as 1</h3>
    /// </summary>
    public double AbsoluteS580 { get; set; }
    /// <summary>
    /// <h3>Always written as 1</h3>
    /// </summary>
    public double AbsoluteS600 { get; set; }
    /// <summary>
    /// <h3>Always written as 1</h3>
    /// </summary>
    public double AbsoluteS620 { get; set; }
    /// <summary>
    /// <h3>Always written as 1</h3>
    /// </summary>
    public double AbsoluteS640 { get; set; }
    /// <summary>
    /// <h3>Always written as 1</h3>
    /// </summary>
    public double AbsoluteS660 { get; set; }
    /// <summary>
    /// <h3>Always written as 1</h3>
    /// </summary>
    public double AbsoluteS680 { get; set; }
    /// <summary>
    /// <h3>Always written as 1</h3>
    /// </summary>
    public double AbsoluteS700 { get; set; }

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
    public double BrandOpacityTolerance { get; set; }
    /// <summary>
    /// <b>Reference to FBFormulaDetails.FormulaDetailsKey</b><br/>
    /// <h3>Maps the foreign key FormulaDetailsKey in MASTER.tblFBFormulaDetails</h3>
    /// </summary>
    public int FormulaDetailsKey { get; set; }
    
    /// <summary>
    /// <h3>Always written as 1</h3>
    /// </summary>
    public int ColUseType3 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public int ColUseType4 { get; set; }
    /// <summary>
    /// <h3>Always written as 0</h3>
    /// </summary>
    public int ColUseType5 { get; set; }
    
    /// <summary>
    /// <h3>Always written as false</h3>
    /// </summary>
    public bool UseMinMaxPercent { get; set; }
    /// <summary>
    /// <h3>Always written as false</h3>
    /// </summary>
    public bool UseMinMaxAmount { get; set; }
    /// <summary>
    /// <h3>Always written as 1</h3>
    /// </summary>
    public int OnFailMinPercent { get; set; }
    /// <summary>
    /// <h3>Always written as 1</h3>
    /// </summary>
    public int OnFailMaxPercent { get; set; }
    /// <summary>
    /// <h3>Always written as 1</h3>
    /// </summary>
    public int OnFailMinAmount { get; set; }
    /// <summary>
    /// <h3>Always written as 1</h3>
    /// </summary>
    public int OnFailMaxAmount { get; set; }
    /// <summary>
    /// <h3>Always written as ""</h3>
    /// </summary>
    public string SpecialText { get; set; }
    /// <summary>
    /// The factory never sets either special date, so both stay at DateTime.MinValue.
    /// </summary>
    public DateTime SpecialStartDate { get; set; }
    public DateTime SpecialCloseDate { get; set; }
    
    /// <summary>
    /// Builds a brand with fixed defaults. Several members are never set here: FormulaDetailsKey
    /// stays 0 and must be assigned by the caller, and SpecialSpecularCoef stays 0. BrandName takes
    /// productName, not "" as its summary says. A null palette file becomes "".
    /// </summary>
    public static MelvatiaPaintBrand CreateDefaultInitialized(string systemName, string productName, string sysBrandId, string paletteFile, Guid colorantSetOid)
    {
        return new MelvatiaPaintBrand
        {
            SystemName = systemName,
            BrandName = productName,
            SysBrandId = sysBrandId,
            
            TopoffType = 2,
            GlossValBrand = 0, 
            GlossGeoBrand = 2, 
            FrontSurfaceRefCoef = 0.04, 
            InternalRefCoef = 0.6, 
            DefaultIlluminant = "1_Tageslicht", 
            PaletteFile = String.IsNullOrEmpty(paletteFile) ? "" : paletteFile, 
            PaletteName = systemName, 
            DisplayOrder = 0, 
            Region = "",
            FilmThickness = 1,
            AbsoluteS400 = 1, 
            AbsoluteS420 = 1, 
            AbsoluteS440 = 1, 
            AbsoluteS460 = 1, 
            AbsoluteS480 = 1, 
            AbsoluteS500 = 1, 
            AbsoluteS520 = 1, 
            AbsoluteS540 = 1, 
            AbsoluteS560 = 1, 
            AbsoluteS580 = 1, 
            AbsoluteS600 = 1, 
            AbsoluteS620 = 1, 
            AbsoluteS640 = 1, 
            AbsoluteS660 = 1, 
            AbsoluteS680 = 1, 
            AbsoluteS700 = 1,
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
            BrandOpacityTolerance = 0, 
            ColUseType3 = 1, 
            ColUseType4 = 0, 
            ColUseType5 = 0, 
            UseMinMaxPercent = false, 
            UseMinMaxAmount = false, 
            OnFailMinPercent = 1, 
            OnFailMaxPercent = 1, 
            OnFailMinAmount = 1, 
            OnFailMaxAmount = 1, 
            SpecialText = "",
            
            ColorantSetOid = colorantSetOid
        };
    }
}
