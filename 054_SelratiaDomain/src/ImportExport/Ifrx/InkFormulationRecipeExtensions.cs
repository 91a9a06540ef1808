/*
 * Extension methods read fields from a deserialized InkFormulation recipe (its header, reference
 * standard, calculated prediction, measured mixture, substrate and ingredient lists) and return
 * them as typed values. Most accessors follow a fixed chain of properties with no null checks, so
 * a missing node throws. Callers should first check StandardAvailable or
 * IsActRecipeMeasurementAvailable, or use the TryGet methods. Wavelength strings are parsed by
 * removing "nm", and header date/time pairs go through ParseDateTime. Several ingredient accessors
 * prefer BasicMaterials and fall back to Components.
 */
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Time;
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Domain.ImportExport.Ifrx;

public static class InkFormulationRecipeExtensions
{
    #region Conversion
    /// <summary>
    /// Created once by the service locator when the type initializes and then shared by every call.
    /// If ObjectFactory throws here, every member of this class fails with a
    /// TypeInitializationException.
    /// </summary>
    private static readonly IConversion Conversion = ObjectFactory.Create<IConversion>();
    #endregion

    /// <summary>
    /// Counts the Recipe array entries, so a null Recipe array throws instead of returning zero.
    /// </summary>
    public static int Count(this InkFormulation ifrx)
    {
        return ifrx.Recipe.Length;
    }

    #region Recipe

    #region Recipe.Header

    public static string RecipeName(this InkFormulationRecipe recipe)
    {
        return recipe.Header.Name;
    }

    public static string RecipeMemo(this InkFormulationRecipe recipe)
    {
        return recipe.Header.Info;
    }

    public static string RecipeOwner(this InkFormulationRecipe recipe)
    {
        return recipe.Header.Owner;
    }

    /// <summary>
    /// Combines the header's Date string with its separate Time value. An unparseable date produces
    /// the current UTC time rather than an exception.
    /// </summary>
    public static DateTime RecipeCreationDate(this InkFormulationRecipe recipe)
    {
        var dateString = recipe.Header.Date;
        var time = recipe.Header.Time;

        return ParseDateTime(dateString, time);
    }

    #endregion

    #region Recipe.Reference

    #region Recipe.Reference.First.MeasurementValue
    /// <summary>
    /// This accessor and the other Standard* accessors below dereference
    /// Reference.First.MeasurementValue without guards, so check StandardAvailable first.
    /// </summary>
    public static string StandardName(this InkFormulationRecipe recipe)
    {
        return recipe.Reference.First.MeasurementValue.Header.Name;
    }

    public static string StandardMemo(this InkFormulationRecipe recipe)
    {
        return recipe.Reference.First.MeasurementValue.Header.Info;
    }

    public static DateTime StandardCreationDate(this InkFormulationRecipe recipe)
    {
        var dateString = recipe.Reference.First.MeasurementValue.Header.Date;
        var time = recipe.Reference.First.MeasurementValue.Header.Time;

        return ParseDateTime(dateString, time);
    }

    /// <summary>
    /// Guards the Reference.First.MeasurementValue chain used by the Standard* accessors. It does
    /// not check Spectrum, so StandardHasSpectrum is still needed before the spectral accessors.
    /// </summary>
    public static bool StandardAvailable(this InkFormulationRecipe recipe)
    {
        return
            recipe.Reference != null
            && recipe.Reference.First != null
            && recipe.Reference.First.MeasurementValue != null;
    }

    public static string StandardOwner(this InkFormulationRecipe recipe)
    {
        return recipe.Reference.First.MeasurementValue.Header.Owner;
    }

    public static string StandardInstrumentType(this InkFormulationRecipe recipe)
    {
        return recipe.Reference.First.MeasurementValue.InstrumentType;
    }

    public static string StandardInstrumentSerialNumber(this InkFormulationRecipe recipe)
    {
        return recipe.Reference.First.MeasurementValue.SerialNumber;
    }

    public static string StandardGeometry(this InkFormulationRecipe recipe)
    {
        return recipe.Reference.First.MeasurementValue.Geometry;
    }

    public static string StandardGloss(this InkFormulationRecipe recipe)
    {
        return recipe.Reference.First.MeasurementValue.Gloss;
    }

