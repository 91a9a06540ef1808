/*
 * Creates the ingredient combination exclude list window. A new window model is switched to the
 * exclude list type, and culture is set on a default application model built around it. The window
 * model is then turned into a browser-hosted form.
 */
using System.Windows.Forms;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.WinForms.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.EditIngredientCombiList;
using Selratia.Ui.Forms.FormConfig;
using ObriLin.Core;
using ObriLin.Core.ApplicationModel;
using Selratia.Domain.AppState;

namespace Selratia.Ui.Forms.Factories
{
    public class EditEditIngredientCombiListWindowModelFactory : IEditIngredientCombiListWindowModelFactory
    {
        #region Private Readonly Fields

        private readonly IObjectFactory objectFactory;

        #endregion

        #region Constructor

        /// <summary>
        /// Runs once, before the first instance or static member use, registering the ingredient
        /// combination list module for its window model type.
        /// </summary>
        static EditEditIngredientCombiListWindowModelFactory()
        {
            RamphastosModuleStorage.RegisterModule<IngredientCombiListWindowModel>(new IngredientCombiListModule());
        }

        public EditEditIngredientCombiListWindowModelFactory(IObjectFactory objectFactory)
        {
            this.objectFactory = objectFactory;
        }

        #endregion

        #region Public Api

        public Form CreateExcludeListWindow()
        {
            IngredientCombiListWindowModel ingredientCombiListWindowModel = objectFactory.Create<IngredientCombiListWindowModel>();
            // The list type must be set before CreateForm, because CreateForm runs DoInitialize on
            // the model straight away.
            ingredientCombiListWindowModel.SetIngredientCombiListType(IngredientCombiListType.ExcludeList);

            // The culture goes onto a DefaultApplicationModel wrapping the window model, and the
            // form is built from the window model itself, not from this local.
            var applicationModel = new DefaultApplicationModel(ingredientCombiListWindowModel);
            applicationModel.Culture = objectFactory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal.TryGetCultureOrDefault();
            return CefGlueWinFormsFactory.CreateForm(ingredientCombiListWindowModel);
        }

        #endregion
    }
}
