/*
 * Creates the color quality report template wizard as a browser-hosted form with a fixed size. The
 * wizard's module is registered statically, before the first instance exists.
 */
using Selratia.Domain.WinForms.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.ColorQualityReportTemplateEditor.App;
using Selratia.Ui.Forms.FormConfig;
using ObriLin.Core;
using System.Drawing;
using System.Windows.Forms;

namespace Selratia.Ui.Forms.Factories
{
    public class ColorQualityReportTemplateWizardFactory : IColorQualityReportTemplateWizardFactory
    {
        #region Private Fields

        private readonly IObjectFactory objectFactory;

        #endregion

        #region Constructor

        /// <summary>
        /// Runs once per AppDomain, before the first instance or static member access, so the
        /// module is registered before any wizard form is built.
        /// </summary>
        static ColorQualityReportTemplateWizardFactory()
        {
            RamphastosModuleStorage.RegisterModule<ColorQualityReportTemplateWizardApplicationModel>(new ColorQualityReportTemplateWizardModule());
        }

        public ColorQualityReportTemplateWizardFactory(IObjectFactory objectFactory)
        {
            this.objectFactory = objectFactory;
        }

        #endregion

        #region Public Api

        public Form CreateCefGlueForm()
        {
            Form form = CefGlueWinFormsFactory.CreateForm(objectFactory.Create<ColorQualityReportTemplateWizardApplicationModel>());
            // Overrides whatever default size the form constructor sets, giving 1300 by 800
            // pixels.
            form.Size = new Size(1300, 800);
            return form;
        }

        #endregion
    }
}
