/*
 * Defines the two columns of a ReportSettings grid, name and report type, on top of the base
 * provider's unchanged grid options; Name starts with an ascending sort at priority 0.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.Reporting;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Abstractions.Interfaces;
using Selratia.Ui.Grid.uiGrid;

namespace Selratia.Ui.Grid.GridOptionsProviders
{
	public class ReportSettingsGridOptionsProvider : GridOptionsProvider<ReportSettings>
	{
		public ReportSettingsGridOptionsProvider(IColibriLoggerSingleton logger, IPropertyTypeCache propertyTypeCache, FilterOptionFactory filterOptionFactory)
			: base(logger, propertyTypeCache, filterOptionFactory)
		{ }


		public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
		{

			ImprovedObservableCollection<ColumnDefiniton> columnDefinitions = new ImprovedObservableCollection<ColumnDefiniton>();


			columnDefinitions.Add(new ColumnDefiniton()
			{
				name = nameof(ReportSettings.Name),
				displayName = LiteralsResx.NAME,
				enableSorting = true,
				enableColumnMenu = false,
				enableFiltering = true,
				sort = new SortOptions { SortDirection = SortOptions.Direction.Ascending, priority = 0 }
			});

			// The name is a dotted path given as a plain string, so the column reads DisplayName
			// from each row's ReportTypeTypedOrDefault value. Because it is not written with
			// nameof, renaming either member is not caught at compile time.
			columnDefinitions.Add(new ColumnDefiniton()
			{
				name = "ReportTypeTypedOrDefault.DisplayName",
				displayName = LiteralsResx.Type,
				enableSorting = true,
				enableColumnMenu = false,
				enableFiltering = true,
			});

			return columnDefinitions;
		}
	}
}
