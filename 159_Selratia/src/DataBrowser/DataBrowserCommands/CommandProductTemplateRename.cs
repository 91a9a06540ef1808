/*
 * Renames the first selected product template through a NameEditForm, which receives the whole
 * grid list, the current name and the item's OID. A non-null NewName is written to the template,
 * saved through the repository, and the grid is refreshed. Returns true once the dialog has been
 * handled, and false if an exception was shown.
 */
using System.ComponentModel;
using Selratia.Controls.UI;
using DevExpress.XtraGrid.Views.Grid;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Ui.Message.Windows;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    public class CommandProductTemplateRename : CommandBase 
    {
        public CommandProductTemplateRename(string name) : base(name) { }

        public override bool Execute(GridView gv, SelratiaNode actualNode, BackgroundWorker worker)
        {
            try
            {
                ProductTemplate productTemplate = CommandProductTemplate
                    .GetSelectedProductTemplate(gv);

                NameEditForm nameEditForm = new NameEditForm(CommandProductTemplate.GetProductTemplates(gv), productTemplate.Name, productTemplate.Oid);
                nameEditForm.ShowDialog();
                // A null NewName means no new name was given, so nothing is saved.
                if (nameEditForm.NewName is not null)
                {
                    // The grid's own object is renamed and saved, not a reloaded copy, so
                    // RefreshDataSource shows the new name directly.
                    productTemplate.Name = nameEditForm.NewName;
                    ServiceLocator.ObjectFactory
                        .Create<IProductTemplateRepository>()
                        .Save(productTemplate, System.Threading.CancellationToken.None);
                    gv.GridControl.RefreshDataSource();
                }
                nameEditForm.Dispose();

                return true; // else false, as error
            }
            catch (System.Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }

            return false;
        }
    }
}
