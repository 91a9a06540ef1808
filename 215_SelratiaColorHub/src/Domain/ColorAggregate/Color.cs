/*
 * Represents a measured color: spectra per measurement sequence, stored Lab coordinates per
 * illuminant/observer, an RGB preview and instrument details. Stored coordinates are read from
 * Coordinates, while GetCoordinatesForIlluminantObserver recomputes values from DefaultSpectrum
 * through the compute library's CieCoordinateCalculator on each call. CalculateIndexOfMetamerism
 * compares those recomputed values with a PoolRecipe's values, and
 * RecalculateForIlluminantObserver fills in a missing stored coordinate from the same spectrum. A
 * null BandpassCorrected is handed on as Unknown in every conversion.
 */
using Selratia.Compute.Abstractions;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Services.Colorimetry;
using Selratia.Compute.Services.Colorimetry.Spectrum;
using Selratia.ColorHub.Adapters;
using Selratia.ColorHub.Domain.RecipeAggregate;
using Selratia.ColorHub.Dtos;
using Selratia.ColorHub.Exceptions;

namespace Selratia.ColorHub.Domain.ColorAggregate;

public class Color : DomainObjectWithSourceId
{
    public Rgb PreviewRgb { get; private set; } = new(0, 0, 0);
    public IList<ColorCoordinate> Coordinates { get; set; } = new List<ColorCoordinate>();
    /// <summary>
    /// One spectrum per measurement sequence; DefaultSpectrum takes the entry at the geometry's
    /// default index and throws DefaultSpectrumNotFoundException when the array is too short.
    /// </summary>
    public double[][] SpectralData { get; private set; } = [];
    public string InstrumentType { get; set; } = string.Empty;
    public string InstrumentSerialNumber { get; set; } = string.Empty;
    public string Aperture { get; set; } = string.Empty;

    public Color()
    {
    }
    public Color(Guid sourceOid, double[][] spectralData, MeasurementGeometryEnum measurementConditionsDto, Rgb rgb,
        string instrumentType, string instrumentSerialNumber, string aperture, Cutoff cutoff,
        double? gloss60, double? contrast, IList<ColorCoordinate> coordinates, HubBandpassCorrectedState? hubBandpassCorrected)
        : this(SequentialGuidCreatorStatic.NewGuid(), sourceOid, spectralData, measurementConditionsDto, rgb,
            instrumentType, instrumentSerialNumber, aperture, cutoff, gloss60, contrast, coordinates, hubBandpassCorrected)
    {
    }
    public Color(Guid id, Guid sourceOid, double[][] spectralData, MeasurementGeometryEnum measurementConditionsDto, Rgb rgb,
        string instrumentType, string instrumentSerialNumber, string aperture, Cutoff cutoff,
        double? gloss60, double? contrast, IList<ColorCoordinate> coordinates, HubBandpassCorrectedState? bandpassCorrected) : base(id, sourceOid)
    {
        SpectralData = spectralData;
        MeasGeometryType = measurementConditionsDto;
        PreviewRgb = rgb;
        Coordinates = coordinates;
        BandpassCorrected = bandpassCorrected;
        InstrumentType = instrumentType;
        InstrumentSerialNumber = instrumentSerialNumber;
        Aperture = aperture;
        Cutoff = cutoff;
        Gloss60 = gloss60;
        Contrast = contrast;
    }

    public MeasurementGeometryEnum MeasGeometryType { get; private set; }
    public Cutoff Cutoff { get; set; }
    public double? Gloss60 { get; set; }
    public double? Contrast { get; set; }
    public HubBandpassCorrectedState? BandpassCorrected { get; set; }


    #region ReadOnly properties

    /// <summary>
    /// Gets the spectrum corresponding to the underlying default <see cref="MeasurementGeometryEnum"/> of the color.
    /// </summary>
    public double[] DefaultSpectrum => SpectralData.ElementAtOrDefault(MeasGeometryType.DefaultSequenceIndex())
                ?? throw new DefaultSpectrumNotFoundException(Id, MeasGeometryType.DefaultSequenceIndex());
    #endregion

    #region Custom Public Methods

