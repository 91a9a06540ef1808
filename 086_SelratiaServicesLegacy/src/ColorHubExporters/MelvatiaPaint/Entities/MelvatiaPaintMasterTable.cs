/*
 * Carries one stored colour formula as settable properties with no logic. It holds names and
 * numbers, the product and base, an RGB preview, up to six ingredient abbreviation-and-amount
 * pairs, a can size, a reflectance curve, gloss values, flags and keys. Nothing is validated or
 * defaulted, so unset members keep the language defaults: null, zero, false and default DateTime.
 */
using System;

namespace Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint.Entities
{
    public class MelvatiaPaintMasterTable
    {
        public string ColorName { get; set; }
        public string ColorNumber { get; set; }
        /// <summary>
        /// The store date appears both as a DateTime and as a separate string, and nothing in the
        /// class keeps the two in step.
        /// </summary>
        public DateTime DateStored { get; set; }
        public string OldDateStored { get; set; }
        public string MfgProductName { get; set; }
        public int ProductId { get; set; }
        public string ProductBaseCode { get; set; }
        public int Rcolor { get; set; }
        public int Gcolor { get; set; }
        public int Bcolor { get; set; }
        public string BaseName { get; set; }
        public double BaseAmt { get; set; }
        /// <summary>
        /// Ingredient slots 0 to 5 each pair an abbreviation with an amount, so the record holds at
        /// most six such entries in addition to its base name and base amount.
        /// </summary>
        public string Ingredient0Abbr { get; set; }
        public double Ingredient0Amt { get; set; }
        public string Ingredient1Abbr { get; set; }
        public double Ingredient1Amt { get; set; }
        public string Ingredient2Abbr { get; set; }
        public double Ingredient2Amt { get; set; }
        public string Ingredient3Abbr { get; set; }
        public double Ingredient3Amt { get; set; }
        public string Ingredient4Abbr { get; set; }
        public double Ingredient4Amt { get; set; }
        public string Ingredient5Abbr { get; set; }
        public double Ingredient5Amt { get; set; }
        public string CanSize { get; set; }
        /// <summary>
        /// Sixteen reflectance values cover 400 to 700 in steps of 20, the same points as the K and
        /// S fields of MelvatiaPaintIngredientKandS.
        /// </summary>
        public double Reflectance400 { get; set; }
        public double Reflectance420 { get; set; }
        public double Reflectance440 { get; set; }
        public double Reflectance460 { get; set; }
        public double Reflectance480 { get; set; }
        public double Reflectance500 { get; set; }
        public double Reflectance520 { get; set; }
        public double Reflectance540 { get; set; }
        public double Reflectance560 { get; set; }
        public double Reflectance580 { get; set; }
        public double Reflectance600 { get; set; }
        public double Reflectance620 { get; set; }
        public double Reflectance640 { get; set; }
        public double Reflectance660 { get; set; }
        public double Reflectance680 { get; set; }
        public double Reflectance700 { get; set; }
        public double GlossValue { get; set; }
        public double GlossGeometry { get; set; }
        public int Counter { get; set; }
        public string PaletteId { get; set; }
        /// <summary>
        /// Four independent boolean flags; any combination of them can be set at once.
        /// </summary>
        public bool IsPalette { get; set; }
        public bool IsCorrectable { get; set; }
        public bool IsFBook { get; set; }
        public bool IsCcard { get; set; }
        public string Region { get; set; }
        public string BarCode { get; set; }
        public int FormulaDetailsKey { get; set; }
    }
}
