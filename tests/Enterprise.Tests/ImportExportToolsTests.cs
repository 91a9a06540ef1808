/*
 * Reads CxF3 XML through the stream reader and the CxF3 reader, and checks how reflectance spectra
 * are grouped into measurements. It also writes a recipe through InkMakerExporter and checks its
 * text lines, and round-trips a character through the archive writer and reader. Each test builds
 * its input in memory and uses null loggers.
 */
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Extensions.Logging.Abstractions;
using Selratia.ImportExportTools.Infrastructure.Cxf;
using Selratia.ImportExportTools.Infrastructure.Shared;
using Xunit;
using System;
using Selratia.ImportExportTools.Abstractions.Dtos.UniversalBatchingSystem;
using Selratia.ImportExportTools.Infrastructure.InkMaker;
using Selratia.ImportExportTools.Infrastructure.Spectramagic.CArchive;

namespace Enterprise.Tests
{
    public class ImportExportToolsTests
    {
        /// <summary>
        /// One standard object with two spectra. The first refers to cs1. The second is named OL/OD
        /// and refers to cs2, which has no ColorSpecification in the collection. Only cs1 carries a
        /// device, with serial number 42.
        /// </summary>
        private const string Cxf3 =
            "<cc:CxF xmlns:cc=\"http://colorexchangeformat.com/CxF3-core\"><cc:Resources>" +
            "<cc:ObjectCollection><cc:Object ObjectType=\"Standard\" Name=\"Red\" Id=\"o1\" GUID=\"g1\">" +
            "<cc:CreationDate>2020-01-02T03:04:05Z</cc:CreationDate><cc:ColorValues>" +
            "<cc:ReflectanceSpectrum ColorSpecification=\"cs1\" StartWL=\"400\">0.1 0.2 0.3</cc:ReflectanceSpectrum>" +
            "<cc:ReflectanceSpectrum Name=\"OL/OD\" ColorSpecification=\"cs2\" StartWL=\"400\">0.4 0.5 0.6</cc:ReflectanceSpectrum>" +
            "</cc:ColorValues></cc:Object></cc:ObjectCollection>" +
            "<cc:ColorSpecificationCollection><cc:ColorSpecification Id=\"cs1\"><cc:MeasurementSpec>" +
            "<cc:WavelengthRange StartWL=\"400\" Increment=\"10\"/><cc:Device><cc:Model>i1</cc:Model>" +
            "<cc:SerialNumber>42</cc:SerialNumber></cc:Device></cc:MeasurementSpec></cc:ColorSpecification>" +
            "</cc:ColorSpecificationCollection></cc:Resources></cc:CxF>";

        /// <summary>
        /// A CxF3 file read through the stream reader and the CxF3 reader gives one sample whose
        /// measurement takes the directly following "OL/OD" spectrum as its second (overblack) reading.
        /// </summary>
        [Fact]
        public void Cxf3ReaderBundlesFollowingOlOdSpectrumIntoTheSameMeasurement()
        {
            var cxf = new CxF3StreamReader().ReadFromStream(new MemoryStream(Encoding.UTF8.GetBytes(Cxf3)));
            var reader = new CxF3Reader(NullLogger<CxF3Reader>.Instance, new ImportExportDateTimeProvider(), new CxF3SpectrumConverter());

            // null! only silences the nullable warning; the reader receives an actual null.
            var result = reader.ReadSamples(cxf, null!);

            var sample = Assert.Single(result.Samples);
            Assert.Equal("Red", sample.Properties.Name);
            var measurement = Assert.Single(sample.Measurements);
            // The cs1 spectrum is the overwhite reading and the OL/OD spectrum the overblack one,
            // and the serial number comes from cs1's device.
            Assert.Equal(new[] { 0.1, 0.2, 0.3 }, measurement.OverwhiteSpectra.Single());
            Assert.Equal(new[] { 0.4, 0.5, 0.6 }, measurement.OverblackSpectra.Single());
            Assert.Equal("42", measurement.FactsConditions.InstrumentSerialNumber);
        }

