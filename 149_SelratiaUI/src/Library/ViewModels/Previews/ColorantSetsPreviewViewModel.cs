/*
 * Previews a colorant set: its header fields and a grid of its ingredients. The constructor builds
 * the grid view model around an empty collection, so the grid exists before any data arrives.
 * UpdateGridDataSource stores the set and gathers the ingredient of each set entry. It then
 * rewrites each ingredient's over-white/black display color through the color preview service.
 * Finally it puts the resulting collection into the existing grid's options, with a vertical
 * scrollbar that is always shown.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Ui.Grid.GridOptionsProviders;
using Selratia.Ui.Grid.ViewModels;
using ObriLin.Core;
using ObriLin.Core.Notification;

namespace Selratia.Ui.Library.ViewModels.Previews;

public class ColorantSetsPreviewViewModel : RamphastosViewModel
{
    private readonly IColorPreviewService colorPreviewService;
    private readonly ColorantSetIngredientGridOptionsProvider colorantSetIngredientGridOptionsProvider;

    public ColorantSetsPreviewViewModel(IColorPreviewService colorPreviewService, ColorantSetIngredientGridOptionsProvider colorantSetIngredientGridOptionsProvider)
    {
        this.colorPreviewService = colorPreviewService;
        this.colorantSetIngredientGridOptionsProvider = colorantSetIngredientGridOptionsProvider;
        InitColorantGrid();
    }

    #region Properties

    #region ColorantSet

    private ColorantSet colorantSetData;

    [SyncOnly(nameof(ColorantSet.Name),
              nameof(ColorantSet.Info),
              nameof(ColorantSet.SolventName),
              nameof(ColorantSet.TechnicalBinderName),
              nameof(ColorantSet.Memo),
              nameof(ColorantSet.CreationDate),
              nameof(ColorantSet.ModificationDate))]
    public ColorantSet ColorantSetData
    {
        get => colorantSetData;
        private set => SetValue(ref colorantSetData, value);
    }

    #endregion ColorantSet

    #region IngredientsPreviewGridViewModel

    private GenericGridViewModel<Ingredient> ingredientsPreviewGridViewModel;

    public GenericGridViewModel<Ingredient> IngredientsPreviewGridViewModel
    {
        get => ingredientsPreviewGridViewModel;
        private set => SetValue(ref ingredientsPreviewGridViewModel, value);
    }

    #endregion IngredientsPreviewGridViewModel

    #endregion Properties

    #region Methods

    private void InitColorantGrid()
    {
        IngredientsPreviewGridViewModel =
            new GenericGridViewModel<Ingredient>(
                colorantSetIngredientGridOptionsProvider.GetGridOptions(new ImprovedObservableCollection<Ingredient>()));
    }

    /// <summary>
    /// A null set, or a set with a null ingredient list, leaves the grid with an empty data source.
    /// </summary>
    public void UpdateGridDataSource(ColorantSet cs)
    {
        ColorantSetData = cs;

        var gridDataSource = new ImprovedObservableCollection<Ingredient>();
        if (ColorantSetData?.ColorantSetIngredient != null)
        {
            gridDataSource.AddRange(
                ColorantSetData.ColorantSetIngredient.Select(
                    i => i.Ingredient));
        }

        // The color is rewritten on the Ingredient objects taken from the set itself. Calling this
        // again with the same set therefore runs the invert-and-strip conversion a second time on
        // the already converted values.
        foreach (Ingredient ingredient in gridDataSource)
        {
            // Invert the color over white black and remove overblack color if any.
            string color = colorPreviewService.Invert(ingredient.DisplayColorOverWhiteBlack);
            ingredient.DisplayColorOverWhiteBlack = colorPreviewService.RemoveOverblackPreview(color);
        }

        // The grid view model built in the constructor is kept; only its options' data and
        // scrollbar setting change.
        IngredientsPreviewGridViewModel.Options.data = gridDataSource;
        IngredientsPreviewGridViewModel.Options.enableVerticalScrollbar = Selratia.Ui.Grid.uiGrid.AbstractGridOptionsBase.ScrollConstants.Always;
    }

    #endregion Methods
}
