/*
 * Collects a batching recipe's header data, components and two spectra, and exposes a text form
 * for most values. Every number is written through one shared format, so the text does not change
 * with the machine's culture settings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Selratia.Dispenser.Driver.UniversalBatchingSystemItems
{
    public  class UniversalBatchingSystemRecipe
    {
        public string RecipeType => IsCorrection == false ? "Basic" : "Correction";
        public bool IsCorrection { get; set; }
        public string RecipeId { get; set; }
        public string RecipeInfo { get; set; }
        public DateTime CreationDate { get; set; }
        public string CreationDateString => $"{CreationDate:dd-MM-yyyy HH:mm:ss}";

        /// <summary>
        /// Read anew on each access, so two reads of DosageDateString can show different seconds.
        /// </summary>
        public DateTime DosageDate => DateTime.Now;
        public string DosageDateString => $"{DosageDate:dd-MM-yyyy HH:mm:ss}";

        public bool UseLeftovers { get; set; }
        public string UseLeftoversString => UseLeftovers == false ? "NO" : "YES";
        public double Quantity { get; set; }
        public string QuantityString => Quantity.ToString("N5", NumberFormatInfo);
        public double AddInkQuantityFactor { get; set; }
        /// <summary>
        /// Empty for basic recipes and for a correction whose factor is zero or negative; e.g. a
        /// correction with 1.2 gives "1.20000".
        /// </summary>
        public string AddInkQuantityFactorString => IsCorrection && AddInkQuantityFactor > 0 ? AddInkQuantityFactor.ToString("N5", NumberFormatInfo) : "";

        public double InkFilmThickness { get; set; }
        public string InkFilmThicknessString => InkFilmThickness.ToString("N5", NumberFormatInfo);

        public double WeightPerArea { get; set; }
        public string WeightPerAreaString => WeightPerArea.ToString("N5", NumberFormatInfo);
        public string AssortmentId { get; set; }
        public string AssortmentInfo { get; set; }
        public List<Component> Components { get; set; }

        public Spectrum MeasValue { get; set; }
        public Spectrum ActRecipe { get; set; }
        public readonly int ProtocolVersion = 1;

        /// <summary>
        /// Static and shared with Component and Spectrum: dot as decimal separator and no thousands
        /// grouping, so 1234.5 formats as "1234.50000".
        /// </summary>
        public static readonly NumberFormatInfo NumberFormatInfo = new NumberFormatInfo() { NumberDecimalSeparator = ".", NumberGroupSeparator = "" };

        /// <summary>
        /// Starts with an empty component list and two spectra, so the lists and spectra are never
        /// null; each spectrum's Remission stays unset.
        /// </summary>
        public UniversalBatchingSystemRecipe()
        {
            Components = new List<Component>();
            MeasValue = new Spectrum();
            ActRecipe = new Spectrum();
        }

    }
}
