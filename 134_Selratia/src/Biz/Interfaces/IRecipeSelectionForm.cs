// used by RecipeSelectionForm, RecipeSelectionFormFactory, C1WindowsBindings
using System.Windows.Forms;

namespace Selratia.Biz.Interfaces
{
    /// <summary>
    /// The dialog that picks a recipe result from the data browser, shown modal or modeless.
    /// </summary>
    public interface IRecipeSelectionForm
    {
        DialogResult ShowDialog();

        void Show();
    }

    /// <summary>
    /// Hands out a new recipe selection dialog for each call.
    /// </summary>
    public interface IRecipeSelectionFormFactory
    {
        IRecipeSelectionForm Create();
    }
}
