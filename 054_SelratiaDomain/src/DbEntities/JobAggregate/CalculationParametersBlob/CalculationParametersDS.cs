/*
 * Gives the typed DataSet its services and its load, save and default paths. Data comes in as a
 * compressed string (decompressed, then read as UTF-8 XML), as another DataSet (merged) or as a
 * text reader. Each Set overload clears the tables first, ends with AcceptChanges so the loaded
 * rows carry no pending changes, and then calls FireChangedEvent. GetCompressedData hands the
 * whole set to the same compressor, and InitWithDefaults builds a fresh single-row set. The
 * getters at the end read columns the read-only part does not, with the same first-row-or-fallback
 * rule.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;
using Selratia.Spectrometer.Abstractions.Constants;
using Microsoft.ApplicationBlocks.UIProcess;

namespace Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;

/// <summary>
/// Hand-kept members of the typed DataSet (the generated part is CalculationParametersDS.Designer.cs):
/// the optional single-row tables read back as domain values, a missing column as its default.
/// </summary>
public partial class CalculationParametersDS
{
    // used by CalculationParametersBO: the compressor reads and writes the blob
    // form, the light factory is handed on with the parameters; state and key are set only by the
    // state-backed constructor, and FireChangedEvent does nothing without them.
    private readonly IStreamCompressor streamCompressor;
    private readonly ILightFactory lightFactory;
    private readonly State state;
    private readonly string key;

    /// <summary>
    /// The injected constructor; this() is the generated one that builds the tables. State and key
    /// stay null, so FireChangedEvent does nothing for sets made this way.
    /// </summary>
    [DInject]
    public CalculationParametersDS(IStreamCompressor streamCompressor, ILightFactory lightFactory) : this()
    {
        this.streamCompressor = streamCompressor;
        this.lightFactory = lightFactory;
    }

    /// <summary>
    /// Builds the set from serialized data through the generated (info, context) constructor, then
    /// stores the services. State and key stay null.
    /// </summary>
    [Obsolete("Obsolete")]
    public CalculationParametersDS(IStreamCompressor streamCompressor, ILightFactory lightFactory, SerializationInfo info, StreamingContext context) : this(info, context)
    {
        this.streamCompressor = streamCompressor;
        this.lightFactory = lightFactory;
    }

    /// <summary>
    /// The only constructor that sets state and key, and so the only way to get a set whose Set
    /// calls publish to the UI state.
    /// </summary>
    public CalculationParametersDS(IStreamCompressor streamCompressor, ILightFactory lightFactory, State state, string key) : this(streamCompressor, lightFactory)
    {
        this.state = state;
        this.key = key;
    }

    /// <summary>
    /// Loads the blob at once. The FireChangedEvent call inside Set has no effect here, because
    /// state and key are still null.
    /// </summary>
    public CalculationParametersDS(IStreamCompressor streamCompressor, ILightFactory lightFactory, string compressedData) : this(streamCompressor, lightFactory)
    {
        Set(compressedData);
    }

    /// <summary>
    /// A copy whose rows start with no pending changes; state and key are not copied.
    /// </summary>
    public CalculationParametersDS(IStreamCompressor streamCompressor, ILightFactory lightFactory, CalculationParametersDS calculationParameters) : this(streamCompressor, lightFactory)
    {
        // Merge copies the rows together with their row states. AcceptChanges then marks them
        // unchanged and drops any rows that were marked deleted in the source.
        Merge(calculationParameters);
        AcceptChanges();
    }

    public ILightFactory LightFactory => lightFactory;

    public void Set(string compressedData)
    {
        // The using disposes the decompressed stream once Set has read the whole XML from it.
        using (var stream = streamCompressor.DeCompressIntoStream(compressedData))
        {
            Set(new StreamReader(stream, Encoding.UTF8));
        }
    }

    public void Set(CalculationParametersDS calculationParameters)
    {
        // Clear comes first. Merge matches rows by primary key, so without it the incoming rows
        // would be combined with the rows already here.
        Clear();
        Merge(calculationParameters);
        AcceptChanges();
        FireChangedEvent();
    }

    public void Set(TextReader stream)
    {
        Clear();
        // ReadXml loads its rows in the Added state; AcceptChanges then turns them into Unchanged
        // rows with no pending edits.
        ReadXml(stream);
        AcceptChanges();
        FireChangedEvent();
    }

    public string GetCompressedData()
    {
        // Compresses the whole DataSet, every table included, through the injected compressor.
        return streamCompressor.Compress(this);
    }

    public override string ToString()
    {
        using (var stream = new MemoryStream())
        {
            // WriteXml to a stream writes UTF-8 without the schema, so decoding the bytes as UTF-8
            // gives back the plain XML text.
            WriteXml(stream);
            return Encoding.UTF8.GetString(stream.ToArray());
        }
    }

    /// <summary>
    /// Puts this set into the UI state under its key, so that other views see the change.
    /// </summary>
    public void FireChangedEvent()
    {
        // Both must be set, and only the state-backed constructor sets them.
        if (state != null && key != null)
        {
            state[key] = this;
        }
    }

    /// <summary>
    /// Replaces the contents by one parameters row holding the defaults (those of
    /// CalculationParametersFactory.CreateEmpty) and the default lights D65, A, F11 and D50 at
    /// 10 degrees.
    /// </summary>
    protected void InitWithDefaults()
    {
        // Clear empties every table, so rows from any earlier load, lights included, are gone
        // before the defaults are written.
        Clear();
        var row = CalculationParameters.NewCalculationParametersRow();
        row.NumberOfRecipes = CalculationParametersBlob.CalculationParameters.DEFAULT_NUMBER_OF_RECIPES;
        row.NoDigitsColorimetry = CalculationParametersBlob.CalculationParameters.DEFAULT_NO_DIGITS_COLORIMETRY;
        row.NoDigitsConcentration = CalculationParametersBlob.CalculationParameters.DEFAULT_NO_DIGITS_CONC;
        row.NoDigitsThickness = CalculationParametersBlob.CalculationParameters.DEFAULT_NO_DIGITS_THICKNESS;
        // The delta type comes from DeltaAttributeType.Default() rather than from a constant, and
        // is stored as an int.
        row.DeltaType = (int)DeltaAttributeType.Default().DeltaType;
        row.Limit = 2.0;
        row.BorderLineLimit = 90.0;
        row.K1 = 1.0;
        // K2 and K3 are written as 1.0 here, while the getters fall back to 0 for an unset column.
        row.K2 = 1.0;
        row.K3 = 1.0;
        row.ShowMetamerism1 = true;
        row.ShowMetamerism2 = true;
        row.ShowMetamerism3 = false;
        row.ShowFlopIndex = false;
        row.NoDigitsFormulation = 4;
        row.ShowFormulationCost = false;
        row.ShowAbsoluteCost = true;
        row.DisableContrastOptimization = false;
        row.RenderCorrectionType = (short)RENDER_CORRECTION_TYPE.NONE;
        row.DefaultInstrumentCorrection = 1.0;
        row.DefaultInstrumentOffset = 0.0;
        row.ShowSolids = true;
        row.ShowIngredientCost = false;
        row.ShowIngredientConc = false;
        row.ShowIngredientBinderConc = false;
        row.MaxDeltaE = CalculationParametersBlob.CalculationParameters.DEFAULT_MAX_DELTA_E;
        row.NoDigitsSpectra = 1;
        row.Geometry = "";
        row.LimitsFromStandard = false;
        row.ThicknessFromStandard = false;
        row.OffsetsFromStandard = false;
        row.HideOffsetsFromResult = false;
        row.ShowProductCode = false;
        row.ShowIngredientCostAbsolute = false;
        row.ShowNormalizedAbsoluteCost = true;
        row.ShowIngredientCostNormalizedAbsolute = false;
        row.MaxMI1 = CalculationParametersBlob.CalculationParameters.DEFAULT_MAX_MI1;
        row.MaxMI2 = CalculationParametersBlob.CalculationParameters.DEFAULT_MAX_MI2;
        row.ContrastLowerLimit = CalculationParametersBlob.CalculationParameters.DEFAULT_CONTRAST_LOWER_LIMIT;
        row.ContrastUpperLimit = CalculationParametersBlob.CalculationParameters.DEFAULT_CONTRAST_UPPER_LIMIT;
        row.ShowFormulationInUnits = false;
        row.ShowFormulationWithoutUnits = true;
        row.ShowSpecialLCHDeltaValues = false;
        row.CoatingTypeEnum = (int)CoatingTypeEnum.Undefined;
        row.TargetContrast = 0;
        // Stored as a literal here; the getter's fallback for an unset column is the
        // DEFAULT_STATUS_FILTER constant instead.
        row.FilterStandardStatus = "StatusT";
        row.StatusRelativeMode = true;
        // The parameters row is added before the lights, and each light row is linked to it
        // through CalculationParameters_Id.
        CalculationParameters.AddCalculationParametersRow(row);

        // The order of this array is the order of the light rows in the table, and GetLights
        // returns them in that order.
        foreach (var light in new[]
                 {
                     StdIlluminantObserver.D65TenDegree, StdIlluminantObserver.ATenDegree,
                     StdIlluminantObserver.F11TenDegree, StdIlluminantObserver.D50TenDegree
                 })
        {
            var lightRow = Light.NewLightRow();
            lightRow.CalculationParameters_Id = row.CalculationParameters_Id;
            // Each light is split into the illuminant string and the observer int that
            // LightRow.GetStdIlluminantObserver parses back.
            lightRow.Illuminant = light.Illuminant.Illuminant;
            lightRow.Observer = light.Observer.Observer;
            Light.AddLightRow(lightRow);
        }
    }

    /// <summary>
    /// The render correction of the calculation; NONE when not set.
    /// </summary>
    public RENDER_CORRECTION_TYPE GetRenderCorrectionType()
    {
        // Same rule as the read-only part: no row or a null column gives the fallback.
        var row = CalculationParameters.Count > 0 ? CalculationParameters[0] : null;
        // The column is a short. InitWithDefaults stores NONE, so a fresh set and an unset column
        // both read as NONE.
        return row == null || row.IsRenderCorrectionTypeNull() ? RENDER_CORRECTION_TYPE.NONE : (RENDER_CORRECTION_TYPE)row.RenderCorrectionType;
    }

    /// <summary>
    /// False when not set.
    /// </summary>
    public bool GetHideOffsetsFromResult()
    {
        var row = CalculationParameters.Count > 0 ? CalculationParameters[0] : null;
        return row != null && !row.IsHideOffsetsFromResultNull() && row.HideOffsetsFromResult;
    }

    public double GetContrastLowerLimit()
    {
        var row = CalculationParameters.Count > 0 ? CalculationParameters[0] : null;
        // Both contrast limits fall back to the same constants that InitWithDefaults writes, so an
        // unset column and a fresh set read alike.
        return row == null || row.IsContrastLowerLimitNull() ? CalculationParametersBlob.CalculationParameters.DEFAULT_CONTRAST_LOWER_LIMIT : row.ContrastLowerLimit;
    }

    public double GetContrastUpperLimit()
    {
        var row = CalculationParameters.Count > 0 ? CalculationParameters[0] : null;
        return row == null || row.IsContrastUpperLimitNull() ? CalculationParametersBlob.CalculationParameters.DEFAULT_CONTRAST_UPPER_LIMIT : row.ContrastUpperLimit;
    }

    /// <summary>
    /// The substrate absorbency settings, or null when the blob holds none.
    /// </summary>
    public IReadOnlySubstrateAbsorbencyParameters TryGetSubstrateAbsorbency()
        => SubstrateAbsorbencyParameters.Count > 0 ? SubstrateAbsorbencyParameters[0] : null;

    /// <summary>
    /// The ink calibrated substrate row, or null when the blob holds none.
    /// </summary>
    public InkCalibratedSubstrateParametersRow TryGetInkCalibratedSubstrateParameters()
        => InkCalibratedSubstrateParameters.Count > 0 ? InkCalibratedSubstrateParameters[0] : null;

    public partial class SubstrateAbsorbencyParametersDataTable
    {
        /// <summary>
        /// Adds a row holding the given settings; a missing factor stays null.
        /// </summary>
        public SubstrateAbsorbencyParametersRow AddSubstrateAbsorbencyParametersRow(IReadOnlySubstrateAbsorbencyParameters parameters)
        {
            // Builds the row from any IReadOnlySubstrateAbsorbencyParameters, including another
            // row of this table.
            var row = NewSubstrateAbsorbencyParametersRow();
            row.UseAbsorbency = parameters.GetUseAbsorbency();
            row.AbsorbencyDefinitionOid = parameters.GetAbsorbencyDefinitionOid();
            // The pattern matches only a non-null double?. For null, the column is set to DBNull
            // explicitly, so GetFactor returns null again.
            if (parameters.GetFactor() is double factor)
                row.Factor = factor;
            else
                row.SetFactorNull();
            // The row argument binds to the generated overload that takes the row type, a closer
            // match than the interface, so this is not a recursive call.
            AddSubstrateAbsorbencyParametersRow(row);
            return row;
        }
    }

    public partial class SubstrateAbsorbencyParametersRow : IReadOnlySubstrateAbsorbencyParameters
    {
        /// <summary>
        /// An unset flag reads as false, an unset definition as Guid.Empty and an unset factor as
        /// null, which keeps a missing factor distinct from 0.
        /// </summary>
        public bool GetUseAbsorbency() => !IsUseAbsorbencyNull() && UseAbsorbency;

        public Guid GetAbsorbencyDefinitionOid() => IsAbsorbencyDefinitionOidNull() ? Guid.Empty : AbsorbencyDefinitionOid;

        public double? GetFactor() => IsFactorNull() ? null : Factor;
    }

    public partial class InkCalibratedSubstrateParametersRow
    {
        /// <summary>
        /// Unlike the template OIDs, a missing substrate OID stays null rather than becoming
        /// Guid.Empty.
        /// </summary>
        public Guid? GetScientificEngineSubstrateOid() => IsScientificEngineSubstrateOidNull() ? null : ScientificEngineSubstrateOid;

        public string GetName() => IsNameNull() ? null : Name;

        /// <summary>
        /// Returns the stored string as it is; GetSpectrum, in the other part of this class,
        /// decodes it into values.
        /// </summary>
        public string GetCompressedSpectrum() => IsCompressedSpectrumNull() ? null : CompressedSpectrum;

        /// <summary>
        /// Illuminant, observer and geometry are stored as ints and read back as the enum member
        /// numbered 0 when unset.
        /// </summary>
        public StdIlluminantEnum GetIlluminant() => IsIlluminantNull() ? default : (StdIlluminantEnum)Illuminant;

        public StdObserverEnum GetObserver() => IsObserverNull() ? default : (StdObserverEnum)Observer;

        /// <summary>
        /// The spectrum format and the L, a, b, C and h values all fall back to 0 when unset.
        /// </summary>
        public int GetSpectrumFormatFirstValue() => IsSpectrumFormatFirstValueNull() ? 0 : SpectrumFormatFirstValue;

        public int GetSpectrumFormatStep() => IsSpectrumFormatStepNull() ? 0 : SpectrumFormatStep;

        public SpecularGeometryTypeEnum GetSpectralGeometryType() => IsSpectralGeometryTypeNull() ? default : (SpecularGeometryTypeEnum)SpectralGeometryType;

        public double GetL() => IsLNull() ? 0 : L;

        public double GetA() => IsANull() ? 0 : A;

        public double GetB() => IsBNull() ? 0 : B;

        public double GetC() => IsCNull() ? 0 : C;

        public double GetH() => IsHNull() ? 0 : H;

        /// <summary>
        /// Null when unset; GetFilterType passes this value to FilterType.FromId.
        /// </summary>
        public string GetFilterTypeId() => IsFilterTypeIdNull() ? null : FilterTypeId;
    }
}
