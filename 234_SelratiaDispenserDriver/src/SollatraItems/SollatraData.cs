/*
 * Holds a dispenser recipe with its measured and actual spectra, and gives each numeric or flag
 * value a matching preformatted string. The constructor starts with an empty component list and
 * two empty spectra. A new Spectrum has no Remission array, so its RemissionString needs Remission
 * assigned first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Selratia.Dispenser.Driver.SollatraItems
{
    public class SollatraRecipe
    {
        /// <summary>
        /// Both classes share this, so every "N5" string uses "." and no group separator whatever
        /// the machine culture; for example, 1234.5 gives "1234.50000".
        /// </summary>
        public static readonly NumberFormatInfo  NumberFormatInfo = new NumberFormatInfo() { NumberDecimalSeparator = ".", NumberGroupSeparator = "" };


        public string RecipeType    => IsCorrection ? "Correction" : "Basic";
        public bool   IsCorrection  { get; set; }
        public string RecipeId      { get; set; }
        public string RecipeInfo    { get; set; }
        public DateTime CreationDate { get; set; }

        public string CreationDateString    => $"{CreationDate:dd-MM-yyyy HH:mm:ss}";

        public bool UseLeftovers                { get; set; }
        public string UseLeftoversString        => UseLeftovers ? "YES" : "NO";
        public double Quantity                  { get; set; }
        public string QuantityString            => Quantity.ToString("N5", NumberFormatInfo);
        public double AddInkQuantityFactor      { get; set; }
        /// <summary>
        /// Empty unless this is a correction recipe with a positive factor, so a basic recipe with
        /// factor 2 still gives "".
        /// </summary>
        public string AddInkQuantityFactorString => IsCorrection && AddInkQuantityFactor > 0 ? AddInkQuantityFactor.ToString("N5", NumberFormatInfo) : "";
        public double InkFilmThickness          { get; set; }
        public string InkFilmThicknessString    => InkFilmThickness.ToString("N5", NumberFormatInfo);
        public double WeightPerArea             { get; set; }
        public string WeightPerAreaString       => WeightPerArea.ToString("N5", NumberFormatInfo);

        public string AssortmentId              { get; set; }
        public string AssortmentInfo            { get; set; }

        public List<Component> Components { get; set; }

        public Spectrum MeasValue {  get; set; }


        public Spectrum ActRecipe { get; set; }

        public readonly int ProtocolVersion = 1;

        public SollatraRecipe() 
        {
            Components  = new List<Component>();
            MeasValue   = new Spectrum();
            ActRecipe   = new Spectrum();
        }
    }

    public class Spectrum
    {
        public string MeasurementCondition { get; set; }
        /// <summary>
        /// The first value gets one leading tab and each later value two, so {0.5, 1} gives
        /// "\t0.50000\t\t1.00000", and an empty array gives "".
        /// </summary>
        public string RemissionString => Remission.Aggregate("", (current, d) => current + ((current.Equals("")?"":"\t")+"\t" + d.ToString("N5", SollatraRecipe.NumberFormatInfo)));
        public double[] Remission { get; set; }
    }
}
