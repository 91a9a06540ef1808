namespace Enterprise.Tests
{
    using System;
    using Myiro1;
    using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
    using TelvaVan;
    using Xunit;

    /// <summary>
    /// Rules the spectrometer drivers of "Spectrometer drivers II" compute without a device.
    /// </summary>
    public class DriversMelreNixTests
    {
        /// <summary>
        /// A TelvaVan status reply is read character by character: white/black calibration flags,
        /// the specular component ('1' included), the area of view as one hexadecimal digit ('A' =
        /// 10) and the operation result; the line end is cut off first.
        /// </summary>
        [Fact]
        public void TelvaVanStatusReplyIsParsed()
        {
            var status = new StatusMessage("1011" + "02A0" + "0000" + "0000" + "\r\n");

            Assert.True(status.IsWhiteCalibrated);
            Assert.False(status.IsBlackCalibrated);
            Assert.Equal(SpecularCapability.SpecularIncluded, status.SpecularComponent);
            Assert.Equal(StatusMessage.AREA_OF_VIEW.TransmissionSav, status.AreaOfView);
            Assert.Equal(StatusMessage.OPERATION_RESULT.Success, status.OperationResult);
            Assert.True(status.IsClockSet);

            Assert.Equal(StatusMessage.OPERATION_RESULT.General, new StatusMessage("10110").OperationResult);
        }

        /// <summary>
        /// The Myiro1 keeps its calibration interval (hours) and last calibration in its configuration
        /// row: calibration is due once the interval has run out, and a row without an interval is due.
        /// </summary>
        [Fact]
        public void Myiro1CalibrationIsDueWhenTheStoredIntervalHasRunOut()
        {
            var config = new Myiro1Config();
            var row = config.Configuration.AddConfigurationRow(null, 24, DateTime.UtcNow.AddHours(-1),
                MeasurementType.Default().Id, MeasurementCondition.Default().Id, true);

            Assert.False(Myiro1SpectroDriver.IsCalibrationRequired(row));

            row.LastCalTrans = DateTime.UtcNow.AddHours(-25);
            Assert.True(Myiro1SpectroDriver.IsCalibrationRequired(row));

            row.SetCalibrationIntervalNull();
            Assert.True(Myiro1SpectroDriver.IsCalibrationRequired(row));
        }
    }
}
