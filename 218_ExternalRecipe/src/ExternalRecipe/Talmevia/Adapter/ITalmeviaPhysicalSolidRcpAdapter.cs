/*
 * Extends the physical sample solid recipe adapter with fetching a recipe by key, with an optional
 * batch and configuration name, and with sending a recipe back, with or without UI.
 */
using Selratia.Biz.Interfaces;
using ExternalRecipe.Talmevia.Adapter;

namespace ExternalRecipe.Talmevia.Adapter;

public interface ITalmeviaPhysicalSolidRcpAdapter : IPhysicalSampleEditorSolidRecipeAdapter
{
    TalmeviaRecipe GetRecipeFromWebservice18(string key, string batchId = null, string userConfigurationName = null);
    bool SendRecipe18(TalmeviaRecipe talmeviaRecipe, bool showUi = true);
}
