/*
 * Builds the import/export window as a CefGlue WinForms form from an ImportExportWindowModel made
 * by the object factory.
 */
using System.Runtime.Versioning;
using System.Windows.Forms;
using Selratia.Domain.WinForms.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Forms.FormConfig;
using Selratia.Ui.ImportExport.Parent.App;
using ObriLin.Core;

namespace Selratia.Ui.Forms.Factories
{
    [SupportedOSPlatform("Windows")]
    public class ImportExportFormFactory : IImportExportFormFactory
    {
        private readonly IObjectFactory objectFactory;

        public ImportExportFormFactory(IObjectFactory objectFactory)
        {
            this.objectFactory = objectFactory;

            // The module for ImportExportWindowModel is registered in the constructor, so every
            // new factory registers it before any CreateForm call.
            RegisterModules();
        }

        public Form CreateForm()
        {
            Form form = CefGlueWinFormsFactory.CreateForm(CreateWindowModel());

            // The form gets a fixed 1300 by 800 size after the factory creates it.
            form.Size = new System.Drawing.Size(1300, 800);

            return form;
        }

        private RamphastosWindowModel CreateWindowModel()
        {
            return objectFactory.Create<ImportExportWindowModel>();
        }

        private void RegisterModules()
        {
            RamphastosModuleStorage.RegisterModule<ImportExportWindowModel>(objectFactory.Create<Ui.ImportExport.Parent.App.ImportExportModule>());
        }
    }
}
