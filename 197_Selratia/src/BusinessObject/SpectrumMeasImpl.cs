using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using Selratia.Biz.Datasets;
using static Selratia.Biz.Datasets.SampleDS;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Spectrum;
using Selratia.Colorimetry;
using Selratia.Computation.SpectrumCalc;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.Reporting;
using Selratia.Domain.Interfaces.Computation;
using ISpectrumConditions = Selratia.Biz.Interfaces.ISpectrumConditions;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.BusinessObject;

/// <summary>
/// Encapsulates a <see cref="SpectrumDS.SpectrumRow">SpectrumRow</see> in the spectrum collection
/// of a <see cref="SampleDS.Sample_SpectrumRow">Sample_SpectrumRow</see> instance.
/// All spectrum data for a particular measurement and measurement conditions can be accessed with this class.
///
/// Spectrum measurements always include an over white and an over black measurement, which are
/// encapsulated by the members <see cref="OverWhiteSpectrum">OverWhiteSpectrum</see> and <see
/// cref="OverBlackSpectrum">OverBlackSpectrum</see>.
///
/// The over white measurement is mandatory. Over black can be optional depending on the geometry of the
/// instrument. The <see cref="HasOverBlackSpectrum">HasOverBlackSpectrum</see> member indicates whether or not
/// this object contains a measurement over black.
/// </summary>
public class SpectrumMeasImpl : ISpectrumMeas, IMeasurementData
{
    private readonly SampleImpl sample;
    private Sample_SpectrumRow sampleSpectrumRow;

    /// <summary>
    /// Encapsulates a <see cref="SpectrumDS.SpectrumRow">SpectrumRow</see> in the spectrum collection
    /// of a <see cref="SampleDS.Sample_SpectrumRow">Sample_SpectrumRow</see> instance.
    /// All spectrum data for a particular measurement and measurement conditions can be accessed with this class.
    /// </summary>
    /// <param name="sample"></param>
    /// <param name="sampleSpectrumRow"></param>
    public SpectrumMeasImpl(SampleImpl sample, Sample_SpectrumRow sampleSpectrumRow)
    {
        this.sample = sample;
        this.sampleSpectrumRow = sampleSpectrumRow;
    }

    private SampleBO SampleBo
    {
        get
        {
            // When the sample's dataset has been replaced, the cached row still belongs to the old
            // one. It is looked up again by its OID so that later edits reach the current dataset.
            if (sampleSpectrumRow.Table.DataSet != sample.SampleBO)
            {
                sampleSpectrumRow = sample.SampleBO.Sample_Spectrum.FindBySample_Spectrum_OID(
                    sampleSpectrumRow.Sample_Spectrum_OID);
            }
            return sample.SampleBO;
        }
    }

    /// <summary>
    /// Returns the underlying Sample_Spectrum row.
    /// </summary>
    public Sample_SpectrumRow SampleSpectrumRow
    {
        get
        {
            // This uses the same rebinding as SampleBo. Callers of this property always get a row
            // from the current sample dataset.
            if (sampleSpectrumRow.Table.DataSet != sample.SampleBO)
            {
                sampleSpectrumRow = sample.SampleBO.Sample_Spectrum.FindBySample_Spectrum_OID(
                    sampleSpectrumRow.Sample_Spectrum_OID);
            }
            return sampleSpectrumRow;
        }
    }

    public ISpectrumConditions SpectrumConditions
    {
        get
        {
            // The conditions come from the default over-white reading only. This is null when
            // there is no over-white reading or it has no conditions row.
            return DefaultOverWhiteSpectrum?.SpectrumRow?.SpectrumConditionsRow == null ? null :
                    new SpectrumConditionsImpl((ISpectrumConditionsRow)DefaultOverWhiteSpectrum.SpectrumRow
                        .SpectrumConditionsRow);
        }
    }

    /// <summary>
    /// Returns the over white measurement by sequence index.
    /// </summary>
    /// <param name="sequence"> </param>
    /// <returns></returns>
    public ISpectrumLegacy GetOverWhiteSpectrum(int sequence)
    {
        // Any negative sequence falls back to the default over-white reading and is not treated as
        // a lookup key.
        if (sequence < 0)
        {
            return DefaultOverWhiteSpectrum;
        }
        return GetSpectrumBySequence(OverWhiteSpectrum, sequence);
    }

    /// <summary>
    /// Returns the default over white measurement.
    /// </summary>
    /// <returns></returns>
    public ISpectrumLegacy DefaultOverWhiteSpectrum
    {
        get
        {
            ISpectrumCollection spectrumCollection = OverWhiteSpectrum;
            return spectrumCollection == null ? null : GetDefaultSpectrum(spectrumCollection);
        }
    }

    /// <summary>
    /// Returns the default over black measurement.
    /// </summary>
    public ISpectrumLegacy DefaultOverBlackSpectrum
    {
        get
        {
            ISpectrumCollection spectrumCollection = OverBlackSpectrum;
            return spectrumCollection == null ? null : GetDefaultSpectrum(spectrumCollection);
        }
    }

