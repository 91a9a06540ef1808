/*
 * Describes one brand row of the Selvera export: system and brand names, gloss and reflection
 * coefficients, palette settings, three sets of sixteen doubles with suffixes 400 to 700 in steps
 * of 20, and min/max failure options. CreateDefaultInitialized builds a row from five arguments
 * and gives most other members fixed constants. The SysBrandId string also appears on the
 * ingredient data, K and S, and strength records in this namespace, whose factories take it as an
 * argument. ColorantSetOid keeps the Guid of the colorant set passed in.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.ImportExport.Selvera
{
    public class SelveraBrand : ModelBase
    {

        /// <summary>
        /// Set only from the factory's last argument, so Guid.Empty passes through unchanged.
        /// </summary>
        public Guid ColorantSetOid { get; set; }
        public string SystemName { get; set; }
        /// <summary>
        /// The factory fills this from its productName argument, while PaletteName gets systemName,
        /// so the two names come from different inputs.
        /// </summary>
        public string BrandName { get; set; }
        public string SysBrandId { get; set; }
        /// <summary>
        /// Defaults to 2 in CreateDefaultInitialized.
        /// </summary>
        public int TopoffType { get; set; }
        /// <summary>
        /// GlossValBrand defaults to 0 and GlossGeoBrand to 2; one is a double, the other an int.
        /// </summary>
        public double GlossValBrand { get; set; }
        public int GlossGeoBrand { get; set; }
        /// <summary>
        /// The factory sets FrontSurfaceRefCoef to 0.04 and InternalRefCoef to 0.6 but leaves
        /// SpecialSpecularCoef unassigned, so it stays 0.
        /// </summary>
        public double FrontSurfaceRefCoef { get; set; }
        public double InternalRefCoef { get; set; }
        public double SpecialSpecularCoef { get; set; }
        /// <summary>
        /// Defaults to the fixed literal "1_Tageslicht" whatever system or brand is passed.
        /// </summary>
        public string DefaultIlluminant { get; set; }
        /// <summary>
        /// A null or empty paletteFile argument becomes "", so a factory-built brand never holds
        /// null here; any other value is kept as given.
        /// </summary>
        public string PaletteFile { get; set; }
        public string PaletteName { get; set; }
        /// <summary>
        /// DisplayOrder defaults to 0 and Region to "".
        /// </summary>
        public int DisplayOrder { get; set; }
        public string Region { get; set; }
        public double FilmThickness { get; set; }
        /// <summary>
        /// The sixteen AbsoluteS values, suffixes 400 through 700 in steps of 20, all default to 1,
        /// as FilmThickness does; each is a separate property, so a caller must set all sixteen
        /// names one by one.
        /// </summary>
        public double AbsoluteS400 { get; set; }
        public double AbsoluteS420 { get; set; }
        public double AbsoluteS440 { get; set; }
        public double AbsoluteS460 { get; set; }
        public double AbsoluteS480 { get; set; }
        public double AbsoluteS500 { get; set; }
        public double AbsoluteS520 { get; set; }
        public double AbsoluteS540 { get; set; }
        public double AbsoluteS560 { get; set; }
        public double AbsoluteS580 { get; set; }
        public double AbsoluteS600 { get; set; }
        public double AbsoluteS620 { get; set; }
        public double AbsoluteS640 { get; set; }
        public double AbsoluteS660 { get; set; }
        public double AbsoluteS680 { get; set; }
        public double AbsoluteS700 { get; set; }
        /// <summary>
        /// RefWhiteBkgr and RefBlackBkgr each use the same sixteen suffixes as AbsoluteS and
        /// default to 0 in every slot.
        /// </summary>
        public double RefWhiteBkgr400 { get; set; }
        public double RefWhiteBkgr420 { get; set; }
        public double RefWhiteBkgr440 { get; set; }
        public double RefWhiteBkgr460 { get; set; }
        public double RefWhiteBkgr480 { get; set; }
        public double RefWhiteBkgr500 { get; set; }
        public double RefWhiteBkgr520 { get; set; }
        public double RefWhiteBkgr540 { get; set; }
        public double RefWhiteBkgr560 { get; set; }
        public double RefWhiteBkgr580 { get; set; }
        public double RefWhiteBkgr600 { get; set; }
        public double RefWhiteBkgr620 { get; set; }
        public double RefWhiteBkgr640 { get; set; }
        public double RefWhiteBkgr660 { get; set; }
        public double RefWhiteBkgr680 { get; set; }
        public double RefWhiteBkgr700 { get; set; }
        public double RefBlackBkgr400 { get; set; }
        public double RefBlackBkgr420 { get; set; }
        public double RefBlackBkgr440 { get; set; }
        public double RefBlackBkgr460 { get; set; }
        public double RefBlackBkgr480 { get; set; }
        public double RefBlackBkgr500 { get; set; }
        public double RefBlackBkgr520 { get; set; }
        public double RefBlackBkgr540 { get; set; }
        public double RefBlackBkgr560 { get; set; }
        public double RefBlackBkgr580 { get; set; }
        public double RefBlackBkgr600 { get; set; }
        public double RefBlackBkgr620 { get; set; }
        public double RefBlackBkgr640 { get; set; }
        public double RefBlackBkgr660 { get; set; }
        public double RefBlackBkgr680 { get; set; }
        public double RefBlackBkgr700 { get; set; }
        /// <summary>
        /// Defaults to 0.
        /// </summary>
        public double BrandOpacityTolerance { get; set; }
        /// <summary>
        /// Not set by CreateDefaultInitialized, so a new brand carries key 0; the same int key name
        /// appears on SelveraFormulaDetails, SelveraMasterTable and SelveraMasterSlim.
        /// </summary>
        public int FormulaDetailsKey { get; set; }
        /// <summary>
        /// ColUseType3 defaults to 1, while ColUseType4 and ColUseType5 default to 0.
        /// </summary>
        public int ColUseType3 { get; set; }
        public int ColUseType4 { get; set; }
        public int ColUseType5 { get; set; }
        /// <summary>
        /// Both min/max switches default to false; the four OnFail ints below default to 1 each.
        /// </summary>
        public bool UseMinMaxPercent { get; set; }
        public bool UseMinMaxAmount { get; set; }
        public int OnFailMinPercent { get; set; }
        public int OnFailMaxPercent { get; set; }
        public int OnFailMinAmount { get; set; }
        public int OnFailMaxAmount { get; set; }
        /// <summary>
        /// SpecialText defaults to "", but the factory leaves SpecialStartDate and SpecialCloseDate
        /// unset, so both stay at DateTime.MinValue.
        /// </summary>
        public string SpecialText { get; set; }
        public DateTime SpecialStartDate { get; set; }
        public DateTime SpecialCloseDate { get; set; }

        /// <summary>
        /// Builds a brand from system name, product name, brand id, palette file and colorant-set
        /// Guid; systemName feeds both SystemName and PaletteName. Only paletteFile is
        /// null-checked, so a null systemName, productName or sysBrandId is stored as null.
        /// Example: CreateDefaultInitialized("S1", "P1", "S1P1", null, id) gives BrandName "P1",
        /// PaletteName "S1" and PaletteFile "".
        /// </summary>
        public static SelveraBrand CreateDefaultInitialized(string systemName, string productName, string sysBrandId, string paletteFile, Guid colorantSetOid)
        {
            return new SelveraBrand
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
                PaletteFile = string.IsNullOrEmpty(paletteFile) ? "" : paletteFile,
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



}
