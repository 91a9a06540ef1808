/*
 * Writes the first noSamples samples as semicolon-separated text. Each sample gets its name, the
 * number of its recipe lines, one "Recipe;name;concentration;" line per recipe line, a fixed "1",
 * and one line of 31 wavelength;value pairs. The spectrum is converted using the step of the first
 * spectrum-conditions row, and that row is used for every sample.
 */
using System.IO;
using System.Globalization;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Computation.SpectrumCalc;
using Selratia.Spectrometer.Abstractions.Constants;


namespace Selratia.DataImport.MosaicCSVConverter
{
    public class MosaicCSVWriter
    {
        public void WriteSamples(StreamWriter sw, SampleDS sample, int noSamples)
        {
            for (int i = 0; i < noSamples; i++)
            {
                sw.WriteLine(sample.Sample[i].Name);

                SampleDS.SolidRecipeRow[] ings = sample.Sample[i].GetSolidRecipeRows();
                sw.WriteLine(ings.Length.ToString());
                for (int k = 0; k < ings.Length; k++)
                {
                    sw.Write("Recipe;");
                    sw.Write(ings[k].IngredientName);
                    sw.Write(";");
                    // Numbers use the invariant culture, so the decimal separator is a point
                    // whatever the user's locale; for example, 0.05 is written as 0.0500.
                    sw.Write(ings[k].Concentration.ToString("0.0000", CultureInfo.InvariantCulture));
                    sw.Write(";\r\n");
                }


                sw.WriteLine("1");
                double[] r = SpectrumHelper.SpectrumStringToArray(sample.Spectrum[i].YData);
                // Only a step of 10 is written. Any other step shows an error box and returns from
                // the whole method, so samples already written stay in the stream and later ones
                // are not written.
                if (sample.SpectrumConditions[0].Step == 10)
                {
                    var pseudoData = SpectrumHelper.ConvertSpectrumFormat(
                        sample.SpectrumConditions[0].FirstValue,
                        sample.SpectrumConditions[0].Step,
                        sample.SpectrumConditions[0].ValuesCount,
                        r,
                        SpectrumFormat.R4001031);

                    // Each converted value is scaled by 100 and labelled 400 + 10·k, so k = 0 is
                    // labelled 400 and k = 30 is labelled 700.
                    for (int k = 0; k < 31; k++)
                    {
                        pseudoData[k] = pseudoData[k] * 100;
                        sw.Write((400 + 10 * k).ToString());
                        sw.Write(";");
                        sw.Write(pseudoData[k].ToString("0.0000", CultureInfo.InvariantCulture));
                        sw.Write(";");
                    }
                    sw.Write("\r\n");
                }
                else
                {
                    MessageBox.Show("source format not supported", "File writing error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

            }

        }

    }

}
