/*
 * Configures a grid of RecipeCorrectionHistoryTuple rows. GetGridOptions adjusts the base options
 * for flat property access, deselectable rows and no horizontal scrolling, and
 * GetColumnDefinitions returns seven columns. These are the id, colour swatches for target, sample
 * and predicted, the DeltaE2000 values for sample and predicted, and the modification date. No
 * column in this list can be sorted or open a column menu.
 */
using System.ComponentModel.DataAnnotations;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using Selratia.Framework.Collections;
using Selratia.ImportExportTools.Abstractions.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Specify;
using Selratia.Ui.Grid.uiGrid;

namespace Selratia.Ui.Grid.GridOptionsProviders
{
	public class RecipeCorrectionHistoryGridOptionsProvider : GridOptionsProvider<RecipeCorrectionHistoryTuple>
	{
		public RecipeCorrectionHistoryGridOptionsProvider(IColibriLoggerSingleton logger, IPropertyTypeCache propertyTypeCache, FilterOptionFactory filterOptionFactory): base(logger, propertyTypeCache, filterOptionFactory)
		{ }




		/// <summary>
		/// Only three settings change here. The selection mode, filtering and the vertical
		/// scrollbar keep whatever the base options set, unlike
		/// MeasurementsComparisonGridOptionsProvider, which fixes those as well.
		/// </summary>
		public override GridOptions<RecipeCorrectionHistoryTuple> GetGridOptions(ImprovedObservableCollection<RecipeCorrectionHistoryTuple> data = null)
		{
			GridOptions<RecipeCorrectionHistoryTuple> gridOptions = base.GetGridOptions(data);

			gridOptions.flatEntityAccess = true;
			gridOptions.noUnselect = false;
			gridOptions.enableHorizontalScrollbar = AbstractGridOptionsBase.ScrollConstants.Never;

			return gridOptions;
		}



		public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
		{
			ImprovedObservableCollection<ColumnDefiniton> columnDefinitions = new ImprovedObservableCollection<ColumnDefiniton>();

			columnDefinitions.Add(new ColumnDefiniton { name = nameof(RecipeCorrectionHistoryTuple.Id), displayName = "", enableSorting = false, enableColumnMenu = false});

			// The three swatch columns share the single-column colour template, are capped at a
			// maxWidth of 31 and cannot be resized, so they stay narrow beside the numeric
			// columns.
			columnDefinitions.Add(new ColumnDefiniton { name = nameof(RecipeCorrectionHistoryTuple.TargetPreview), displayName = LiteralsResx.TARGET, enableSorting = false, enableColumnMenu = false, cellTemplate = "ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/colorCellSingleColumn.html", maxWidth = 31, enableColumnResizing = false });

			columnDefinitions.Add(new ColumnDefiniton { name = nameof(RecipeCorrectionHistoryTuple.SamplePreview), displayName = LiteralsResx.SAMPLE, enableSorting = false, enableColumnMenu = false, cellTemplate = "ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/colorCellSingleColumn.html", maxWidth = 31, enableColumnResizing = false });

			columnDefinitions.Add(new ColumnDefiniton { name = nameof(RecipeCorrectionHistoryTuple.PredictedPreview), displayName = LiteralsResx.Predicted2, enableSorting = false, enableColumnMenu = false, cellTemplate = "ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/colorCellSingleColumn.html", maxWidth = 31, enableColumnResizing = false });
			
			// Each header is built by joining two resource strings with a hyphen, so its text
			// follows whatever Limit_E00 and SAMPLE or PREDICTED contain; the values use the
			// shared decimal cell filter.
			columnDefinitions.Add(new ColumnDefiniton { name = nameof(RecipeCorrectionHistoryTuple.DeltaE2000Sample), displayName = LiteralsResx.Limit_E00 + "-" + LiteralsResx.SAMPLE, enableSorting = false, enableColumnMenu = false, cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat });
			
			columnDefinitions.Add(new ColumnDefiniton { name = nameof(RecipeCorrectionHistoryTuple.DeltaE2000Predicted), displayName = LiteralsResx.Limit_E00 + "-" + LiteralsResx.PREDICTED, enableSorting = false, enableColumnMenu = false, cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat });

			// ModificationDate is typed Date and, like every column here, has sorting turned off.
			columnDefinitions.Add(new ColumnDefiniton { name = nameof(RecipeCorrectionHistoryTuple.ModificationDate), displayName = LiteralsResx.MODIFICATION_DATE, enableSorting = false, enableColumnMenu = false, DataType = UiGridDataType.Date});

			return columnDefinitions;
		}
	}
}
