/*
 * Deletes colorant sets. Execute asks for confirmation, collects the OIDs of every selected grid
 * row and deletes them. The public static overload takes the confirmation and error handlers as
 * delegates and loads the colorant set list itself. Both lead to the private overload, which
 * deletes each set's ingredients and its list row and saves both datasets for each set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.BusinessLayer;
using Selratia.Data.ColorantSet;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraGrid.Views.Grid;

namespace Selratia.DataBrowser.DataBrowserCommands;

public class CommandColorantSetDelete : CommandBase
{
    public CommandColorantSetDelete(string name)
        : base(name)
    {
    }

    public bool Execute(GridView gridView, ColorantSetListDS colorantSetListToDeleteDs, BackgroundWorker worker)
    {
        try
        {
            var butYES = MessageBoxHelper.Instance.YesNoQuestionInvoked(Manager.Form, nameof(LiteralsResx.DELETE_COLORANTSET_QUESTION));
            if (DialogResult.Yes == butYES)
            {
                var selectedRows = gridView.GetSelectedRows();

                var colorantSetOids = new List<Guid>(selectedRows.Length);

                for (var i = 0; i < selectedRows.Length; i++)
                {
                    var cssr = (ColorantSetListDS.ColorantSetRow) gridView.GetDataRow(selectedRows[i]);
                    colorantSetOids.Add(cssr.ColorantSet_OID);
                }

                // The error handler rethrows, so a failure while deleting reaches the catch below
                // and Execute returns false.
                DeleteColorantSets(colorantSetListToDeleteDs, colorantSetOids, exception => throw exception);

                gridView.FocusedRowHandle = -1; //Mejora para evitar que se modifique el registro al salir si estabas editando.
                return true;
            }
        }
        catch (Exception ex)
        {
            MessageBoxHelper.Instance.FatalError(ex);
        }

        return false;
    }

    public static bool DeleteColorantSets(List<Guid> oids, OverrideYesAllYesNoQuestion deleteConfirmationHandler, OverrideFatalError deleteErrorHandler)
    {
        // A null answer counts as None, so only an explicit No stops the delete; any other button
        // goes ahead.
        var result = deleteConfirmationHandler.Invoke(LiteralsResx.DELETE_COLORANTSET_QUESTION) ?? new OverrideTuple(ButtonAnswerEnum.None);
        if (result.Button == ButtonAnswerEnum.No)
        {
            return false;
        }

        return DeleteColorantSets(SelratiaPersistenceManager.Instance.GetColorantSetListDS(), oids, deleteErrorHandler);
    }

    private static bool DeleteColorantSets(ColorantSetListDS colorantSetListToDeleteDs, List<Guid> oids, OverrideFatalError deleteErrorHandler)
    {
        try
        {
            foreach (var oid in oids)
            {
                var cs = ColorantSets.GetColorantSetDs(oid);

                // Ingredients are deleted from the last index down so that rows removed from the
                // table do not shift the ones still to be visited.
                for (var i = cs.Ingredient.Count - 1; i >= 0; i--)
                {
                    cs.Ingredient[i].Delete();
                }

                // An OID missing from the list gives a null row here, which throws and ends the
                // loop through the catch.
                colorantSetListToDeleteDs.ColorantSet.FindByColorantSet_OID(oid).Delete();
                ColorantSets.SaveColorantSetAndColorantSetList(cs, colorantSetListToDeleteDs);
            }

            // True means every OID was processed; sets saved before a failure stay deleted.
            return true;
        }
        catch (Exception exception)
        {
            deleteErrorHandler(exception);
        }

        return false;
    }
}