    /// <summary>
    /// Returns the first stored coordinate for illObs, so if the list holds duplicates only the
    /// earliest is ever returned; when there is no match it throws NullColorCoordinate instead of
    /// returning null.
    /// </summary>
    public ColorCoordinate GetColorCoordinateForIlluminantObserver(IlluminantObserverEnum illObs)
    {
        var cc = Coordinates.FirstOrDefault(c => c.IlluminantObserver == illObs);
        if (cc == null)
            throw new NullColorCoordinate($"Color Coordinate with id {Id} does not have a component with the illuminant observer {illObs}");

        return cc;
    }

    /// <summary>
    /// Method to add coordinates to colors in collections
    /// </summary>
    /// <param name="illuminantObserverEnum"></param>
    /// <returns>boolean true if succeeded</returns>
    public bool RecalculateForIlluminantObserver(IlluminantObserverEnum illuminantObserverEnum)
    {
        var cc = Coordinates.FirstOrDefault(c => c.IlluminantObserver == illuminantObserverEnum);
        // An existing coordinate for this illuminant/observer is left as it is and false is
        // returned, so repeated calls add at most one entry per illuminant/observer.
        if (cc != null)
        {
            return false;
        }

        CieCoordinateCalculator calculator = new();
        // Depends on DefaultSpectrum, which throws when SpectralData has no entry at the default
        // index; a null BandpassCorrected is converted to Unknown.
        var coordinates = calculator.CalculateFromArray(DefaultSpectrum,
            illuminantObserverEnum.ToComputeEnum(), BandpassCorrected.ConvertToCompute());
        
        // The new coordinate gets Guid.Empty as its id instead of a sequential one, and its Color
        // back-reference stays unset.
        ColorCoordinate colorCoordinate = new(Guid.Empty, coordinates.L, coordinates.a,
        coordinates.b, coordinates.C, coordinates.h, illuminantObserverEnum);
        // Appends to the current list in place; because ShallowCopy shares that list, copies made
        // earlier see the new entry too.
        Coordinates.Add(colorCoordinate);
        return true;
    }

    public CieLabCoordinate GetCieLabCoordinateForIlluminantObserver(IlluminantObserverEnum illObs)
    {
        var cc = GetColorCoordinateForIlluminantObserver(illObs);
        // Copies the stored values into a standalone CieLabCoordinate with a new sequential id; it
        // throws NullColorCoordinate, as the lookup does, when there is no match.
        return new CieLabCoordinate(cc.Ciel, cc.Ciea, cc.Cieb, cc.C, cc.H, cc.IlluminantObserver);
    }

    /// <summary>
    /// Replaces the list with copies that keep each coordinate's id and values but point back to
    /// this color, which ShadeColor needs in order to recompute Y, hue and chroma; the passed-in
    /// list and its items are left unchanged.
    /// </summary>
    public void SetCoordinates(IList<ColorCoordinate> coordinates) => 
        Coordinates = coordinates.Select(coord => coord.BindToColor(this)).ToList();

    public Color ShallowCopy()
    {
        // MemberwiseClone copies references only, so the copy shares the Coordinates list and the
        // SpectralData arrays with the original.
        return (Color)MemberwiseClone();
    }
    #endregion

    #region Dto conversion mapper
    /// <summary>
    /// Converts each coordinate with ColorCoordinateMapper, and a null BandpassCorrected becomes
    /// the DTO Unknown state.
    /// </summary>
    public static implicit operator ColorDto(Color color)
    {
        return new ColorDto(color.Id, color.SourceId, 
            color.Coordinates.Select(ColorCoordinateMapper.ToCoordinateDto).ToList(), 
            color.SpectralData, color.PreviewRgb.ToRgbDto(), color.MeasGeometryType, 
            color.InstrumentType, color.InstrumentSerialNumber, color.Aperture, color.Cutoff,
            color.Gloss60, color.Contrast, color.BandpassCorrected.ConvertToDto());
    }
    #endregion

