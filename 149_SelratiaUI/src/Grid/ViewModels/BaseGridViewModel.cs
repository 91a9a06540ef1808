/*
 * Holds localized labels for the column reset actions and static handlers that copy a user's
 * column changes (width, visibility, sort and position) from grid events into
 * GridColumnDefinitionModel entries. These entries sit in a GridColumnDefinitions collection keyed
 * by property name. GetOrCreateColumnSettings supplies the entries. The handlers take either an
 * entry or a lookup delegate, so the caller decides how columns are found.
 */
using Selratia.Localization.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using ObriLin.Core;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Domain.Events;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Tuples;

namespace Selratia.Ui.Grid.ViewModels
{
    public class BaseGridViewModel : ColibriViewModel
    {
        /// <summary>
        /// Each label is fetched through a delegate on every get instead of being stored, so the
        /// text is whatever LiteralsResx returns at that moment.
        /// </summary>
        public string ResetColumnSizeLiteral => resetColumnSizeLiteral();
        private readonly Func<string> resetColumnSizeLiteral = () => LiteralsResx.reset_column_size;

        public string ResetColumnSortLiteral => resetColumnSortLiteral();
        private readonly Func<string> resetColumnSortLiteral = () => LiteralsResx.reset_column_sort;

        public string ResetColumnPositionLiteral => resetColumnPositionLiteral();
        private readonly Func<string> resetColumnPositionLiteral = () => LiteralsResx.reset_column_position;

        public static void OnColumnWidthChangedHandler(object sender, ColumnWidthChangedEventArgs eventArgs, GridColumnDefinitionModel columnSettings)
        {
            if (columnSettings is null)
            {
                return;
            }

            // A star width is stored as the star itself. Any other width becomes a percentage of
            // the grid width, and when parsing fails the stored width is left unchanged.
            if (eventArgs.Width == "*")
            {
                columnSettings.Width = "*";
                return;
            }

            // For a width of 150 in a 600-wide grid, the ratio is 0.25 and is stored as 25%.
            if (UiGridConversionService.GetColumnWidthRatio(eventArgs.Width, eventArgs.Gridwidth, out var ratio))
            {
                columnSettings.Width = GetColumnSettingsWidthString(ratio);
            }
        }

        /// <summary>
        /// Returns the entry for the column name, adding a new empty one on the first request so
        /// that later calls for the same name get the same instance. A null settings collection
        /// yields null instead.
        /// </summary>
        public static GridColumnDefinitionModel GetOrCreateColumnSettings(string columnDefinitionName, GridColumnDefinitions gridUserSettings)
        {
            if (gridUserSettings is null)
            {
                return null;
            }

            if (gridUserSettings.ColumnSettingsByPropertyName.TryGetValue(columnDefinitionName, out var columnDefinitionModel))
            {
                return columnDefinitionModel;
            }

            columnDefinitionModel = new GridColumnDefinitionModel();
            gridUserSettings.ColumnSettingsByPropertyName.Add(columnDefinitionName, columnDefinitionModel);

            return columnDefinitionModel;
        }

        public static string GetColumnSettingsWidthString(double ratio)
        {
            // Math.Round rounds halves to even here, so a ratio of 0.125 gives 12.5, which rounds
            // to 12 and returns 12%. Ratios above 1 give values above 100%.
            var width = Math.Round(100 * ratio);
            return ((int)width).ToString() + "%";
        }

        public static void OnVisibilityChangedHandler(object sender, ColumnVisibilityChangedEventArgs eventArgs, GridColumnDefinitionModel columnDefinitionModel)
        {
            if (columnDefinitionModel != null)
            {
                columnDefinitionModel.Hidden = !eventArgs.Visible;
            }
        }

        public static void OnSortColumnSelectionChangedHandler(object sender, ColumnSortSelectionChangedEventArgs eventArgs, 
            Func<string, GridColumnDefinitionModel> gridColumnDefinitionModelDelegate, GridColumnDefinitions gridUserSettings)
        {
            // first update all settings based on SORT
            foreach (SortColumn sortSetting in eventArgs.SortColumns ?? Enumerable.Empty<SortColumn>())
            {
                if (sortSetting?.name is null)
                {
                    continue;
                }

                // The delegate's result is used without a null check, so it must return an entry
                // for every named sort column.
                var columnSettings = gridColumnDefinitionModelDelegate(sortSetting.name);
                columnSettings.Sort = sortSetting.sort is null ? null : new Tuple<string, int>(sortSetting.sort.direction, sortSetting.sort.priority);
            }

            // second reset all other settings that are not part of the SORT
            foreach (var gridColumnDefinitionModel in gridUserSettings.ColumnSettingsByPropertyName)
            {
                // A column keeps its sort only if its key appears among the sort columns. When
                // SortColumns is null the lookup yields null, so every stored column has its sort
                // cleared.
                if (!(eventArgs.SortColumns?.FirstOrDefault(i => i?.name == gridColumnDefinitionModel.Key) is null))
                {
                    continue;
                }

                gridColumnDefinitionModel.Value.Sort = null;
            }
        }

        public static void OnColumnPositionChangedHandler(
            object sender, 
            ColumnPositionChangedEventArgs eventArgs, 
            GridColumnDefinitions gridColumnDefinitions, 
            Action refreshAction, 
            Func<string, GridColumnDefinitionModel> gridColumnDefinitionModelDelegate)
        {
            // An empty position list resets every stored position to 0 and calls refreshAction.
            // The loop below then runs zero times, so nothing else changes.
            if (eventArgs.NameAndPositions.Count == 0)
            {
                foreach (KeyValuePair<string, GridColumnDefinitionModel> eventArgsNameAndPositionsToUpdate in gridColumnDefinitions.ColumnSettingsByPropertyName)
                {
                    eventArgsNameAndPositionsToUpdate.Value.Position = 0;
                }

                refreshAction();

            }

            foreach (var eventArgsNameAndPositionsToUpdate in eventArgs.NameAndPositions)
            {
                var columnSettings = gridColumnDefinitionModelDelegate(eventArgsNameAndPositionsToUpdate.name);
                if (columnSettings != null)
                {
                    columnSettings.Position = eventArgsNameAndPositionsToUpdate.position;
                }
            }
        }
    }
}
