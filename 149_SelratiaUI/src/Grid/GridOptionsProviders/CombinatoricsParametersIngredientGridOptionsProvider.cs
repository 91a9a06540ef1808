/*
 * Describes the grid columns for ingredients as a colour swatch plus a name, with two widened
 * variants built on that base. One variant adds a "selected" column for choosing ingredients in
 * the physical sample editor. The other adds colour group, cost, concentration limits, fixed flags
 * and a hidden stock amount for combinatorics. Each variant first calls GetColumnDefinitions for a
 * fresh base list and then appends its own columns. Editing that method therefore changes all
 * three column sets.
 */
using System.Collections.Generic;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Grid.uiGrid;

namespace Selratia.Ui.Grid.GridOptionsProviders
{
    public class CombinatoricsParametersIngredientGridOptionsProvider :  GenericGridOptionsProvider<Ingredient>
    {
        public CombinatoricsParametersIngredientGridOptionsProvider(IColibriLoggerSingleton logger, IPropertyTypeCache propertyTypeCache, FilterOptionFactory filterOptionFactory) : base(logger, propertyTypeCache, filterOptionFactory)
        {
        }
        
        /// <summary>
        /// Replaces the generic provider's columns completely; only this swatch and name pair is
        /// used as the base.
        /// </summary>
        public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
        {
            ImprovedObservableCollection<ColumnDefiniton> result = new();            
            // Uses the inverted row/column colour template and allows up to 100 pixels, wider than
            // the 31 used by other swatch columns. Filtering is off because a swatch has no text
            // to match.
            result.Add(new ColumnDefiniton(){name=nameof(Ingredient.DisplayColorOverWhiteBlack),displayName=LiteralsResx.ColorPreview, headerTooltip = LiteralsResx.ColorPreview,enableSorting=false,enableColumnMenu=false,cellTemplate ="ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/colorCellInvertedRowCol.html",maxWidth=100, enableFiltering = false});
            result.Add(new ColumnDefiniton(){name=nameof(Ingredient.Name),displayName=LiteralsResx.NAME, enableSorting=true,enableColumnMenu=false, enableFiltering = true});
            
            return result;
        }
        /// <summary>
        /// Gets the base grid options for the given rows, which may be null, and then swaps their
        /// columns for the selection set. Any columns set by GetGridOptions are overwritten.
        /// </summary>
        public GridOptions<Ingredient> GetGridOptionsForPhysicalSampleEditorIngredientSelection(ImprovedObservableCollection<Ingredient> data = null)
        {
            var result = GetGridOptions(data);
            result.columnDefs = GetColumnDefinitonsForPhysicalSampleEditorIngredientSelection();
            return result;
        }
                
        public ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitonsForPhysicalSampleEditorIngredientSelection()
        {
            // GetColumnDefinitions returns a new collection, so appending here leaves no shared
            // list altered.
            ImprovedObservableCollection<ColumnDefiniton> result = GetColumnDefinitions();
            result.AddRange(new List<ColumnDefiniton>()
            {
                new ColumnDefiniton(){name=nameof(Ingredient.InCalculation),displayName=LiteralsResx.Selected, enableSorting=true,enableColumnMenu=false, enableFiltering = true},
            });
            return result;
        }

        public ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitonsForCombinatorics()
        {
            // Starts from the same swatch and name base as the selection set, but without its
            // "selected" column.
            ImprovedObservableCollection<ColumnDefiniton> result = GetColumnDefinitions();
            result.AddRange(new List<ColumnDefiniton>()
            {
                new ColumnDefiniton(){name=nameof(Ingredient.ColorGroup),displayName=LiteralsResx.COLOR_GROUP, enableSorting=true,enableColumnMenu=false, enableFiltering = true},
                new ColumnDefiniton(){name=nameof(Ingredient.Price),displayName=LiteralsResx.COST, enableSorting=true,enableColumnMenu=false, enableFiltering = true},
                new ColumnDefiniton(){name=nameof(Ingredient.LowConcLimit),displayName=LiteralsResx.LOWER, enableSorting=true,enableColumnMenu=false, enableFiltering = true},
                new ColumnDefiniton(){name=nameof(Ingredient.UpperConcLimit),displayName=LiteralsResx.UPPER, enableSorting=true,enableColumnMenu=false, enableFiltering = true},
                new ColumnDefiniton(){name=nameof(Ingredient.Fix),displayName=LiteralsResx.FIXED, enableSorting=true,enableColumnMenu=false, enableFiltering = true},
                new ColumnDefiniton(){name=nameof(Ingredient.FixConc),displayName=LiteralsResx.FIXED, enableSorting=true,enableColumnMenu=false, enableFiltering = true},
                new ColumnDefiniton(){name=nameof(Ingredient.InStockAmount),displayName=LiteralsResx.LEFTOVER, enableSorting=true,enableColumnMenu=false, enableFiltering = true, visible=false},
            });
            return result;
        }
    }
}
