/*
 * Pastes cans copied to the clipboard into a target folder and returns the OIDs of the new cans.
 * The clipboard text carries a compressed can dataset and a compressed properties dataset. Each
 * can is linked to the folder and renamed if its name clashes with a can already in that folder.
 * The cans are saved through the dataset layer, and their binder rows are then added again through
 * the can repository and saved. Execute connects the rename question and the error display to
 * message boxes, while the static Paste takes both as delegates, so it can run without this UI.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.DataLayer;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Services.Compressors;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraGrid.Views.Grid;

namespace Selratia.DataBrowser.DataBrowserCommands;

public class CommandCanPaste : CommandBase
{
    /// <summary>
    /// Created once per type; the null-conditional leaves it null when no object factory exists,
    /// which is why errors are logged through Log?.
    /// </summary>
    private static readonly IColibriLogger Log = ObjectFactory?.Create<IColibriLogger>();

    public CommandCanPaste(string name)
        : base(name)
    {
    }

    /// <summary>
    /// Returns true when at least one can was pasted; a cancelled rename or any caught error gives
    /// an empty list and so false. The grid view and worker are not used.
    /// </summary>
    public bool Execute(string dataXml, GridView gv, SelratiaNode actualNode, BackgroundWorker worker)
    {
        return Paste(
            dataXml,
            actualNode.OID,
            (s, renameSuggestion) =>
            {
                var butSave = MessageBoxHelper.Instance.CancelAllCancelRenameAllRenameQuestion(s, renameSuggestion);
                // Turns the dialog result into the tuple Paste reads: Button for cancel,
                // SaveAnswer to apply generated names to all later clashes, and Renamed as the
                // name for this can.
                return new OverrideSaveAnswerRenameTuple(butSave.Button.ToButtonAnswer(), butSave.SaveAnswer, butSave.Renamed);
            },
            ex =>
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }).Count > 0;
    }

    public static List<Guid> Paste(
        string dataXml,
        Guid targetFolderOid,
        OverrideCancelAllRenameQuestionSaveAnswer overrideCancelAllRenameQuestionSaveAnswer,
        OverrideFatalError overrideFatalError)
    {
        // Collects the new can OIDs in paste order; it is returned only after every save step has
        // run.
        var cdOids = new List<Guid>();
        try
        {
            var folderOid = targetFolderOid;

            var cdsOverall = new TintingDS();
            var dsTinting = new TintingDS();

            using (var tintingDo = new TintingDO())
            {
                // Loads the cans already in the target folder; new names are checked only against
                // this snapshot.
                tintingDo.GetCanDataByFolder(cdsOverall, folderOid);
            }

            // Element 0 of the split is never read. For "x|A|B", A is the can data and B the
            // properties; text with fewer than three parts throws, and the catch below turns that
            // into an empty result.
            var auxsplit = dataXml.Split('|');
            var strcds = auxsplit[1];
            var strProps = auxsplit[2];

            StreamCompressor.DeCompress(dsTinting, strcds);

            // Set once the user chooses to apply the answer to all, so later clashes take the
            // generated name without asking again.
            var doIt = false;

            foreach (var canDataRow in dsTinting.CanData)
            {
                // Each pasted can gets a new link row to the target folder, keyed by a new
                // sequential GUID.
                var newCanDataRow = dsTinting.Folder_CanData.AddFolder_CanDataRow(SequentialGuidCreator.NewGuid(), folderOid, canDataRow);
                if (cdsOverall.CanData.Any(cd => cd.Name == canDataRow.Name))
                {
                    // Finds the first free numbered name. With Can and Can (1) already present,
                    // i=1 gives Can (1), which exists, then i=2 gives Can (2), which becomes the
                    // suggestion.
                    int i = 1;
                    string name;
                    //WHILE HAY UN ID CON ESE NOMBRE
                    do
                    {
                        name = canDataRow.Name + " (" + i + ")";
                        i++;
                    } while (cdsOverall.CanData.Any(cd => cd.Name == name));

                    if (!doIt)
                    {
                        //PREGUNTA SI DESEA RENOMBRAR
                        var cadena = string.Format(LiteralsResx.RENAME_QUESTION, canDataRow.Name);
                        var result = overrideCancelAllRenameQuestionSaveAnswer(cadena, name);
                        if (result.Button == ButtonAnswerEnum.Cancel)
                        {
                            // Cancelling returns before any save, so cans handled earlier in this
                            // loop are not stored either.
                            return new List<Guid>();
                        }

                        if (result.SaveAnswer)
                        {
                            doIt = true;
                        }

                        // The name the user typed or accepted replaces the row's name and is not
                        // checked again against the folder.
                        canDataRow.Name = result.Renamed;
                    }
                    else
                    {
                        canDataRow.Name = name;
                    }
                }

                var cdOid = newCanDataRow.CanData_OID;

                cdOids.Add(cdOid);
            }

            // Cans and folder links are saved first; the binder step below reloads each can by OID
            // and skips any it cannot find.
            using (var tintingDo = new TintingDO())
            {
                tintingDo.SaveCanData(dsTinting);
            }

            var pDs = new PropertiesDS();

            StreamCompressor.DeCompress(pDs, strProps);

            using (var customDo = new CustomPropertiesDO())
            {
                customDo.SaveProperty(pDs);
            }

            // Binder rows from the clipboard are written through the can entity: each can is
            // reloaded, its binders are added, and the entity is saved.
            var canDataRepository = ObjectFactory.Create<ICanDataRepository>();
            foreach (var dr in dsTinting.CanData)
            {
                var cd = canDataRepository.GetSingle(dr.CanData_OID, CancellationToken.None);
                if (cd == null)
                {
                    continue;
                }

                foreach (var binderRow in dr.GetCanData_BinderRows())
                {
                    var cdbADD = new CanData_Binder
                    {
                        Oid = binderRow.CanData_Binder_OID
                    };

                    // Only non-null columns are copied, so an unset value leaves the entity's own
                    // default.
                    if (!binderRow.IsCanData_OIDNull())
                    {
                        cdbADD.CanDataOid = binderRow.CanData_OID;
                    }

                    if (!binderRow.IsBinder_OIDNull())
                    {
                        cdbADD.BinderOid = binderRow.Binder_OID;
                    }

                    if (!binderRow.IsPrefilledAmountNull())
                    {
                        cdbADD.PrefilledAmount = binderRow.PrefilledAmount;
                    }

                    if (!binderRow.IsNominalAmountNull())
                    {
                        cdbADD.NominalAmount = binderRow.NominalAmount;
                    }

                    if (!binderRow.IsCapacityNull())
                    {
                        cdbADD.Capacity = binderRow.Capacity;
                    }

                    cd.AddCanDataBinder(cdbADD);
                }

                canDataRepository.Save(cd, CancellationToken.None);
            }

            return cdOids;
        }
        catch (Exception ex)
        {
            // Errors are logged and passed to the caller's handler, and an empty list is returned;
            // saves that already ran are not undone here.
            Log?.Error(nameof(CommandCanPaste), ex);
            overrideFatalError(ex);
        }

        return new List<Guid>();
    }
}