    public static string PhysicalFilter(this InkFormulationRecipe recipe)
    {
        return recipe.Reference.First.MeasurementValue.PhysicalFilter;
    }

    public static string StandardPhysicalFilter(this InkFormulationRecipe recipe)
    {
        return recipe.Reference.First.MeasurementValue.PhysicalFilter;
    }

    public static string StandardWhiteBase(this InkFormulationRecipe recipe)
    {
        return recipe.Reference.First.MeasurementValue.WhiteBase;
    }

    public static string StandardSurfaceType(this InkFormulationRecipe recipe)
    {
        return recipe.Reference.First.MeasurementValue.SurfaceType;
    }

    /// <summary>
    /// Removes "nm" and parses the rest as an integer, for example "400nm" becomes 400. Surrounding
    /// whitespace is accepted, so "400 nm" also gives 400. A decimal such as "2.5nm" throws
    /// FormatException, and a null Start throws NullReferenceException.
    /// </summary>
    public static int StandardStartWavelength(this InkFormulationRecipe recipe)
    {
        return int.Parse(recipe.Reference.First.MeasurementValue.Spectrum.Start.Replace("nm", ""));
    }

    public static int StandardLastWavelength(this InkFormulationRecipe recipe)
    {
        return int.Parse(recipe.Reference.First.MeasurementValue.Spectrum.End.Replace("nm", ""));
    }

    /// <summary>
    /// Parsed the same way as the start wavelength, so "10nm" gives a step of 10.
    /// </summary>
    public static int StandardStep(this InkFormulationRecipe recipe)
    {
        return int.Parse(recipe.Reference.First.MeasurementValue.Spectrum.Resolution.Replace("nm", ""));
    }

    /// <summary>
    /// Throws when Spectrum or its Value array is null. An empty Value array gives 0.
    /// </summary>
    public static int StandardValueCount(this InkFormulationRecipe recipe)
    {
        return recipe.Reference.First.MeasurementValue.Spectrum.Value.Length;
    }

    /// <summary>
    /// Tests only Spectrum itself. A present Spectrum with a null Value array still returns true,
    /// and a missing Reference chain throws.
    /// </summary>
    public static bool StandardHasSpectrum(this InkFormulationRecipe recipe)
    {
        return recipe.Reference.First.MeasurementValue.Spectrum != null;
    }

    /// <summary>
    /// Returns a new array filled element by element, so changing it leaves the deserialized
    /// spectrum untouched. An empty Value array gives an empty result.
    /// </summary>
    public static double[] StandardSpectrum(this InkFormulationRecipe recipe)
    {
        var retVal = new double[recipe.StandardValueCount()];
        // The loop condition calls StandardValueCount again on every pass, walking the whole chain
        // each time.
        for (var i = 0; i < recipe.StandardValueCount(); i++)
        {
            retVal[i] = recipe.Reference.First.MeasurementValue.
                Spectrum.Value[i];
        }

        return retVal;
    }

    #endregion

    #endregion

    #region Recipe.ActRecipe

    /// <summary>
    /// Passes the stored Absolute value, tagged as microns, to the shared Conversion's
    /// ThicknessToMillimeter and returns that result.
    /// </summary>
    public static double PredictedSampleAbsoluteThickness(this InkFormulationRecipe recipe)
    {
        var thickness = recipe.ActRecipe.RezeptType.InkFilmThickness.Absolute;
        return Conversion.ThicknessToMillimeter(thickness, THICKNESS_UNIT.microns);
    }

    /// <summary>
    /// Returns Relative exactly as stored, with no unit conversion, unlike the absolute thickness.
    /// </summary>
    public static double PredictedSampleRelativeThickness(this InkFormulationRecipe recipe)
    {
        return recipe.ActRecipe.RezeptType.InkFilmThickness.Relative;
    }

    #region Recipe.ActRecipe.RezeptType.Calculated.First.MeasurementValue
    /// <summary>
    /// This accessor and the other Predicted* accessors below read
    /// RezeptType.Calculated.First.MeasurementValue without guards, so check
    /// IsActRecipeMeasurementAvailable first.
    /// </summary>
    public static string PredictedSampleName(this InkFormulationRecipe recipe)
    {
        return recipe.ActRecipe.RezeptType.Calculated.First.MeasurementValue.Header.Name;
    }

