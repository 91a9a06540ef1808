/*
 * Gives callers a factory that wraps any list in a BindingSource which also serves as a report
 * data source, with field and source display names taken from ReportDataSourceDisplayNames.
 */
using Selratia.Domain.Constants;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Selratia.Reporting.Windows.Reports
{
    /// <summary>
    /// Provides a data source for reports.
    /// </summary>
    public static class WinFormsDataSourceProvider
    {
        #region Public Methods

        public static Func<IList<T>, object> Factory<T>()
        {
            return data => new BindingSourceDataSource(data);
        }

        #endregion


        #region Private classes

        /// <summary>
        /// IReportDataSource must extend the DevExpress IDisplayNameProvider for these explicit
        /// members to compile; both names come from the shared display-name helper.
        /// </summary>
        private class BindingSourceDataSource : BindingSource, Selratia.Reporting.Reports.IReportDataSource
        {
            #region Constructors

            public BindingSourceDataSource(Object dataSource)
            {
                DataSource = dataSource;
            }

            #endregion

            string DevExpress.Data.IDisplayNameProvider.GetFieldDisplayName(string[] fieldAccessors) => Selratia.Reporting.Reports.ReportDataSourceDisplayNames.GetFieldDisplayName(fieldAccessors);

            string DevExpress.Data.IDisplayNameProvider.GetDataSourceDisplayName() => Selratia.Reporting.Reports.ReportDataSourceDisplayNames.GetDataSourceDisplayName();
        }

        #endregion
    }
}
