/*
 * Turns a comma-separated export, one sample per line, into a SampleBO that holds one textile
 * sample for each line. A single spectrum-conditions row is built first from the first row of the
 * supplied conditions dataset. Every sample created afterwards shares that row, so each sample's
 * 36 read values are converted into the format selected by that row's ValuesCount. Lab values and
 * colour previews are computed once, after the whole stream has been read.
 */
using System;
using System.IO;
using System.Globalization;

using Selratia.Computation.SpectrumCalc;
using Selratia.Biz.Datasets;
using Selratia.Framework.Time;
using Selratia.BusinessObject;
using Selratia.DataImport.ColpacConverter;
using Constants = Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.DataImport.HeliosConverter
{
    public class HeliosReader
    {
        #region Samples
        /// <summary>
        /// Read samples from RefExport file. 
        /// </summary>
        /// <param name="sr">Reference to the file StreamReader.</param>
        /// <returns>Object which represents samples from the file.</returns>
        public static SampleBO ReadSamples(StreamReader sr, SpectrumConditionsDS sc)
        {
            string s;
            DateTime tempDateTime = new DateTime();

            //create a new samle
            SampleBO sampleBO = new SampleBO();
            // Only the first conditions row is used; an empty table makes this indexing throw
            // before any line is read.
            SpectrumConditionsDS.SpectrumConditionsRow srcRow = sc.SpectrumConditions[0];

            // Here we just set spectum conditions values
            SampleDS.SpectrumConditionsRow spectrumConditionsRow =
                sampleBO.SpectrumConditions.AddSpectrumConditionsRow(
                   Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid(),
                   srcRow.Mode,
                   srcRow.Geometry,
                   srcRow.Specular,
                   srcRow.FirstValue,
                   srcRow.Step,
                   srcRow.ValuesCount,
                   srcRow.XUnit,
                   srcRow.YUnit,
                   srcRow.Origin,
                   srcRow.InstrumentSerialNumber,
                   srcRow.InstrumentType,
                   srcRow.InstrumentSerialNumber,
                   srcRow.OriginInfo,
                   srcRow.Aperture,
                   srcRow.CutOff,
                   (int)srcRow.GetBandpassCorrectedState());

            // Reads until the end of the stream, treating every line as a sample record, header or
            // blank lines included; a line with fewer than 44 fields fails at the indexing below.
            for (s = sr.ReadLine(); s != null; s = sr.ReadLine())
            {
               // create new sample

                string[] values = s.Split(',');

                String sampleName = values[4];
                String sampleXX = values[2];
                // Field 2 and field 4 lose their surrounding quotes and are joined by a space,
                // e.g. "AB" and "Red" give the name AB Red.
                sampleName = sampleXX.Trim('\"') + " " + sampleName.Trim('\"');

                // Field 3 is parsed as day-month-year; if it does not parse, the current UTC time
                // becomes the creation date.
                if (!DateTimeRoutines.TryParseDate(values[3].Trim('\"'), DateTimeRoutines.DateTimeFormat.ddMMyyyy, out tempDateTime))
                    tempDateTime = DateTime.UtcNow;

                double[] test = new double[36];
                for (int i = 0; i < 36; i++) 
                {
                    // Fields 8 to 43 hold the 36 spectral values, parsed with the invariant
                    // culture so a period is the decimal separator on any locale; a non-numeric
                    // field throws.
                    test[i] = double.Parse(values[8 + i], CultureInfo.InvariantCulture);
                }
                // The 36 values are taken as the R3801036 format and converted to the format that
                // matches the shared row's ValuesCount, so every sample's spectrum fits those
                // conditions.
                double[] wavelengths = SpectrumHelper.ConvertSpectrumFormat(test, Constants.SpectrumFormat.R3801036, Constants.SpectrumFormat.GetSpectrumFormatByValuesCount(spectrumConditionsRow.ValuesCount));

                ColpacConverter.TextileImporterHelper.CreateTextileSample(sampleName, sampleBO, spectrumConditionsRow, tempDateTime, wavelengths);
            }

            // fill with color preview values
            sampleBO.CalculateLabAndColorPreview(true);

            return sampleBO;
        }
        #endregion
    }
}
