namespace Enterprise.Tests
{
    using System;
    using AlraLioCi7510;
    using AlraLioCi7xxxBase;
    using Xunit;

    /// <summary>
    /// A rule the AlraLio Ci7xxx family (its base and the Ci7510) computes without a device.
    /// </summary>
    public class DriversAlraLioCi7xxxTests
    {
        /// <summary>
        /// The Ci7510 stores its last calibration time and interval (hours) in its configuration row:
        /// a new configuration (never calibrated) is due at once; afterwards calibration is due once
        /// the interval has run out, and a longer interval keeps the same calibration valid.
        /// </summary>
        [Fact]
        public void Ci7510CalibrationIsDueWhenTheStoredIntervalHasRunOut()
        {
            var type = AlraLioCi7510SpectroDriver.MasterInstrumentType;
            var row = new Ci7510Configuration().Configuration.AddConfigurationRow(
                MeasurementMode.Default(type).Id, Wavelength.Default().Id, AperturePlate.Default(type).Id,
                LensPosition.Default(type).Id, UvFilter.Default(type).Id, FlashesPerMeasurementMode.Default().Id,
                CalibrationInterval.Default(), CalibrationDate.DefaultLastCalibrationDate(),
                GreenTileVerification.DefaultActiveState(), GreenTileVerification.DefaultMaxDeltaE(),
                NetProfilerMode.Default().Id, 0);

            Assert.True(CalibrationDate.NeedsCalibration(row.LastCalibrationDate, row.CalibrationInterval));

            row.LastCalibrationDate = DateTime.UtcNow.AddHours(-3);
            Assert.False(CalibrationDate.NeedsCalibration(row.LastCalibrationDate, row.CalibrationInterval));

            row.LastCalibrationDate = DateTime.UtcNow.AddHours(-5);
            Assert.True(CalibrationDate.NeedsCalibration(row.LastCalibrationDate, row.CalibrationInterval));

            row.CalibrationInterval = 8;
            Assert.False(CalibrationDate.NeedsCalibration(row.LastCalibrationDate, row.CalibrationInterval));
        }

        /// <summary>
        /// The prompt shown before the black step names the black tile and the one before the
        /// white step the white tile; the failed-aperture message shows the aperture it was given.
        /// </summary>
        [Fact]
        public void CalibrationPromptsNameTheirOwnTileAndTheApertureMessageItsAperture()
        {
            Assert.Equal("Please use the black calibration tile to start the black calibration.", TextRes.BlackCalibrationMessage);
            Assert.Equal("Please use the white calibration tile to start the white calibration.", TextRes.WhiteCalibrationMessage);
            Assert.Equal("Cannot set instrument aperture to \"6\"", string.Format(TextRes.CannotSetApertureTo_0, "6"));
        }
    }
}
