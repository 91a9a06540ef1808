/*
 * Window model that makes the ingredient combi list editor its root view model. Callers must set
 * the list type before Initialize runs, or Initialize throws.
 */
using Selratia.Ui.EditIngredientCombiList.ViewModels;
using Selratia.Domain.Constants;
using Selratia.Framework.DependencyInjection;
using ObriLin.Core;
using System.Threading.Tasks;

namespace Selratia.Ui.EditIngredientCombiList
{
    public class IngredientCombiListWindowModel : RamphastosWindowModel
    {
        private readonly IObjectFactory objectFactory;
        private IngredientCombiListType ingredientCombiListType;

        public IngredientCombiListWindowModel(IObjectFactory objectFactory)
        {
            this.objectFactory = objectFactory;
        }

        public void SetIngredientCombiListType(IngredientCombiListType initIngredientCombiListType)
        {
            ingredientCombiListType = initIngredientCombiListType;
        }

        protected override void Initialize()
        {
            WindowTitle = "Ingredient Combi List";

            // Guards the required call order: SetIngredientCombiListType must first have been
            // called with a non-null value.
            if (ingredientCombiListType == null)
            {
                throw new System.Exception(
                    "IngredientCombiListType was null. Please call method 'SetIngredientCombiListType' before initialization!");
            }

            var ingredientCombiListEditorViewModel = objectFactory.Create<IngredientCombiListEditorViewModel>();

            // InitAsync is started on the thread pool and not awaited, so the editor becomes the
            // root view model while its initialization may still be running.
            Task.Run(() => ingredientCombiListEditorViewModel.InitAsync()).ConfigureAwait(false);

            RootViewModel = ingredientCombiListEditorViewModel;
        }
    }
}