    public static string PredictedSampleMemo(this InkFormulationRecipe recipe)
    {
        return recipe.ActRecipe.RezeptType.Calculated.First.MeasurementValue.Header.Info;
    }

    public static DateTime PredictedSampleCreationDate(this InkFormulationRecipe recipe)
    {
        var dateString = recipe.ActRecipe.RezeptType.Calculated.First.MeasurementValue.Header.Date;
        var time = recipe.ActRecipe.RezeptType.Calculated.First.MeasurementValue.Header.Time;

        return ParseDateTime(dateString, time);
    }

    public static string PredictedInstrumentType(this InkFormulationRecipe recipe)
    {
        return recipe.ActRecipe.RezeptType.Calculated.First.MeasurementValue.InstrumentType;
    }

    public static string PredictedInstrumentSerialNumber(this InkFormulationRecipe recipe)
    {
        return recipe.ActRecipe.RezeptType.Calculated.First.MeasurementValue.SerialNumber;
    }

    public static string PredictedGloss(this InkFormulationRecipe recipe)
    {
        return recipe.ActRecipe.RezeptType.Calculated.First.MeasurementValue.Gloss;
    }

    public static string PredictedSampleGeometry(this InkFormulationRecipe recipe)
    {
        return recipe.ActRecipe.RezeptType.Calculated.First.MeasurementValue.Geometry;
    }

    /// <summary>
    /// Null-conditional along the whole chain from ActRecipe down, so a missing node at any level
    /// gives false instead of throwing.
    /// </summary>
    public static bool IsActRecipeMeasurementAvailable(this InkFormulationRecipe recipe)
    {
        return
            recipe.ActRecipe?.RezeptType?.Calculated?.First?.MeasurementValue != null;

    }

    public static string PredictedSampleGloss(this InkFormulationRecipe recipe)
    {
        return recipe.ActRecipe.RezeptType.Calculated.First.MeasurementValue.Gloss;
    }

    public static string PredictedSamplePhysicalFilter(this InkFormulationRecipe recipe)
    {
        return recipe.ActRecipe.RezeptType.Calculated.First.MeasurementValue.PhysicalFilter;
    }

    public static string PredictedSampleWhiteBase(this InkFormulationRecipe recipe)
    {
        return recipe.ActRecipe.RezeptType.Calculated.First.MeasurementValue.WhiteBase;
    }

    public static string PredictedSampleSurfaceType(this InkFormulationRecipe recipe)
    {
        return recipe.ActRecipe.RezeptType.Calculated.First.MeasurementValue.SurfaceType;
    }

    /// <summary>
    /// Uses the same "nm"-stripping integer parse as the standard's wavelengths, and throws the
    /// same way on a missing or non-integer value.
    /// </summary>
    public static int PredictedSampleFirstWavelength(this InkFormulationRecipe recipe)
    {
        return
            int.Parse(recipe.ActRecipe.RezeptType.Calculated.First.MeasurementValue.Spectrum.Start.Replace("nm", ""));
    }

    public static int PredictedSampleLastWavelength(this InkFormulationRecipe recipe)
    {
        return int.Parse(recipe.ActRecipe.RezeptType.Calculated.First.MeasurementValue.Spectrum.End.Replace("nm", ""));
    }

    public static int PredictedSampleStep(this InkFormulationRecipe recipe)
    {
        return
            int.Parse(recipe.ActRecipe.RezeptType.Calculated.First.MeasurementValue.Spectrum.Resolution.Replace("nm",
                ""));
    }

    public static int PredictedSampleValueCount(this InkFormulationRecipe recipe)
    {
        return recipe.ActRecipe.RezeptType.Calculated.First.MeasurementValue.Spectrum.Value.Length;
    }

