/*
 * Parses a datalog record reply into a record number and an M3ApDatalogRecord. Fields are read
 * strictly in wire order, and each parser call moves Offset on. Reordering or dropping any read
 * therefore shifts every later field. The spectrum length comes from the caller's SpectrumFormat,
 * so it must match the instrument's format.
 */
using Selratia.Spectrometer.Abstractions.Constants;
using TelbeTro.Services;
using TelbeTro.Tuples;

namespace TelbeTro
{
    internal class DatalogRecordM3ApParameter : M3ApBaseParameter
    {
        public DatalogRecordM3ApParameter(byte[] bytes, SpectrumFormat spectrumFormat) : base(bytes)
        {
            var recordNumber = M3ApCommandParser.IntegerItem(Ascii, ref Offset);
            var sampleName = M3ApCommandParser.StringItem(Ascii, ref Offset);
            var productCode = M3ApCommandParser.StringItem(Ascii, ref Offset);
            var standardModel = (byte)M3ApCommandParser.ByteItem(Ascii, ref Offset);
            var productStandardType = M3ApStandardType.FromCode((byte)M3ApCommandParser.ByteItem(Ascii, ref Offset));
            var displayType = M3ApDisplayType.FromCode(M3ApCommandParser.ByteItem(Ascii, ref Offset));
            var status = (byte)M3ApCommandParser.ByteItem(Ascii, ref Offset);
            var productSetupIndex = (byte)M3ApCommandParser.ByteItem(Ascii, ref Offset);
            var physicalStandardFixed = M3ApCommandParser.BooleanItem(Ascii, ref Offset);
            var elapsedString = M3ApCommandParser.LongItem(Ascii, ref Offset);
            // The instrument sends an elapsed time in ticks. The record time is that span
            // subtracted from the UTC clock at parse time; for example, 600,000,000 ticks (60 s)
            // gives one minute before now.
            var timespan = TimeSpan.FromTicks(elapsedString);
            var time = DateTime.UtcNow - timespan;
            var lightSource = M3ApIllumObs.FromCode(M3ApCommandParser.ByteItem(Ascii, ref Offset));
            // This byte, and the two read just before the data block, are read only to move Offset
            // past them; their values are discarded.
            M3ApCommandParser.ByteItem(Ascii, ref Offset);
            var colorScale = M3ApColorScale.FromCode(M3ApCommandParser.ByteItem(Ascii, ref Offset));
            var colorIndex = M3ApColorIndex.FromCode(M3ApCommandParser.ByteItem(Ascii, ref Offset));
            M3ApCommandParser.ByteItem(Ascii, ref Offset);
            M3ApCommandParser.ByteItem(Ascii, ref Offset);
            // Reads exactly ValuesCount spectral values, followed by four XYZ triples and four
            // single values.
            var data = M3ApCommandParser.SingleItems(Ascii, spectrumFormat.ValuesCount, ref Offset);
            var xyzBlack = M3ApCommandParser.SingleItems(Ascii, 3, ref Offset);
            var xyzWhite = M3ApCommandParser.SingleItems(Ascii, 3, ref Offset);
            var xyzRed = M3ApCommandParser.SingleItems(Ascii, 3, ref Offset);
            var xyzGreen = M3ApCommandParser.SingleItems(Ascii, 3, ref Offset);
            var caillibLIght = M3ApCommandParser.SingleItem(Ascii, ref Offset);
            var customLight = M3ApCommandParser.SingleItem(Ascii, ref Offset);
            var reserved4 = M3ApCommandParser.SingleItem(Ascii, ref Offset);
            var reserved5 = M3ApCommandParser.SingleItem(Ascii, ref Offset);


            var datalog = new M3ApDatalogRecord(
                sampleName, productCode, standardModel, productStandardType, displayType, status,
                productSetupIndex, physicalStandardFixed, time, lightSource, colorScale, colorIndex,
                data, xyzBlack, xyzWhite, xyzRed, xyzGreen, caillibLIght, customLight, reserved4,
                reserved5
                );

            // The record number is kept on this parameter and is not stored inside the record.
            this.RecordNumber = recordNumber;
            DatalogRecord = datalog;
        }

        public int RecordNumber { get; }
        public M3ApDatalogRecord DatalogRecord { get; }
    }
}
