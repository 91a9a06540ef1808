/*
 * Pastes a colorant set from clipboard text into a target folder node through a ColorantSetPaste
 * service. Execute and the static PasteColorantSet pass the same two handlers. The first asks a
 * Yes/No/Cancel question captioned as an existing colorant set and converts the answer for the
 * service. The second shows a fatal-error box. The worker argument is not used.
 */
using System;
using System.ComponentModel;
using Selratia.Biz.Datasets;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Forms.Dialogs;
using Selratia.Ui.Message.Windows;

namespace Selratia.DataBrowser.DataBrowserCommands;

public class CommandColorantSetPaste : CommandBase
{
    public CommandColorantSetPaste(string name)
        : base(name)
    {
        // Same key as CommandColorantSetCopy, so this command pairs with data that command places.
        stringKeyForDataCheckClipBoard = "{6103B530-6D34-45B8-BAAC-587F53CE30CB}";
    }

    public ColorantSetListDS.ColorantSetRow Execute(string clipboardXml, SelratiaNode targetNode, BackgroundWorker worker)
    {
        return ObjectFactory.Create<ColorantSetPaste>().PasteColorantSet(
            clipboardXml,
            targetNode.OID,
            m =>
            {
                var result = Message.YesNoCancelQuestionWithCaption(m, LiteralsResx.COLORANTSET_ALREADY_EXIST);
                return new OverrideTuple(WindowsButtonAnswer.Convert(result));
            },
            ex =>
            {
                MessageBoxHelper.Instance.FatalError(ex);
            });
    }

    /// <summary>
    /// Lets callers paste without creating a command instance; it behaves the same as Execute.
    /// </summary>
    public static ColorantSetListDS.ColorantSetRow PasteColorantSet(string clipboardXml, SelratiaNode targetNode, BackgroundWorker worker)
    {
        return ObjectFactory.Create<ColorantSetPaste>().PasteColorantSet(
            clipboardXml,
            targetNode.OID,
            m =>
            {
                var result = Message.YesNoCancelQuestionWithCaption(m, LiteralsResx.COLORANTSET_ALREADY_EXIST);
                return new OverrideTuple(WindowsButtonAnswer.Convert(result));
            },
            ex =>
            {
                MessageBoxHelper.Instance.FatalError(ex);
            });
    }
}
