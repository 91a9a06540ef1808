/*
 * Extension helpers that turn overwhite spectra into colour values: CIE coordinates and sRGB,
 * spectra resampled into a classic layout, opacity from an overblack partner, and shade-tolerance
 * DTOs from a standard's limits. GetLab and GetRgb both go through GetCieCoordinates. It describes
 * the spectrum with SpectrumDtoBuilder and passes that description to CieCoordinateCalculator;
 * GetRgb then turns the coordinates into sRGB. ConvertSpectrum may overwrite the spectrum's
 * SpectralData before it resamples, so callers see the changed array afterwards.
 */
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Services.Colorimetry;
using Selratia.Compute.Services.Colorimetry.Spectrum;
using Selratia.Domain.Constants;
using Selratia.Domain.Converters;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Tuples;
using Selratia.Framework.Architecture;
using Selratia.Produce.Cq.Integration.Mappers;
using Selratia.Services.Hub.Converter;
using Selratia.Spectrometer.Abstractions.Constants;
using System;
using System.Collections.Generic;
using System.Linq;
using BandpassCorrectedState = Selratia.Compute.Abstractions.Enums.BandpassCorrectedState;

namespace Selratia.Services.Hub.Util.Extensions
{
  public static class Helper
  {
    /// <summary>
    /// The values come from the spectralData argument, not from spectrum.SpectralData; the spectrum
    /// only supplies its condition.
    /// </summary>
    public static CieCoordinatesDto GetLab(this OverwhiteSpectrum spectrum, double[] spectralData, IlluminantObserver illuminantObserver) =>
      GetCieCoordinates(spectrum, spectralData, illuminantObserver);

    /// <summary>
    /// A new RGBCoordinateCalculator with a new ChromaticAdaptationCalculator is built on every
    /// call and converts the CIE result to sRGB.
    /// </summary>
    public static RGBCoordinatesDto GetRgb(this OverwhiteSpectrum spectrum, double[] spectralData, IlluminantObserver illuminantObserver)
    {
      var cieCoordinates = GetCieCoordinates(spectrum, spectralData, illuminantObserver);
      var calculator =
        new RGBCoordinateCalculator(new ChromaticAdaptationCalculator());
      return calculator.SRgbFromXyz(cieCoordinates);
    }

    public static CieCoordinatesDto GetCieCoordinates(OverwhiteSpectrum spectrum, double[] spectralData, IlluminantObserver illuminantObserver)
    {
      // The instrument model is always set to RM43 here, whatever instrument took the spectrum.
      // When the spectrum has no condition, bandpass falls back to NotCorrected.
      var spectrumConfig =
        new SpectrumDtoBuilder()
          .WithSpectrum(spectralData)
          .MeasuredWithInstrumentModel(SpectrometerModelEnum.RM43)
          .WithMeasurementGeometry(MeasGeometryConverter.GetMeasGeometry(spectrum.SpectrumCondition.GetSpecularGeometryType()))
          .WithBandpassCorrectedState(spectrum.SpectrumCondition?.GetBandpassCorrectedState().ConvertToSpecify().ConvertToCompute() ?? BandpassCorrectedState.NotCorrected)
          .Build();
      var calculator = new CieCoordinateCalculator();
      var cieCoordinates = calculator.CalculateFromSpectrum(spectrumConfig, illuminantObserver);
      return cieCoordinates;
    }

    /// <summary>
    /// For callers that already hold measurement conditions: geometry and bandpass state are used
    /// as given, with no conversion. As in the overload above, the instrument model is fixed to
    /// RM43.
    /// </summary>
    public static CieCoordinatesDto GetCieCoordinates(MeasurementConditionsDto conditions, double[] spectralData, IlluminantObserver illuminantObserver)
    {
      var spectrumConfig =
        new SpectrumDtoBuilder()
          .WithSpectrum(spectralData)
          .MeasuredWithInstrumentModel(SpectrometerModelEnum.RM43)
          .WithMeasurementGeometry(conditions.MeasGeometryType)
          .WithBandpassCorrectedState(conditions.BandpassCorrected)
          .Build();
      var calculator = new CieCoordinateCalculator();
      var cieCoordinates = calculator.CalculateFromSpectrum(spectrumConfig, illuminantObserver);
      return cieCoordinates;
    }

    /// <summary>
    /// Resamples the spectrum into the classic layout of its format. An RM41491 spectrum, or one
    /// whose array length maps to R4002016, is first converted to R4001031, which overwrites
    /// spectrum.SpectralData.
    /// </summary>
    public static double[] ConvertSpectrum(this ISpectrumHelper @this, OverwhiteSpectrum spectrum)
    {
      var spectrumFormat = spectrum.SpectrumCondition.GetSpectrumFormat();
      // The length-based check in the else branch runs only when the condition's format is not
      // RM41491.
      if (spectrumFormat.Enum == SpectrumFormat.SpectrumFormatEnum.RM41491)
        spectrumFormat = @this.ConvertToR4112031Spectrum(spectrum, SpectrumFormat.R4002016);
      else if (SpectrumFormat.GetColibriSpectrumFormat(spectrum.SpectralData.Length) == SpectrumFormat.R4002016)
        spectrumFormat = @this.ConvertToR4112031Spectrum(spectrum, SpectrumFormat.R4002016);

      // Reads spectrum.SpectralData after any conversion above. First wavelength, step and classic
      // length all come from the format that is current at that point.
      return SpectrumConverter.Convert(spectrum.SpectralData, SpectrumDataConverter.GetFirstWavelength(spectrumFormat),
        SpectrumDataConverter.GetSpectrumSteps(spectrumFormat), SpectrumDataConverter.GetSpectrumLengthClassic(spectrumFormat));
    }

