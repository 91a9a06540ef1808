/*
 * Builds a device reply with BinaryWriter in the field order Spectro2GuideMeasureData reads it,
 * and checks that each field lands in the right property. It then checks that a reply one byte
 * short is refused.
 */
using System.IO;
using Lorvenex.Data;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// Lorvenex: the Spectro2Guide diagnosis measurement is parsed from the device's reply in
    /// the order its constructor reads it (status, 3 spectrometer temperatures and a fourth, 3x256
    /// light values, 3x256 dark values, gloss, 7 anode voltages, 256 raw anode values).
    /// </summary>
    public class DriversLorvenexTests
    {
        [Fact]
        public void MeasureData_is_parsed_from_the_reply_in_stream_order()
        {
            byte[] reply;
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                // Status is written as a 4-byte int; every other field is a 4-byte float.
                writer.Write(7);
                writer.Write(21.5f); writer.Write(22.5f); writer.Write(23.5f); writer.Write(30f);
                // Light values encode their indices as 1000·x + y, so [2, 255] must read 2255.
                // Dark values are the negatives, so [1, 17] reads −1017.
                for (var x = 0; x < 3; x++)
                    for (var y = 0; y < 256; y++)
                        writer.Write(1000f * x + y);
                for (var x = 0; x < 3; x++)
                    for (var y = 0; y < 256; y++)
                        writer.Write(-(1000f * x + y));
                writer.Write(88.25f);
                for (var i = 0; i < 7; i++)
                    writer.Write(0.5f * i);
                for (var i = 0; i < 256; i++)
                    writer.Write(2f * i);
                writer.Flush();
                reply = stream.ToArray();
            }

            var data = new Spectro2GuideMeasureData(reply);

            // 4 + 4·4 + 2·768·4 + 4 + 7·4 + 256·4 = 7220 bytes.
            Assert.Equal(7220, reply.Length);
            Assert.Equal(7, data.Status);
            Assert.Equal(new[] { 21.5f, 22.5f, 23.5f }, data.TemperatureSpectro);
            Assert.Equal(30f, data.Temperature4);
            Assert.Equal(2255f, data.SpectrometerDataLight[2, 255]);
            Assert.Equal(-1017f, data.SpectrometerDataDark[1, 17]);
            Assert.Equal(88.25f, data.Gloss);
            // Anode voltages are 0.5·i, so index 6 is 3; raw values are 2·i, so index 255 is 510.
            Assert.Equal(3f, data.AnodeVoltage[6]);
            Assert.Equal(510f, data.AnodeVoltageRaw[255]);
        }

        [Fact]
        public void MeasureData_refuses_a_reply_that_is_too_short()
        {
            // 7219 bytes is one short of a full reply, and reading past the end throws
            // EndOfStreamException.
            Assert.Throws<EndOfStreamException>(() => new Spectro2GuideMeasureData(new byte[7219]));
        }
    }
}
