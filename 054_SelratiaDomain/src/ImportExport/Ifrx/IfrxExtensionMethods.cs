/*
 * Extension methods that read values out of a parsed ink-formulation document by recipe index, so
 * callers avoid walking its nested object graph. Each accessor follows a fixed path from
 * Recipe[index] into one of four areas: the reference (standard) measurement, the calculated
 * recipe with its predicted measurements and ingredients, the measured ink mixture, and the
 * substrate. Wavelength strings become integers once an "nm" suffix is removed, date and time
 * pairs go through ParseDateTime, and spectra are copied into new arrays. Only the four TryGet
 * spectrum methods check for missing nodes; every other accessor throws when a node on its path is
 * null.
 */
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Time;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.ImportExport.Ifrx
{
    public static class IfrxExtensionMethods
    {
        /// <summary>
        /// Created once through the service locator when the class is initialized, then shared by
        /// every call. Only the absolute thickness conversion uses it. If the locator cannot create
        /// IConversion at that point, the failure surfaces as a TypeInitializationException on
        /// access to this class.
        /// </summary>
        private static readonly IConversion Conversion = ObjectFactory.Create<IConversion>();

        /// <summary>
        /// Number of recipes in the document. Valid index arguments for every other method run from
        /// 0 to Count() - 1, and an index outside that range fails at the Recipe lookup.
        /// </summary>
        public static int Count(this InkFormulation ifrx)
        {
            return ifrx.Recipe.Length;
        }

        public static string RecipeName(this InkFormulation ifrx, int index)
        {
            return ifrx.Recipe[index].Header.Name;
        }

        public static string RecipeMemo(this InkFormulation ifrx, int index)
        {
            return ifrx.Recipe[index].Header.Info;
        }

        public static string RecipeOwner(this InkFormulation ifrx, int index)
        {
            return ifrx.Recipe[index].Header.Owner;
        }

        /// <summary>
        /// Joins the header's date string with the time of day from its separate Time value. If the
        /// date string cannot be parsed, the current UTC time is returned instead (see
        /// ParseDateTime).
        /// </summary>
        public static DateTime RecipeCreationDate(this InkFormulation ifrx, int index)
        {
            var dateString = ifrx.Recipe[index].Header.Date;
            var time = ifrx.Recipe[index].Header.Time;
            return ParseDateTime(dateString, time);
        }

        public static string StandardName(this InkFormulation ifrx, int index)
        {
            // All Standard accessors read the first reference measurement. A null Reference, First
            // or MeasurementValue throws NullReferenceException rather than yielding null.
            return ifrx.Recipe[index].Reference.First.MeasurementValue.Header.Name;
        }

        public static string StandardMemo(this InkFormulation ifrx, int index)
        {
            return ifrx.Recipe[index].Reference.First.MeasurementValue.Header.Info;
        }

        public static DateTime StandardCreationDate(this InkFormulation ifrx, int index)
        {
            var dateString = ifrx.Recipe[index].Reference.First.MeasurementValue.Header.Date;
            var time = ifrx.Recipe[index].Reference.First.MeasurementValue.Header.Time;
            return ParseDateTime(dateString, time);
        }

        public static string StandardOwner(this InkFormulation ifrx, int index)
        {
            return ifrx.Recipe[index].Reference.First.MeasurementValue.Header.Owner;
        }

        public static string StandardInstrumentType(this InkFormulation ifrx, int index)
        {
            return ifrx.Recipe[index].Reference.First.MeasurementValue.InstrumentType;
        }

        public static string StandardInstrumentSerialNumber(this InkFormulation ifrx, int index)
        {
            return ifrx.Recipe[index].Reference.First.MeasurementValue.SerialNumber;
        }

        public static string StandardGeometry(this InkFormulation ifrx, int index)
        {
            return ifrx.Recipe[index].Reference.First.MeasurementValue.Geometry;
        }

        public static string StandardGloss(this InkFormulation ifrx, int index)
        {
            return ifrx.Recipe[index].Reference.First.MeasurementValue.Gloss;
        }

        public static string StandardPhysicalFilter(this InkFormulation ifrx, int index)
        {
            return ifrx.Recipe[index].Reference.First.MeasurementValue.PhysicalFilter;
        }

        public static string StandardWhiteBase(this InkFormulation ifrx, int index)
        {
            return ifrx.Recipe[index].Reference.First.MeasurementValue.WhiteBase;
        }

        public static string StandardSurfaceType(this InkFormulation ifrx, int index)
        {
            return ifrx.Recipe[index].Reference.First.MeasurementValue.SurfaceType;
        }

        public static int StandardStartWavelength(this InkFormulation ifrx, int index)
        {
            // Spectrum bounds are stored as strings with a unit suffix, so "400nm" becomes "400"
            // and parses to 400. A bare "400" also parses, because Replace leaves it unchanged.
            // Any other leftover text, such as a decimal point, makes Int32.Parse throw
            // FormatException.
            return Int32.Parse(ifrx.Recipe[index].Reference.First.MeasurementValue.Spectrum.Start.Replace("nm", ""));
        }

        public static int StandardLastWavelength(this InkFormulation ifrx, int index)
        {
            return Int32.Parse(ifrx.Recipe[index].Reference.First.MeasurementValue.Spectrum.End.Replace("nm", ""));
        }

        public static int StandardStep(this InkFormulation ifrx, int index)
        {
            // The resolution is parsed the same way, so "10nm" gives 10. Start, end and step are
            // returned as read from the document; none of them is compared with the length of the
            // value array.
            return Int32.Parse(ifrx.Recipe[index].Reference.First.MeasurementValue.Spectrum.Resolution.Replace("nm", ""));
        }

        public static int StandardValueCount(this InkFormulation ifrx, int index)
        {
            // Length of the stored value array, independent of the start, end and step strings.
            return ifrx.Recipe[index].Reference.First.MeasurementValue.Spectrum.Value.Length;
        }

        public static double[] StandardSpectrum(this InkFormulation ifrx, int index)
        {
            // Copies the values into a fresh array, so a caller can change the result without
            // altering the document. The loop bound walks the whole path again on each pass; it
            // matches the allocated length as long as the document is not changed during the copy.
            var values = new double[StandardValueCount(ifrx, index)];
            for (var i = 0; i < StandardValueCount(ifrx, index); i++)
            {
                values[i] = ifrx.Recipe[index].Reference.First.MeasurementValue.Spectrum.Value[i];
            }
            return values;
        }

        public static double PredictedSampleAbsoluteThickness(this InkFormulation ifrx, int index)
        {
            // InkFilmThickness.Absolute is treated as mils and converted to millimetres by the
            // shared Conversion service. The relative thickness below is returned as stored, with
            // no unit conversion.
            var thickness = ifrx.Recipe[index].ActRecipe.RezeptType.InkFilmThickness.Absolute;
            return Conversion.ThicknessToMillimeter(thickness, Specify.Domain.Models.SampleAggregate.THICKNESS_UNIT.mils);
        }

        public static double PredictedSampleRelativeThickness(this InkFormulation ifrx, int index)
        {
            return ifrx.Recipe[index].ActRecipe.RezeptType.InkFilmThickness.Relative;
        }

        public static string PredictedSampleName(this InkFormulation ifrx, int index)
        {
            // Predicted accessors read the first calculated measurement. As with the standard
            // accessors, a null node on the path throws.
            return ifrx.Recipe[index].ActRecipe.RezeptType.Calculated.First.MeasurementValue.Header.Name;
        }

        public static string PredictedSampleMemo(this InkFormulation ifrx, int index)
        {
            return ifrx.Recipe[index].ActRecipe.RezeptType.Calculated.First.MeasurementValue.Header.Info;
        }

        /// <summary>
        /// Date and time both come from the calculated measurement header.
        /// </summary>
        public static DateTime PredictedSampleCreationDate(this InkFormulation ifrx, int index)
        {
            var dateString = ifrx.Recipe[index].ActRecipe.RezeptType.Calculated.First.MeasurementValue.Header.Date;
            var time = ifrx.Recipe[index].ActRecipe.RezeptType.Calculated.First.MeasurementValue.Header.Time;
            return ParseDateTime(dateString, time);
        }

        public static string PredictedInstrumentType(this InkFormulation ifrx, int index)
        {
            return ifrx.Recipe[index].ActRecipe.RezeptType.Calculated.First.MeasurementValue.InstrumentType;
        }

        public static string PredictedInstrumentSerialNumber(this InkFormulation ifrx, int index)
        {
            return ifrx.Recipe[index].ActRecipe.RezeptType.Calculated.First.MeasurementValue.SerialNumber;
        }

        /// <summary>
        /// Reads the same Gloss field as PredictedSampleGloss, so the two methods return the same
        /// value.
        /// </summary>
        public static string PredictedGloss(this InkFormulation ifrx, int index)
        {
            return ifrx.Recipe[index].ActRecipe.RezeptType.Calculated.First.MeasurementValue.Gloss;
        }

        public static string PredictedSampleGeometry(this InkFormulation ifrx, int index)
        {
            return ifrx.Recipe[index].ActRecipe.RezeptType.Calculated.First.MeasurementValue.Geometry;
        }

        public static string PredictedSampleGloss(this InkFormulation ifrx, int index)
        {
            return ifrx.Recipe[index].ActRecipe.RezeptType.Calculated.First.MeasurementValue.Gloss;
        }

        public static string PredictedSamplePhysicalFilter(this InkFormulation ifrx, int index)
        {
            return ifrx.Recipe[index].ActRecipe.RezeptType.Calculated.First.MeasurementValue.PhysicalFilter;
        }

        public static string PredictedSampleWhiteBase(this InkFormulation ifrx, int index)
        {
            return ifrx.Recipe[index].ActRecipe.RezeptType.Calculated.First.MeasurementValue.WhiteBase;
        }

        public static string PredictedSampleSurfaceType(this InkFormulation ifrx, int index)
        {
            return ifrx.Recipe[index].ActRecipe.RezeptType.Calculated.First.MeasurementValue.SurfaceType;
        }

        public static int PredictedSampleFirstWavelength(this InkFormulation ifrx, int index)
        {
            // Same "nm" stripping and Int32.Parse rules as the standard wavelength accessors.
            return Int32.Parse(ifrx.Recipe[index].ActRecipe.RezeptType.Calculated.First.MeasurementValue.Spectrum.Start.Replace("nm", ""));
        }

        public static int PredictedSampleLastWavelength(this InkFormulation ifrx, int index)
        {
            return Int32.Parse(ifrx.Recipe[index].ActRecipe.RezeptType.Calculated.First.MeasurementValue.Spectrum.End.Replace("nm", ""));
        }

        public static int PredictedSampleStep(this InkFormulation ifrx, int index)
        {
            return Int32.Parse(ifrx.Recipe[index].ActRecipe.RezeptType.Calculated.First.MeasurementValue.Spectrum.Resolution.Replace("nm", ""));
        }

        public static int PredictedSampleValueCount(this InkFormulation ifrx, int index)
        {
            return ifrx.Recipe[index].ActRecipe.RezeptType.Calculated.First.MeasurementValue.Spectrum.Value.Length;
        }

        /// <summary>
        /// Reads the calculated over-white measurement (Calculated.First) and reports whether its
        /// spectrum exists. On false, spectrum stays null.
        /// </summary>
        public static bool TryGetPredictedSampleSpectrumOverWhite(this InkFormulation ifrx, int index, out double[] spectrum)
        {
            spectrum = null;

            // The null-conditional chain starts after Calculated. A missing First,
            // MeasurementValue, Spectrum or Value array therefore yields a null count and false,
            // while a null ActRecipe, RezeptType or Calculated still throws. An empty Value array
            // counts as present: the method returns true with a zero-length array. With 31 stored
            // values, count is 31 and the loop copies Value[0] to Value[30].
            var count = ifrx.Recipe[index].ActRecipe.RezeptType.Calculated.First?.MeasurementValue?.Spectrum?.Value?.Length;
            if (count == null)
            {
                return false;
            }

            spectrum = new double[count.Value];
            for (var i = 0; i < count; i++)
            {
                spectrum[i] = ifrx.Recipe[index].ActRecipe.RezeptType.Calculated.First.MeasurementValue.Spectrum.Value[i];
            }
            return true;
        }

        public static bool TryGetPredictedSampleSpectrumOverBlack(this InkFormulation ifrx, int index, out double[] spectrum)
        {
            spectrum = null;

            // The same steps on Calculated.Second, so the over-white and over-black results can
            // differ in length, or one can succeed while the other returns false.
            var count = ifrx.Recipe[index].ActRecipe.RezeptType.Calculated.Second?.MeasurementValue?.Spectrum?.Value?.Length;
            if (count == null)
            {
                return false;
            }

            spectrum = new double[count.Value];
            for (var i = 0; i < count; i++)
            {
                spectrum[i] = ifrx.Recipe[index].ActRecipe.RezeptType.Calculated.Second.MeasurementValue.Spectrum.Value[i];
            }
            return true;
        }

        public static double Viscosity(this InkFormulation ifrx, int index)
        {
            return ifrx.Recipe[index].ActRecipe.RezeptType.Viscosity;
        }

        /// <summary>
        /// Counts BasicMaterials. The memo and part accessors index Components with the same
        /// ingredientIndex, so both arrays must have the same length and order.
        /// </summary>
        public static int IngredientCount(this InkFormulation ifrx, int index)
        {
            var x = ifrx.Recipe[index].ActRecipe.RezeptType.BasicMaterials.Length;
            return x;
        }

        public static string IngredientName(this InkFormulation ifrx, int recipeIndex, int ingredientIndex)
        {
            // The name comes from BasicMaterials at ingredientIndex. IngredientNames and the date,
            // concentration and type accessors use the same array.
            return ifrx.Recipe[recipeIndex].ActRecipe.RezeptType.BasicMaterials[ingredientIndex].Header.Name;
        }

        public static string IngredientMemo(this InkFormulation ifrx, int recipeIndex, int ingredientIndex)
        {
            return ifrx.Recipe[recipeIndex].ActRecipe.RezeptType.Components[ingredientIndex].Header.Info;
        }

        /// <summary>
        /// Date and time both come from the BasicMaterials header at this index.
        /// </summary>
        public static DateTime IngredientCreationDate(this InkFormulation ifrx, int recipeIndex, int ingredientIndex)
        {
            var dateString = ifrx.Recipe[recipeIndex].ActRecipe.RezeptType.BasicMaterials[ingredientIndex].Header.Date;
            var time = ifrx.Recipe[recipeIndex].ActRecipe.RezeptType.BasicMaterials[ingredientIndex].Header.Time;
            return ParseDateTime(dateString, time);
        }

        /// <summary>
        /// Per ingredient, this concentration comes from BasicMaterials.Concentration. The
        /// print-ready and heavy ink values below come instead from Components.PartLight and
        /// Components.PartHeavy at the same ingredientIndex.
        /// </summary>
        public static double IngredientHeavyInkConcentrationBasicMaterial(this InkFormulation ifrx, int recipeIndex, int ingredientIndex)
        {
            return ifrx.Recipe[recipeIndex].ActRecipe.RezeptType.BasicMaterials[ingredientIndex].Concentration;
        }

        public static string IngredientType(this InkFormulation ifrx, int recipeIndex, int ingredientIndex)
        {
            return ifrx.Recipe[recipeIndex].ActRecipe.RezeptType.BasicMaterials[ingredientIndex].Type;
        }

        public static double IngredientPrintReadyInkConcentration(this InkFormulation ifrx, int recipeIndex, int ingredientIndex)
        {
            return ifrx.Recipe[recipeIndex].ActRecipe.RezeptType.Components[ingredientIndex].PartLight;
        }

        public static double IngredientHeavyInkConcentration(this InkFormulation ifrx, int recipeIndex, int ingredientIndex)
        {
            return ifrx.Recipe[recipeIndex].ActRecipe.RezeptType.Components[ingredientIndex].PartHeavy;
        }

        public static List<string> IngredientNames(this InkFormulation ifrx, int recipeIndex)
        {
            var names = new List<string>();
            // IngredientCount is evaluated again on every pass. Names keep BasicMaterials order,
            // and an empty BasicMaterials array gives an empty list rather than null.
            for (var ingredientIndex = 0; ingredientIndex < ifrx.IngredientCount(recipeIndex); ingredientIndex++)
            {
                names.Add(IngredientName(ifrx, recipeIndex, ingredientIndex));
            }
            return names;
        }

        public static DateTime PhysicalSampleCreationDate(this InkFormulation ifrx, int index)
        {
            // Physical sample accessors read the first measured ink mixture. Unlike the TryGet
            // methods below, they throw when InkMixtureMeasured, First or MeasurementValue is
            // null.
            var dateString = ifrx.Recipe[index].InkMixtureMeasured.First.MeasurementValue.Header.Date;
            var time = ifrx.Recipe[index].InkMixtureMeasured.First.MeasurementValue.Header.Time;
            return ParseDateTime(dateString, time);
        }

        public static string PhysicalSampleInstrumentType(this InkFormulation ifrx, int index)
        {
            return ifrx.Recipe[index].InkMixtureMeasured.First.MeasurementValue.InstrumentType;
        }

        public static string PhysicalSampleInstrumentSerialNumber(this InkFormulation ifrx, int index)
        {
            return ifrx.Recipe[index].InkMixtureMeasured.First.MeasurementValue.SerialNumber;
        }

        public static string PhysicalSampleGloss(this InkFormulation ifrx, int index)
        {
            return ifrx.Recipe[index].InkMixtureMeasured.First.MeasurementValue.Gloss;
        }

        public static string PhysicalSampleGeometry(this InkFormulation ifrx, int index)
        {
            return ifrx.Recipe[index].InkMixtureMeasured.First.MeasurementValue.Geometry;
        }

        public static string PhysicalSamplePhysicalFilter(this InkFormulation ifrx, int index)
        {
            return ifrx.Recipe[index].InkMixtureMeasured.First.MeasurementValue.PhysicalFilter;
        }

        public static string PhysicalSampleWhiteBase(this InkFormulation ifrx, int index)
        {
            return ifrx.Recipe[index].InkMixtureMeasured.First.MeasurementValue.WhiteBase;
        }

        public static string PhysicalSampleSurfaceType(this InkFormulation ifrx, int index)
        {
            return ifrx.Recipe[index].InkMixtureMeasured.First.MeasurementValue.SurfaceType;
        }

        public static int PhysicalSampleFirstWavelength(this InkFormulation ifrx, int index)
        {
            // Wavelength parsing follows the same "nm" stripping rules as the standard and
            // predicted accessors, for example "700nm" gives 700.
            return Int32.Parse(ifrx.Recipe[index].InkMixtureMeasured.First.MeasurementValue.Spectrum.Start.Replace("nm", ""));
        }

        public static int PhysicalSampleLastWavelength(this InkFormulation ifrx, int index)
        {
            return Int32.Parse(ifrx.Recipe[index].InkMixtureMeasured.First.MeasurementValue.Spectrum.End.Replace("nm", ""));
        }

        public static int PhysicalSampleStep(this InkFormulation ifrx, int index)
        {
            return Int32.Parse(ifrx.Recipe[index].InkMixtureMeasured.First.MeasurementValue.Spectrum.Resolution.Replace("nm", ""));
        }

        public static int PhysicalSampleValueCount(this InkFormulation ifrx, int index)
        {
            return ifrx.Recipe[index].InkMixtureMeasured.First.MeasurementValue.Spectrum.Value.Length;
        }

        public static bool TryGetPhysicalSampleSpectrumOverWhite(this InkFormulation ifrx, int index, out double[] spectrum)
        {
            spectrum = null;

            // Here the null-conditional chain starts at InkMixtureMeasured itself, so a recipe
            // with no measured mixture returns false instead of throwing. Only the Recipe lookup
            // can still fail, on a bad index or a null entry. An empty Value array still returns
            // true.
            var count = ifrx.Recipe[index].InkMixtureMeasured?.First?.MeasurementValue?.Spectrum?.Value?.Length;
            if (count == null)
            {
                return false;
            }

            spectrum = new double[count.Value];
            for (var i = 0; i < count; i++)
            {
                spectrum[i] = ifrx.Recipe[index].InkMixtureMeasured.First.MeasurementValue.Spectrum.Value[i];
            }
            return true;
        }

        public static bool TryGetPhysicalSampleSpectrumOverBlack(this InkFormulation ifrx, int index, out double[] spectrum)
        {
            spectrum = null;

            // Reads InkMixtureMeasured.Second. The white and black results are independent, so one
            // can succeed while the other returns false.
            var count = ifrx.Recipe[index].InkMixtureMeasured?.Second?.MeasurementValue?.Spectrum?.Value?.Length;
            if (count == null)
            {
                return false;
            }

            spectrum = new double[count.Value];
            for (var i = 0; i < count; i++)
            {
                spectrum[i] = ifrx.Recipe[index].InkMixtureMeasured.Second.MeasurementValue.Spectrum.Value[i];
            }
            return true;
        }

        public static string SubstrateName(this InkFormulation ifrx, int recipeIndex)
        {
            // Substrate accessors take the recipe index. Header fields come from Substrate.Header,
            // and measurement fields come from the MeasValuePaper of the first PlainPaper entry.
            return ifrx.Recipe[recipeIndex].Substrate.Header.Name;
        }

        public static string SubstrateMemo(this InkFormulation ifrx, int recipeIndex)
        {
            return ifrx.Recipe[recipeIndex].Substrate.Header.Info;
        }

        public static DateTime SubstrateCreationDate(this InkFormulation ifrx, int recipeIndex)
        {
            var dateString = ifrx.Recipe[recipeIndex].Substrate.Header.Date;
            var time = ifrx.Recipe[recipeIndex].Substrate.Header.Time;
            return ParseDateTime(dateString, time);
        }

        public static string SubstratePlainPaperGeometry(this InkFormulation ifrx, int recipeIndex)
        {
            return ifrx.Recipe[recipeIndex].Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue.Geometry;
        }

        public static string SubstratePlainPaperGloss(this InkFormulation ifrx, int recipeIndex)
        {
            return ifrx.Recipe[recipeIndex].Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue.Gloss;
        }

        public static string SubstratePlainPaperPhysicalFilter(this InkFormulation ifrx, int recipeIndex)
        {
            return ifrx.Recipe[recipeIndex].Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue.PhysicalFilter;
        }

        public static string SubstratePlainPaperWhiteBase(this InkFormulation ifrx, int recipeIndex)
        {
            return ifrx.Recipe[recipeIndex].Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue.WhiteBase;
        }

        public static string SubstratePlainPaperSurfaceType(this InkFormulation ifrx, int recipeIndex)
        {
            return ifrx.Recipe[recipeIndex].Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue.SurfaceType;
        }

        public static int SubstratePlainPaperStartWavelength(this InkFormulation ifrx, int recipeIndex)
        {
            // Parsed with the same "nm" stripping as the other wavelength accessors; a null node
            // on the PlainPaper path throws.
            return Int32.Parse(ifrx.Recipe[recipeIndex].Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue.Spectrum.Start.Replace("nm", ""));
        }

        public static int SubstratePlainPaperLastWavelength(this InkFormulation ifrx, int recipeIndex)
        {
            return Int32.Parse(ifrx.Recipe[recipeIndex].Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue.Spectrum.End.Replace("nm", ""));
        }

        public static int SubstratePlainPaperStep(this InkFormulation ifrx, int recipeIndex)
        {
            return Int32.Parse(ifrx.Recipe[recipeIndex].Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue.Spectrum.Resolution.Replace("nm", ""));
        }

        public static int SubstratePlainPaperValueCount(this InkFormulation ifrx, int recipeIndex)
        {
            return ifrx.Recipe[recipeIndex].Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue.Spectrum.Value.Length;
        }

        public static double[] SubstratePlainPaperSpectrum(this InkFormulation ifrx, int recipeIndex)
        {
            // Copies the plain-paper values into a new array in the same way as StandardSpectrum,
            // walking the path again on each pass of the loop.
            var values = new double[SubstratePlainPaperValueCount(ifrx, recipeIndex)];
            for (var i = 0; i < SubstratePlainPaperValueCount(ifrx, recipeIndex); i++)
            {
                values[i] = ifrx.Recipe[recipeIndex].Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue.Spectrum.Value[i];
            }
            return values;
        }

        /// <summary>
        /// Every PaperWithClear accessor follows the same PlainPaper.First path as the matching
        /// PlainPaper accessor, so each pair returns identical values.
        /// </summary>
        public static string SubstratePaperWithClearGeometry(this InkFormulation ifrx, int recipeIndex)
        {
            return ifrx.Recipe[recipeIndex].Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue.Geometry;
        }

        public static string SubstratePaperWithClearGloss(this InkFormulation ifrx, int recipeIndex)
        {
            return ifrx.Recipe[recipeIndex].Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue.Gloss;
        }

        public static string SubstratePaperWithClearPhysicalFilter(this InkFormulation ifrx, int recipeIndex)
        {
            return ifrx.Recipe[recipeIndex].Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue.PhysicalFilter;
        }

        public static string SubstratePaperWithClearWhiteBase(this InkFormulation ifrx, int recipeIndex)
        {
            return ifrx.Recipe[recipeIndex].Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue.WhiteBase;
        }

        public static string SubstratePaperWithClearSurfaceType(this InkFormulation ifrx, int recipeIndex)
        {
            return ifrx.Recipe[recipeIndex].Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue.SurfaceType;
        }

        public static int SubstratePaperWithClearStartWavelength(this InkFormulation ifrx, int recipeIndex)
        {
            return Int32.Parse(ifrx.Recipe[recipeIndex].Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue.Spectrum.Start.Replace("nm", ""));
        }

        public static int SubstratePaperWithClearLastWavelength(this InkFormulation ifrx, int recipeIndex)
        {
            return Int32.Parse(ifrx.Recipe[recipeIndex].Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue.Spectrum.End.Replace("nm", ""));
        }

        public static int SubstratePaperWithClearStep(this InkFormulation ifrx, int recipeIndex)
        {
            return Int32.Parse(ifrx.Recipe[recipeIndex].Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue.Spectrum.Resolution.Replace("nm", ""));
        }

        public static int SubstratePaperWithClearValueCount(this InkFormulation ifrx, int recipeIndex)
        {
            return ifrx.Recipe[recipeIndex].Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue.Spectrum.Value.Length;
        }

        public static double[] SubstratePaperWithClearSpectrum(this InkFormulation ifrx, int recipeIndex)
        {
            // Uses the same copy loop and the same source array as SubstratePlainPaperSpectrum.
            var values = new double[SubstratePaperWithClearValueCount(ifrx, recipeIndex)];
            for (var i = 0; i < SubstratePaperWithClearValueCount(ifrx, recipeIndex); i++)
            {
                values[i] = ifrx.Recipe[recipeIndex].Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue.Spectrum.Value[i];
            }
            return values;
        }

        /// <summary>
        /// Shared by every CreationDate accessor to turn a header's date string and separate time
        /// value into a single DateTime.
        /// </summary>
        private static DateTime ParseDateTime(string dateString, DateTime time)
        {
            // A new adapter is resolved on every call, even when parsing succeeds. Its UtcNow
            // serves only as the fallback value.
            var currentDateTimeAdapter = ObjectFactory.Create<IDateTimeAdapter>();
            // dateString is read in the German format of DateTimeRoutines. On failure the time
            // argument is ignored and the current UTC time is returned, so callers cannot tell an
            // unparseable date from a record made at the moment of reading.
            if (!DateTimeRoutines.TryParseDate(dateString, DateTimeRoutines.DateTimeFormat.German, out DateTime result))
            {
                return currentDateTimeAdapter.UtcNow;
            }
            // Only the hour, minute and second of time are added to the parsed value; its date
            // part and milliseconds are dropped. A time of 14:30:05.250, for example, adds 14
            // hours, 30 minutes and 5 seconds.
            return result.Add(new TimeSpan(time.Hour, time.Minute, time.Second));
        }
    }
}
