/*
 * Declares one spectrum measurement of a sample: its conditions, the over-white and over-black
 * spectrum collections, environment readings, images, an optional extension and color coordinates.
 * Spectra are set from SpectrumDS objects, and GetSpectrumDS returns one side, chosen by the
 * overWhite flag. The measurement links back to its sample and its Sample_SpectrumRow.
 */
using System;
using System.Collections.Generic;
using Selratia.Biz.Datasets;
using Selratia.Framework.Collections;
using Selratia.Domain.Constants;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Biz.Interfaces
{
    public interface ISpectrumMeas
    {
        ISpectrumConditions SpectrumConditions { get; }
        ISpectrumCollection OverWhiteSpectrum { get; }
        /// <summary>
        /// Looks up a spectrum by sequence inside the over-white collection;
        /// DefaultOverWhiteSpectrum and DefaultOverBlackSpectrum give the default entry of each
        /// side.
        /// </summary>
        ISpectrumLegacy GetOverWhiteSpectrum(int sequence);
        ISpectrumLegacy DefaultOverWhiteSpectrum { get; }
        ISpectrumLegacy DefaultOverBlackSpectrum { get; }
        ISpectrumCollection OverBlackSpectrum { get; }
        /// <summary>
        /// Over-black data is checked separately through this flag, and AddOverBlackMeasurement
        /// returns the resulting collection.
        /// </summary>
        bool HasOverBlackSpectrum { get; }
        ISpectrumCollection AddOverBlackMeasurement(SpectrumDS spectrum);
        /// <summary>
        /// Compatibility can be tested against a whole SpectrumDS, a SpectrumConditionsDS or an
        /// ISpectrumConditions.
        /// </summary>
        bool IsCompatibleWarningLevel(SpectrumDS spectrum);
        bool IsCompatibleWarningLevel(SpectrumConditionsDS conditions);
        bool IsCompatibleWarningLevel(ISpectrumConditions conditions);
        void SetOverWhiteSpectrum(SpectrumDS spectrum);
        void SetOverBlackSpectrum(SpectrumDS spectrum);
        string UserName { get; set; }
        DateTime Date { get; }
        /// <summary>
        /// SurfaceTemperature uses the Temperature type, while UnitTemperature is a plain double.
        /// </summary>
        Temperature SurfaceTemperature { get; set; }
        double UnitTemperature { get; set; }
        double Humidity { get; set; }
        SampleDS.Sample_SpectrumRow SampleSpectrumRow { get; }
        void Delete();
        string ColorPreview { get; }
        GeometryType Geometry { get; }
        SpectrumDS GetSpectrumDS(bool overWhite);
        ISample Sample { get; }
        bool GlossIncluded { get; }
        IList<IColibriImage> Images { get; }
        ISpectrumMeasExtension SpectrumMeasExtension { get; }
        void AddSpectrumMeasExtension(ISpectrumMeasExtension spectrumMeasExtension);
        void AddImages(IList<IColibriImage> images);
        double Opacity { get; }
        double InverseOpacity { get; }
        KeyValuePairs GetAttributes();
        DateTime CreationDate { get; }
        KeyValuePairs Texture { get; }
        Guid SampleSpectrumOid { get; }
        string DateDisplayString { get; }
        /// <summary>
        /// The default coordinates of each side; GetColorCoordinate computes them for a given
        /// ICoordCalcCondition instead.
        /// </summary>
        IColorCoordinateLegacy ColorCoordinate { get; }
        IColorCoordinateLegacy ColorCoordinateOverBlack { get; }
        double Gloss { get; set; }
        IColorCoordinateLegacy GetColorCoordinate(ICoordCalcCondition coordCalcCondition);
    }
}
