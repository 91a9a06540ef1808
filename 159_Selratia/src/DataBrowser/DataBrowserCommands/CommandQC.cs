/*
 * Base class for QC grid commands, with helpers that map selected grid rows to jobs. Each selected
 * handle becomes a data source index. The item at that index in the grid's BindingList of IFolder
 * is read as an IBO, and its OID is used to load the job.
 */
using System.Collections.Generic;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using DevExpress.XtraGrid.Views.Base;

namespace Selratia.DataBrowser.DataBrowserCommands;

public class CommandQC : CommandBase
{
    public CommandQC()
    {
    }

    public CommandQC(string name)
        : base(name)
    {
    }

    protected static IJob GetJob(ColumnView gv, int i)
    {
        // i indexes the selection array, so 0 is the first selected row whatever its handle.
        var rowsh = gv.GetSelectedRows();
        var bl = gv.DataSource as System.ComponentModel.BindingList<IFolder>;

        return ColibriBusinessObjectFactory.GetJob(((IBO)bl[gv.GetDataSourceRowIndex(rowsh[i])]).OID);
    }

    protected static ICollection<IJob> GetSelectedJobs(ColumnView gv)
    {
        var rowsh = gv.GetSelectedRows();
        // Jobs are added in selection order, one for each selected row.
        ICollection<IJob> jobs = new List<IJob>(rowsh.Length);
        var bl = gv.DataSource as System.ComponentModel.BindingList<IFolder>;

        foreach (var row in rowsh)
        {
            var job = ColibriBusinessObjectFactory.GetJob(((IBO)bl[gv.GetDataSourceRowIndex(row)]).OID);

            jobs.Add(job);
        }

        return jobs;
    }
}
