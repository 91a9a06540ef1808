/*
 * Copies the product templates selected in the grid to the clipboard as a Copy command. The
 * templates are reloaded from the repository first, so the clipboard gets their stored state
 * rather than the grid's objects.
 */
using System.Collections.Generic;
using DevExpress.XtraGrid.Views.Grid;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Abstractions.Factory;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    public class CommandProductTemplateCopy : CommandBase 
    {
        public CommandProductTemplateCopy(string name) : base(name) { }

        public void CopyToClipboard(GridView gv)
        {
            IList<ProductTemplate> productTemplates = CommandProductTemplate.GetSelectedProductTemplates(gv);
            productTemplates = CommandProductTemplate.ReloadProductTemplates(productTemplates);

            // FolderType.ProductTemplate is also the type that CommandProductTemplatePaste passes
            // when it reads the clipboard back.
            ServiceLocator.ObjectFactory
                .Create<IClipboardHelper>()
                .WriteToClipboard(productTemplates, ClipboardCommandType.Copy, FolderType.ProductTemplate);
        }
    }
}
