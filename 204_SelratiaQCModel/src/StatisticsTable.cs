/*
 * Pairs a computed statistics DataTable with the limit it was calculated for, as returned by
 * CalculateStatisticsTables.
 */
namespace Selratia.QC.Model
{
    using System.Data;
    using Selratia.Biz.Interfaces;

    public class StatisticsTable
    {
        private readonly DataTable statisticsTable;
        private readonly ILimit limit;

        public StatisticsTable(DataTable statisticsTable, ILimit limit)
        {
            // The DataTable reference itself is stored, so later changes to it show through
            // StatisticsDataTable.
            this.statisticsTable = statisticsTable;
            this.limit = limit;
        }

        public ILimit Limit
        {
            get
            {
                return this.limit;
            }
        }

        public DataTable StatisticsDataTable
        {
            get
            {
                return this.statisticsTable;
            }
        }
    }
}
