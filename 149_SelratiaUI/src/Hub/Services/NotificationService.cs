/*
 * Callback given recipeName and recipeSku; its bool result is the answer on replacing.
 */
namespace Selratia.Ui.Hub.Services
{
    public delegate bool ConfirmReplaceRecipe(string recipeName, string recipeSku);
}
