/*
 * Shows a text summary of the selected jobs' QC results, read through the job repository. After
 * the same permission check as CommandEditQC, the OIDs of the selected jobs become primary-key
 * filters, and the matching jobs are loaded in one query. Each job name, with its standard and
 * sample names, is listed in an information box.
 */
using System;
using System.Text;
using System.Threading;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Interfaces;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraGrid.Views.Grid;

namespace Selratia.DataBrowser.DataBrowserCommands;

public class CommandLoadQcEf : CommandQC
{
    public override bool Execute(GridView gv, SelratiaNode actualNode, System.ComponentModel.BackgroundWorker worker)
    {
        if (!ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.JobEdit) &&
            !ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.JobView) &&
            !ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.JobQc))
        {
            return false;
        }

        var rowsh = gv.GetSelectedRows();
        var filterSet = new JobFilterSet();

        // Jobs are looked up before the try block, so an error while reading the selection is not
        // caught by this method.
        for (var i = 0; i < rowsh.Length; i++)
        {
            var job = GetJob(gv, i);
            filterSet.AddPrimaryKeys(job.OID);
        }

        try
        {
            var jobs = ObjectFactory.Create<IJobRepository>().GetByFilter(filterSet, CancellationToken.None);

            var sb = new StringBuilder();

            // The output follows the order of the repository result, not the grid selection.
            foreach (var job in jobs)
            {
                sb.Append("Job: ").Append(job.Name).Append(Environment.NewLine);

                if (job.Results != null)
                {
                    foreach (var result in job.Results)
                    {
                        // A missing standard or sample prints as an empty name. For example, a job
                        // J1 with one result gives "Job: J1", then "Standard: S1 Sample: P1", then
                        // a blank line.
                        sb.Append("Standard: ").Append(result.StandardSample == null ? string.Empty : result.StandardSample.Name).Append(" Sample: ")
                            .Append(result.PhysicalSample == null ? string.Empty : result.PhysicalSample.Name).Append(Environment.NewLine);
                    }
                }

                sb.Append(Environment.NewLine);
            }

            MessageBoxHelper.Instance.Information(sb.ToString());
        }
        catch (Exception ex)
        {
            MessageBoxHelper.Instance.FatalError(ex);
        }

        // Always false; the command only displays information.
        return false;
    }
}
