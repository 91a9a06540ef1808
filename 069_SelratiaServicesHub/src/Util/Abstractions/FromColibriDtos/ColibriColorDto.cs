/*
 * Immutable holder for one colour: RGB preview, description, coordinate sets, properties,
 * geometry, spectra, source, SKU and instrument details, gloss, contrast, shade tolerances,
 * offsets and bandpass state. The constructor takes every value by position and assigns it to a
 * get-only property. Several neighbouring parameters share a type, such as the four offsets and
 * the instrument strings, so swapping two of them still compiles; keep the order in step with the
 * parameter list. Lists and arrays are stored by reference, so a caller that changes them later
 * also changes this object.
 */
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;
using Selratia.ColorHub.Abstractions.Enums;
using System;
using System.Collections.Generic;
// ReSharper disable UnusedAutoPropertyAccessor.Global
// ReSharper disable MemberCanBePrivate.Global

namespace Selratia.Services.Hub.Util.Abstractions.FromColibriDtos
{
  public class ColibriColorDto
  {
    public ColibriColorDto(
      ColibriRgbDto rgb,
      string description,
      List<ColibriColorCoordinateDto> coordinates,
      List<ColibriPropertyDto> properties,
      MeasurementGeometryDtoEnum measGeometryType,
      double[][] spectra,
      Guid sourceOid,
      string sourceName,
      string sku,
      string instrumentType,
      string instrumentSerialNumber,
      string aperture,
      CutoffDtoEnum cutoff,
      double? gloss,
      double? contrast,
      List<FromColibriToleranceDto> shadeTolerances,
      double offsetL, 
      double offsetA,
      double offsetB,
      double offsetGloss,
      HubBandpassCorrectedDtoState bandpassCorrected
      )
    {
      Rgb = rgb;
      Description = description;
      Coordinates = coordinates;
      Properties = properties;
      MeasGeometryType = measGeometryType;
      Spectra = spectra;
      SourceOid = sourceOid;
      SourceName = sourceName;
      Sku = sku;
      InstrumentType = instrumentType;
      InstrumentSerialNumber = instrumentSerialNumber;
      Aperture = aperture;
      Cutoff = cutoff;
      Gloss = gloss;
      Contrast = contrast;
      ShadeTolerances = shadeTolerances;
      OffsetL = offsetL;
      OffsetA = offsetA;
      OffsetB = offsetB;
      OffsetGloss = offsetGloss;
      BandpassCorrected = bandpassCorrected;
    }

    public Guid SourceOid { get; }
    public string SourceName { get; }
    
    public ColibriRgbDto Rgb { get; }
    public string Description { get; }
    public List<ColibriColorCoordinateDto> Coordinates { get; }

    public List<ColibriPropertyDto> Properties { get; }

    public string InstrumentType { get; }
    public string InstrumentSerialNumber { get; }
    public string Aperture { get; }
    public CutoffDtoEnum Cutoff { get; }
    public MeasurementGeometryDtoEnum MeasGeometryType { get; }
    /// <summary>
    /// Jagged array of spectral values; neither the outer length nor any inner length is checked
    /// here.
    /// </summary>
    public double[][] Spectra { get; }
    public string Sku { get; }
    /// <summary>
    /// Gloss and Contrast are nullable, so null marks a missing value instead of zero.
    /// </summary>
    public double? Gloss { get; }
    public double? Contrast { get; }
    /// <summary>
    /// Helper.GetShadeToleranceDtos builds lists of this type and returns an empty one for samples
    /// that are not standards.
    /// </summary>
    public List<FromColibriToleranceDto> ShadeTolerances { get; }
    public double OffsetL { get; }
    public double OffsetA { get; }
    public double OffsetB { get; }
    public double OffsetGloss { get; }
    public HubBandpassCorrectedDtoState BandpassCorrected { get; }
  }
}
