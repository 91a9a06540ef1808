/*
 * Builds the columns of the job sequence grid from JobSequenceModel rows. Several of these are
 * interactive cells: an editable memo, an edit button, a classification cell and, for permitted
 * users, a delete cell. Eight columns are always present. The delete column is added last, and
 * only when the current claims principal holds ColorQualityDeleteSequence, so the result depends
 * on who is signed in when the method is called. Rows open sorted ascending by Sequence.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Ui.ColorQualityEditor.Models;
using Selratia.Ui.Grid.uiGrid;

namespace Selratia.Ui.Grid.GridOptionsProviders;

/// <summary>
/// The claims principal provider is the only dependency beyond those of the base class. It is read
/// each time GetColumnDefinitions runs, not when the object is constructed.
/// </summary>
public class JobSequenceModelGridOptionsProvider(
        IColibriLoggerSingleton logger,
        IPropertyTypeCache propertyTypeCache,
        FilterOptionFactory filterOptionFactory,
        IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
    : GridOptionsProvider<JobSequenceModel>(logger, propertyTypeCache, filterOptionFactory)
{
    public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
    {
        // Sequence and NumberOfMeasurements are typed as numbers and ModificationDate as a date
        // for the grid's sorting and filtering. ModificationDate gets a string width of "150",
        // while the narrow columns use a numeric maxWidth. Memo is shown through an editable
        // string cell, with sorting and filtering off.
        var columnDefinitions = new ImprovedObservableCollection<ColumnDefiniton>
        {
            new()
            {
                // The Status header sits over the LimitValueTemplate property, which is rendered
                // with the traffic light cell template. The column can be sorted but not filtered.
                name = $"{nameof(JobSequenceModel.LimitValueTemplate)}",
                displayName = $"{LiteralsResx.Status}",
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = false,
                cellTemplate = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/trafficLightCell.html",
                maxWidth = 50
            },
            new()
            {
                name = $"{nameof(JobSequenceModel.Sequence)}",
                displayName = $"{LiteralsResx.SEQUENCE}",
                DataType = UiGridDataType.Number,
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = true,
                sort = new()
                {
                    SortDirection = uiGrid.SortOptions.Direction.Ascending,
                    priority = 0,
                },
                maxWidth = 50
            },
            new()
            {
                name = $"{nameof(JobSequenceModel.Name)}",
                displayName = $"{LiteralsResx.NAME}",
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = true,
            },
            new()
            {
                name = $"{nameof(JobSequenceModel.Memo)}",
                displayName = $"{LiteralsResx.MEMO}",
                enableSorting = false,
                enableColumnMenu = false,
                enableFiltering = false,
                cellTemplate = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/editableStringCell.html",
            },
            new()
            {
                name = $"{nameof(JobSequenceModel.NumberOfMeasurements)}",
                displayName = $"{LiteralsResx.NumberOfMeasurements}",
                DataType = UiGridDataType.Number,
                enableSorting = false,
                enableColumnMenu = false,
                enableFiltering = false,
                maxWidth = 100
            },
            new()
            {
                name = $"{nameof(JobSequenceModel.ModificationDate)}",
                displayName = $"{LiteralsResx.MODIFICATION_DATE}",
                DataType = UiGridDataType.Date,
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = true,
                width = "150"
            },
            new()
            {
                name = $"{nameof(JobSequenceModel.EditMeasurementAssignmentModel)}",
                displayName = $"{LiteralsResx.EDIT}",
                enableSorting = false,
                enableColumnMenu = false,
                enableFiltering = false,
                cellTemplate = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/editButtonCell.html",
                maxWidth = 50
            },
            new()
            {
                name = $"{nameof(JobSequenceModel.ClassificationModel)}",
                displayName = $"{LiteralsResx.ENABLED}",
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = false,
                cellTemplate = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/jobSequenceClassificationCell.html",
                maxWidth = 50
            },
        };

        // The permission is checked on every build. Without it the grid has eight columns and no
        // delete cell.
        if (colibriClaimsPrincipalProvider.ClaimsPrincipal.HasColibriPermission(Permission.ColorQualityDeleteSequence))
        {
            // Because it is added after the classification column, the delete column is always the
            // rightmost column when it is present.
            columnDefinitions.Add(new ColumnDefiniton
            {
                name = $"{nameof(JobSequenceModel.DeleteModel)}",
                displayName = $"{LiteralsResx.DELETE}",
                enableSorting = true,
                enableColumnMenu = false,
                enableFiltering = false,
                cellTemplate = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/jobSequenceDeleteCell.html",
                maxWidth = 50
            });
        }

        // The result has eight columns, or nine when the user may delete sequences.
        return columnDefinitions;
    }
}
