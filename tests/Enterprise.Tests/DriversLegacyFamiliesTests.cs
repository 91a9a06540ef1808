namespace Enterprise.Tests
{
    using System;
    using System.Linq;
    using GarleVia;
    using GarleVia.Service;
    using PelvaVan;
    using Xunit;

    /// <summary>
    /// Rules the built instrument families compute without a device: the GarleVia/Selvera base
    /// and the Konica Minolta CM-3600 base (PelvaVan's Cm36XDriverBase, which the CM-3600 driver
    /// derives from).
    /// </summary>
    public class DriversLegacyFamiliesTests
    {
        /// <summary>
        /// A GarleVia calibration is due when its interval has run out, and within the interval only
        /// when no white measurement was stored and the instrument does not correct automatically.
        /// </summary>
        [Fact]
        public void GarleViaCalibrationIsDueByIntervalAndStoredWhiteMeasurement()
        {
            var table = new CYLARIAConfigurationDS().CalibrationData;
            var stored = table.AddCalibrationDataRow(true, "LAV", "", "I", "93.1 94.2", "", "", DateTime.UtcNow.AddHours(-1));
            var empty = table.AddCalibrationDataRow(true, "SAV", "", "I", "", "", "", DateTime.UtcNow.AddHours(-1));
            var expired = table.AddCalibrationDataRow(true, "MAV", "", "I", "93.1 94.2", "", "", DateTime.UtcNow.AddHours(-5));

            Assert.False(CalibrationDate.NeedsCalibration(stored, 4, false));
            Assert.True(CalibrationDate.NeedsCalibration(empty, 4, false));
            Assert.False(CalibrationDate.NeedsCalibration(empty, 4, true));
            Assert.True(CalibrationDate.NeedsCalibration(expired, 4, true));
            Assert.True(CalibrationDate.NeedsCalibration(stored, 0, false));
            Assert.True(CalibrationDate.NeedsCalibration(null, 4, false));
        }

        /// <summary>
        /// The instrument's 40-point percent reply becomes the program's 31-point 400..700 nm
        /// reflectance (indices 4 to 34, divided by 100); white-tile correction scales each point by
        /// reference / measured white, and an unusable measured white gives 0 at that point.
        /// </summary>
        [Fact]
        public void GarleViaReplyBecomesThirtyOnePointReflectance()
        {
            var service = new SpectrumManipulationService(new SilentSpectrometerLogger(), null);
            var raw = Enumerable.Range(0, 40).Select(i => 40.0 + i).ToArray();

            var scaled = service.ConvertRawSpectrumToRealSpectrumWithScaling(raw, 31, "Selvera650");
            Assert.Equal(31, scaled.Length);
            Assert.Equal(0.44, scaled[0], 6);
            Assert.Equal(0.74, scaled[30], 6);

            var reference = string.Join(" ", Enumerable.Repeat("95", 40));
            var measured = string.Join(" ", Enumerable.Range(0, 40).Select(i => i == 4 ? "0" : "100"));
            var corrected = service.ConvertRawSpectrumToRealSpectrumWithCorrectionAndScaling(raw, reference, measured, 31, "Selvera650");
            Assert.Equal(0.0, corrected[0]);
            Assert.Equal(45 * 0.95 / 100, corrected[1], 6);

            Assert.Throws<ArgumentOutOfRangeException>(() => service.ConvertRawSpectrumToRealSpectrumWithScaling(raw, 40, "Selvera650"));
        }

        /// <summary>
        /// The CM-3600 keeps one calibration time per mode, aperture and UV cutoff: the row's current
        /// setting picks which one counts; an unknown aperture always asks for calibration.
        /// </summary>
        [Fact]
        public void Cm3600CalibrationCountsOnlyTheCurrentSettingsTime()
        {
            var row = new JalnevoCM3600ConfigDS().Configuration.NewConfigurationRow();
            var old = DateTime.UtcNow.AddHours(-10);
            row.Reflectance = true;
            row.CalibrationInterval = 4;
            row.LastCalTrans = old;
            row.LastCalReflMAV_NoFilter = old;
            row.LastCalReflMAV_UV400 = DateTime.UtcNow.AddHours(-1);
            row.LastCalReflMAV_UV420 = old;
            row.Aperture = "MAV";

            row.UVCutoff = "040";
            Assert.False(Cm36XDriverBase.IsCalibrationRequired(row));
            row.UVCutoff = "042";
            Assert.True(Cm36XDriverBase.IsCalibrationRequired(row));
            row.Reflectance = false;
            Assert.True(Cm36XDriverBase.IsCalibrationRequired(row));
            row.LastCalTrans = DateTime.UtcNow;
            Assert.False(Cm36XDriverBase.IsCalibrationRequired(row));
            row.Reflectance = true;
            row.Aperture = "XLAV";
            Assert.True(Cm36XDriverBase.IsCalibrationRequired(row));
        }
    }
}
