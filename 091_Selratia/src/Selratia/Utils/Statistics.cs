/*
 * Computes summary statistics over the Value column of the Data table in a StatisticsDS and writes
 * them back as a single row of its Statistics table, returning the same dataset. The mean, minimum
 * and maximum come from a first pass, the variance from a second pass around that mean, and the
 * median from the table's DefaultView sorted on its first column.
 */
using System;
using Selratia.Biz.Datasets;

namespace Selratia.Utils
{
    public static class Statistics
    {
        /// <summary>
        /// Metoda pro výpočet statistik channelů v hodnotách spektra
        /// </summary>
        /// <param name="statisticsDs">dataset s parametery pro výpočet statistik, výstupem je dataset se statistikami</param>
        /// <returns>dataset statistik</returns>
        public static StatisticsDS CalculateStatistics(StatisticsDS statisticsDs)
        {
            // With no data rows, the dataset is returned untouched, so any old Statistics rows
            // remain and no division by zero takes place.
            if (statisticsDs.Data.Count == 0)
            {
                return statisticsDs;
            }
            /* na začátku nastavím max na nejmenší možnou a min na největší možnou hodnotu*/
            double min = Double.MaxValue;
            // Double.MinValue is the most negative double, so the first value always replaces it,
            // just as it replaces Double.MaxValue in min.
            double max = Double.MinValue;
            double sum = 0;
            // i lives outside the loops because after each loop it equals the row count, and it is
            // used below as n.
            int i = 0;
            /* spočtu maximum, minimum a sumu pro výpočet průměru */
            for (i = 0; i < statisticsDs.Data.Count; i++)
            {
                double value = statisticsDs.Data[i].Value;
                sum += value;
                if (value > max)
                {
                    max = value;
                }
                if (value < min)
                {
                    min = value;
                }
            }
            //průměr = suma/počet
            double avg = sum / i;
            double s1 = 0;
            // Squared deviations from the mean are summed and later divided by n, not n - 1. For
            // 2, 4 and 9, the mean is 5, s1 is 9 + 1 + 16 = 26, the variance is 26 / 3 ≈ 8.67, the
            // deviation ≈ 2.94 and 1.96 times that ≈ 5.77.
            for (i = 0; i < statisticsDs.Data.Count; i++)
            {
                double value = statisticsDs.Data[i].Value;
                s1 += Math.Pow((value - avg), 2);
            }
            //celkový rozptyl
            double variance = s1 / i;
            //selektivní směrodatná odchylka - odmocnina z rozptylu
            double selectiveDeviation = Math.Sqrt(variance);
            //výběrový intervalový odhad
            double selectiveIntervalEstimate = selectiveDeviation * 1.96;
            // Sorting the DefaultView leaves the table rows in place, and the median reads column
            // 0 through the view, so column 0 must hold the values. The sort stays set on the view
            // after the method returns.
            statisticsDs.Data.DefaultView.Sort = statisticsDs.Data.Columns[0].ColumnName + " asc";
            double median;
            //median - pokud je počet lichý
            if (i % 2 != 0)
            {
                // For an odd count, the middle index is floor(n / 2): 9, 2, 4 sorts to 2, 4, 9,
                // giving index 1 and median 4.
                median = (double)statisticsDs.Data.DefaultView[(int)Math.Floor((double)i / 2.0)][0];
            }
            else
                //median - pokud je počet sudý
            {
                // For an even count, the two middle values are averaged: 4, 1, 3, 2 sorts to 1, 2,
                // 3, 4, giving (3 + 2) / 2 = 2.5.
                double b = (double)statisticsDs.Data.DefaultView[i / 2][0];
                double a = (double)statisticsDs.Data.DefaultView[i / 2 - 1][0];
                median = (b + a) / 2.0;
            }
            // Clearing first leaves exactly one statistics row after every call that has data.
            statisticsDs.Statistics.Rows.Clear();
            /* uložím statistiky do datasetu */
            statisticsDs.Statistics.AddStatisticsRow(avg,selectiveDeviation,min,max,median,selectiveIntervalEstimate,variance,i);
            // The input dataset itself is modified and returned, not a copy.
            return statisticsDs;
        }
    }
}
