/*
 * Writes samples as numbered STANDARD_DATA sections of key=value lines: name, a fixed datetime
 * value, reflectance grid settings and a comma-separated STD_R line. The grid is chosen from the
 * step of the first spectrum-conditions row and applied to all samples. Steps of 10 and 5 are
 * converted to 40 points starting at 360 with interval 10; a step of 20 is written as 16
 * unconverted points starting at 400. Any other step writes only the section, name and datetime
 * lines for that sample.
 */
using System.IO;
using System.Globalization;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Computation.SpectrumCalc;
using Selratia.Specify.Domain;
using Selratia.Domain;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Spectrometer.Abstractions.Constants;


namespace Selratia.DataImport.QTXConverter
{
    public class QTXWriter
    {
        public void WriteSamples(StreamWriter sw, SampleDS sample, int noSamples)
        {
            for (int i = 0; i < noSamples; i++)
            {
                sw.WriteLine("[STANDARD_DATA " + i + "]");
                sw.WriteLine("STD_NAME=" + sample.Sample[i].Name);
                sw.WriteLine("STD_DATETIME=1104591605");

                double[] r = SpectrumHelper.SpectrumStringToArray(sample.Spectrum[i].YData);
                // Steps of 10 and 5 both go through ConvertSpectrumFormat to the 40-value grid
                // announced in the header lines, so the written grid is the same for either input
                // step.
                if (sample.SpectrumConditions[0].Step == 10
                    || sample.SpectrumConditions[0].Step == 5)
                {
                    sw.WriteLine("STD_REFLPOINTS=40");
                    sw.WriteLine("STD_REFLINTERVAL=10");
                    sw.WriteLine("STD_REFLLOW=360");
                    sw.WriteLine("STD_VIEWING=");

                    sw.Write("STD_R=");
                    var pseudoData = SpectrumHelper.ConvertSpectrumFormat(
                        sample.SpectrumConditions[0].FirstValue,
                        sample.SpectrumConditions[0].Step,
                        sample.SpectrumConditions[0].ValuesCount,
                        r,
                        SpectrumFormat.R3601040);

                    for (int k = 0; k < 40; k++)
                    {
                        // Values are scaled by 100 and written with four decimals in the invariant
                        // culture. A comma goes only between values, not after the last one.
                        pseudoData[k] = pseudoData[k] * 100;

                        if (k > 0)
                        {
                            sw.Write(",");
                        }
                        sw.Write(pseudoData[k].ToString("0.0000", CultureInfo.InvariantCulture));
                    }
                    sw.Write("\r\n");
                }
                else if (sample.SpectrumConditions[0].Step == 20)
                {
                    sw.WriteLine("STD_REFLPOINTS=16");
                    sw.WriteLine("STD_REFLINTERVAL=20");
                    sw.WriteLine("STD_REFLLOW=400");
                    sw.WriteLine("STD_VIEWING=");

                    sw.Write("STD_R=");
                    // Step 20 data are not converted. The offset skips the points below 400; for
                    // example, FirstValue 360 gives offset 2, so r[2] to r[17] are written.
                    int offset = (int)((400 - sample.SpectrumConditions[0].FirstValue) / 20);
                    for (int j = 0; j < 16; j++)
                    {
                        r[j + offset] = r[j + offset] * 100;

                        if (j > 0)
                        {
                            sw.Write(",");
                        }
                        sw.Write(r[j + offset].ToString("0.0000", CultureInfo.InvariantCulture));
                    }
                    sw.Write("\r\n");
                }

            }

        }

    }

}
