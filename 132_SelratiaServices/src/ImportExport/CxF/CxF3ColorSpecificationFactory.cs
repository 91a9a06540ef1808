/*
 * Builds CxF3 color specifications from export spectrum conditions, optionally with an illuminant
 * and observer, and hands out a short id for each distinct one. Each call fills a new
 * ColorSpecification through AddMeasurementSpec and, in the three-argument overload,
 * AddTristimulusSpec. It then reduces the spec to a text key whose hash indexes the shared
 * dictionary. A repeat of a stored specification returns the stored id and drops the new object,
 * so callers can ask once per sample and still share entries. ColorSpecificationCollection
 * snapshots the stored specs, and Clear empties them so ids start again from CS000.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selratia.Domain.Constants;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.ImportExport;
using Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3;
using Selratia.ImportExportTools.Infrastructure.Cxf;
using Selratia.Spectrometer.Abstractions.Constants;
using FilterType = Selratia.Spectrometer.Abstractions.Constants.FilterType;

namespace Selratia.Services.ImportExport.CxF;

internal class CxF3ColorSpecificationFactory
{
    /// <summary>
    /// Keyed by the hash that GetHashCode returns. Its entry count also supplies the next id, so
    /// removing single entries would let a later id repeat one that is still stored.
    /// </summary>
    private readonly IDictionary<int, ColorSpecification> colorSpecifications;

    /// <summary>
    /// Stored as the geometry item for wildcard geometry. GetHashCode ignores it because it is
    /// neither a SingleAngleType nor an ESphereType.
    /// </summary>
    private const string Cxf3UnknownGeometry = "UnknownGeometry";

    public CxF3ColorSpecificationFactory()
    {
        colorSpecifications = new Dictionary<int, ColorSpecification>();
    }

    public string CreateCxfColorSpecification(IExportSpectrumCondition spectrumConditions, StdIlluminant illuminant, StdObserver observer)
    {
        var colSpec = new ColorSpecification();
        // The id is drawn before the duplicate check. With 3 stored entries it is CS003; if the
        // new spec is a duplicate, that id is dropped and the count stays 3, so ids stay
        // consecutive. D3 pads to at least three digits, so the 1001st entry gets CS1000.
        colSpec.Id = $"CS{colorSpecifications.Count:D3}";
        AddMeasurementSpec(colSpec, spectrumConditions);
        // Tristimulus fields go into the key, so the same measurement with another illuminant,
        // observer or bandpass state gets its own id.
        AddTristimulusSpec(colSpec, illuminant, observer, spectrumConditions.BandpassCorrected);
        var hash = GetHashCode(colSpec);
        if (colorSpecifications.TryGetValue(hash, out var value))
        {
            return value.Id;
        }
        colorSpecifications.Add(hash, colSpec);
        return colSpec.Id;
    }

    /// <summary>
    /// Measurement-only variant. Without a TristimulusSpec the key stops after the measurement
    /// fields, so it is shorter than the key the other overload builds for the same conditions.
    /// </summary>
    public string CreateCxfColorSpecification(IExportSpectrumCondition spectrumConditions)
    {
        var colSpec = new ColorSpecification();
        colSpec.Id = $"CS{colorSpecifications.Count:D3}";
        AddMeasurementSpec(colSpec, spectrumConditions);
        var hash = GetHashCode(colSpec);
        if (colorSpecifications.TryGetValue(hash, out var value))
        {
            return value.Id;
        }
        colorSpecifications.Add(hash, colSpec);
        return colSpec.Id;
    }

    public ColorSpecification[] ColorSpecificationCollection
    {
        get
        {
            // Copies into a new array, so callers may keep it while more specs are added or Clear
            // is called.
            var collection = new ColorSpecification[colorSpecifications.Count];
            colorSpecifications.Values.CopyTo(collection, 0);
            return collection;
        }
    }

    public void Clear()
    {
        // Also resets the id sequence, because ids come from the entry count.
        colorSpecifications.Clear();
    }

    private static void AddTristimulusSpec(ColorSpecification colSpec, StdIlluminant illuminant, StdObserver observer, BandpassCorrectedState bandpassCorrected)
    {
        colSpec.TristimulusSpec = new TristimulusSpec();
        colSpec.TristimulusSpec.Observer = new Observer();
        // Any observer other than Two is written as 10 degree.
        colSpec.TristimulusSpec.Observer.Value = observer.Enum == StdObserverEnum.Two ? EObserverType.Item2_Degree : EObserverType.Item10_Degree;
        // Bandpass-corrected data is tagged with ASTM E308 table 6, and every other state with
        // table 5.
        colSpec.TristimulusSpec.Method = bandpassCorrected == BandpassCorrectedState.Corrected ? EAstmTableType.E308_Table6 : EAstmTableType.E308_Table5;
        var newIlluminant = new Illuminant();
        switch (illuminant.Enum)
        {
            case StdIlluminantEnum.D50:
                newIlluminant.Value = EIlluminantType.D50;
                break;
            case StdIlluminantEnum.D55:
                newIlluminant.Value = EIlluminantType.D55;
                break;
            case StdIlluminantEnum.D65:
                newIlluminant.Value = EIlluminantType.D65;
                break;
            case StdIlluminantEnum.D75:
                newIlluminant.Value = EIlluminantType.D75;
                break;
            case StdIlluminantEnum.A:
                newIlluminant.Value = EIlluminantType.A;
                break;
            case StdIlluminantEnum.C:
                newIlluminant.Value = EIlluminantType.C;
                break;
            case StdIlluminantEnum.F2:
                newIlluminant.Value = EIlluminantType.F2;
                break;
            case StdIlluminantEnum.F7:
                newIlluminant.Value = EIlluminantType.F7;
                break;
            case StdIlluminantEnum.F11:
                newIlluminant.Value = EIlluminantType.F11;
                break;
            // Several source illuminants share one CxF value: ILLUMINANT_F11_NARROW and both
            // F11MODIFIED values become TL84, ILLUMINANT_F2MODIFIED becomes CWF and
            // ILLUMINANT_D65_9000KELVIN becomes D65. Specs from such illuminants can therefore
            // share a key.
            case StdIlluminantEnum.ILLUMINANT_F11_NARROW:
                newIlluminant.Value = EIlluminantType.TL84;
                break;
            case StdIlluminantEnum.ILLUMINANT_F2MODIFIED:
                newIlluminant.Value = EIlluminantType.CWF;
                break;
            case StdIlluminantEnum.ILLUMINANT_D65_9000KELVIN:
                newIlluminant.Value = EIlluminantType.D65;
                break;
            case StdIlluminantEnum.ILLUMINANT_F11MODIFIED_12000KELVIN:
                newIlluminant.Value = EIlluminantType.TL84;
                break;
            case StdIlluminantEnum.ILLUMINANT_F11MODIFIED_15000KELVIN:
                newIlluminant.Value = EIlluminantType.TL84;
                break;
            default:
                // Any illuminant not listed aborts the export, with the illuminant's string form
                // passed as the parameter name.
                throw new ArgumentOutOfRangeException((string)illuminant);
        }
        colSpec.TristimulusSpec.Item = newIlluminant;
    }

    private static void AddMeasurementSpec(ColorSpecification colSpec, IExportSpectrumCondition spectrumConditions)
    {
        // All sub-objects are created up front, so the steps below and GetHashCode can write and
        // read Device, WavelengthRange and DeviceFilter without null checks.
        colSpec.MeasurementSpec = new MeasurementSpec();
        colSpec.MeasurementSpec.GeometryChoice = new GeometryChoice();
        colSpec.MeasurementSpec.Device = new Device();
        colSpec.MeasurementSpec.Device.DeviceFilter = new DeviceFilterType();
        colSpec.MeasurementSpec.Device.DeviceIllumination = new DeviceIllumination();
        colSpec.MeasurementSpec.WavelengthRange = new WavelengthRange();
        var specularGeometry = spectrumConditions.SpecularGeometryType;
        var geometry = specularGeometry.GetGeometryType();
        SpectrumFormat format;
        FilterCutoffType cutoff;
        Cxf3FilterType cxfFilterType;
        // D8 geometries store only a sphere mode: SPIN gives specular included, and any other
        // specular type gives specular excluded.
        if (geometry == GeometryType.GEOMETRY_D8 || geometry == GeometryType.GEOMETRY_D8_SCI_SCE)
        {
            var type = specularGeometry.GetSpecularType();
            ((GeometryChoiceType)colSpec.MeasurementSpec.GeometryChoice).Item = type == SpecularType.SPIN ? ESphereType.Specular_Included : ESphereType.Specular_Excluded;
            // Polarization is marked unspecified, so GetHashCode leaves it out of the key for D8
            // specs.
            colSpec.MeasurementSpec.Device.DevicePolarizationSpecified = false;
        }
        else if (geometry == GeometryType.GEOMETRY_45_0)
        {
            ((GeometryChoiceType)colSpec.MeasurementSpec.GeometryChoice).Item = new SingleAngleType();
            ((SingleAngleType)((GeometryChoiceType)colSpec.MeasurementSpec.GeometryChoice).Item).SingleAngleConfiguration = ESingleAngleConfigurationType.Annular;
            ((SingleAngleType)((GeometryChoiceType)colSpec.MeasurementSpec.GeometryChoice).Item).IlluminationAngle = 45d;
            ((SingleAngleType)((GeometryChoiceType)colSpec.MeasurementSpec.GeometryChoice).Item).MeasurementAngle = 0d;
            // This is the only branch here that sets the flag to true, so 45/0 specs are the ones
            // whose key includes polarization.
            colSpec.MeasurementSpec.Device.DevicePolarizationSpecified = true;
        }
        else if (geometry == GeometryType.GEOMETRY_TRANSMISSION)
        {
            ((GeometryChoiceType)colSpec.MeasurementSpec.GeometryChoice).Item = ESphereType.Undefined;
            // Transmission is the only branch that sets a measurement type. GetHashCode does not
            // read it.
            colSpec.MeasurementSpec.MeasurementType = ESpectrumType.Spectrum_Transmittance;
        }
        else if (geometry.IsReallyMultiAngle)
        {
            ((GeometryChoiceType)colSpec.MeasurementSpec.GeometryChoice).Item = new MultiAngleType();
        }
        else if (geometry == GeometryType.Wildcard)
        {
            ((GeometryChoiceType)colSpec.MeasurementSpec.GeometryChoice).Item = Cxf3UnknownGeometry;
        }
        else
        {
            // Any other geometry aborts before the spec is hashed or stored.
            throw new Exception($"Unsupported geometry: {geometry.Code}");
        }
        if (spectrumConditions.InstrumentSupplier != null)
        {
            colSpec.MeasurementSpec.Device.Manufacturer = spectrumConditions.InstrumentSupplier;
        }
        // A missing instrument type id, or one that resolves to the wildcard type, is written as
        // an empty model rather than left unset.
        if (spectrumConditions.InstrumentTypeId != null && InstrumentType.FromIdOrDefault(spectrumConditions.InstrumentTypeId) != InstrumentType.Wildcard)
        {
            colSpec.MeasurementSpec.Device.Model = spectrumConditions.InstrumentTypeId;
        }
        else
        {
            colSpec.MeasurementSpec.Device.Model = "";
        }
        if (spectrumConditions.InstrumentSerialNumber != null)
        {
            colSpec.MeasurementSpec.Device.SerialNumber = spectrumConditions.InstrumentSerialNumber;
        }
        format = spectrumConditions.SpectrumFormat;
        if (format?.Step != null && format != SpectrumFormat.Wildcard)
        {
            // Step and first value are narrowed to short. Both are skipped for a missing or
            // wildcard format, which leaves the range fields at their defaults.
            colSpec.MeasurementSpec.WavelengthRange.Increment = (short)format.Step;
        }
        if (format?.FirstValue != null && format != SpectrumFormat.Wildcard)
        {
            colSpec.MeasurementSpec.WavelengthRange.StartWL = (short)format.FirstValue;
        }
        var filterType = spectrumConditions.FilterType;
        // Filter type and cutoff are merged into one combined type, which selects the CxF filter,
        // polarization and illumination values written below.
        cutoff = FilterCutoffType.FromCutoffOrNull(spectrumConditions.CutOff);
        var combined = FilterTypeCombined.TryGetFromFilterAndCutoff(filterType, cutoff);
        cxfFilterType = Cxf3FilterType.Get(combined.ToImportExportFilterType());
        colSpec.MeasurementSpec.Device.DeviceFilter.Value = cxfFilterType.DeviceFilter;
        // Polarization is written on every path, but the key uses it only when
        // DevicePolarizationSpecified is true.
        colSpec.MeasurementSpec.Device.DevicePolarization = cxfFilterType.DevicePolarization;
        colSpec.MeasurementSpec.Device.DeviceIllumination.Value = cxfFilterType.DeviceIlluminationType;
    }

    /// <summary>
    /// Concatenates the spec's fields into one string and returns that string's hash as the
    /// dictionary key. Geometry adds text only for single-angle and sphere items, so multi-angle
    /// and wildcard specs are told apart only by their device, range, filter and tristimulus
    /// fields. MeasurementType and DeviceIllumination never enter the key. String hash codes are
    /// not stable across processes on modern .NET, so keys hold only within one run.
    /// </summary>
    private static int GetHashCode(ColorSpecification colSpec)
    {
        var str = new StringBuilder();
        if (colSpec.MeasurementSpec != null)
        {
            if (((GeometryChoiceType)colSpec.MeasurementSpec.GeometryChoice).Item != null)
            {
                var type = ((GeometryChoiceType)colSpec.MeasurementSpec.GeometryChoice).Item.GetType();
                if (type == typeof(SingleAngleType))
                {
                    str.Append(((SingleAngleType)((GeometryChoiceType)colSpec.MeasurementSpec.GeometryChoice).Item).SingleAngleConfiguration);
                    str.Append(((SingleAngleType)((GeometryChoiceType)colSpec.MeasurementSpec.GeometryChoice).Item).IlluminationAngle);
                    str.Append(((SingleAngleType)((GeometryChoiceType)colSpec.MeasurementSpec.GeometryChoice).Item).MeasurementAngle);
                }
                else if (type == typeof(ESphereType))
                {
                    str.Append(((GeometryChoiceType)colSpec.MeasurementSpec.GeometryChoice).Item);
                }
            }
            str.Append(colSpec.MeasurementSpec.Device.Manufacturer);
            str.Append(colSpec.MeasurementSpec.Device.Model);
            str.Append(colSpec.MeasurementSpec.Device.SerialNumber);
            str.Append(colSpec.MeasurementSpec.WavelengthRange.Increment);
            str.Append(colSpec.MeasurementSpec.WavelengthRange.StartWL);
            if (colSpec.MeasurementSpec.Device.DevicePolarizationSpecified)
            {
                str.Append(colSpec.MeasurementSpec.Device.DevicePolarization);
            }
            if (colSpec.MeasurementSpec.Device.DeviceFilter != null)
            {
                str.Append(colSpec.MeasurementSpec.Device.DeviceFilter.Value);
            }
        }
        // Measurement-only specs end the key here.
        if (colSpec.TristimulusSpec == null)
        {
            return str.ToString().GetHashCode();
        }
        str.Append(colSpec.TristimulusSpec.Observer.Value);
        // An Illuminant item contributes its enum value. Any other item is appended through its
        // own string form.
        str.Append(colSpec.TristimulusSpec.Item is Illuminant itemIlluminant ? (object)itemIlluminant.Value : colSpec.TristimulusSpec.Item);
        str.Append(colSpec.TristimulusSpec.Method);
        return str.ToString().GetHashCode();
    }
}
