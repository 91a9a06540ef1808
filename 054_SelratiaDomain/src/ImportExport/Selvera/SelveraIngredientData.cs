/*
 * Stores per-ingredient settings for one SysBrandId in the Selvera export: scaling factors, amount
 * limits, display and palette positions, and two sixteen-value sets, RefWhite and RefBlack, with
 * suffixes 400 to 700. CreateWithValuesInitialized is the one builder, taking the brand id,
 * ingredient id, an optional density and the IngredientType from the colorant set aggregate. The
 * SysBrandId and IngredientId strings match those on SelveraIngredientKandS and on the brand and
 * strength records.
 */
using System;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Domain.ImportExport.Selvera
{
    public class SelveraIngredientData : ModelBase
    {
        /// <summary>
        /// No factory in this type assigns this long, so records built by
        /// CreateWithValuesInitialized all carry 0.
        /// </summary>
        public long PrimaryKeyValidator { get; set; }
        public string SysBrandId { get; set; }
        public string IngredientId { get; set; }
        /// <summary>
        /// Holds "B" or "C" when built by the factory; as a plain string it accepts any other value
        /// when set directly.
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// Defaults to 1 in the factory, alongside the fallback of 1 that DensityFactor gets.
        /// </summary>
        public double DryPasteFactor { get; set; }
        public double DensityFactor { get; set; }
        public double PerformanceFactor { get; set; }
        /// <summary>
        /// MinAmount is set to 0 explicitly and MaxAmount not at all, so a factory-built record has
        /// both limits at 0.
        /// </summary>
        public double MinAmount { get; set; }
        public double MaxAmount { get; set; }
        /// <summary>
        /// DisplayOder and PaletteIndex both default to 0, so factory-built ingredients share
        /// position 0 until a caller sets them.
        /// </summary>
        public int DisplayOder { get; set; }
        public int PaletteIndex { get; set; }
        /// <summary>
        /// Sixteen RefWhite values with suffixes 400 to 700 in steps of 20; the factory sets each
        /// to 0 by name, so adding a suffix would need its own line there.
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
        /// <summary>
        /// RefBlack mirrors RefWhite suffix for suffix and is likewise zeroed in every slot by the
        /// factory.
        /// </summary>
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

        /// <summary>
        /// Builds ingredient data with neutral defaults. A null ingredientId becomes "", and a null
        /// density gives a DensityFactor of 1. A density of 0 is kept as 0, because only null is
        /// replaced. PerformanceFactor starts at 100, the same default a missing strength gets in
        /// SelveraStrength. Members not set here keep their type defaults.
        /// </summary>
        public static SelveraIngredientData CreateWithValuesInitialized(string sysBrandId,
            string ingredientId,
            double? density,
            IngredientType ingredientType)
        {
            // Type is "B" (base) only for IngredientType.Binder. Every other ingredient type gets "C".
            return new SelveraIngredientData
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
                Type = ingredientType == IngredientType.Binder ? "B" : "C"
            };
        }

    }





}
