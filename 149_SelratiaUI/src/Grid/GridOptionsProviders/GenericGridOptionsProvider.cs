/*
 * Gives default grid columns for any entity with a Guid id that raises property-change events: a
 * colour swatch and a name. Subclasses such as the ingredient provider replace these columns by
 * overriding GetColumnDefinitions.
 */
using System;
using System.ComponentModel;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Grid.uiGrid;

namespace Selratia.Ui.Grid.GridOptionsProviders
{
    public class GenericGridOptionsProvider<T> :  GridOptionsProvider<T> where T : INotifyPropertyChanged, IEntity<Guid>
    {
        public GenericGridOptionsProvider(IColibriLoggerSingleton logger, IPropertyTypeCache propertyTypeCache, FilterOptionFactory filterOptionFactory) : base(logger, propertyTypeCache, filterOptionFactory)
        {
        }
        
        public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
        {
            ImprovedObservableCollection<ColumnDefiniton> result = new();
            
            // Column names are plain strings because T is unknown here. A row type without
            // ColorPreview or Name fields leaves these cells empty.
            result.Add(new ColumnDefiniton(){
                name="ColorPreview",
                displayName=LiteralsResx.ColorPreview, 
                headerTooltip = LiteralsResx.ColorPreview,
                enableSorting=false,
                enableColumnMenu=false,
                cellTemplate ="ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/colorCell.html",
                maxWidth=31, 
                enableFiltering = false, 
                enableColumnResizing = false
            });
            // Ascending sort at priority 0 makes the name the first sort key when the grid opens.
            result.Add(new ColumnDefiniton(){
                name="Name",
                displayName="Name", 
                enableSorting=true,
                enableColumnMenu=false, 
                enableFiltering = true,
                sort = new SortOptions(){SortDirection = SortOptions.Direction.Ascending, priority = 0}
            });
            
            return result;
        }
    }
}
