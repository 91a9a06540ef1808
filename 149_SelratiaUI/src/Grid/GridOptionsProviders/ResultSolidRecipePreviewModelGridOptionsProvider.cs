/*
 * Defines a fixed four-column layout for a grid of ResultPreviewModel rows: a colour swatch, the
 * name, and two numeric concentration columns labelled physical and predicted. Unlike the Recipe
 * result grid, it loads no custom property columns. GetColumnDefinitions therefore does no
 * asynchronous work and has no lookup that could fail.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Ui.Library.Models;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.Grid.GridOptionsProviders;

public class ResultSolidRecipePreviewModelGridOptionsProvider : GridOptionsProvider<ResultPreviewModel>
{
     /// <summary>
     /// The dependencies are only forwarded to the base class; this class itself uses none of them.
     /// </summary>
     public ResultSolidRecipePreviewModelGridOptionsProvider(IColibriLoggerSingleton logger, IPropertyTypeCache propertyTypeCache, FilterOptionFactory filterOptionFactory) : base(logger, propertyTypeCache, filterOptionFactory)
     {

     }
     /// <summary>
     /// Builds a fresh collection on each call. Every column has filtering and the column menu
     /// disabled, and every column except the swatch can be sorted.
     /// </summary>
     public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
     {
          var columnDefinitions = new ImprovedObservableCollection<ColumnDefiniton>()
                                  {
                                        new ColumnDefiniton()
                                        {
                                             // Each name is a single top-level property of
                                             // ResultPreviewModel, so no dotted path is built. The
                                             // swatch uses a different cell template from the
                                             // Recipe result grid. It keeps the same width cap of
                                             // 31, and sorting, filtering and resizing are off.
                                             name = nameof(ResultPreviewModel.ColorPreview),
                                             displayName = LiteralsResx.ColorPreview,
                                             headerTooltip = LiteralsResx.ColorPreview,
                                             enableSorting = false,
                                             enableColumnMenu = false,
                                             cellTemplate = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/colorCellInvertedRowCol.html",
                                             maxWidth = 31,
                                             enableFiltering = false,
                                             enableColumnResizing = false
                                        },
                                        new ColumnDefiniton()
                                        {
                                             name = nameof(ResultPreviewModel.Name),
                                             displayName = LiteralsResx.NAME,
                                             enableSorting = true,
                                             enableColumnMenu = false,
                                             enableFiltering = false
                                        },
                                        new ColumnDefiniton()
                                        {
                                             name = nameof(ResultPreviewModel.FormulationConcentration),
                                             displayName = LiteralsResx.Physical,
                                             enableSorting = true,
                                             enableColumnMenu = false,
                                             enableFiltering = false,
                                             DataType = UiGridDataType.Number
                                        },
                                        new ColumnDefiniton()
                                        {
                                             name = nameof(ResultPreviewModel.RecipePredictionConcentration),
                                             displayName = LiteralsResx.Predicted2,
                                             enableSorting = true,
                                             enableColumnMenu = false,
                                             enableFiltering = false,
                                             DataType = UiGridDataType.Number
                                        }
                                  };
          // The collection holds exactly these four columns, in the order they are declared, and
          // no initial sort is set on any of them.
          return columnDefinitions;
     }
}
