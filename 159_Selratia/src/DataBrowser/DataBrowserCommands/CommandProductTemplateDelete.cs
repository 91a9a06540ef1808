/*
 * Deletes the product templates selected in the grid after a permission check and a yes/no
 * confirmation. The selected items are reloaded from the repository, each is marked as deleted
 * through its tracking state, and all of them are saved in one repository call. Returns true only
 * when that save finishes.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    public class CommandProductTemplateDelete : CommandBase 
    {
        public CommandProductTemplateDelete(string name) : base(name) { }

        public override bool Execute(GridView gv, SelratiaNode actualNode, BackgroundWorker worker)
        {
            // A user without the ProductTemplateEdit permission gets false with no message shown.
            if (!ServiceLocator.ObjectFactory
                    .Create<IUserState>()
                    .Principal
                    .HasColibriPermission(Permission.ProductTemplateEdit))
            {
                return false;
            }

            var result = MessageBoxHelper.Instance.YesNoQuestion("YOU_WANT_TO_DELETE");
            if (result == DialogResult.Yes)
            {
                try
                {
                    // Reloading means the deletion applies to the stored entities found by OID,
                    // not to the grid's objects.
                    IList<ProductTemplate> productTemplates = CommandProductTemplate.ReloadProductTemplates(CommandProductTemplate.GetSelectedProductTemplates(gv));
                    foreach (var productTemplate in productTemplates)
                    {
                        // This only marks the entity; nothing is removed until Save runs.
                        productTemplate.SetTrackingStateToDeleted();
                    }
                    ServiceLocator.ObjectFactory
                        .Create<IProductTemplateRepository>()
                        .Save(productTemplates, CancellationToken.None);

                    return true;
                }
                catch (System.Exception ex)
                {
                    MessageBoxHelper.Instance.FatalError(ex);
                }
            }

            // Reached when the user answers No or when deleting threw.
            return false;
        }
    }
}