    /// <summary>
    /// Converts through the helper's ConvertSpectrumFormat and writes the result back onto the
    /// caller's spectrum as a side effect. It returns the target format so ConvertSpectrum picks
    /// matching wavelength settings.
    /// </summary>
    private static SpectrumFormat ConvertToR4112031Spectrum(this ISpectrumHelper @this, OverwhiteSpectrum spectrum, SpectrumFormat spectrumFormat)
    {
      var targetFormat = SpectrumFormat.R4001031;
      var spectralData = @this.ConvertSpectrumFormat(spectrum.SpectralData, spectrumFormat, targetFormat);
      spectrum.SpectralData = spectralData;
      spectrumFormat = targetFormat;
      return spectrumFormat;
    }

    /// <summary>
    /// Returns null when no overblack spectrum is attached; otherwise it returns the calculator's
    /// opacity for the overwhite/overblack pair.
    /// </summary>
    public static double? GetOpacity(this IContrastOpacityTransparencyCalculator @this, OverwhiteSpectrum spectrum)
    {
      var overblackSpectrum = spectrum.OverblackSpectrum;
      return overblackSpectrum == null ? null : @this.Opacity(spectrum, overblackSpectrum);
    }

    #region Shade Tolerance

    /// <summary>
    /// Get shade tolerance dtos 
    /// </summary>
    /// <param name="jobLimitTemplate">jobLimitTemplate for the JobLimit</param>
    /// <param name="limitFactory">Limit Factory</param>
    /// <returns>List of FromColibriToleranceDto</returns>
    public static List<FromColibriToleranceDto> GetShadeToleranceDtos(this Sample sample, JobLimitTemplate jobLimitTemplate,IJobLimitFactory limitFactory)
    {
      // Only a Standard contributes limits here; any other sample, null included, yields an empty
      // list before jobLimitTemplate is checked.
      if (sample is not Standard standard)
        return [];
      
      // This guard runs only for standards, so a non-standard sample never reaches the check on
      // jobLimitTemplate.
      Check.ArgumentNullCheck(jobLimitTemplate, nameof(jobLimitTemplate), nameof(GetShadeToleranceDtos));
      var shadeTolerances = new List<FromColibriToleranceDto>();
      foreach (var limit in standard.Limits)
      {
        List<JobLimitBreakdownLevelTuple> tuples = limitFactory.CreateFromClassicalLimit(limit.ToCQLimit(), jobLimitTemplate);
        // The pattern matches both null and an empty list, so a limit that expands to no tuples is
        // skipped.
        if (tuples is not { Count: > 0 }) 
          continue;
        
        foreach (var jobLimitTuple in tuples)
        {
          // AdditionalLimitValues are matched on their Index field, not on list position; indexes
          // 0, 1 and 3 are read and index 2 is not.
          const int index0 = 0; 
          const int index1 = 1;
          const int index3 = 3;
          
          // A missing index-0 entry gives 0, while missing index-1 and index-3 entries stay null.
          // For example, entries with Index 0 and 3 only give sVariable from index 0, pVariable
          // null and minimum from index 3.
          var sVariable = 
            jobLimitTuple.Limit.AdditionalLimitValues.FirstOrDefault(l => l.Index == index0)?.Value ?? 0;

          var pVariable =
            jobLimitTuple.Limit.AdditionalLimitValues.FirstOrDefault(l => l.Index == index1)?.Value;

          var max = jobLimitTuple.Limit.UpperLimitValue;
          double? minimum =  
            jobLimitTuple.Limit.AdditionalLimitValues.FirstOrDefault(l => l.Index == index3)?.Value;

          // The illuminant/observer is read from the outer limit, not from the tuple; when it is
          // null, every tuple of that limit is dropped.
          var stdIlluminatorObserver = limit.GetStdIlluminantObserver();
          if (stdIlluminatorObserver is not null)
          {
            // Arguments go in this order: attribute type id, mapped illuminant/observer as int,
            // minimum, pVariable, sVariable, max. Minimum comes first and max last.
            FromColibriToleranceDto shadeToleranceDto = new FromColibriToleranceDto(
              jobLimitTuple.Limit.AttributeTypeOid,
              (int)stdIlluminatorObserver.Map(), minimum, pVariable, sVariable, max);
            shadeTolerances.Add(shadeToleranceDto);
          }
        }
      }
      return shadeTolerances;
    }
    #endregion Shade Tolerance
  }
}