    /// <summary>
    /// ActRecipe, RezeptType and Calculated must be present because they are dereferenced directly.
    /// From First down the chain is null-checked, and a gap there gives false with spectrum left
    /// null.
    /// </summary>
    public static bool TryGetPredictedSampleSpectrumOverWhite(this InkFormulationRecipe recipe, out double[] spectrum)
    {
        spectrum = null;
        // Lifted to int?, so a null anywhere from First to Value leaves length null. An empty
        // Value array gives 0, and the method then returns true with an empty array.
        var length = recipe.ActRecipe.RezeptType.Calculated.First?.MeasurementValue?.Spectrum?.Value?.Length;
        if (length == null)
        {
            return false;
        }
        // The cast is valid because the null case has already returned.
        spectrum = new double[(int)length];
        for (var i = 0; i < length; i++)
        {
            spectrum[i] = recipe.ActRecipe.RezeptType.Calculated.First.MeasurementValue.Spectrum.Value[i];
        }
        return true;
    }

    /// <summary>
    /// Mirrors the over-white variant but reads Calculated.Second. It has the same precondition
    /// that ActRecipe, RezeptType and Calculated are non-null.
    /// </summary>
    public static bool TryGetPredictedSampleSpectrumOverBlack(this InkFormulationRecipe recipe, out double[] spectrum)
    {
        spectrum = null;
        var length = recipe.ActRecipe.RezeptType.Calculated.Second?.MeasurementValue?.Spectrum?.Value?.Length;
        if (length == null)
        {
            return false;
        }
        spectrum = new double[(int)length];
        for (var i = 0; i < length; i++)
        {
            spectrum[i] = recipe.ActRecipe.RezeptType.Calculated.Second.MeasurementValue.Spectrum.Value[i];
        }
        return true;
    }

    #endregion

    /// <summary>
    /// Returns the stored viscosity without conversion. It throws if ActRecipe or RezeptType is
    /// null.
    /// </summary>
    public static double Viscosity(this InkFormulationRecipe recipe)
    {
        return recipe.ActRecipe.RezeptType.Viscosity;
    }

    /// <summary>
    /// Falls back to Components only when BasicMaterials is null. An empty BasicMaterials array
    /// yields 0, for example, even if Components has 3 entries.
    /// </summary>
    public static int IngredientCount(this InkFormulationRecipe recipe)
    {
        return recipe.ActRecipe.RezeptType.BasicMaterials?.Length ?? recipe.ActRecipe.RezeptType.Components.Length;
    }

    /// <summary>
    /// The BasicMaterials entry is used first. A null BasicMaterials, an index past its end, a null
    /// header or a null name all fall through to Components at the same index. There, ElementAt
    /// throws ArgumentOutOfRangeException when the index is out of range.
    /// </summary>
    public static string IngredientName(this InkFormulationRecipe recipe, int ingredientIndex)
    {
        return recipe.ActRecipe.RezeptType.BasicMaterials?.ElementAtOrDefault(ingredientIndex)?.Header?.Name
           ?? recipe.ActRecipe.RezeptType.Components.ElementAt(ingredientIndex).Header.Name;
    }

    /// <summary>
    /// Reads only Components, indexed directly, so an out-of-range index throws
    /// IndexOutOfRangeException, and BasicMaterials is never consulted.
    /// </summary>
    public static string IngredientMemo(this InkFormulationRecipe recipe, int ingredientIndex)
    {
        return recipe.ActRecipe.RezeptType.Components[ingredientIndex].Header.Info;
    }

    public static DateTime IngredientCreationDate(this InkFormulationRecipe recipe, int ingredientIndex)
    {
        // Date and time come from the same header: BasicMaterials when it has this entry,
        // otherwise Components at the same index.
        var header = recipe.ActRecipe.RezeptType.BasicMaterials?.ElementAtOrDefault(ingredientIndex)?.Header
                     ?? recipe.ActRecipe.RezeptType.Components.ElementAt(ingredientIndex).Header;

        return ParseDateTime(header.Date, header.Time);
    }

    /// <summary>
    /// A present BasicMaterials entry returns its Concentration even when it is zero. The
    /// Components PartHeavy value is used only when the lookup chain yields null.
    /// </summary>
    public static double IngredientHeavyInkConcentrationBasicMaterial(this InkFormulationRecipe recipe, int ingredientIndex)
    {
        if (recipe.ActRecipe.RezeptType.BasicMaterials?.ElementAtOrDefault(ingredientIndex)?.Concentration is {} basicMaterialsConcentration)
        {
            return basicMaterialsConcentration;
        }

        // if BasicMaterials are not available, fall back to Components.PartHeavy
        return recipe.ActRecipe.RezeptType.Components.ElementAt(ingredientIndex).PartHeavy;
    }

