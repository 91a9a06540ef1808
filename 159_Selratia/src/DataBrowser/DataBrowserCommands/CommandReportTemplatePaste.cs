/*
 * Pastes report-template XML into the node's folder by delegating to ReportTemplatePaste.Paste
 * with three UI callbacks. The first asks a yes/yes-all/no overwrite question. The second asks a
 * cancel/cancel-all/rename question and returns the proposed name r with the answer. The third
 * shows exceptions as a fatal error. Paste's result is returned unchanged.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.BusinessObject;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraGrid.Views.Grid;
using static Selratia.DataBrowser.DataBrowserCommands.ReportTemplatePaste;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    public class CommandReportTemplatePaste : CommandBase
    {
        public CommandReportTemplatePaste(string name) : base(name)
        {
        }

        public bool Execute(string dataXml, GridView gv, SelratiaNode actualNode, BackgroundWorker worker)
        {
            // The grid and the worker are not used; only the XML and the node's folder OID are
            // passed on.
            return ServiceLocator.ObjectFactory.Create<ReportTemplatePaste>()
                .Paste(dataXml, actualNode.FolderRow.Folder_OID,
                    (s) =>
                    {
                        var result = ServiceLocator.ObjectFactory.Create<Selratia.Ui.Message.IMessageBoxService>().YesAllYesNoQuestion(s);
                        // ToButtonAnswer converts the message-box button to the answer type the
                        // paste logic uses, and SaveAnswer travels with it.
                        return new OverrideSaveAnswerTuple(result.Button.ToButtonAnswer(), result.SaveAnswer);

                    },
                    (s, r) =>
                    {
                        var result = ServiceLocator.ObjectFactory.Create<Selratia.Ui.Message.IMessageBoxService>().CancelAllCancelRenameQuestion(s, r);
                        return new OverrideSaveAnswerRenameTuple(result.Button.ToButtonAnswer(), result.SaveAnswer, r);
                    },
                    (ex) =>
                    {
                        ServiceLocator.ObjectFactory.Create<Selratia.Ui.Message.IMessageBoxService>().FatalError(ex);
                    });
        }
    }
}
