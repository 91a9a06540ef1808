/*
 * Puts the selected product templates on the clipboard as an ExportToClipboard entry, after
 * reloading them from the repository.
 */
using System.Collections.Generic;
using DevExpress.XtraGrid.Views.Grid;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.Interfaces.Services;
using Selratia.Ui.Message.Windows;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    public class CommandProductTemplateExportToClipboard : CommandBase
    {
        public CommandProductTemplateExportToClipboard(string name) : base(name) { }

        public void ExportToClipboard(GridView gv)
        {
            IList<ProductTemplate> productTemplates = CommandProductTemplate.GetSelectedProductTemplates(gv);
            productTemplates = CommandProductTemplate.ReloadProductTemplates(productTemplates);

            var clipboardHelper = ServiceLocator.ObjectFactory.Create<IClipboardHelper>();

            // Copied into an IList<ModelBase> because IList<T> is invariant, so an
            // IList<ProductTemplate> cannot be passed where an IList<ModelBase> is expected.
            IList<ModelBase> recipes = new List<ModelBase>();
            foreach (ModelBase recipe in productTemplates)
            {
                recipes.Add(recipe);
            }

            clipboardHelper.WriteToClipboard(recipes, ClipboardCommandType.ExportToClipboard, FolderType.ProductTemplate);
        }
    }
}
