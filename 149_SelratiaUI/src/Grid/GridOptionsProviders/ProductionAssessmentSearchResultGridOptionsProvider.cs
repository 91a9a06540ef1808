/*
 * Supplies the column list for ProductionAssessmentSearchResult rows and relies on the base
 * provider for every other grid option.
 */
using System.ComponentModel.DataAnnotations;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Ui.ProductionAssessment.Models;

namespace Selratia.Ui.Grid.GridOptionsProviders
{
	public class ProductionAssessmentSearchResultGridOptionsProvider
		: GridOptionsProvider<ProductionAssessmentSearchResult>
	{

		public ProductionAssessmentSearchResultGridOptionsProvider(IColibriLoggerSingleton logger,
			IPropertyTypeCache propertyTypeCache, FilterOptionFactory filterOptionFactory)
			: base(logger, propertyTypeCache, filterOptionFactory)
		{

		}



		public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
		{
			ImprovedObservableCollection<ColumnDefiniton> columnDefinitions = new();

			// Id is the only column and it is hidden, with sorting, its menu, filtering and
			// resizing all off. The list therefore defines one data-bound column that shows no
			// cell, yet displayName and headerTooltip are still set.
			columnDefinitions.Add(new ColumnDefiniton()
			{
				name = nameof(ProductionAssessmentSearchResult.Id),
				displayName = LiteralsResx.ID,
				headerTooltip = LiteralsResx.ID,
				enableSorting = false,
				enableColumnMenu = false,
				enableFiltering = false,
				enableColumnResizing = false,
				visible = false
			});

			return columnDefinitions;
		}

	}
}