    /// <summary>
    /// Never consults Components: a missing BasicMaterials array, a missing entry or a null Type
    /// all give an empty string.
    /// </summary>
    public static string IngredientType(this InkFormulationRecipe recipe, int ingredientIndex)
    {
        return
           recipe.ActRecipe.RezeptType.BasicMaterials?.ElementAtOrDefault(ingredientIndex)?.Type
            ?? "";
    }

    /// <summary>
    /// Reads PartLight from Components only, indexed directly, with no BasicMaterials fallback.
    /// </summary>
    public static double IngredientPrintReadyInkConcentration(this InkFormulationRecipe recipe, int ingredientIndex)
    {
        return recipe.ActRecipe.RezeptType.Components[ingredientIndex].PartLight;
    }

    /// <summary>
    /// Unlike IngredientHeavyInkConcentrationBasicMaterial, this reads PartHeavy from Components
    /// alone, even when BasicMaterials has an entry.
    /// </summary>
    public static double IngredientHeavyInkConcentration(this InkFormulationRecipe recipe, int ingredientIndex)
    {
        return recipe.ActRecipe.RezeptType.Components[ingredientIndex].PartHeavy;
    }

    /// <summary>
    /// Builds one name per index up to IngredientCount. Because the count and the name prefer the
    /// same source, indexes stay within BasicMaterials whenever it is present.
    /// </summary>
    public static List<string> IngredientNames(this InkFormulationRecipe recipe)
    {
        var retVal = new List<string>();
        for (var i = 0; i < recipe.IngredientCount(); i++)
        {
            retVal.Add(recipe.IngredientName(i));
        }

        return retVal;
    }

    #endregion

    #region Recipe.InkMixtureMeasured

    #region Recipe.InkMixtureMeasured.First.MeasurementValue
    /// <summary>
    /// This accessor and the other PhysicalSample* accessors below read
    /// InkMixtureMeasured.First.MeasurementValue without guards. Only the TryGet methods further
    /// down are null-safe.
    /// </summary>
    public static DateTime PhysicalSampleCreationDate(this InkFormulationRecipe recipe)
    {
        var dateString = recipe.InkMixtureMeasured.First.MeasurementValue.Header.Date;
        var time = recipe.InkMixtureMeasured.First.MeasurementValue.Header.Time;

        return ParseDateTime(dateString, time);
    }

    public static string PhysicalSampleInstrumentType(this InkFormulationRecipe recipe)
    {
        return recipe.InkMixtureMeasured.First.MeasurementValue.InstrumentType;
    }

    public static string PhysicalSampleInstrumentSerialNumber(this InkFormulationRecipe recipe)
    {
        return recipe.InkMixtureMeasured.First.MeasurementValue.SerialNumber;
    }

    public static string PhysicalSampleGloss(this InkFormulationRecipe recipe)
    {
        return recipe.InkMixtureMeasured.First.MeasurementValue.Gloss;
    }

    public static string PhysicalSampleGeometry(this InkFormulationRecipe recipe)
    {
        return recipe.InkMixtureMeasured.First.MeasurementValue.Geometry;
    }

    public static string PhysicalSamplePhysicalFilter(this InkFormulationRecipe recipe)
    {
        return recipe.InkMixtureMeasured.First.MeasurementValue.PhysicalFilter;
    }

    public static string PhysicalSampleWhiteBase(this InkFormulationRecipe recipe)
    {
        return recipe.InkMixtureMeasured.First.MeasurementValue.WhiteBase;
    }

    public static string PhysicalSampleSurfaceType(this InkFormulationRecipe recipe)
    {
        return recipe.InkMixtureMeasured.First.MeasurementValue.SurfaceType;
    }

    /// <summary>
    /// Uses the same "nm"-stripping integer parse. For example, "700nm" gives 700.
    /// </summary>
    public static int PhysicalSampleFirstWavelength(this InkFormulationRecipe recipe)
    {
        return
            int.Parse((recipe.InkMixtureMeasured.First.MeasurementValue.Spectrum.Start.Replace("nm", "")));
    }

    public static int PhysicalSampleLastWavelength(this InkFormulationRecipe recipe)
    {
        return int.Parse(recipe.InkMixtureMeasured.First.MeasurementValue.Spectrum.End.Replace("nm", ""));
    }