    /// <summary>
    /// The first spectrum row with a recognised geometry decides the sequence, and later rows are
    /// not checked. With no recognised geometry, the sequence stays -1, which picks the first
    /// spectrum in the collection.
    /// </summary>
    private ISpectrumLegacy GetDefaultSpectrum(ISpectrumCollection spectrumCollection)
    {
        // -1 is the "take the first" marker understood by GetSpectrumBySequence.
        int sequence = -1;
        // This reads the cached row directly and not through SampleSpectrumRow, so it skips the
        // dataset rebinding.
        foreach (SpectrumRow spectrumRow in sampleSpectrumRow.GetSpectrumRows())
        {
            SpectrumConditionsRow spectrumConditionsRow = spectrumRow.SpectrumConditionsRow;
            if (spectrumConditionsRow != null)
            {
                GeometryType geometryType = GeometryType.GetGeometryType(spectrumConditionsRow.Geometry);
                if (geometryType != null)
                {
                    sequence = geometryType.DefaultSequence;
                    return GetSpectrumBySequence(spectrumCollection, sequence);
                }
            }
        }

        return GetSpectrumBySequence(spectrumCollection, sequence);
    }

    /// <summary>
    /// This returns the first spectrum whose Sequence matches, or the first spectrum of all when
    /// sequence is -1. It returns null for an empty collection or when nothing matches.
    /// </summary>
    private static ISpectrumLegacy GetSpectrumBySequence(ISpectrumCollection spectrumCollection, int sequence)
    {
        IEnumerator<ISpectrumLegacy> enumerator = spectrumCollection.SpectrumEnum;
        while (enumerator.MoveNext())
        {
            if (sequence == -1 || sequence == enumerator.Current.Sequence)
            {
                return enumerator.Current;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the collection of all over white measurement objects.
    /// </summary>
    public ISpectrumCollection OverWhiteSpectrum
    {
        get
        {
            // A deleted or detached measurement row yields null instead of a collection. Every
            // caller that dereferences the result needs that check.
            if (sampleSpectrumRow.RowState == DataRowState.Deleted ||
                sampleSpectrumRow.RowState == DataRowState.Detached)
            {
                return null;
            }
            // A new collection wrapper is built on every access, so each call enumerates from the
            // start.
            return new SpectrumCollectionImpl(sample, sampleSpectrumRow, SPECTRUM_SEQUENCE.SPECTRUM_OVER_WHITE);
        }
    }

    /// <summary>
    /// Returns the collection of all over black measurement objects.
    /// </summary>
    public ISpectrumCollection OverBlackSpectrum
    {
        get
        {
            // The same deleted/detached guard as OverWhiteSpectrum applies here.
            if (sampleSpectrumRow.RowState == DataRowState.Deleted ||
                sampleSpectrumRow.RowState == DataRowState.Detached)
            {
                return null;
            }
            return new SpectrumCollectionImpl(sample, sampleSpectrumRow, SPECTRUM_SEQUENCE.SPECTRUM_OVER_BLACK);
        }
    }

    /// <summary>
    /// Calculates the opacity equal to OverWhite.Luminance / OverBlack.Luminance
    /// </summary>
    public double Opacity => ColorCoordinateEx.CalculateOpacity(DefaultOverWhiteSpectrum, DefaultOverBlackSpectrum);

    /// <summary>
    /// Calculates the inverse opacity equal to OverBlack.Luminance /
    /// OverWhite.Luminance
    /// </summary>
    public double InverseOpacity => ColorCoordinateEx.CalculateInverseOpacity(DefaultOverWhiteSpectrum, DefaultOverBlackSpectrum);

    /// <summary>
    /// Returns the texture measures empty
    /// </summary>
    public static KeyValuePairs EmptyTexture
    {
        // The keys and labels must stay in step with the empty branch of Texture, because both
        // describe the same set of rows.
        get
        {
            KeyValuePairs texture = new KeyValuePairs();
            texture.Put("Coarseness", LiteralsResx.Coarseness, "");
            texture.Put("DiffCoarseness", LiteralsResx.DiffCoarseness, "");
            texture.Put("Graininess", LiteralsResx.Graininess, "");
            texture.Put("SurfaceTemp", LiteralsResx.SurfaceTemp, "");
            texture.Put("UnitTemp", LiteralsResx.UnitTemp, "");
            texture.Put("Humidity", LiteralsResx.Humidity, "");
            texture.Put("Flop", LiteralsResx.Flop, "");
            texture.Put("Glint25", LiteralsResx.Glint + " 25°", "");
            texture.Put("Glint45", LiteralsResx.Glint + " 45°", "");
            texture.Put("Glint75", LiteralsResx.Glint + " 75°", "");
            texture.Put("SparkleGrade15", LiteralsResx.Sparkle + " " + LiteralsResx.Grade + " 15°", "");
            texture.Put("SparkleGrade45", LiteralsResx.Sparkle + " " + LiteralsResx.Grade + " 45°", "");
            texture.Put("SparkleGrade75", LiteralsResx.Sparkle + " " + LiteralsResx.Grade + " 75°", "");
            texture.Put("SparkleIntegral15", LiteralsResx.Sparkle + " " + LiteralsResx.Integral + " 15°", "");
            texture.Put("SparkleIntegral45", LiteralsResx.Sparkle + " " + LiteralsResx.Integral + " 45°", "");
            texture.Put("SparkleIntegral75", LiteralsResx.Sparkle + " " + LiteralsResx.Integral + " 75°", "");
            texture.Put("SparkleArea15", LiteralsResx.Sparkle + " " + LiteralsResx.Area + " 15°", "");
            texture.Put("SparkleArea45", LiteralsResx.Sparkle + " " + LiteralsResx.Area + " 45°", "");
            texture.Put("SparkleArea75", LiteralsResx.Sparkle + " " + LiteralsResx.Area + " 75°", "");
            return texture;
        }
    }

    /// <summary>
    /// Returns the texture measures
    /// </summary>
    public KeyValuePairs Texture
    {
        get
        {
            KeyValuePairs texture = new KeyValuePairs();
            ISpectrumMeasExtension spectrumMeasExtension = SpectrumMeasExtension;
            // Without an extension row, every texture key is still present with an empty value, so
            // consumers see a fixed set of keys.
            if (spectrumMeasExtension == null)
            {
                texture.Put("Coarseness", LiteralsResx.Coarseness, "");
                texture.Put("DiffCoarseness", LiteralsResx.DiffCoarseness, "");
                texture.Put("Graininess", LiteralsResx.Graininess, "");
                texture.Put("SurfaceTemp", LiteralsResx.SurfaceTemp, "");
                texture.Put("UnitTemp", LiteralsResx.UnitTemp, "");
                texture.Put("Humidity", LiteralsResx.Humidity, "");
                texture.Put("Flop", LiteralsResx.Flop, "");
                texture.Put("Glint25", LiteralsResx.Glint + " 25°", "");
                texture.Put("Glint45", LiteralsResx.Glint + " 45°", "");
                texture.Put("Glint75", LiteralsResx.Glint + " 75°", "");
                texture.Put("SparkleGrade15", LiteralsResx.Sparkle + " " + LiteralsResx.Grade + " 15°", "");
                texture.Put("SparkleGrade45", LiteralsResx.Sparkle + " " + LiteralsResx.Grade + " 45°", "");
                texture.Put("SparkleGrade75", LiteralsResx.Sparkle + " " + LiteralsResx.Grade + " 75°", "");
                texture.Put("SparkleIntegral15", LiteralsResx.Sparkle + " " + LiteralsResx.Integral + " 15°", "");
                texture.Put("SparkleIntegral45", LiteralsResx.Sparkle + " " + LiteralsResx.Integral + " 45°", "");
                texture.Put("SparkleIntegral75", LiteralsResx.Sparkle + " " + LiteralsResx.Integral + " 75°", "");
                texture.Put("SparkleArea15", LiteralsResx.Sparkle + " " + LiteralsResx.Area + " 15°", "");
                texture.Put("SparkleArea45", LiteralsResx.Sparkle + " " + LiteralsResx.Area + " 45°", "");
                texture.Put("SparkleArea75", LiteralsResx.Sparkle + " " + LiteralsResx.Area + " 75°", "");
            }
            else
            {
                // N2 formats with the current culture and two decimals, for example 1234.5 becomes
                // "1,234.50" under an en-US culture.
                texture.Put("Coarseness", LiteralsResx.Coarseness, spectrumMeasExtension.Coarseness.ToString("N2"));
                texture.Put("DiffCoarseness", LiteralsResx.DiffCoarseness,
                    spectrumMeasExtension.DiffuseCoarseness.ToString("N2"));
                texture.Put("Graininess", LiteralsResx.Graininess, spectrumMeasExtension.Graininess.ToString("N2"));
                // The surface temperature is converted to the user's unit before formatting.
                // UnitTemp and Humidity are printed as stored, and a null value shows the
                // culture's NaN symbol.
                texture.Put("SurfaceTemp", LiteralsResx.SurfaceTemp,
                    SurfaceTemperature.GetValueInUserFormat().ToString("N2"));
                texture.Put("UnitTemp", LiteralsResx.UnitTemp, UnitTemperature.ToString("N2"));
                texture.Put("Humidity", LiteralsResx.Humidity, Humidity.ToString("N2"));
                texture.Put("Flop", LiteralsResx.Flop, spectrumMeasExtension.Flop.ToString("N2"));

                // The sparkle angles are 15, 45 and 75. Glint25 is read from the 15° set, Glint45
                // from the 45° set and Glint75 from the 75° set.
                ISparkleValues sparkleValues = spectrumMeasExtension.GetSparkleValues(15);
                texture.Put("SparkleGrade15", LiteralsResx.Sparkle + " " + LiteralsResx.Grade + " 15°",
                    sparkleValues.Grade.ToString("N2"));
                texture.Put("SparkleIntegral15", LiteralsResx.Sparkle + " " + LiteralsResx.Integral + " 15°",
                    sparkleValues.Integral.ToString("N2"));
                texture.Put("SparkleArea15", LiteralsResx.Sparkle + " " + LiteralsResx.Area + " 15°",
                    sparkleValues.Area.ToString("N2"));
                texture.Put("Glint25", LiteralsResx.Glint + " 25°", sparkleValues.Glint.ToString("N2"));

                sparkleValues = spectrumMeasExtension.GetSparkleValues(45);
                texture.Put("SparkleGrade45", LiteralsResx.Sparkle + " " + LiteralsResx.Grade + " 45°",
                    sparkleValues.Grade.ToString("N2"));
                texture.Put("SparkleIntegral45", LiteralsResx.Sparkle + " " + LiteralsResx.Integral + " 45°",
                    sparkleValues.Integral.ToString("N2"));
                texture.Put("SparkleArea45", LiteralsResx.Sparkle + " " + LiteralsResx.Area + " 45°",
                    sparkleValues.Area.ToString("N2"));
                texture.Put("Glint45", LiteralsResx.Glint + " 45°", sparkleValues.Glint.ToString("N2"));

                sparkleValues = spectrumMeasExtension.GetSparkleValues(75);
                texture.Put("SparkleGrade75", LiteralsResx.Sparkle + " " + LiteralsResx.Grade + " 75°",
                    sparkleValues.Grade.ToString("N2"));
                texture.Put("SparkleIntegral75", LiteralsResx.Sparkle + " " + LiteralsResx.Integral + " 75°",
                    sparkleValues.Integral.ToString("N2"));
                texture.Put("SparkleArea75", LiteralsResx.Sparkle + " " + LiteralsResx.Area + " 75°",
                    sparkleValues.Area.ToString("N2"));
                texture.Put("Glint75", LiteralsResx.Glint + " 75°", sparkleValues.Glint.ToString("N2"));
            }

            return texture;
        }
    }

    /// <summary>
    /// Returns the measurement oid.
    /// </summary>
    public Guid SampleSpectrumOid => SampleSpectrumRow.Sample_Spectrum_OID;


    /// <summary>
    /// Returns a display string of the date time. The date time will be converted to local time.
    /// </summary>
    public string DateDisplayString => SampleSpectrumRow.IsCreationDateNull() ? "" : SampleSpectrumRow.CreationDate.ToLocalTime().ToString(CultureInfo.CurrentCulture);


    /// <summary>
    /// Calculates a <see cref="Colibri.Biz.Interfaces.IColorCoordinateLegacy">IColorCoordinate</see>
    /// using <see cref="Colibri.Colorimetry.CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND">Daylight65, 10</see> for illuminant observer.
    /// </summary>
    public IColorCoordinateLegacy ColorCoordinate => GetColorCoordinate(CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND);

    /// <summary>
    /// Calculates a <see cref="Colibri.Biz.Interfaces.IColorCoordinateLegacy">IColorCoordinate</see>
    /// using <see cref="Colibri.Colorimetry.CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND">Daylight65, 10</see> for illuminant observer.
    /// </summary>
    public IColorCoordinateLegacy ColorCoordinateOverBlack
    {
        get
        {
            // Null is returned when no over-black reading exists. The coordinate is built from the
            // default over-black reading with the default condition and white base.
            if (HasOverBlackSpectrum)
            {
                ISpectrumLegacy overBlack = DefaultOverBlackSpectrum;
                return new ColorCoordinateImpl(overBlack.YData,
                    new SpectrumDescriptorImpl(overBlack),
                    CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND,
                    Constants.DEFAULT_WHITEBASE(),
                    ColorDepthLevel.DEFAULT,
                    overBlack.Name,
                    overBlack.SpectrumConditions?.GetBandpassCorrected() ?? BandpassCorrectedState.Unknown);
            }
            return null;
        }
    }

    /// <summary>
    /// Returns Gloss that was saved with a custom measurement.
    /// </summary>
    public double Gloss
    {
        get
        {
            // The extension is fetched again on each access because SpectrumMeasExtension wraps a
            // fresh row lookup every time.
            if (SpectrumMeasExtension != null)
            {
                return SpectrumMeasExtension.Gloss;
            }
            // 0 stands for "no extension row" and cannot be told apart from a stored gloss of 0.
            return 0f;
        }
        set
        {
            // An extension row is created on first write. The following line fetches it again
            // through the property, so the new row must be linked to this measurement's OID.
            if (SpectrumMeasExtension == null)
            {
                SampleBo.Sample_Spectrum_Ext.AddSample_Spectrum_ExtRow(SampleSpectrumRow);
            }
            SpectrumMeasExtension.Gloss = value;
        }
    }

    /// <summary>
    /// Returns the attributes
    /// </summary>
    public KeyValuePairs GetAttributes()
    {
        KeyValuePairs attribute = new KeyValuePairs();
        attribute.Put("UserName", LiteralsResx.USER_NAME, UserName);
        // DateTime.MinValue is the "no date" marker from Date and is shown as an empty string.
        attribute.Put("Date", LiteralsResx.DATE, Date == DateTime.MinValue ? "" : Date.ToLocalTime().ToString(CultureInfo.CurrentCulture));
        // SpectrumConditions is dereferenced directly here, so this method expects the measurement
        // to have an over-white reading with conditions.
        ISpectrumConditionsRow conditionRow = SpectrumConditions.SpectrumConditionsRow;
#pragma warning disable CS0618 // Type or member is obsolete
        attribute.Put("Geometry", LiteralsResx.GEOMETRY, SpectrumConditions.GeometryType.Code);
#pragma warning restore CS0618 // Type or member is obsolete
        attribute.Put("Instrument", LiteralsResx.Instrument, conditionRow.IsInstrumentTypeNull() ? "" : conditionRow.InstrumentType);
        attribute.Put("SerialNo", LiteralsResx.SerialNo, conditionRow.IsInstrumentSerialNumberNull() ? "" : conditionRow.InstrumentSerialNumber);
        attribute.Put("Aperture", LiteralsResx.Aperture, conditionRow.IsApertureNull() ? "" : conditionRow.Aperture);
        attribute.Put("SpecularComponent", LiteralsResx.SpecularComponent, SpectrumConditions.DisplaySpecular);
        attribute.Put("Resolution", LiteralsResx.Resolution, ResolutionStringHelper.ResolutionString(conditionRow));
        attribute.Put("Filter", LiteralsResx.Filter, conditionRow.IsCutOffNull() ? "" : Selratia.Spectrometer.Abstractions.Constants.FilterType.DisplayNameByCode(conditionRow.CutOff));

        return attribute;
    }

    /// <summary>
    /// Returns the attributes empty
    /// </summary>
    public static KeyValuePairs GetEmptyAttributes()
    {
        // These are the same keys as GetAttributes. From Geometry on, the rows are written without
        // labels.
        KeyValuePairs attribute = new KeyValuePairs();
        attribute.Put("UserName", LiteralsResx.USER_NAME, "");
        attribute.Put("Date", LiteralsResx.DATE, "");
        attribute.Put("Geometry", "");
        attribute.Put("Instrument", "");
        attribute.Put("SerialNo", "");
        attribute.Put("Aperture", "");
        attribute.Put("SpecularComponent", "");
        attribute.Put("Resolution", "");
        attribute.Put("Filter", "");

        return attribute;
    }

    /// <summary>
    /// True if there is an overblack measurement in this measurement collection.<br />
    /// False if no overblack measurement exists
    /// </summary>
    public bool HasOverBlackSpectrum
    {
        get
        {
            ISpectrumCollection spectrumCollection = OverBlackSpectrum;
            // A fresh collection is enumerated and only the first MoveNext is used. True means at
            // least one over-black spectrum exists.
            return spectrumCollection != null && spectrumCollection.SpectrumEnum.MoveNext();
        }
    }

    /// <summary>
    /// Adds an overblack measurement to a measurement collection.
    /// </summary>
    public ISpectrumCollection AddOverBlackMeasurement(SpectrumDS spectrum)
    {
        // The same SampleBO call as SetOverBlackSpectrum is used, followed by a new over-black
        // collection for the caller.
        SampleBo.SetOverBlackSpectrum(spectrum, sampleSpectrumRow, true);

        return new SpectrumCollectionImpl(sample, sampleSpectrumRow, SPECTRUM_SEQUENCE.SPECTRUM_OVER_BLACK);
    }

    /// <summary>
    /// Gets a value indicating whether the currently selected sample condition is
    /// nearly equal, within warning levels, to another sample condition.
    /// </summary>
    /// <param name="spectrum">Other spectrum.</param>
    /// <returns>True if the conditions are nearly equal; otherwise false.</returns>
    public bool IsCompatibleWarningLevel(SpectrumDS? spectrum)
    {
        // A missing other spectrum counts as compatible. A measurement without its own conditions
        // counts as incompatible.
        if (spectrum == null)
        {
            return true;
        }

        // Only the first conditions row of the given dataset is compared.
        return SpectrumConditions?.IsCompatibleWarningLevel(new SpectrumConditionsImpl((ISpectrumConditionsRow) spectrum.SpectrumConditions[0])) ?? false;
    }

    /// <summary>
    /// Gets a value indicating whether the currently selected sample condition is
    /// nearly equal, within warning levels, to another sample condition.
    /// </summary>
    /// <param name="spectrumConditions">Other spectrumConditions.</param>
    /// <returns>True if the conditions are nearly equal; otherwise false.</returns>
    public bool IsCompatibleWarningLevel(SpectrumConditionsDS? spectrumConditions)
    {
        if (spectrumConditions == null)
        {
            return true;
        }

        return SpectrumConditions?.IsCompatibleWarningLevel(new SpectrumConditionsImpl(spectrumConditions)) ?? false;
    }

    /// <summary>
    /// Gets a value indicating whether the currently selected sample condition is
    /// nearly equal, within warning levels, to another sample condition.
    /// </summary>
    /// <param name="spectrumConditions">Other spectrumConditions.</param>
    /// <returns>True if the conditions are nearly equal; otherwise false.</returns>
    public bool IsCompatibleWarningLevel(ISpectrumConditions? spectrumConditions)
    {
        if (spectrumConditions == null)
        {
            return true;
        }

        return SpectrumConditions?.IsCompatibleWarningLevel(spectrumConditions) ?? false;
    }

    public void SetOverWhiteSpectrum(SpectrumDS spectrum)
    {
        // This writes through the rebound SampleBo, but passes the cached row field.
        SampleBo.SetOverWhiteSpectrum(spectrum, sampleSpectrumRow, true);
    }

    public void SetOverBlackSpectrum(SpectrumDS spectrum)
    {
        SampleBo.SetOverBlackSpectrum(spectrum, sampleSpectrumRow, true);
    }

    /// <summary>
    /// Gets/sets the UserName property.
    /// </summary>
    public string UserName
    {
        get
        {
            return SampleSpectrumRow.IsColibriUserNull()
                       ? ""
                       : SampleSpectrumRow.ColibriUser;
        }
        set
        {
            // Null clears the column. Reading it back then returns an empty string, not null.
            if (value == null)
            {
                SampleSpectrumRow.SetColibriUserNull();
            }
            else
            {
                SampleSpectrumRow.ColibriUser = value;
            }
        }
    }

    /// <summary>
    /// Gets the date/time of the measurement.
    /// </summary>
    public DateTime Date
    {
        get
        {
            // DateTime.MinValue marks a missing creation date.
            return SampleSpectrumRow.IsCreationDateNull()
                       ? DateTime.MinValue
                       : SampleSpectrumRow.CreationDate;
        }
    }

    /// <summary>
    /// Measurement geometry as string to hide implementation.
    /// </summary>
    string IMeasurementData.Geometry => Geometry.ToString();

    public string Instrument => SpectrumConditions.InstrumentType;

    public string SerialNo => SpectrumConditions.InstrumentSerialNumber;

    public string Aperture => SpectrumConditions.Aperture;

    public string Specular => SpectrumConditions.DisplaySpecular;

    public string Resolution => SpectrumConditions.SpectrumFormat.ResolutionString;

    public string FilterType => SpectrumConditions.FilterType != null ? SpectrumConditions.FilterType.DisplayName : "";

    public Temperature SurfaceTemperature
    {
        // The display unit is resolved from the user's UI settings when the value is used. It
        // falls back to the default unit when no user state or setting is available.
        get => SampleSpectrumRow.IsSurfaceTemperatureNull()
            ? Temperature.NaN
            : new Temperature(SampleSpectrumRow.SurfaceTemperature,
                () => ServiceLocator.ObjectFactory
                    .Create<Selratia.Domain.Interfaces.Biz.AppState.IUserState>()?.UiSettings?.TemperatureUnit ?? Temperature.DefaultEnum());

        // The value is stored in database format, whatever unit it is held in.
        set => SampleSpectrumRow.SurfaceTemperature = value.GetValueInDbFormat();
    }

    public double UnitTemperature
    {
        // NaN marks a null column. Writing NaN back stores NaN and does not restore null.
        get => SampleSpectrumRow.IsUnitTemperatureNull()
            ? double.NaN
            : SampleSpectrumRow.UnitTemperature;

        set => SampleSpectrumRow.UnitTemperature = value;
    }

    public double Humidity
    {
        get => SampleSpectrumRow.IsHumidityNull() ? double.NaN : SampleSpectrumRow.Humidity;

        set => SampleSpectrumRow.Humidity = value;
    }

    public void Delete()
    {
        // Child spectrum rows are deleted before their parent, and the sample spectrum row is
        // deleted last. After this, OverWhiteSpectrum and OverBlackSpectrum return null.
        foreach (SpectrumRow spectrumRow in SampleSpectrumRow.GetSpectrumRows())
        {
            foreach (SpectrumRow spectrumExtRow in spectrumRow.GetSpectrumRows())
            {
                spectrumExtRow.Delete();
            }
            spectrumRow.Delete();
        }
        SampleSpectrumRow.Delete();
    }

    public string ColorPreview
    {
        get
        {
            // The result always ends with ';'. For example, it is "W;" with only an over-white
            // reading, or "W;B;" with both.
            StringBuilder str = new StringBuilder();
            str.Append(OverWhiteSpectrum.ColorPreview);
            if (HasOverBlackSpectrum)
            {
                str.Append(";");
                str.Append(OverBlackSpectrum.ColorPreview);
            }
            str.Append(";");
            return str.ToString();
        }
    }


    public SpectrumDS GetSpectrumDS(bool overWhite)
    {
        // Encryption is switched off so that the returned dataset holds the plain spectrum. The
        // dataset stays empty when there is no over-white reading.
        var spectrumBo = new SpectrumBO { EncryptSpectrum = false };

        var overWhiteSpectrum = DefaultOverWhiteSpectrum;
        if (overWhiteSpectrum != null)
        {
            // The last two flags are always opposite, so exactly one of over-white or over-black
            // is selected.
            spectrumBo.SetSpectrum(sample.SampleBO, overWhiteSpectrum.OID, true, overWhite, !overWhite);
        }

        return spectrumBo;
    }

    /// <summary>
    /// Retrieves the <see cref="ISample"/>.
    /// </summary>
    public ISample Sample => sample;

    /// <summary>
    /// Determines if gloss is included in the spectrum conditions.
    /// </summary>
    public bool GlossIncluded => SpectrumConditions?.SpecularIncluded ?? true;

    /// <summary>
    /// Gets the geometry of the measurement.
    /// </summary>
    public GeometryType Geometry
    {
        get
        {
            ISpectrumConditions? spectrumConditions = SpectrumConditions;
            // Null is returned when there are no conditions, and also when the geometry code is
            // not recognised.
            return spectrumConditions == null ? null : GeometryType.GetGeometryType(spectrumConditions.SpectrumConditionsRow.Geometry);
        }
    }

    /// <summary>
    /// Gets a list of images.
    /// </summary>
    public IList<IColibriImage> Images
    {
        get
        {
            Guid sampleSpectrumOid = SampleSpectrumRow.Sample_Spectrum_OID;
            var sampleBo = sample.SampleBO;
            // Images already held in memory on the sample take precedence over loading them by the
            // measurement OID.
            if (sampleBo.ImageBo != null && sampleBo.ImageBo.Image.Count > 0)
            {
                return ColibriImageImpl.FromImageBo(sampleBo.ImageBo, sampleSpectrumOid);
            }

            return ColibriImageImpl.LoadImages(sampleSpectrumOid);
        }
    }

    /// <summary>
    /// Retrieves the <see cref="ISpectrumMeasCollection.SpectrumMeasExtension"/> for the measurement.
    /// Returns null if one does not exists.
    /// </summary>
    public ISpectrumMeasExtension SpectrumMeasExtension
    {
        get
        {
            Sample_Spectrum_ExtRow[] spectrumMeasExtensionRows = SampleSpectrumRow.GetSample_Spectrum_ExtRows();
            // Only the first extension row is used. Null is returned when there is none.
            return spectrumMeasExtensionRows.Length > 0
                       ? new SpectrumMeasExtensionImpl(spectrumMeasExtensionRows[0])
                       : null;
        }
    }

    /// <summary>
    /// Adds the spectrum measurement extension to the sample spectrum.
    /// Also to the underlying data-set of the sample.
    /// </summary>
    /// <param name="spectrumMeasExtension">The <see cref="ISpectrumMeasCollection.SpectrumMeasExtension"/>.</param>
    public void AddSpectrumMeasExtension(ISpectrumMeasExtension spectrumMeasExtension)
    {
        SampleBO sampleBo = SampleBo;

        // The following code does import the underlying row data. But doesn't
        // add it as a new row to the sample, since this will remove all current constraints.
        bool oldConstraints = sampleBo.EnforceConstraints;
        sampleBo.EnforceConstraints = false;
        sampleBo.Sample_Spectrum_Ext.ImportRow(spectrumMeasExtension.DataRow);
        // ImportRow appends the row, so the last row in the table is the one just imported.
        Sample_Spectrum_ExtRow dataRow = sampleBo.Sample_Spectrum_Ext[sampleBo.Sample_Spectrum_Ext.Count - 1];
        dataRow.Sample_Spectrum_OID = SampleSpectrumRow.Sample_Spectrum_OID;
        // AcceptChanges moves the row to Unchanged, and SetAdded then marks it Added, so it is
        // saved as a new row. SetAdded accepts only an Unchanged row, so this order must be kept.
        dataRow.AcceptChanges();
        dataRow.SetAdded();
        // Restoring true makes ADO.NET validate every constraint again. This throws if the
        // imported row breaks a key.
        sampleBo.EnforceConstraints = oldConstraints;
    }

    /// <summary>
    /// Adds the images to the spectrum measurement.
    /// </summary>
    /// <param name="images">The images to be added.</param>
    public void AddImages(IList<IColibriImage> images)
    {
        var sampleBo = SampleBo;
        sampleBo.CreateImageBoIfNotAlreadyExisting();
        sampleBo.ImageBo.AddImages(images, SampleSpectrumRow);
    }

    /// <summary>
    /// Gets the measurement creation date.
    /// Is equal to DateTime.MinValue when no creation date could be resolved.
    /// </summary>
    public DateTime CreationDate
    {
        get => SampleSpectrumRow.IsCreationDateNull()
                ? DateTime.MinValue
                : SampleSpectrumRow.CreationDate;
    }

    /// <summary>
    /// Gets a measurement description.
    /// </summary>
    /// <returns>The measurement description.</returns>
    public string Name => SpectrumConditions.DisplayName;

    /// <summary>
    /// Calculates a <see cref="ColorCoordinateImpl">Color Coordinate</see> for all the required
    /// coordinate systems and illuminant observer conditions.
    /// </summary>
    /// <param name="coordCalcCondition">The coordinate calulation condition.</param>
    /// <returns>All the calculated <see cref="ColorCoordinateImpl">Color Coordinates</see>.</returns>
    public IColorCoordinateLegacy GetColorCoordinate(ICoordCalcCondition coordCalcCondition)
    {
        // An over-white reading is required here. A missing over-black reading is passed on to
        // CalculateContrast as null.
        ISpectrumLegacy overWhite = DefaultOverWhiteSpectrum;
        ISpectrumLegacy overBlack = DefaultOverBlackSpectrum;

        ColorCoordinateImpl colorCoordinate = new ColorCoordinateImpl(overWhite.YData,
                 new SpectrumDescriptorImpl(overWhite),
                 coordCalcCondition,
                 Constants.DEFAULT_WHITEBASE(),
                 ColorDepthLevel.DEFAULT,
                 overWhite.Name,
                 SpectrumConditions?.GetBandpassCorrected() ?? BandpassCorrectedState.Unknown);

        colorCoordinate.CalculateContrast(overWhite, overBlack, coordCalcCondition);
        return colorCoordinate;
    }

    /// <summary>
    /// Gets the color coordinate data.
    /// </summary>
    public List<IColorCoordinateData> ColorCoordinateData
    {
        get
        {
            List<IColorCoordinateData> list = new List<IColorCoordinateData>();
            // Each limit adds one illuminant/observer condition, and duplicate limits produce
            // duplicate coordinates. With no limits, the default condition is used once.
            IList<ILimit> limits = ((SampleImpl) Sample).Limits;
            IList<ICoordCalcCondition> coordsCalcCondition = new List<ICoordCalcCondition>(limits.Count);

            foreach (var limit in limits)
            {
                coordsCalcCondition.Add(new CoordCalcConditionImpl(limit.IlluminantObserver.Observer, limit.IlluminantObserver.Illuminant));
            }
            if (coordsCalcCondition.Count == 0)
            {
                coordsCalcCondition.Add(CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND);
            }

            foreach (ICoordCalcCondition coordCalcCondition in coordsCalcCondition)
            {
                // A new breakdown-level enumerator is needed for each condition, because an
                // enumerator cannot be rewound.
                var iterator = sample.BreakdownLevelEnum;

                ISpectrumConditions? spectrumConditions = this.SpectrumConditions;

                // The color coordinate of the current measurement.
                list.AddRange(GetColorCoordinates(this, coordCalcCondition));
                // The color coordinate related to the breakdown level.
                while (iterator.MoveNext())
                {
                    var dependentStandard = iterator.Current;
                    list.AddRange(GetColorCoordinates(((ISample)dependentStandard).SpectrumMeasCollection.GetMeasurement(spectrumConditions), coordCalcCondition));
                }
            }

            return list;
        }
    }

    /// <summary>
    /// One coordinate is built for every over-white spectrum, paired with the over-black spectrum
    /// of the same sequence, or null when there is none. The name is prefixed with the breakdown
    /// level, for example "50% " followed by the spectrum name.
    /// </summary>
    private static IEnumerable<ColorCoordinateImpl> GetColorCoordinates(ISpectrumMeas measurement, ICoordCalcCondition coordCalcCondition)
    {
        List<ColorCoordinateImpl> list = [];
        var o = measurement.OverWhiteSpectrum.SpectrumEnum;
        var ow = measurement.OverBlackSpectrum;
        while (o.MoveNext())
        {
            ISpectrumLegacy current = o.Current;
            ColorCoordinateImpl colorCoordinate = new ColorCoordinateImpl(
                current.YData,
                new SpectrumDescriptorImpl(current),
                coordCalcCondition,
                Constants.DEFAULT_WHITEBASE(),
                ColorDepthLevel.DEFAULT,
                $"{measurement.Sample.BreakdownLevel}% {current.Name}",
                current.SpectrumConditions?.GetBandpassCorrected() ?? BandpassCorrectedState.Unknown);

            ISpectrumLegacy ow2 = ow.GetSpectrum(current.Sequence);
            colorCoordinate.CalculateContrast(current, ow2, coordCalcCondition);
            list.Add(colorCoordinate);
        }

        return list;
    }
}
