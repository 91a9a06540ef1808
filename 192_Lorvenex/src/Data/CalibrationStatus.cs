using Lorvenex.Data;
using System;

namespace Lorvenex.Data
{
    /// <summary>
    /// CalibrationDate is null when no date has been set.
    /// </summary>
    public class Spectro2GuideCalibrationStatus
    {
        #region Properties

        public bool CalibrationStatus { get; internal set; }

        public DateTimeOffset? CalibrationDate { get; internal set; }

        #endregion
    }

    /// <summary>
    /// Whether the calibrations are current or not.
    /// </summary>
    public class Spectro2GuideCalibrationStatusInfo
    {
        #region Constructors

        /// <summary>
        /// All three parts are created up front, so callers never see a null White, Color or
        /// Certification.
        /// </summary>
        public Spectro2GuideCalibrationStatusInfo()
        {
            White = new Spectro2GuideCalibrationStatus();
            Color = new Spectro2GuideCalibrationStatus();
            Certification = new Spectro2GuideCertificationStatus();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Calibration status for the white calibration (reflection).
        /// </summary>
        public Spectro2GuideCalibrationStatus White { get; private set; }

        /// <summary>
        /// Calibration status for the color calibration (transmission).
        /// </summary>
        public Spectro2GuideCalibrationStatus Color { get; private set; }

        /// <summary>
        /// Includes Certification days lefts and Certification date.
        /// </summary>
        public Spectro2GuideCertificationStatus Certification { get; private set; }

        #endregion
    }

    /// <summary>
    /// Both values are nullable and stay null until they are set internally.
    /// </summary>
    public class Spectro2GuideCertificationStatus
    {
        #region Properties

        /// <summary>
        /// Returns the number of days until the certification is valid.
        /// </summary>
        public int? CertificationDaysLeft { get; internal set; }

        /// <summary>
        /// return certification date.
        /// </summary>
        public DateTimeOffset? CertificationDate { get; internal set; }

        #endregion
    }
}
