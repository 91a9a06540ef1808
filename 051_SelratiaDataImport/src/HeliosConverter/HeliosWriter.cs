/*
 * Writes samples from a SampleDS as comma-separated text, one line per sample. Each line carries
 * the task id, a running sample number, the name, the creation date as dd/MM/yyyy and an empty
 * field. It then has a condition code derived from the step and range of the dataset's single
 * spectrum-conditions row, 40 spectral values converted to the R3601040 format, and a fixed
 * trailing block. Problems are reported through a message box and end the write instead of
 * throwing.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Globalization;

using Selratia.Computation.SpectrumCalc;

using Selratia.Biz.Datasets;
using Constants = Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.DataImport.HeliosConverter
{
    public class HeliosWriter
    {
        public static string svnid = "$Id$";

        public void WriteSamples(StreamWriter sw, SampleDS sample, int noSamples, string taskId, int sampleId)
        {
            // Exactly one conditions row must exist because every sample's spectrum is converted
            // with that row; otherwise nothing is written.
            if (sample.SpectrumConditions.Count != 1)
            {
                MessageBox.Show("Spectrum Conditions Error", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Sample and Spectrum rows are indexed in parallel by i, so spectrum row i must belong
            // to sample row i, and noSamples must not exceed either table's row count.
            for (int i = 0; i < noSamples; i++)
            {
                // write description
                sw.Write("\"" + taskId + "\"," + (sampleId + i) + ",");
                double[] outputSpectrum;
                DateTime tempDateTime = sample.Sample[i].CreationDate;
                // Example: taskId T7, sampleId 10 and i 2 start the line with "T7",12, and then
                // the quoted name, the quoted date and an empty field follow.
                sw.Write("\"" + sample.Sample[i].Name + "\",\"" + tempDateTime.ToString("dd") + "/" +
                                                                    tempDateTime.ToString("MM") + "/" +
                                                                    tempDateTime.ToString("yyyy") + "\",,");

                double[] tempSpec = SpectrumHelper.SpectrumStringToArray(sample.Spectrum[i].YData);

                // Steps of 5 and 10 use the conversion that takes the first value, step and count
                // explicitly; a step of 20 is treated as the fixed R4002016 format.
                if (sample.SpectrumConditions[0].Step == 10 || sample.SpectrumConditions[0].Step == 5)
                {
                    outputSpectrum = SpectrumHelper.ConvertSpectrumFormat(
                        sample.SpectrumConditions[0].FirstValue,
                        sample.SpectrumConditions[0].Step,
                        sample.SpectrumConditions[0].ValuesCount,
                        tempSpec,
                        Constants.SpectrumFormat.R3601040);


                    // determine measurment condition Step 10NM, 1st wavelength at 400 --> M4 condition
                    if (sample.SpectrumConditions[0].Step == 10
                        && sample.SpectrumConditions[0].FirstValue == 400
                        && sample.SpectrumConditions[0].ValuesCount == 31)
                        sw.Write("4,");
                    else
                        sw.Write("2,");


                }
                else if (sample.SpectrumConditions[0].Step == 20)
                {
                    outputSpectrum = SpectrumHelper.ConvertSpectrumFormat(tempSpec,
                                                                          Constants.SpectrumFormat.R4002016,
                                                                          Constants.SpectrumFormat.R3601040);
                    sw.Write("1,");
                }
                else
                {
                    // Any other step stops the whole write at this sample; the task, id, name and
                    // date fields already written for it remain in the stream.
                    MessageBox.Show("Wrong Spectrum format", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Exactly 40 values are written, each with four decimals and the invariant culture
                // so the decimal separator cannot clash with the comma delimiter; e.g. 0.5 becomes
                // 0.5000.
                for (int j = 0; j < 40; j++)
                {
                    sw.Write(outputSpectrum[j].ToString("0.0000", CultureInfo.InvariantCulture));
                    sw.Write(",");
                }

                // Hardcoded values here>>>
                sw.Write("1,-5,1,0,0,0,0,0,\"\"");

                // Each record ends with CRLF written explicitly, whatever the writer's NewLine
                // setting is.
                sw.Write("\r\n");
            }
        }
    }
}
