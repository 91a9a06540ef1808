/*
 * Turns attribute selection settings into grid column definitions for display, and writes grid
 * sort events back into those settings. BuildColumnInformation walks the items returned by
 * GetCurrentlySelectedColumns. For each item it creates a plain visible attribute definition and,
 * when needed, a second target definition that carries a context type. GetColumnDefinition then
 * shapes each column by attribute type. Column names are either the bare field name or the context
 * type name, a dot and the field name. UpdateSortSettings rebuilds those same names so that the
 * sort state the grid reports can be matched back to settings items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using Selratia.Domain.Attributes;
using Selratia.Domain.Attributes.AttributeImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Tuples;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Grid.uiGrid;
using static Selratia.Domain.Constants.Attributes.AttributeType;

namespace Selratia.Ui.Widgets.AttributeSelection
{
    public static class AttributeSelectionSettingsExtensions
    {
        public static void BuildColumnInformation(
            this AttributeSelectionSettings settings,
            Type typeOfTargetAttributeContext,
            Dictionary<Guid, IAttributeParameters> attributeParametersSet,
            JobType jobType,
            ClaimsPrincipal claimsPrincipal,
            out ImprovedObservableCollection<ColumnDefiniton> columnDefinitions,
            out IList<IVisibleAttributeDefinition> visibleAttributeDefinitions)
        {
            // only use tuple attributes that are allowed for the current user 
            var tupleAttributeSet = new HashSet<string>(AttributeType.GetOrderedAttributeTypesForUserSelection(claimsPrincipal, jobType.AttributeListEnum).Select(i => i.GetAttributeId()));

            // Two lists are kept so that, after the stable sort by Position at the end,
            // name/sequence and target columns come before other columns that share the same
            // Position.
            var columnDefinitionsWithoutNameAndSequence = new List<ColumnDefiniton>();
            var columnDefinitionsWithNameAndSequence = new List<ColumnDefiniton>();
            // The out parameter collects one definition per plain column and one per target
            // column, in the order the items are visited.
            visibleAttributeDefinitions = new List<IVisibleAttributeDefinition>();


            // Built-in Columns are visited before custom property columns. Each item here has
            // IsSelected, IsTargetSelected or both set.
            foreach (var attributeSelectionColumnItem in settings.GetCurrentlySelectedColumns())
            {
                var attributeType = attributeSelectionColumnItem.GetAttributeType();

                if (attributeSelectionColumnItem.IsSelected)
                {
                    // A null context type yields a plain column whose name is the bare field name.
                    var local = CreateVisibleAttributeDefinition(null, attributeType);
                    visibleAttributeDefinitions.Add(local);

                    // in operator attribute selection dialog both attributes are list together as Name and Sequence
                    // in the other widgets the attributes are two attributes Sequence and Target name 
                    if (attributeType == TargetName || attributeType == NameAndSequence)
                    {
                        // A name/sequence attribute that is not allowed for this user and job type
                        // gets no grid column. Its visible definition was already added on the
                        // line above and stays in the list.
                        if (!tupleAttributeSet.Contains(attributeType.GetAttributeId()))
                        {
                            continue;
                        }

                        columnDefinitionsWithNameAndSequence.Add(
                            attributeSelectionColumnItem.GetColumnDefinitionWithSort(local, attributeParametersSet));
                    }
                    else
                    {
                        columnDefinitionsWithoutNameAndSequence.Add(
                            attributeSelectionColumnItem.GetColumnDefinitionWithSort(local, attributeParametersSet));
                    }
                }

                // A target column is built only when the item is target-selected and ShowTarget is
                // false. Otherwise the loop moves on to the next item.
                if (!attributeSelectionColumnItem.IsTargetSelected || settings.ShowTarget)
                {
                    continue;
                }

                {
                    // Passing the context type gives this column a prefixed name, a target display
                    // suffix, and the target width and position.
                    var local = CreateVisibleAttributeDefinition(typeOfTargetAttributeContext, attributeType);
                    visibleAttributeDefinitions.Add(local);
                    // target attributes always first 
                    columnDefinitionsWithNameAndSequence.Add(attributeSelectionColumnItem.GetColumnDefinition(local, attributeParametersSet));
                }
            }

            // Capacity is the exact total, so adding both lists never grows the buffer.
            var columnDefinitionsToDisplay = new List<ColumnDefiniton>(columnDefinitionsWithNameAndSequence.Count + columnDefinitionsWithoutNameAndSequence.Count);
            columnDefinitionsToDisplay.AddRange(columnDefinitionsWithNameAndSequence);
            columnDefinitionsToDisplay.AddRange(columnDefinitionsWithoutNameAndSequence);

            // OrderBy is stable. If a target column and an ordinary column both have Position 3,
            // the target column stays first because it was added to the earlier list.
            columnDefinitions = new ImprovedObservableCollection<ColumnDefiniton>(columnDefinitionsToDisplay.OrderBy(i => i.Position));
        }

        public static void UpdateSortSettings(
            this AttributeSelectionSettings settings,
            Type attributeTargetContext,
            IList<SortColumn> eventColumns)
        {
            // Keys must be built exactly as GetColumnDefinition names the columns, including the
            // target context prefix for target-only items, or grid names will not match. Two
            // columns yielding the same name make ToDictionary throw. Only Columns are keyed, so
            // custom property columns never receive sort state.
            var dictionaryColumnItem = settings.Columns.ToDictionary(
                c => GetColumnName(
                    CreateVisibleAttributeDefinition(
                        !c.IsSelected && c.IsTargetSelected && !settings.ShowTarget
                            ? attributeTargetContext
                            : null,
                        c.GetAttributeType()), 
                    c));

            // Each sort entry from the grid is matched by column name. A null entry, a null name,
            // or a name with no settings item (for example one already removed by an earlier
            // entry) is skipped.
            foreach (var sortItem in eventColumns)
            {
                if (sortItem?.name == null ||
                    !dictionaryColumnItem.ContainsKey(sortItem.name))
                {
                    continue;
                }

                var column = dictionaryColumnItem[sortItem.name];
                column.Priority = sortItem.sort.priority;
                column.Direction = sortItem.sort.direction;

                // Removing the matched entry leaves only unsorted columns in the dictionary. It
                // also means a repeated name in the event list is applied only once.
                dictionaryColumnItem.Remove(sortItem.name);
            }

            // Any column the grid did not report as sorted loses its stored priority and
            // direction.
            foreach (var column in dictionaryColumnItem.Values)
            {
                column.Priority = null;
                column.Direction = null;
            }
        }

        /// <summary>
        /// Builds a plain column and attaches the stored sort only when both direction and priority
        /// are set. Target columns are built without this step, so they never carry a sort on
        /// creation.
        /// </summary>
        private static ColumnDefiniton GetColumnDefinitionWithSort(
            this IAttributeSelectionColumnItem attributeSelectionColumnItem,
            IVisibleAttributeDefinition visibleAttributeDefinition,
            Dictionary<Guid, IAttributeParameters> attributeParametersSet)
        {
            var columnDefiniton = attributeSelectionColumnItem.GetColumnDefinition(visibleAttributeDefinition, attributeParametersSet);
            if (attributeSelectionColumnItem.Direction != null && attributeSelectionColumnItem.Priority != null)
            {
                columnDefiniton.sort =
                    ToSortOptions(
                        new Tuple<string, int>(attributeSelectionColumnItem.Direction,
                            attributeSelectionColumnItem.Priority.Value));
            }
            return columnDefiniton;
        }

        /// <summary>
        /// Wraps a direction string and a priority into grid sort options. The string is resolved
        /// through SortOptions.Direction.GetByString.
        /// </summary>
        private static SortOptions ToSortOptions(Tuple<string, int> valueSort)
        {
            if (valueSort == null)
            {
                return null;
            }

            return new SortOptions()
            {
                SortDirection = SortOptions.Direction.GetByString(valueSort.Item1),
                priority = valueSort.Item2
            };
        }

        /// <summary>
        /// Only AttributeType instances become built-in definitions. Any other IAttributeType
        /// implementation becomes a custom definition, with the same context type passed through.
        /// </summary>
        private static IVisibleAttributeDefinition CreateVisibleAttributeDefinition(
            Type typeOfTargetAttributeContext,
            IAttributeType attributeType)
        {
            if (!(attributeType is AttributeType att))
            {
                return new CustomVisibleAttributeDefinition(typeOfTargetAttributeContext, attributeType);
            }

            return new BuiltInVisibleAttributeDefinition(typeOfTargetAttributeContext, att);
        }


        /// <summary>
        /// Returns a new list on each call. Items with neither flag set are left out, so an empty
        /// list means nothing is shown.
        /// </summary>
        public static IReadOnlyCollection<IAttributeSelectionColumnItem> GetCurrentlySelectedColumns(this AttributeSelectionSettings settings)
        {
            var res = new List<IAttributeSelectionColumnItem>();

            // attribute parameter colum items 
            res.AddRange(settings.Columns.Where(i => i.IsSelected || i.IsTargetSelected));
            
            // custom property colum item / is only visible in compare mode 
            res.AddRange(settings.CustomPropertyColumns.Where(i => i.IsSelected || i.IsTargetSelected));

            return res;
        }

        /// <summary>
        /// With a context type named Target and a field name dE, the result is "Target.dE". Without
        /// a context type it is just "dE".
        /// </summary>
        private static string GetColumnName(
            this IVisibleAttributeDefinition visibleAttributeDefinition,
            IAttributeSelectionColumnItem attributeSelectionColumnItem)
        {
            var displayName = attributeSelectionColumnItem.GetAttributeType().GetFieldName();
            return visibleAttributeDefinition.AttributeContextType == null
                ? displayName
                : visibleAttributeDefinition.AttributeContextType.Name + "." + displayName;
        }

        /// <summary>
        /// Chooses plain or target naming from the context type, then adds features by attribute
        /// type: limit cells, number formatting, dates, color previews and a parameter header
        /// appendix.
        /// </summary>
        private static ColumnDefiniton GetColumnDefinition(
            this IAttributeSelectionColumnItem gridChartSettingsColumnItem,
            IVisibleAttributeDefinition visibleAttributeDefinition,
            Dictionary<Guid, IAttributeParameters> attributeParametersSet)
        {
            var attributeType = gridChartSettingsColumnItem.GetAttributeType();
            ColumnDefiniton columnDefiniton;
            if (visibleAttributeDefinition.AttributeContextType == null)
            {
                // Plain columns use the item's normal width and Position, and they cannot be
                // hidden from the grid menu.
                columnDefiniton = new ColumnDefiniton
                {
                    name = gridChartSettingsColumnItem.GetAttributeType().GetFieldName(),
                    displayName = gridChartSettingsColumnItem.DisplayName,
                    headerTooltip = gridChartSettingsColumnItem.DisplayName,
                    cellTooltip = gridChartSettingsColumnItem.Description,
                    width = gridChartSettingsColumnItem.ColumnWidth,
                    Position = gridChartSettingsColumnItem.Position,
                    enableHiding = false
                };
            }
            else
            {
                // The localized target word is added in parentheses, so the header reads as the
                // display name followed by, for example, "(Target)".
                var displayName = gridChartSettingsColumnItem.DisplayName + " (" + LiteralsResx.TARGET + ")";
                columnDefiniton = new ColumnDefiniton
                {
                    name = GetColumnName(visibleAttributeDefinition, gridChartSettingsColumnItem),
                    displayName = displayName,
                    headerTooltip = displayName,
                    cellTooltip = gridChartSettingsColumnItem.Description,
                    width = gridChartSettingsColumnItem.TargetColumnWidth,
                    Position = gridChartSettingsColumnItem.TargetColumnPosition,
                    enableHiding = false
                };
            }

            // Limit attributes get a dedicated cell template and a limit-aware sorting algorithm.
            if (attributeType.IsLimit())
            {
                columnDefiniton.cellTemplate = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/qcCell.html";
                columnDefiniton.SortingAlgorithmType = UiGridSortingAlgorithmType.LimitAttributeValueSorting;
            }

            if (attributeType.IsNumberWithPrecision())
            {
                columnDefiniton.DataType = UiGridDataType.Number;
                // A precision of 2 produces the filter "number:2".
                columnDefiniton.cellFilter = $"number:{gridChartSettingsColumnItem.GetPrecisionOrDefault()}";
            }

            if (attributeType.IsDateTime())
            {
                columnDefiniton.DataType = UiGridDataType.Date;
            }

            // Custom attribute types stop here, so they never get the color preview layout or a
            // parameter header appendix.
            if (!(attributeType is AttributeType attributeTypeEnum))
            {
                return columnDefiniton;
            }

            // Color preview columns are fixed at 30 pixels wide, with no resizing and no column
            // menu.
            if (typeof(AttrColorPreview).IsAssignableFrom(attributeTypeEnum.AttributeImplementationType))
            {
                columnDefiniton.cellTemplate = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/colorCell.html";
                columnDefiniton.enableColumnMenu = false;
                columnDefiniton.maxWidth = 30;
                columnDefiniton.minWidth = 30;
                columnDefiniton.enableColumnResizing = false;
            }

            // Parameters are looked up by the attribute's own id first. If none are found, the
            // parent attribute's parameters are used.
            var parameters = attributeParametersSet.TryGetValue(attributeTypeEnum.AttributeOid, out var param) ? param : null;
            if (parameters == null && attributeTypeEnum.ParameterParentAttributeType != null)
            {
                parameters = attributeParametersSet.TryGetValue(attributeTypeEnum.ParameterParentAttributeType.AttributeOid, out var param2) ? param2 : null;
            }

            if (parameters != null)
            {
                // For a target column the appendix follows the target suffix. The appendix is
                // computed with the same precision used for the number filter.
                columnDefiniton.displayName += $" {parameters.GetHeaderAppendix(attributeTypeEnum, gridChartSettingsColumnItem.GetPrecisionOrDefault())}";
            }

            return columnDefiniton;
        }
    }
}
