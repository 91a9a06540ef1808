using System.Collections.Generic;
using Selratia.QC.Model;

namespace Selratia.QC
{
    /// <summary>
    /// A grid of QC results, one per attribute tab of <see cref="QCSummaryControl"/>.
    /// </summary>
    public interface IResultGrid
    {
        /// <summary>Connects the grid to the summary control that owns it.</summary>
        void SetQCSummaryControl(QCSummaryControl newQcSummaryControl);

        /// <summary>Adds the columns of the attributes the grid shows.</summary>
        void AddColumns(List<QCTableColumn> columns);

        /// <summary>Selects the row at <paramref name="index"/>; -1 clears the selection.</summary>
        void SetSelectedRowIndex(int index);
    }
}