    /// <summary>
    /// Ignores the stored Coordinates and computes from DefaultSpectrum each time; the instrument
    /// model is always SensoraV2, and geometry and bandpass state come from this color.
    /// </summary>
    public Compute.Abstractions.Common.Colorimetry.CieCoordinatesDto GetCoordinatesForIlluminantObserver(
        IlluminantObserverEnum observer)
    {
        // build spectrum stuff
        var spectrum = new SpectrumDtoBuilder()
            .WithSpectrum(DefaultSpectrum)
            .MeasuredWithInstrumentModel(SpectrometerModelEnum.SensoraV2)
            .WithMeasurementGeometry(MeasGeometryType.MapToCompute())
            .WithBandpassCorrectedState(BandpassCorrected.ConvertToCompute())
            .Build();

        var calculator = new CieCoordinateCalculator();
        var result = calculator.CalculateFromSpectrum(spectrum, observer.ToComputeEnum());
        return result;
    }
    public double[] CalculateIndexOfMetamerism(PoolRecipe poolRecipe, IlluminantObserverEnum defaultIlluminantObserver,
            IlluminantObserverEnum index1IlluminantObserver,
            IlluminantObserverEnum index2IlluminantObserver)
    {
        // The same three illuminant/observers are evaluated for this color, from its spectrum, and
        // for the recipe, through its own GetCieCoordinatesForIlluminantObserver.
        var coords1Default = GetCoordinatesForIlluminantObserver(defaultIlluminantObserver);
        var coords1Index1 = GetCoordinatesForIlluminantObserver(index1IlluminantObserver);
        var coords1Index2 = GetCoordinatesForIlluminantObserver(index2IlluminantObserver);

        var coords2Default = poolRecipe.GetCieCoordinatesForIlluminantObserver(defaultIlluminantObserver);
        var coords2Index1 = poolRecipe.GetCieCoordinatesForIlluminantObserver(index1IlluminantObserver);
        var coords2Index2 = poolRecipe.GetCieCoordinatesForIlluminantObserver(index2IlluminantObserver);

        // Both indexes are measured against the default illuminant/observer, so the result is
        // [index for index1, index for index2].
        var result1 = CalculateIndexFromLabCoordinates(coords1Default, coords1Index1, coords2Default, coords2Index1);
        var result2 = CalculateIndexFromLabCoordinates(coords1Default, coords1Index2, coords2Default, coords2Index2);

        return [result1, result2];
    }

    /// <summary>
    /// Shifts stdLight0 by the sample's change between the two lights and returns the Euclidean
    /// distance of that prediction from stdLight1. Example: stdLight0 = 50,0,0, sampleLight0 =
    /// 52,1,0, sampleLight1 = 53,3,1 and stdLight1 = 50,1,0 give stdNum = 51,2,1, differences 1,1,1
    /// and a result of √3 ≈ 1.732; the result is 0 when both shift equally.
    /// </summary>
    private double CalculateIndexFromLabCoordinates(
        Compute.Abstractions.Common.Colorimetry.CieCoordinatesDto stdLight0,
        Compute.Abstractions.Common.Colorimetry.CieCoordinatesDto stdLight1,
        Compute.Abstractions.Common.Colorimetry.CieCoordinatesDto sampleLight0,
        Compute.Abstractions.Common.Colorimetry.CieCoordinatesDto sampleLight1)
    {
        double[] stdNum = new double[3];
        double[] stdDen = new double[3];
        double undoubledIndex = 0D;

        stdDen[0] = stdLight1.L;
        stdDen[1] = stdLight1.a;
        stdDen[2] = stdLight1.b;

        stdNum[0] = (sampleLight1.L - sampleLight0.L) + stdLight0.L;
        stdNum[1] = (sampleLight1.a - sampleLight0.a) + stdLight0.a;
        stdNum[2] = (sampleLight1.b - sampleLight0.b) + stdLight0.b;

        for (var i = 0; i < 3; i++)
        {
            var diff = stdNum[i] - stdDen[i];
            undoubledIndex += (diff * diff);
        }

        return Math.Sqrt(undoubledIndex);
    }


    /// <summary>
    /// Gets the spectral data of the underlying default measurement geometry.
    /// </summary>
    /// <returns></returns>
    /// <exception cref="Exception"></exception>
    public double[] GetDefaultSpectralData()
    {
        try
        {
            // Resolves the index through MeasurementGeometry.GetFromEnum instead of the
            // DefaultSequenceIndex extension; any failure, including an out-of-range index, is
            // rethrown as a plain Exception that wraps the original.
            var geometry = MeasurementGeometry.GetFromEnum(MeasGeometryType);
            return SpectralData[geometry.DefaultSequenceIndex];
        }
        catch (Exception error)
        {
            throw new Exception($"Could not get default spectrum for geometry '{MeasGeometryType}'.", error);
        }
    }
}
