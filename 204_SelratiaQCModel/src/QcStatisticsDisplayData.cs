/*
 * Builds the statistics shown for a QC job. It combines a static column catalogue, derived from
 * the registered statistics attributes, filtered by the user's permission and cached per
 * connection string, with per-job table settings loaded from the job's stored tab attributes and
 * precisions. CalculateStatisticsTables gathers the distinct limits of all dependent standards.
 * For each limit it fills a DataTable with one row per standard plus an all-standards row. Each
 * row holds, per attribute, the average, standard deviation, minimum, maximum, median and 95
 * percent dispersion, followed by pass/fail counts and percentages. Row values are appended in
 * column order, so the catalogue and the row-building loops must stay in step.
 */
namespace Selratia.QC.Model
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Linq;
    using Selratia.Auth.Infrastructure.Extensions;
    using Selratia.Biz.Datasets;
    using Selratia.Biz.Interfaces;
    using Selratia.BusinessLayer;
    using Selratia.BusinessObject;
    using Selratia.Domain.Abstractions.Factory;
    using Selratia.Domain.Constants;
    using Selratia.Domain.DbEntities.JobAggregate.QcJobBlob;
    using Selratia.Domain.Interfaces.Biz.AppState;
    using Selratia.Framework.Enum;
    using Selratia.Framework.Interfaces;
    using Selratia.Localization.Abstractions;
    using Selratia.Utils;
    using static Selratia.Biz.Datasets.ColorDifferenceDS;

    public class QcStatisticsDisplayData
    {
        private readonly IJob job;
        private readonly QcData qcData;
        /// <summary>
        /// Built once per process from the attribute registry. defaultColumns below is a
        /// permission- and connection-dependent list over the same column objects.
        /// </summary>
        private static QCStatisticsTableColumn[] staticDefaultColumns;
        private static List<QCStatisticsTableColumn> defaultColumns;

        private static string connectionString;
        /// <summary>
        /// Stays null until DefaultColumns first runs. CalculateStatisticsTables reads it to decide
        /// whether S value statistics are emitted, and relies on DefaultColumns having been read
        /// earlier in that method.
        /// </summary>
        private static bool? cachedHasValdalioPermission;

        public static readonly int DefaultPrecision = 2;

        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

        /// <summary>
        /// Backing counter for NextIndex. It starts at -1 so the first index handed out is 0, and
        /// it is never reset.
        /// </summary>
        private static int index = -1;

        public IList<QcStatisticsTable> ActualTables = new List<QcStatisticsTable>();
        public BlobQCJobDS.StatisticsAttributePrecisionDataTable StatisticsAttributePrecisionTable = new BlobQCJobDS.StatisticsAttributePrecisionDataTable();

        public static QCStatisticsTableColumn[] StaticDefaultColumns
        {
            get
            {
                // The array is built only on first access. Because NextIndex keeps counting,
                // building it a second time would hand out different indices.
                if (staticDefaultColumns == null)
                {
                    // Worked indices: ColorPreview gets 0 and Name gets 1. DeltaE is the only
                    // visible attribute, so its average, minimum and maximum get 2, 3 and 4. The
                    // passed and failed percentages below then line up with the fixed indices 5
                    // and 6.
                    List<QCStatisticsTableColumn> columns = new List<QCStatisticsTableColumn>
                    {
                        new QCStatisticsTableColumn("ColorPreview", true, NextIndex, "System.String", Literals.Instance.GetLiteral("COLOR")),
                        new QCStatisticsTableColumn("Name", true, NextIndex, "System.String"),
                    };

                    // Every attribute contributes six columns in the fixed order average, standard
                    // deviation, minimum, maximum, median, 95 percent dispersion.
                    // CalculateStatisticsTables appends six values per attribute in this same
                    // order.
                    foreach (QcStatisticsAttribute attribute in QcStatisticsAttribute.Attributes)
                    {
                        if (attribute.Visible)
                        {
                            // For a visible attribute only the average, minimum and maximum are
                            // shown and take an index. The other three stay hidden with index -1.
                            columns.Add(new QCStatisticsTableColumn(attribute.Name, QC_STATISTICS_ATTRIBUTE_TYPE.AVERAGE, true, NextIndex));
                            columns.Add(new QCStatisticsTableColumn(attribute.Name, QC_STATISTICS_ATTRIBUTE_TYPE.STD_DEV, false, -1));
                            columns.Add(new QCStatisticsTableColumn(attribute.Name, QC_STATISTICS_ATTRIBUTE_TYPE.MIN, true, NextIndex));
                            columns.Add(new QCStatisticsTableColumn(attribute.Name, QC_STATISTICS_ATTRIBUTE_TYPE.MAX, true, NextIndex));
                            columns.Add(new QCStatisticsTableColumn(attribute.Name, QC_STATISTICS_ATTRIBUTE_TYPE.MEDIAN, false, -1));
                            columns.Add(new QCStatisticsTableColumn(attribute.Name, QC_STATISTICS_ATTRIBUTE_TYPE.DISPERSION_95, false, -1));
                        }
                        else
                        {
                            columns.Add(new QCStatisticsTableColumn(attribute.Name, QC_STATISTICS_ATTRIBUTE_TYPE.AVERAGE, false, -1));
                            columns.Add(new QCStatisticsTableColumn(attribute.Name, QC_STATISTICS_ATTRIBUTE_TYPE.STD_DEV, false, -1));
                            columns.Add(new QCStatisticsTableColumn(attribute.Name, QC_STATISTICS_ATTRIBUTE_TYPE.MIN, false, -1));
                            columns.Add(new QCStatisticsTableColumn(attribute.Name, QC_STATISTICS_ATTRIBUTE_TYPE.MAX, false, -1));
                            columns.Add(new QCStatisticsTableColumn(attribute.Name, QC_STATISTICS_ATTRIBUTE_TYPE.MEDIAN, false, -1));
                            columns.Add(new QCStatisticsTableColumn(attribute.Name, QC_STATISTICS_ATTRIBUTE_TYPE.DISPERSION_95, false, -1));
                        }
                    }

                    // These nine trailing count and percentage columns match the nine values
                    // appended after the attribute statistics in each row.
                    columns.Add(new QCStatisticsTableColumn("COUNT", false, -1, "System.Int32"));
                    columns.Add(new QCStatisticsTableColumn("PASSED_COUNT", false, -1, "System.Int32"));
                    columns.Add(new QCStatisticsTableColumn("FAILED_COUNT", false, -1, "System.Int32"));
                    columns.Add(new QCStatisticsTableColumn("BORDERLINE_COUNT", false, -1, "System.Int32"));
                    columns.Add(new QCStatisticsTableColumn("UNDEFINED_COUNT", false, -1, "System.Int32"));
                    columns.Add(new QCStatisticsTableColumn("PASSED_PERCENTAGE", true, 5));
                    columns.Add(new QCStatisticsTableColumn("FAILED_PERCENTAGE", true, 6));
                    columns.Add(new QCStatisticsTableColumn("BORDERLINE_PERCENTAGE", false, -1));
                    columns.Add(new QCStatisticsTableColumn("UNDEFINED_PERCENTAGE", false, -1));

                    staticDefaultColumns = columns.ToArray();
                }

                return staticDefaultColumns;
            }
        }

        /// <summary>
        /// Gets the next column index.
        /// </summary>
        /// <value>
        /// The next index.
        /// </value>
        private static int NextIndex
        {
            get
            {
                index += 1;

                return index;
            }
        }

        public static List<QCStatisticsTableColumn> DefaultColumns
        {
            get
            {
                // Without an object factory there is no user to check. An empty list is returned
                // and nothing is cached.
                if (ServiceLocator.ObjectFactory == null)
                {
                    return new List<QCStatisticsTableColumn>();
                }

                var userState = ServiceLocator.ObjectFactory.Create<IUserState>();
                var user = userState.Principal;

                var userHasPermission = user.HasColibriPermission(Selratia.Permissions.Permission.ValdalioPermission);
                // The cache is dropped on first use, or when the current user's permission differs
                // from the one the cache was built for.
                if (cachedHasValdalioPermission == null || userHasPermission != cachedHasValdalioPermission)
                {
                    defaultColumns = null;
                }

                // The list is also rebuilt when the persistence connection string changes. The
                // permission and connection string are stored alongside it so the next call can
                // compare them.
                if (defaultColumns == null || Selratia.BusinessLayer.SelratiaPersistenceManager.Instance.ConnectionString != connectionString)
                {
                    cachedHasValdalioPermission = user.HasColibriPermission(Selratia.Permissions.Permission.ValdalioPermission);
                    connectionString = Selratia.BusinessLayer.SelratiaPersistenceManager.Instance.ConnectionString;
                    defaultColumns = new List<QCStatisticsTableColumn>(StaticDefaultColumns.Length);
                    // The list holds the same column objects as StaticDefaultColumns, not copies,
                    // so changing an entry here changes the static catalogue too.
                    // GetDefaultColumns and QcStatisticsTable work on copies made with the copy
                    // constructor.
                    defaultColumns.AddRange(StaticDefaultColumns);

                    // Without the permission, all six S value columns are removed. ToList
                    // materializes the matches first, so the list is not modified while it is
                    // being enumerated.
                    if (!cachedHasValdalioPermission.Value)
                    {
                        foreach (var svalue in defaultColumns.Where(d => d.Attribute == new ColorDifferenceDS().ColorDifference.SValueColumn.ColumnName).ToList())
                        {
                            defaultColumns.Remove(svalue);
                        }
                    }
                }

                return defaultColumns;
            }
        }

        /// <summary>
        /// Returns fresh copies of only the visible default columns, in catalogue order. Callers
        /// can change them without touching the cached defaults.
        /// </summary>
        public static List<QCStatisticsTableColumn> GetDefaultColumns()
        {
            List<QCStatisticsTableColumn> result = new List<QCStatisticsTableColumn>();

            foreach (QCStatisticsTableColumn column in DefaultColumns)
            {
                if (column.Visible)
                {
                    result.Add(new QCStatisticsTableColumn(column));
                }
            }

            return result;
        }

        public static string GetDefaultAttributes()
        {
            // Joins the names of the visible default columns with commas, with no separator before
            // the first; for visible columns named A, B and C the result is "A,B,C".
            // QcStatisticsTable stores this string and later splits it on commas, so each name's
            // position becomes that column's display index.
            string result = "";

            foreach (QCStatisticsTableColumn column in DefaultColumns)
            {
                if (column.Visible)
                {
                    if (!string.IsNullOrEmpty(result))
                    {
                        result += ",";
                    }

                    result += column.Name;
                }
            }

            return result;
        }

        public static QCStatisticsTableColumn GetQcStatisticsTableColumn(string name)
        {
            // Linear search by exact, case-sensitive name. Returns the shared cached instance
            // rather than a copy, or null when no default column has that name.
            foreach (QCStatisticsTableColumn column in DefaultColumns)
            {
                if (column.Name == name)
                {
                    return column;
                }
            }

            return null;
        }

        public QcStatisticsDisplayData(QcData qcData)
        {
            this.job = qcData.Job;
            this.qcData = qcData;

            // Without a job nothing is loaded: ActualTables stays empty and the precision table
            // keeps its empty initial value.
            if (this.job != null)
            {
                var job = qcData.Job.BlobQCJobDS;
                this.StatisticsAttributePrecisionTable = job.StatisticsAttributePrecision;

                // A job with no stored tab settings gets one table with default columns. Otherwise
                // one table is built per stored row, and each shares the job's precision table.
                if (job.StatisticsTabAttributes.Count == 0)
                {
                    this.ActualTables.Add(new QcStatisticsTable());
                }
                else
                {
                    foreach (BlobQCJobDS.StatisticsTabAttributesRow dataRow in job.StatisticsTabAttributes)
                    {
                        this.ActualTables.Add(new QcStatisticsTable(dataRow, job.StatisticsAttributePrecision));
                    }
                }
            }
        }

        public bool ShowOnScreen()
        {
            // Returns true as soon as any table is marked visible on screen. With no tables, as
            // for an instance without a job, the result is false.
            foreach (QcStatisticsTable table in this.ActualTables)
            {
                if (table.StatisticsTabAttributesRow.VisibleOnScreen)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Requires an instance created with a non-null job, because the job's standard list is
        /// dereferenced at once. Returns one StatisticsTable per distinct limit that produces an
        /// all-standards row.
        /// </summary>
        public List<StatisticsTable> CalculateStatisticsTables()
        {
            List<StatisticsTable> statisticsTables = new List<StatisticsTable>();

            IList<ILimit> limits = new List<ILimit>();
            // Collects limits across all dependent standards and keeps the first of any group that
            // EqualLimit treats as equal. A result without limits contributes the fallback set
            // from LimitImpl.GetSomeLimits instead.
            foreach (IDependentStandard referenceStandard in this.job.DependentStandardList)
            {
                IEnumerator<ILimit> limitEnum = this.qcData.GetResult(referenceStandard).LimitEnum;
                if (limitEnum.Count() == 0)
                {
                    limitEnum = LimitImpl.GetSomeLimits().GetEnumerator();
                }

                while (limitEnum.MoveNext())
                {
                    ILimit limit = limitEnum.Current;

                    bool addLimit = true;
                    foreach (ILimit l in limits)
                    {
                        if (l.EqualLimit(limit))
                        {
                            addLimit = false;
                        }
                    }

                    if (addLimit)
                    {
                        limits.Add(limit);
                    }
                }

                limitEnum.Dispose();
            }

            // If the list is still empty, as with no dependent standards, the fallback limits are
            // used so at least one table can be attempted.
            if (limits.Count == 0)
            {
                limits = LimitImpl.GetSomeLimits();
            }

            foreach (ILimit limit in limits)
            {
                // Table layout is StandardOID, then every default column with its declared type.
                // Each row built below must supply its values in exactly this order.
                DataTable statistics = new DataTable("Statistics");
                statistics.Columns.Add("StandardOID");

                foreach (QCStatisticsTableColumn column in DefaultColumns)
                {
                    var dataColumn = statistics.Columns.Add();
                    dataColumn.ColumnName = column.Name;
                    dataColumn.DataType = Type.GetType(column.DataType);
                }

                var standardEnum = this.job.DependentStandardEnum;
                var dependentAllStandardsStatisticsDS = new Dictionary<string, StatisticsDS>();

                // One pooled value set per attribute whose AllStandards flag is set. These collect
                // values from every standard for the all-standards row.
                foreach (var qc in QcStatisticsAttribute.Attributes)
                {
                    if (qc.AllStandards)
                    {
                        dependentAllStandardsStatisticsDS.Add(qc.Name, new StatisticsDS());
                    }
                }

                // Job-wide counters summed over every standard. The per-standard counters below
                // feed each standard's own row.
                int passedCount = 0;
                int failedCount = 0;
                int borderlineCount = 0;
                int undefinedCount = 0;
                string colors = "";

                while (standardEnum.MoveNext())
                {
                    IResult result = this.job.GetResult(standardEnum.Current);
                    var resultGridDatas = this.qcData.GetResultGridData(result.OID, limit);
                    // A standard with no grid data for this limit adds no row and nothing to the
                    // pooled values.
                    if (resultGridDatas == null || resultGridDatas.Count == 0)
                    {
                        continue;
                    }

                    Dictionary<string, StatisticsDS> statisticsDictionary = new Dictionary<string, StatisticsDS>();
                    foreach (var ce in QcStatisticsAttribute.Attributes)
                    {
                        statisticsDictionary.Add(ce.Name, new StatisticsDS());
                    }

                    int passedStandardCount = 0;
                    int failedStandardCount = 0;
                    int borderlineStandardCount = 0;
                    int undefinedStandardCount = 0;
                    foreach (var x in resultGridDatas)
                    {
                        // Grid entries for the standard itself are skipped, so only the remaining
                        // entries are classified and measured.
                        if (x is StandardGridData)
                        {
                            continue;
                        }

                        // look for the limit that considers the limit in the Limits property of the c15 standard.
                        ResultGridData resultGridData = x;
                        foreach (ILimit l in x.Limits)
                        {
                            if (limit.EqualLimit(l))
                            {
                                // When the entry carries an equal limit, its result line for that
                                // limit's OID is used. Otherwise the entry's own line is
                                // evaluated.
                                resultGridData = new ResultGridData(x.GetResultSequenceLine(l.OID), x.Precision, x.Precisions);
                                break;
                            }
                        }

                        // Override states are counted with their base state. A code that matches
                        // none of the four branches is counted nowhere, so the four counts need
                        // not add up to the count column.
                        if (resultGridData.ResultSequenceLine.GetPassed().Code == Passed.PASSED.Code || resultGridData.ResultSequenceLine.GetPassed().Code == Passed.OVERRIDE_PASSED.Code)
                        {
                            passedStandardCount++;
                            passedCount += 1;
                        }
                        else if (resultGridData.ResultSequenceLine.GetPassed().Code == Passed.FAILED.Code || resultGridData.ResultSequenceLine.GetPassed().Code == Passed.OVERRIDE_FAILED.Code)
                        {
                            failedStandardCount++;
                            failedCount += 1;
                        }
                        else if (resultGridData.ResultSequenceLine.GetPassed().Code == Passed.BORDERLINE.Code)
                        {
                            borderlineStandardCount++;
                            borderlineCount += 1;
                        }
                        else if (resultGridData.ResultSequenceLine.GetPassed().Code == Passed.UNDEFINED.Code)
                        {
                            undefinedStandardCount++;
                            undefinedCount += 1;
                        }

                        foreach (var qc in QcStatisticsAttribute.Attributes)
                        {
                            // Attributes absent from the line are skipped, so each attribute's
                            // statistics cover only the entries that have it.
                            var attribute = resultGridData.ResultSequenceLine.GetAttribute(qc.Name);

                            if (attribute != null)
                            {
                                statisticsDictionary[qc.Name].Data.AddDataRow(attribute.Value);

                                if (qc.AllStandards)
                                {
                                    dependentAllStandardsStatisticsDS[qc.Name].Data.AddDataRow(attribute.Value);
                                }
                            }
                        }
                    }

                    List<object> parameters = new List<object>
                    {
                        standardEnum.Current.OID,
                        standardEnum.Current.GetColorPreview(job.Slot),
                        standardEnum.Current.Name,
                    };

                    // Values are appended by enumerating the dictionary that was filled in
                    // registry order, six per attribute, to line up with the six catalogue columns
                    // per attribute.
                    foreach (var statisticsEntry in statisticsDictionary)
                    {
                        // Omit the S value for QC versions without the K7 module.
                        if (statisticsEntry.Key == QcStatisticsAttribute.SValue.Name && cachedHasValdalioPermission != true)
                        {
                            continue;
                        }

                        StatisticsDS attributeStatisticsDS = statisticsEntry.Value;

                        Statistics.CalculateStatistics(attributeStatisticsDS);

                        // When the calculation does not yield exactly one summary row, six NaN
                        // placeholders keep the columns aligned. RemoveInvalidValues later turns
                        // them into nulls.
                        if (attributeStatisticsDS.Statistics.Count != 1)
                        {
                            parameters.AddRange(Enumerable.Repeat<object>(double.NaN, 6));
                            Log?.DebugFormat("Statistics cannot be calculated for the attribute {0}", statisticsEntry.Key);
                        }
                        else
                        {
                            parameters.Add(attributeStatisticsDS.Statistics[0].Average);
                            parameters.Add(attributeStatisticsDS.Statistics[0].StdDev);
                            parameters.Add(attributeStatisticsDS.Statistics[0].Min);
                            parameters.Add(attributeStatisticsDS.Statistics[0].Max);
                            parameters.Add(attributeStatisticsDS.Statistics[0].Median);
                            parameters.Add(attributeStatisticsDS.Statistics[0].Dispersion95);
                        }
                    }

                    // The row's count comes from DeltaH's statistics. A standard without DeltaH
                    // statistics gets no row, although its pass/fail results have already gone
                    // into the job-wide counters.
                    if (statisticsDictionary[QcStatisticsAttribute.DeltaH.Name].Statistics.Count == 0)
                    {
                        continue;
                    }

                    int count = statisticsDictionary[QcStatisticsAttribute.DeltaH.Name].Statistics[0].Count;

                    // Percentages are shares of that count times 100. With a count of 4 and 3
                    // passed entries, PASSED_PERCENTAGE is 3 / 4 * 100 = 75.0. A count of 0 gives
                    // NaN or infinity, which RemoveInvalidValues nulls.
                    parameters.AddRange(
                        new List<object> { count, passedStandardCount, failedStandardCount, borderlineStandardCount, undefinedStandardCount,
                                           ((double)passedStandardCount / (double)count) * 100.0, ((double)failedStandardCount / (double)count) * 100.0,
                                           ((double)borderlineStandardCount / (double)count) * 100.0, ((double)undefinedStandardCount / (double)count) * 100.0 });

                    var parametersArray = parameters.ToArray();
                    RemoveInvalidValues(parametersArray);
                    statistics.Rows.Add(parametersArray);

                    // Each standard that produced a row appends its color preview, followed by a
                    // semicolon unless the text already ends with one. This gives a
                    // semicolon-separated list for the all-standards row.
                    colors = colors + standardEnum.Current.GetColorPreview(job.Slot);
                    if (!colors.EndsWith(";"))
                    {
                        colors = colors + ";";
                    }
                }

                // The all-standards row uses an empty Guid as its standard OID and a localized
                // name.
                var rowParameters = new List<object>();
                rowParameters.Add(Guid.Empty);
                rowParameters.Add(colors);
                rowParameters.Add(Literals.Instance.GetLiteral("ALL_STANDARDS"));

                foreach (var qc in QcStatisticsAttribute.Attributes)
                {
                    // Omit the S value for QC versions without the K7 module.
                    if (qc == QcStatisticsAttribute.SValue && cachedHasValdalioPermission != true)
                    {
                        continue;
                    }

                    // Attributes excluded from pooling get six nulls so the later columns stay
                    // aligned.
                    if (!qc.AllStandards)
                    {
                        rowParameters.AddRange(new List<object> { null, null, null, null, null, null });
                    }
                    else
                    {
                        StatisticsDS attributeStatisticsDS = dependentAllStandardsStatisticsDS[qc.Name];

                        Statistics.CalculateStatistics(attributeStatisticsDS);

                        if (attributeStatisticsDS.Statistics.Count != 1)
                        {
                            rowParameters.AddRange(Enumerable.Repeat<object>(double.NaN, 6));
                            Log?.DebugFormat("Statistics cannot be calculated for the attribute {0}", qc.Name);
                        }
                        else
                        {
                            rowParameters.Add(attributeStatisticsDS.Statistics[0].Average);
                            rowParameters.Add(attributeStatisticsDS.Statistics[0].StdDev);
                            rowParameters.Add(attributeStatisticsDS.Statistics[0].Min);
                            rowParameters.Add(attributeStatisticsDS.Statistics[0].Max);
                            rowParameters.Add(attributeStatisticsDS.Statistics[0].Median);
                            rowParameters.Add(attributeStatisticsDS.Statistics[0].Dispersion95);
                        }
                    }
                }

                // The all-standards row, and with it the whole table for this limit, is produced
                // only when pooled DeltaH statistics exist. Otherwise this limit adds nothing to
                // the result.
                if (dependentAllStandardsStatisticsDS[QcStatisticsAttribute.DeltaH.Name].Statistics.Count != 0)
                {
                    var count = dependentAllStandardsStatisticsDS[QcStatisticsAttribute.DeltaH.Name].Statistics[0].Count;

                    rowParameters.AddRange(
                        new List<object> { count, passedCount, failedCount, borderlineCount, undefinedCount,
                                           ((double)passedCount / (double)count) * 100.0, ((double)failedCount / (double)count) * 100.0,
                                           ((double)borderlineCount / (double)count) * 100.0, ((double)undefinedCount / (double)count) * 100.0 });

                    var rowParametersArray = rowParameters.ToArray();
                    RemoveInvalidValues(rowParametersArray);
                    statistics.Rows.Add(rowParametersArray);

                    var statisticsTable = new StatisticsTable(statistics, limit);
                    statisticsTables.Add(statisticsTable);
                }
            }

            return statisticsTables;
        }

        /// <summary>
        /// Replaces with null, in place, every double that is NaN, infinite, or within 1e-7 of
        /// double.MaxValue or double.MinValue. Other values, including non-double ones such as the
        /// integer counts, are left untouched.
        /// </summary>
        private static void RemoveInvalidValues(object[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                var value = values[i];
                if (value is double && (double.IsNaN((double)value) ||
                    Math.Abs((double)value - double.MaxValue) < 0.0000001 ||
                    Math.Abs((double)value - double.MinValue) < 0.0000001 ||
                    double.IsInfinity((double)value)))
                {
                    values[i] = null;
                }
            }
        }
    }
}
