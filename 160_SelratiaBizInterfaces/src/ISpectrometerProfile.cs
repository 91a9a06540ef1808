using System;
using System.Collections.Generic;
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Biz.Interfaces
{
    /// <summary>
    /// Instrument profile, tied to a tile set, that corrects measured spectra to match a master
    /// profile.
    /// </summary>
    public interface ISpectrometerProfile : IBO
    {
        DateTime CreationDate { get; }
        DateTime ModificationDate { get; }
        string User { get; }
        string TileSetSerialNumber { get; }
        ISpectrumConditions SpectrumConditions { get; }
        /// <summary>
        /// Alpha and beta are the correction coefficients that GetProfiledSpectrum applies to a
        /// measurement.
        /// </summary>
        double[] AlphaVector { get; }
        double[] BetaVector { get; }
        ISpectrometerProfile MasterProfile { get; }
        IList<ISpectrumMeas> CalibrationMeasurements { get; }
        /// <summary>
        /// Returns a new, profiled measurement derived from the given one.
        /// </summary>
        ISpectrumMeas GetProfiledSpectrum(ISpectrumMeas meas);

        /// <remarks>
        /// Controls new calibrations for DGSV.
        /// 
        /// Old:
        /// controls if calibrations were made after release of DGSV
        /// is intended to be use in code behind for debugging or old tests
        /// </remarks>
        bool IsValid { get; }
        bool AreMeasurementsCompatible { get; }
    }
}
