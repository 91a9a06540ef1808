using System;
using KonicaMinoltaCM26dG;
using Xunit;

namespace Enterprise.Tests
{
    public class DriversKonicaMinoltaCm26Tests
    {
        [Fact]
        public void Cm26dGCalibrationIsDueOnceItsIntervalHasElapsed()
        {
            var configuration = new Cm26dGConfig();
            var row = configuration.Configuration.AddConfigurationRow("Auto", 31, 24, DateTime.UtcNow.AddHours(-23),
                false, false, false, 1, "100", false);

            Assert.False(KonicaMinoltaCm26dGSpectroDriver.IsCalibrationRequired(row));

            row.LastCalTrans = DateTime.UtcNow.AddHours(-25);
            Assert.True(KonicaMinoltaCm26dGSpectroDriver.IsCalibrationRequired(row));

            row.SetCalibrationIntervalNull();
            Assert.True(KonicaMinoltaCm26dGSpectroDriver.IsCalibrationRequired(row));
            Assert.True(KonicaMinoltaCm26dGSpectroDriver.IsCalibrationRequired(null));
        }
    }
}
