/*
 * Describes the grid of saved database connections: the database, the user, the access mode and
 * the last login. It adds two narrow columns whose templates draw edit and delete controls for
 * each row. The list opens with the most recent login at the top.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Ui.Login.Models;

namespace Selratia.Ui.Grid.GridOptionsProviders
{
    public class DatabaseConnectionModelGridOptionsProvider : GridOptionsProvider<DatabaseConnectionUiModel>
    {
        public DatabaseConnectionModelGridOptionsProvider(IColibriLoggerSingleton logger, IPropertyTypeCache propertyTypeCache, FilterOptionFactory filterOptionFactory) : base(logger, propertyTypeCache, filterOptionFactory)
        {
        }
        
        public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
        {
            ImprovedObservableCollection<ColumnDefiniton> result = new();
            
            // Widths are given as strings; only the database and mode columns fix one, so the rest
            // share the remaining space.
            result.Add(new ColumnDefiniton(){name=nameof(DatabaseConnectionUiModel.DisplayName),displayName=LiteralsResx.DATABASE, enableSorting=true,enableColumnMenu=false, enableFiltering = true, width = "350"});
            result.Add(new ColumnDefiniton(){name=nameof(DatabaseConnectionUiModel.ColibriUserId),displayName=LiteralsResx.COLIBRI_USER, enableSorting=true,enableColumnMenu=false, enableFiltering = true});
            result.Add(new ColumnDefiniton(){name=nameof(DatabaseConnectionUiModel.AccessMode), displayName=LiteralsResx.MODE, enableSorting=true,enableColumnMenu=false, enableFiltering = true, width = "70"});
            // The Date type lets the grid treat values as dates. Descending order at priority 0
            // makes the latest login the first sort key.
            result.Add(new ColumnDefiniton(){name=nameof(DatabaseConnectionUiModel.LastLogin), displayName=LiteralsResx.LastLogin, enableSorting=true,enableColumnMenu=false, enableFiltering = true, DataType = UiGridDataType.Date, sort = new SortOptions(){SortDirection = SortOptions.Direction.Descending, priority = 0}});
            // "edit" and "delete" match no model property; the cells come only from their
            // templates. A single-space header keeps the column title blank.
            result.Add(new ColumnDefiniton(){name="edit", cellTemplate="ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/editConnectionCell.html", displayName = " ", enableSorting = false, enableColumnMenu=false, enableFiltering = false, maxWidth = 50});
            result.Add(new ColumnDefiniton(){name="delete", cellTemplate="ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/deleteConnectionCell.html", displayName = " ", enableSorting = false, enableColumnMenu=false, enableFiltering = false, maxWidth = 50});
            
            return result;
        }
    }
}
