/*
 * Deletes the can data rows selected in a grid. Execute collects the OIDs of the selected rows
 * that are can data rows and skips any others. It then calls the static Delete with a Yes/No
 * message box for confirmation and a fatal-error box for failures. Code that has no grid can call
 * the static Delete directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Selratia.Biz.Datasets;
using Selratia.Data.Tinting;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Forms.Dialogs;
using Selratia.Ui.Message.Windows;

using DevExpress.XtraGrid.Views.Grid;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    public class CommandCanDelete : CommandBase
    {
        public CommandCanDelete(string name)
            : base(name)
        {
        }

        public override bool Execute(GridView gv, SelratiaNode actualNode, BackgroundWorker worker)
        {
            var canOids = new List<Guid>();
            var selectedRows = gv.GetSelectedRows();
            foreach (var i in selectedRows)
            {
                if (gv.GetDataRow(i) is TintingDS.CanDataRow theCanDatarow)
                {
                    canOids.Add(theCanDatarow.CanData_OID);
                }
            }

            return Delete(canOids, s => new OverrideTuple(
                    WindowsButtonAnswer.Convert(Message.YesNoQuestionInvoked(Manager.Form, s))),
                ex => { MessageBoxHelper.Instance.FatalError(ex); });
        }

        public static bool Delete(List<Guid> canOids, OverrideYesAllYesNoQuestion canDeleteConfirmationHandler,
            OverrideFatalError canDeleteErrorHandler)
        {
            // Only an explicit No cancels. A null answer counts as None and the deletion goes
            // ahead, as it does for any answer other than No. The question is asked even for an
            // empty list, which then returns true.
            if ((canDeleteConfirmationHandler(LiteralsResx.YOU_WANT_TO_DELETE) ?? new OverrideTuple(ButtonAnswerEnum.None)).Button == ButtonAnswerEnum.No)
                return false;
            try
            {
                var cans = new Cans();
                foreach (var oid in canOids)
                {
                    // Each can is selected, deleted and its configuration saved in turn, so when
                    // an exception stops the loop the earlier cans have already passed through
                    // SaveCanConfig.
                    cans.SetTheCan(oid);
                    cans.TheCan.Delete();
                    cans.SaveCanConfig();
                }

                return true;
            }
            catch (Exception e)
            {
                // Failures go to the handler instead of the caller, and the method returns false.
                canDeleteErrorHandler(e);
            }

            return false;
        }
    }
}
