/*
 * Builds the main CefGlue WinForms form from the default window model of a newly built application
 * model.
 */
using System.Runtime.Versioning;
using System.Windows.Forms;
using Selratia.Domain.Commands;
using Selratia.Domain.WinForms.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Forms.FormConfig;
using Selratia.Ui.Main;

namespace Selratia.Ui.Forms.Factories
{
    [SupportedOSPlatform("Windows")]
    public class MainFormFactory : IMainFormFactory
    {
        private IObjectFactory objectFactory;

        public MainFormFactory(IObjectFactory objectFactory)
        {
            this.objectFactory = objectFactory;
        }

        public Form CreateCefGlueForm()
        {
            // A new MainApplicationModelFactory is created on every call, and so is the
            // application model.
            MainApplicationModelFactory mnf = objectFactory.Create<MainApplicationModelFactory>();

            // Only the application model's DefaultWindowModel is passed to the form factory.
            Form f = CefGlueWinFormsFactory.CreateForm(mnf.CreateApplicationModel().DefaultWindowModel);

            return f;
        }
    }
}
