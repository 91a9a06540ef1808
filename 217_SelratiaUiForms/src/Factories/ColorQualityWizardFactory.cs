/*
 * Creates the color quality wizard as a 1300 by 800 browser-hosted form. Its module is registered
 * in a static constructor, and each call builds a new window model through the object factory.
 */
using Selratia.Domain.WinForms.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.ColorQualityEditor.App;
using Selratia.Ui.Forms.FormConfig;
using ObriLin.Core;
using System.Drawing;
using System.Windows.Forms;

namespace Selratia.Ui.Forms.Factories
{
    public class ColorQualityWizardFactory : IColorQualityWizardFactory
    {
        #region Private Fields

        private readonly IObjectFactory objectFactory;

        #endregion

        #region Constructor

        /// <summary>
        /// Runs once, before the first instance or static member use, so the wizard module is
        /// registered before CreateCefGlueForm can build a form.
        /// </summary>
        static ColorQualityWizardFactory()
        {
            RamphastosModuleStorage.RegisterModule<ColorQualityWizardWindowModel>(new ColorQualityWizardModule());
        }

        public ColorQualityWizardFactory(IObjectFactory objectFactory)
        {
            this.objectFactory = objectFactory;
        }

        #endregion

        #region Public Api

        public Form CreateCefGlueForm()
        {
            // CreateForm's default doInitialize of true runs DoInitialize on the model before the
            // form exists.
            Form form = CefGlueWinFormsFactory.CreateForm(objectFactory.Create<ColorQualityWizardWindowModel>());
            form.Size = new Size(1300, 800);
            return form;
        }

        #endregion
    }
}
