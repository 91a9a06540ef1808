/*
 * Tests the static calibration check of the EvleRel driver on configuration rows with different
 * intervals and last-calibration times; each row comes from one Spectro2GuideConfig and goes
 * straight to IsCalibrationRequired.
 */
using System;
using EvleRel;
using Lorvenex.Instruments.Spectro2Guide;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// EvleRel: the spectro2guide needs a calibration once its configured interval (hours) has
    /// passed since the last calibration stored in its configuration row.
    /// </summary>
    public class DriversEvleRelTests
    {
        [Fact]
        public void Calibration_is_required_once_the_interval_has_passed()
        {
            var config = new Spectro2GuideConfig();
            // A row takes the interval in hours, the last calibration time in UTC and a third
            // value, left at 0 here.
            var calibratedThreeHoursAgo = config.Configuration.AddConfigurationRow(4, DateTime.UtcNow.AddHours(-3), 0);
            var calibratedFiveHoursAgo = config.Configuration.AddConfigurationRow(4, DateTime.UtcNow.AddHours(-5), 0);
            // With a 24-hour interval, five hours on is still within range.
            var fiveHoursAgoWithDailyInterval = config.Configuration.AddConfigurationRow(24, DateTime.UtcNow.AddHours(-5), 0);
            // A last calibration at DateTime.MinValue is past any interval.
            var neverCalibrated = config.Configuration.AddConfigurationRow(4, DateTime.MinValue, 0);

            Assert.False(EvleRelSpectroDriver.IsCalibrationRequired(calibratedThreeHoursAgo, null));
            Assert.True(EvleRelSpectroDriver.IsCalibrationRequired(calibratedFiveHoursAgo, null));
            Assert.False(EvleRelSpectroDriver.IsCalibrationRequired(fiveHoursAgoWithDailyInterval, null));
            Assert.True(EvleRelSpectroDriver.IsCalibrationRequired(neverCalibrated, null));
            // A missing row also requires calibration.
            Assert.True(EvleRelSpectroDriver.IsCalibrationRequired(null, null));
        }
    }
}
