/*
 * Opens a QC form for each selected job in the grid, as long as the user has the job edit, view or
 * QC permission.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Factory;
using Selratia.Permissions;
using Selratia.Startup.Common.Abstractions;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraGrid.Views.Grid;

namespace Selratia.DataBrowser.DataBrowserCommands;

public class CommandEditQC : CommandQC
{
    public CommandEditQC(string name)
        : base(name)
    {
    }

    public override bool Execute(GridView gv, SelratiaNode actualNode, BackgroundWorker worker)
    {
        // Any one of the three permissions is enough; a user with none of them gets false and no
        // form.
        if (!ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.JobEdit) &&
            !ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.JobView) &&
            !ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.JobQc))
        {
            return false;
        }

        var rowsh = gv.GetSelectedRows();

        for (var i = 0; i < rowsh.Length; i++)
        {
            try
            {
                var qc = SelratiaInstanceFactory.CreateInstanceQCMainForm();

                // GetJob takes the position within the selection, not the grid row handle.
                var job = GetJob(gv, i);
                qc.BO = job;

                // In the Colibri app type the form is made visible directly; otherwise its MyShow
                // method displays it.
                if (ObjectFactory.Create<IAppType>().IsColibri)
                {
                    ((Form) qc).Visible = true;
                }
                else
                {
                    qc.MyShow();
                }
            }
            catch (Exception ex)
            {
                // An error is shown and the loop goes on to the next selected job.
                MessageBoxHelper.Instance.FatalError(ex);
            }
        }

        // Always returns false, whether or not any form was opened.
        return false;
    }
}
