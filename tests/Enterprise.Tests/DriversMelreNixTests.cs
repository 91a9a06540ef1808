namespace Enterprise.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using MelreNix.MelveNex;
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

        /// <summary>
        /// A MelveNex SEND STANDARD reply is one run of tagged values (tag byte, then the value:
        /// 3 short, 4 ushort, 2 byte, 8 double, 9 zero-ended string) that BycMacResponse decodes;
        /// each section's place follows from the counts before it: after one id param (three slots)
        /// come the measured check zone count and the more-data flag, then the settings.
        /// </summary>
        [Fact]
        public void MelveNexStandardReplyIsDecodedFromTaggedBytes()
        {
            var bytes = new List<byte>();
            void Tagged(byte tag, byte[] value) { bytes.Add(tag); bytes.AddRange(value); }
            void Text(string value) { bytes.Add(9); bytes.AddRange(Encoding.ASCII.GetBytes(value)); bytes.Add(0); }

            Tagged(3, BitConverter.GetBytes((short)7));        // test series number
            Text("SN123");                                      // serial number
            Text("CAT9");                                       // catalogue number
            Text("MelveNex");                                   // device name
            Tagged(8, BitConverter.GetBytes(45000.5));          // time stamp (OLE date)
            Tagged(3, BitConverter.GetBytes((short)1));         // one id param: id, name, value
            Tagged(3, BitConverter.GetBytes((short)12));
            Text("Color");
            Text("Red");
            Tagged(4, BitConverter.GetBytes((ushort)3));        // measured check zones
            Tagged(2, new byte[] { 1 });                        // more data
            Tagged(3, BitConverter.GetBytes((short)1));         // one setting
            Tagged(3, BitConverter.GetBytes((short)5));
            Text("Beeper");
            Tagged(2, new byte[] { 0 });

            var reply = new SendStandardRsp();
            bytes.CopyTo(reply.RawData);
            reply.RawDataLength = bytes.Count;

            Assert.Equal(7, reply.TestSeriesNumber);
            Assert.Equal("SN123", reply.SerialNumber);
            Assert.Equal("MelveNex", reply.DeviceName);
            Assert.Equal("Red", reply.IdParams[12].Value);
            Assert.Equal(3, reply.CheckzonesCountMeasured);
            Assert.True(reply.MoreData);
            Assert.Equal(1, reply.SettingsCount);
            Assert.Equal("Beeper", reply.Settings[5].Name);
            Assert.Equal((byte)0, reply.Settings[5].Value);
        }

        // The measure worker counts the reply's values on every poll: a byte that is no tag,
        // such as zero padding, ends the values instead of being read again for ever.
        [Fact]
        public void MelveNexReturnDataEndsAtAnUnknownTag()
        {
            var data = new ReturnData(new byte[] { 3, 7, 0, 0 });
            var values = new List<string>();
            while (values.Count < 10 && data.MoveNext())
            {
                values.Add(data.Current);
            }
            Assert.Equal(new[] { "7", "" }, values);
        }
    }
}
