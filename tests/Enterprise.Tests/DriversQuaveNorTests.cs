namespace Enterprise.Tests
{
    using System;
    using Xunit;

    /// <summary>
    /// Rules the QuaveNor and GalreNo drivers compute without a device: when a
    /// calibration is due, from the configuration the driver keeps.
    /// </summary>
    public class DriversQuaveNorTests
    {
        /// <summary>
        /// A QuaveNor calibration is due when no calibration row exists for the current measurement
        /// type, area and specular type, or when that row's date plus the interval (hours) is past.
        /// </summary>
        [Fact]
        public void QuaveNor_calibration_is_due_per_measurement_type_area_and_specular_type()
        {
            var ds = new QuaveNor.QuaveNorConfigDS();
            ds.Configuration.AddConfigurationRow("COM1", false, "", "MAV", "SCI", "REF", 31, 400, "", "", false, 4);
            Assert.True(QuaveNor.QuaveNorSpectroDriver.IsCalibrationRequired(ds));

            var row = ds.CalibrationData.AddCalibrationDataRow("REF", "SCI", "MAV", DateTime.UtcNow.AddHours(-1), null);
            Assert.False(QuaveNor.QuaveNorSpectroDriver.IsCalibrationRequired(ds));

            row.LastCalibrationDate = DateTime.UtcNow.AddHours(-5);
            Assert.True(QuaveNor.QuaveNorSpectroDriver.IsCalibrationRequired(ds));

            // A fresh calibration of another specular type does not count.
            row.LastCalibrationDate = DateTime.UtcNow;
            ds.Configuration[0].SpecularType = "SCE";
            Assert.True(QuaveNor.QuaveNorSpectroDriver.IsCalibrationRequired(ds));
        }

        /// <summary>
        /// GalreNo in SCI+SCE mode needs both the SCI and the SCE calibration within the interval.
        /// </summary>
        [Fact]
        public void GalreNo_sci_sce_mode_needs_both_calibrations_fresh()
        {
            var ds = new GalreNo.GalreNoConfigDS();
            var now = DateTime.UtcNow;
            var row = ds.Configuration.AddConfigurationRow("COM1", false, "1", GalreNo.SpecularType.SciSce.Code,
                now.AddHours(-1), now.AddHours(-1), 4);
            Assert.False(GalreNo.GalreNoSpectroDriver.IsCalibrationRequired(row));

            row.LastSceCalibrationDate = now.AddHours(-5);
            Assert.True(GalreNo.GalreNoSpectroDriver.IsCalibrationRequired(row));

            row.SpecularMode = GalreNo.SpecularType.Sci.Code;
            Assert.False(GalreNo.GalreNoSpectroDriver.IsCalibrationRequired(row));
        }
    }
}
