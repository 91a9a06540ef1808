/*
 * Creates the custom property editor as a browser-hosted form. The module is registered
 * statically, and each form gets a new window model whose application model culture comes from the
 * current claims principal.
 */
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.WinForms.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.CustomPropertyEditor.App;
using Selratia.Ui.Forms.FormConfig;
using ObriLin.Core;
using System.Windows.Forms;
using Selratia.Domain.AppState;

namespace Selratia.Ui.Forms.Factories
{
    public class CustomPropertyEditorFormFactory : ICustomPropertyEditorFormFactory
    {
        #region Private Fields

        private readonly IObjectFactory objectFactory;

        #endregion

        #region Constructor

        static CustomPropertyEditorFormFactory()
        {
            RamphastosModuleStorage.RegisterModule<CustomPropertyEditorWindowModel>(new CustomPropertyEditorModule());
        }

        public CustomPropertyEditorFormFactory(IObjectFactory objectFactory)
        {
            this.objectFactory = objectFactory;
        }

        #endregion

        #region Public Methods

        public Form CreateCefGlueForm()
        {
            // The window model is held as the RamphastosWindowModel base type, which is enough to
            // reach ApplicationModel and pass it to CreateForm.
            RamphastosWindowModel applicationModel = objectFactory.Create<CustomPropertyEditorWindowModel>();

            var customerLicenseProvider = objectFactory.Create<IColibriClaimsPrincipalProvider>();
            // The culture is assigned before CreateForm, which runs DoInitialize on the model with
            // the default doInitialize of true.
            applicationModel.ApplicationModel.Culture = customerLicenseProvider.ClaimsPrincipal.TryGetCultureOrDefault();

            return CefGlueWinFormsFactory.CreateForm(applicationModel);
        }

        #endregion
    }
}