    public static int PhysicalSampleStep(this InkFormulationRecipe recipe)
    {
        return
            int.Parse(recipe.InkMixtureMeasured.First.MeasurementValue.Spectrum.Resolution.Replace("nm", ""));
    }

    public static int PhysicalSampleValueCount(this InkFormulationRecipe recipe)
    {
        return recipe.InkMixtureMeasured.First.MeasurementValue.Spectrum.Value.Length;
    }

    /// <summary>
    /// Unlike the predicted variant, every link from InkMixtureMeasured down is null-conditional,
    /// so a missing measured mixture gives false instead of throwing.
    /// </summary>
    public static bool TryGetPhysicalSampleSpectrumOverWhite(this InkFormulationRecipe recipe, out double[] spectrum)
    {
        spectrum = null;
        // Null when any link is missing. An empty Value array still returns true with a
        // zero-length spectrum.
        var length = recipe.InkMixtureMeasured?.First?.MeasurementValue?.Spectrum?.Value?.Length;
        if (length == null)
        {
            return false;
        }
        spectrum = new double[(int)length];
        for (var i = 0; i < length; i++)
        {
            spectrum[i] = recipe.InkMixtureMeasured.First.MeasurementValue.Spectrum.Value[i];
        }
        return true;
    }

    /// <summary>
    /// Same as the over-white read but from InkMixtureMeasured.Second, with the same fully guarded
    /// chain.
    /// </summary>
    public static bool TryGetPhysicalSampleSpectrumOverBlack(this InkFormulationRecipe recipe, out double[] spectrum)
    {
        spectrum = null;
        var length = recipe.InkMixtureMeasured?.Second?.MeasurementValue?.Spectrum?.Value?.Length;
        if (length == null)
        {
            return false;
        }
        spectrum = new double[(int)length];
        for (var i = 0; i < length; i++)
        {
            spectrum[i] = recipe.InkMixtureMeasured.Second.MeasurementValue.Spectrum.Value[i];
        }
        return true;
    }

    #endregion

    #endregion

    #region Recipe.Substrate

    /// <summary>
    /// Substrate and its Header are dereferenced directly, so a recipe without a Substrate throws
    /// here.
    /// </summary>
    public static string SubstrateName(this InkFormulationRecipe recipe)
    {
        return recipe.Substrate.Header.Name;
    }

    public static string SubstrateMemo(this InkFormulationRecipe recipe)
    {
        return recipe.Substrate.Header.Info;
    }

    /// <summary>
    /// Header date and time go through ParseDateTime, so an unparseable date returns the current
    /// UTC time.
    /// </summary>
    public static DateTime SubstrateCreationDate(this InkFormulationRecipe recipe)
    {
        var dateString = recipe.Substrate.Header.Date;
        var time = recipe.Substrate.Header.Time;

        return ParseDateTime(dateString, time);
    }

    #region Recipe.Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue
    /// <summary>
    /// This accessor and the other plain-paper accessors below walk
    /// Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue with no null checks.
    /// </summary>
    public static string SubstratePlainPaperGeometry(this InkFormulationRecipe recipe)
    {
        return recipe.Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue.Geometry;
    }

    public static string SubstratePlainPaperGloss(this InkFormulationRecipe recipe)
    {
        return recipe.Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue.Gloss;
    }

    public static string SubstratePlainPaperPhysicalFilter(this InkFormulationRecipe recipe)
    {
        return recipe.Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue.PhysicalFilter;
    }

    public static string SubstratePlainPaperWhiteBase(this InkFormulationRecipe recipe)
    {
        return recipe.Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue.WhiteBase;
    }

    public static string SubstratePlainPaperSurfaceType(this InkFormulationRecipe recipe)
    {
        return recipe.Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue.SurfaceType;
    }

    /// <summary>
    /// Parsed like the other wavelengths: "nm" is removed and the rest must be an integer.
    /// </summary>
    public static int SubstratePlainPaperStartWavelength(this InkFormulationRecipe recipe)
    {
        return int.Parse(recipe.Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue.Spectrum.Start.Replace("nm", ""));
    }