        /// <summary>
        /// Without the OL/OD name the second spectrum is not bundled. Two specifications give two
        /// measurements, and neither measurement has an overblack spectrum.
        /// </summary>
        [Fact]
        public void Cxf3ReaderKeepsTheSpectraOfTwoSpecificationsApart()
        {
            // The same spec text closes each ColorSpecification element, so cs1 and cs2 differ
            // only in their Id.
            const string specification = "<cc:MeasurementSpec><cc:WavelengthRange StartWL=\"400\" Increment=\"10\"/>" +
                "<cc:Device><cc:Model>i1</cc:Model><cc:SerialNumber>42</cc:SerialNumber></cc:Device></cc:MeasurementSpec></cc:ColorSpecification>";
            const string cxf3 =
                "<cc:CxF xmlns:cc=\"http://colorexchangeformat.com/CxF3-core\"><cc:Resources>" +
                "<cc:ObjectCollection><cc:Object ObjectType=\"Standard\" Name=\"Red\" Id=\"o1\" GUID=\"g1\">" +
                "<cc:CreationDate>2020-01-02T03:04:05Z</cc:CreationDate><cc:ColorValues>" +
                "<cc:ReflectanceSpectrum ColorSpecification=\"cs1\" StartWL=\"400\">0.1 0.2 0.3</cc:ReflectanceSpectrum>" +
                "<cc:ReflectanceSpectrum ColorSpecification=\"cs2\" StartWL=\"400\">0.4 0.5 0.6</cc:ReflectanceSpectrum>" +
                "</cc:ColorValues></cc:Object></cc:ObjectCollection><cc:ColorSpecificationCollection>" +
                "<cc:ColorSpecification Id=\"cs1\">" + specification + "<cc:ColorSpecification Id=\"cs2\">" + specification +
                "</cc:ColorSpecificationCollection></cc:Resources></cc:CxF>";
            var cxf = new CxF3StreamReader().ReadFromStream(new MemoryStream(Encoding.UTF8.GetBytes(cxf3)));
            var reader = new CxF3Reader(NullLogger<CxF3Reader>.Instance, new ImportExportDateTimeProvider(), new CxF3SpectrumConverter());

            var sample = Assert.Single(reader.ReadSamples(cxf, null!).Samples);

            Assert.Equal(2, sample.Measurements.Count);
            Assert.All(sample.Measurements, measurement => Assert.Empty(measurement.OverblackSpectra));
        }

        /// <summary>
        /// Physical has Red 10 and White 3, and predicted has Red 12.5 and White 3. The
        /// per-ingredient corrections are therefore Red 12.5 − 10 = 2.5 and White 3 − 3 = 0.
        /// </summary>
        [Fact]
        public void InkMakerWritesACorrectionAsPredictedLessPhysical()
        {
            var red = Guid.NewGuid();
            var white = Guid.NewGuid();
            var physical = new ExportSample(new ExportMeasurement[0],
                new[] { new ExportIngredient(red, "Red", "R1", "", 10), new ExportIngredient(white, "White", "W1", "", 3) }, false);
            var predicted = new ExportSample(new ExportMeasurement[0],
                new[] { new ExportIngredient(red, "Red", "R1", "", 12.5), new ExportIngredient(white, "White", "W1", "", 3) }, false);
            var recipe = new ExportRecipe("Set", "", true, new[] { new ExportResultSequence("Ocean", "memo", "1", null, 1.0, physical, predicted) });
            var stream = new MemoryStream();

            new InkMakerExporter(NullLogger<InkMakerExporter>.Instance).WriteToStream(stream, recipe);

            // Splitting on both "\r\n" and "\n" keeps the check independent of the line ending the
            // exporter writes.
            var lines = new StreamReader(stream).ReadToEnd().Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            // Only the first nine lines are compared. The sequence's "1" comes out zero-padded as
            // "01", and each ingredient line pairs its name with its correction.
            Assert.Equal(new[] { "$s_for", "Ocean", "memo", "01", "", "2.5", "Red 2.5", "White 0", "$e_for" }, lines.Take(9));
        }

        /// <summary>
        /// 0x8272 is 33394, which is above the largest signed 16-bit value, so it is stored as
        /// 33394 − 65536 = −32142. The reader must map it back to the same char.
        /// </summary>
        [Fact]
        public void SpectraMagicArchiveReadsBackACharAbove0x8000AsWritten()
        {
            // U+8272 (a CJK character) is stored as a negative short.
            var stream = new MemoryStream();
            new ArchiveWriter(stream).Write('\u8272');
            // Rewinds so the reader starts at the value just written.
            stream.Position = 0;

            new ArchiveReader(stream).Read(out char read);

            Assert.Equal('\u8272', read);
        }
    }
}
