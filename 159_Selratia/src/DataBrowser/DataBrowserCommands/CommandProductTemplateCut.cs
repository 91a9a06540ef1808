/*
 * Puts the product templates selected in the grid on the clipboard as a Cut command, after
 * reloading them from the repository.
 */
using System.Collections.Generic;
using DevExpress.XtraGrid.Views.Grid;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Abstractions.Factory;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    public class CommandProductTemplateCut : CommandBase 
    {
        public CommandProductTemplateCut(string name) : base(name) { }

        public void CutToClipboard(GridView gv)
        {
            IList<ProductTemplate> productTemplates = CommandProductTemplate.GetSelectedProductTemplates(gv);
            productTemplates = CommandProductTemplate.ReloadProductTemplates(productTemplates);

            // This method deletes nothing itself; the clipboard content only carries the Cut
            // command type.
            ServiceLocator.ObjectFactory
                .Create<IClipboardHelper>()
                .WriteToClipboard(productTemplates, ClipboardCommandType.Cut, FolderType.ProductTemplate);
        }
    }
}
