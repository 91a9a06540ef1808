/*
 * Pastes product templates from the clipboard into the folder of the given node.
 * PasteFromClipboard runs the helper's async paste on the thread pool and blocks until it has the
 * result. It passes ShowYesNoQuestionForExistingElements as the callback for names that already
 * exist in the database. A returned warning is shown, and any exception ends in a fatal-error box
 * and false.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.Windows;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    public class CommandProductTemplatePaste : CommandBase 
    {
        public CommandProductTemplatePaste(string name) : base(name) { }

        public bool PasteFromClipboard(SelratiaNode actualNode, CancellationToken cancellationToken)
        {
            try
            {
                // The paste runs through Task.Run and .Result blocks this thread until it
                // finishes; a failure or cancellation surfaces as an exception caught below.
                var clipboardHelper = ServiceLocator.ObjectFactory.Create<IClipboardHelper>();

                (bool success, string warningMessage) = Task.Run(() =>
                    clipboardHelper.PasteFromClipboardAsync(actualNode.OID, ShowYesNoQuestionForExistingElements,
                        FolderType.ProductTemplate, typeof(ProductTemplate), contentType: null, progress: null, cancellationToken), cancellationToken).Result;

                if (!string.IsNullOrEmpty(warningMessage))
                {
                    Message.Warning(warningMessage);
                }
                return success;
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
                return false;
            }
        }

        public void ShowYesNoQuestionForExistingElements(string elementName, out bool savedAnswer, out ReplaceCloneAnswer updateElement)
        {
            // The question is built from the element name and localized texts, and is shown over
            // Manager.Form.
            var result = Message.YesAllYesNoQuestionInvoked(Manager.Form, $"{LiteralsResx.ProductTemplates} '{elementName}' {LiteralsResx.ALREADY_EXIST_IN_DATABASE}" + Environment.NewLine + LiteralsResx.YOU_WANT_TO_UPDATE_IT);
            savedAnswer = result.SaveAnswer;
            // Yes maps to Replace and any other button to Clone; savedAnswer passes the dialog's
            // SaveAnswer flag back to the helper.
            updateElement = result.Button == Selratia.Ui.Message.MessageBoxEx.MessageBoxExResult.ButtonEnum.Yes ? ReplaceCloneAnswer.Replace : ReplaceCloneAnswer.Clone;
        }
    }
}
