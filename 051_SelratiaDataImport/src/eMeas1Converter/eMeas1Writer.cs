/*
 * Writes sample spectra as comma-separated text to a caller-supplied stream, one line per sample.
 * Each line holds the quoted name and date, the wavelength grid, 40 converted spectrum values and
 * fixed instrument fields from the single spectrum condition. Either validation failure shows a
 * message box and returns before any line is written.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Computation.SpectrumCalc;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.DataImport.eMeas1Converter
{
    public class eMeas1Writer
    {
        public void WriteSamples(StreamWriter sw, SampleDS sample, int noSamples)
        {
            // Exactly one condition is required because its grid and instrument data apply to
            // every sample.
            if (sample.SpectrumConditions.Count != 1)
            {
                MessageBox.Show("Spectrum Conditions Error", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            int startWavelength = sample.SpectrumConditions[0].FirstValue;
            int step = sample.SpectrumConditions[0].Step;
            int count = sample.SpectrumConditions[0].ValuesCount;
            string instrumentSupplier = sample.SpectrumConditions[0].InstrumentSupplier;
            string instrumentType = sample.SpectrumConditions[0].InstrumentType;
            string spectular = sample.SpectrumConditions[0].Specular;
            // Written near the line end: 0 when Specular is "SPEX", otherwise 1.
            int inspec = 1;
            
            if (spectular == "SPEX")
            {
                inspec = 0;
            }
            
            string aperture = sample.SpectrumConditions[0].Aperture;

            // Sample and Spectrum rows are read by the same index, so both need at least noSamples
            // rows.
            for (int j = 0; j < noSamples; j++)
            {
                double[] spec;
                double[] spe1 = SpectrumHelper.SpectrumStringToArray(sample.Spectrum[j].YData);
                // The step never changes between samples, so a step other than 10 fails on the
                // first sample.
                if (step == 10)
                {
                    spec = SpectrumHelper.ConvertSpectrumFormat(startWavelength, step, count, spe1, SpectrumFormat.R3601040);
                }
                else
                {
                    MessageBox.Show("Wrong Spectrum format", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                DateTime sampleDatetime = sample.Sample[j].CreationDate;

                // The date is always written as day/month/year, whatever the culture's own order.
                sw.Write("\"" + sample.Sample[j].Name + "\",\"" + sampleDatetime.ToString("dd") + "/" + sampleDatetime.ToString("MM") + "/" + sampleDatetime.ToString("yyyy") + "\",");
                sw.Write(startWavelength + "," + step + "," + count + ",");
                for (int i = 0; i < 40; i++)
                {
                    // Invariant culture keeps the period as decimal separator so commas only split
                    // fields; 0.5 becomes 0.50000.
                    sw.Write(spec[i].ToString("0.00000",System.Globalization.CultureInfo.InvariantCulture));
                    sw.Write(",");
                }
                sw.Write("1,\"" + instrumentSupplier + " " + instrumentType + "\",1," + inspec + ",\"" + aperture + " mm\"");
                sw.Write(",0" + "\r\n");
            }
        }
    }
}