    public static int SubstratePlainPaperLastWavelength(this InkFormulationRecipe recipe)
    {
        return int.Parse(recipe.Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue.Spectrum.End.Replace("nm", ""));
    }

    public static int SubstratePlainPaperStep(this InkFormulationRecipe recipe)
    {
        return int.Parse(recipe.Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue.Spectrum.Resolution.Replace("nm", ""));
    }

    public static int SubstratePlainPaperValueCount(this InkFormulationRecipe recipe)
    {
        return recipe.Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue.Spectrum.Value.Length;
    }

    /// <summary>
    /// Returns a fresh copy of the plain-paper spectrum. The count is read again on each loop pass.
    /// </summary>
    public static double[] SubstratePlainPaperSpectrum(this InkFormulationRecipe recipe)
    {
        var retVal = new double[recipe.SubstratePlainPaperValueCount()];
        for (var i = 0; i < recipe.SubstratePlainPaperValueCount(); i++)
        {
            retVal[i] = recipe.Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue.
                Spectrum.Value[i];
        }

        return retVal;
    }
    #endregion Recipe.Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue

    #region Recipe.Substrate.PaperWithClear.First.MeasValuePaper.MeasurementValue
    public static string SubstratePaperWithClearGeometry(this InkFormulationRecipe recipe)
    {
        return recipe.Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue.Geometry;
    }

    public static string SubstratePaperWithClearGloss(this InkFormulationRecipe recipe)
    {
        return recipe.Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue.Gloss;
    }

    public static string SubstratePaperWithClearPhysicalFilter(this InkFormulationRecipe recipe)
    {
        return recipe.Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue.PhysicalFilter;
    }

    public static string SubstratePaperWithClearWhiteBase(this InkFormulationRecipe recipe)
    {
        return recipe.Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue.WhiteBase;
    }

    public static string SubstratePaperWithClearSurfaceType(this InkFormulationRecipe recipe)
    {
        return recipe.Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue.SurfaceType;
    }

    public static int SubstratePaperWithClearStartWavelength(this InkFormulationRecipe recipe)
    {
        return int.Parse(recipe.Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue.Spectrum.Start.Replace("nm", ""));
    }

    public static int SubstratePaperWithClearLastWavelength(this InkFormulationRecipe recipe)
    {
        return int.Parse(recipe.Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue.Spectrum.End.Replace("nm", ""));
    }

    public static int SubstratePaperWithClearStep(this InkFormulationRecipe recipe)
    {
        return int.Parse(recipe.Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue.Spectrum.Resolution.Replace("nm", ""));
    }

    public static int SubstratePaperWithClearValueCount(this InkFormulationRecipe recipe)
    {
        return recipe.Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue.Spectrum.Value.Length;
    }

    public static double[] SubstratePaperWithClearSpectrum(this InkFormulationRecipe recipe)
    {
        var retVal = new double[recipe.SubstratePaperWithClearValueCount()];
        for (var i = 0; i < recipe.SubstratePaperWithClearValueCount(); i++)
        {
            retVal[i] = recipe.Substrate.PlainPaper.First.MeasValuePaper.MeasurementValue.
                Spectrum.Value[i];
        }

        return retVal;
    }

    #endregion Recipe.Substrate.PaperWithClear.First.MeasValuePaper.MeasurementValue
    #endregion

    #endregion

    /// <summary>
    /// Returns the parsed date plus the hour, minute and second of time. If the date fails to
    /// parse, it returns the adapter's current UTC time and time is ignored.
    /// </summary>
    private static DateTime ParseDateTime(string dateString, DateTime time)
    {
        // A new adapter is requested from the service locator on every call, even when the date
        // parses and the adapter goes unused.
        var properties = ObjectFactory.Create<IDateTimeAdapter>();

        // Uses the DEFAULT format of DateTimeRoutines. Any string it rejects, including null or
        // empty if it rejects those, takes the UtcNow fallback.
        if (!DateTimeRoutines.TryParseDate(dateString, DateTimeRoutines.DateTimeFormat.DEFAULT, out var date))
        {
            return properties.UtcNow;
        }

        // Milliseconds are dropped. For example, a parsed date at midnight plus a Time of
        // 14:30:05.250 gives 14:30:05 on that date.
        return date.Add(new TimeSpan(time.Hour, time.Minute, time.Second));
    }
}
