namespace Enterprise.Tests
{
    using System;
    using ElveTro;
    using Xunit;

    /// <summary>
    /// Rules the spectrometer drivers compute without a device.
    /// </summary>
    public class DriversSelreRelTests
    {
        /// <summary>
        /// The ElveTro (CM-3500d) driver keeps one calibration time per mode, aperture and specular
        /// setting: only the time of the row's current setting counts against the interval, and an
        /// aperture it does not know always asks for calibration.
        /// </summary>
        [Fact]
        public void ElveTroCalibrationCountsOnlyTheCurrentSettingsTime()
        {
            var row = new ElveTroConfigDS().Configuration.NewConfigurationRow();
            var old = DateTime.UtcNow.AddHours(-10);
            row.Reflectance = true;
            row.CalibrationInterval = 4;
            row.LastCalTrans = old;
            row.LastCalReflLavSci = DateTime.UtcNow.AddHours(-1);
            row.LastCalReflLavSce = old;
            row.LastCalReflSavSci = old;
            row.LastCalReflPetriDish = DateTime.UtcNow;
            row.Aperture = "LAV";

            row.SpecularComponent = 0;
            Assert.False(ElveTroSpectroDriver.IsCalibrationRequired(row));
            row.SpecularComponent = 1;
            Assert.True(ElveTroSpectroDriver.IsCalibrationRequired(row));
            row.Aperture = "SAV";
            row.SpecularComponent = 0;
            Assert.True(ElveTroSpectroDriver.IsCalibrationRequired(row));
            row.Aperture = "PETRIDISH";
            Assert.False(ElveTroSpectroDriver.IsCalibrationRequired(row));
            row.Aperture = "lav";
            Assert.True(ElveTroSpectroDriver.IsCalibrationRequired(row));
            row.Reflectance = false;
            Assert.True(ElveTroSpectroDriver.IsCalibrationRequired(row));
            row.LastCalTrans = DateTime.UtcNow;
            Assert.False(ElveTroSpectroDriver.IsCalibrationRequired(row));
        }
    }
}
