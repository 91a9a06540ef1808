/*
 * Exposes one Sample_Spectrum_Ext row as measurement extension values. Texture and gloss figures
 * read as NaN when their columns are null, and gloss and brilliance index can be written back to
 * the row. Sparkle values are grouped per angle from the row's angle-specific columns.
 */
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;

 namespace Selratia.BusinessObject
{
    public class SpectrumMeasExtensionImpl : ISpectrumMeasExtension
    {
        public SpectrumMeasExtensionImpl(SampleDS.Sample_Spectrum_ExtRow row)
        {
            this.row = row;
        }

        private readonly SampleDS.Sample_Spectrum_ExtRow row;

        public double Graininess => row.IsGraininessNull() ? double.NaN : row.Graininess;

        public double Coarseness => row.IsCoarsenessNull() ? double.NaN : row.Coarseness;

        public double DiffuseCoarseness => row.IsDiffuseCoarsenessNull() ? double.NaN : row.DiffuseCoarseness;

        public double Flop => row.IsFlopNull() ? double.NaN : row.Flop;

        /// <summary>
        /// Writing Gloss or BrillianceIndex sets the row value directly, so assigning double.NaN
        /// stores NaN rather than a null column.
        /// </summary>
        public double Gloss
        {
            get => row.IsGlossNull() ? double.NaN : row.Gloss;
            set => row.Gloss = value;
        }

        public double BrillianceIndex
        {
            get => row.IsBrillianceIndexNull() ? double.NaN : row.BrillianceIndex;
            set => row.BrillianceIndex = value;
        }

        /// <summary>
        /// Only angles 15, 45 and 75 have a column set; each builds a SparkleValues from this row
        /// with NaN for null cells, and any other angle returns null. The row's Table is cast to
        /// the typed Ext table to reach its column objects.
        /// </summary>
        public ISparkleValues? GetSparkleValues(int angle)
        {
            ISparkleValues? sparkleValues = null;
            SampleDS.Sample_Spectrum_ExtDataTable table = (SampleDS.Sample_Spectrum_ExtDataTable)row.Table;
            switch (angle)
            {
                case 15:
                    sparkleValues = new SparkleValues(row, table.SparkleGrade15Column, table.SparkleArea15Column,
                        table.SparkleInt15Column, table.LORVENEX15Column, table.Glint25Column);
                    break;
                case 45:
                    sparkleValues = new SparkleValues(row, table.SparkleGrade45Column, table.SparkleArea45Column,
                        table.SparkleInt45Column, table.LORVENEX45Column, table.Glint45Column);
                    break;
                case 75:
                    sparkleValues = new SparkleValues(row, table.SparkleGrade75Column, table.SparkleArea75Column,
                        table.SparkleInt75Column, table.LORVENEX75Column, table.Glint75Column);
                    break;
            }

            return sparkleValues;
        }

        public SampleDS.Sample_Spectrum_ExtRow DataRow => row;
    }
}
