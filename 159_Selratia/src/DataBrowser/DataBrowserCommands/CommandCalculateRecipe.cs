/*
 * Opens the recipe calculation form for the first selected sample, but only for users who hold the
 * permission for recipe calculation from a template.
 */
using System.ComponentModel;

using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Datasets;
using Selratia.Client;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Permissions;
using Selratia.RecipeCalculation;

using DevExpress.XtraGrid.Views.Grid;

using Microsoft.ApplicationBlocks.UIProcess;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    public class CommandCalculateRecipe : CommandBase
    {
        public CommandCalculateRecipe(string name)
            : base(name) { }

        public override bool Execute(GridView gv, SelratiaNode actualNode, BackgroundWorker worker)
        {
            // Without the permission the command returns false and shows nothing.
            if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.RecipeCalculationFromTemplateAllowed))
            {
                return false;
            }

            var selectedRows = gv.GetSelectedRows();
            // Only the first selected row is used, and only when it is a sample row; an empty
            // selection or a row of another type still returns true.
            if (selectedRows.Length != 0)
            {
                if (gv.GetDataRow(selectedRows[0]) is SampleDS.SampleRow theSampleRow)
                {
                    RecipeCalculationForm.ShowColormatch(
                        theSampleRow.Sample_OID, ColibriMainForm.Instance, true);
                }
            }
            return true;
        }
    }
}
