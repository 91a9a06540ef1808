/*
 * Builds the ui-grid column set for AbstractSample rows: a fixed list of built-in columns,
 * followed by columns generated from the custom property types registered for samples.
 * GetColumnDefinitions assembles the built-in list in display order, then blocks on the base
 * class's asynchronous custom-property lookup and appends its results. If that lookup throws, the
 * error is logged and the grid still gets the built-in columns. Each column helper returns a new
 * ColumnDefiniton on every call, so a caller can change the one it receives without affecting
 * later calls. Every column has its column menu disabled, and every column except the color
 * preview is sortable and filterable.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Localization.Abstractions;
using System;

namespace Selratia.Ui.Grid.GridOptionsProviders;
public class AbstractSampleGridOptionsProvider : GridOptionsProvider<AbstractSample>
{
    public AbstractSampleGridOptionsProvider(
        IColibriLoggerSingleton logger,
        IPropertyTypeCache propertyTypeCache,
        FilterOptionFactory filterOptionFactory
    )
        : base(logger, propertyTypeCache, filterOptionFactory) { }

    /// <summary>
    /// The order of the initializer entries is the left-to-right column order. Custom property
    /// columns always come after Memo because they are appended only after this list is built.
    /// </summary>
    public override ImprovedObservableCollection<ColumnDefiniton> GetColumnDefinitions()
    {
        var columnDefinitions = new ImprovedObservableCollection<ColumnDefiniton>
        {
            GetColorPreviewColumn(),
            GetNameColumn(),
            GetMyIdColumn(),
            GetLColumn(),
            GetAColumn(),
            GetBColumn(),
            GetCColumn(),
            GetHColumn(),
            GetContrastColumn(),
            GetCreationDateColumn(),
            GetModificationDateColumn(),
            GetSampleTypeTypeSafeDisplayNameColumn(),
            GetMemoColumn(),
        };

        // The lookup runs through Task.Run so that its awaited work continues on the thread pool
        // rather than on the caller's synchronization context while this thread waits on Result. A
        // failure inside the task surfaces at Result as an exception and is handled by the catch
        // below.
        try
        {
            columnDefinitions.AddRange(
                System.Threading.Tasks.Task.Run(() =>
                        GetColumnDefinitionListForPropertyTypesAsync(
                            CustomPropertiesType.SAMPLE
                        )
                    )
                    .Result
            );
        }
        catch (System.Exception ex)
        {
            // The exception is logged, not rethrown, so the built-in columns created above are
            // still returned and the grid simply has no custom property columns.
            logger.Error(
                "Failed to load custom property types for sample grid. Custom property columns will not be available.",
                ex
            );
        }

        return columnDefinitions;
    }

    /// <summary>
    /// This method is static because it reads no instance state. It binds the column to the MyId
    /// property path under the ID label and supplies no filter object.
    /// </summary>
    private static ColumnDefiniton GetMyIdColumn()
    {
        return new ColumnDefiniton
        {
            name = "MyId",
            displayName = LiteralsResx.ID,
            enableSorting = true,
            enableColumnMenu = false,
            enableFiltering = true,
        };
    }

    /// <summary>
    /// The dotted name is a nested property path, so the cell shows DisplayName of the row's
    /// SampleTypeTypeSafe value.
    /// </summary>
    protected internal ColumnDefiniton GetSampleTypeTypeSafeDisplayNameColumn()
    {
        return new ColumnDefiniton
        {
            name = "SampleTypeTypeSafe.DisplayName",
            displayName = LiteralsResx.Type,
            enableSorting = true,
            enableColumnMenu = false,
            enableFiltering = true,
        };
    }

    /// <summary>
    /// This is an instance method because its filter options come from the injected
    /// filterOptionFactory, as the Status column in the brand grid does. The name binds to the
    /// nested path SampleLifeCycleStatus.Name.
    /// </summary>
    protected internal ColumnDefiniton GetSampleLifeCycleStatusNameColumn()
    {
        return new ColumnDefiniton
        {
            name = "SampleLifeCycleStatus.Name",
            displayName = LiteralsResx.Status,
            enableSorting = true,
            enableColumnMenu = false,
            enableFiltering = true,
            filter = filterOptionFactory.CreateFilterOptionForSampleStatus(),
        };
    }

    /// <summary>
    /// DataType Date marks the column as holding dates. CreationDate below is configured
    /// identically apart from its name and label.
    /// </summary>
    protected internal ColumnDefiniton GetModificationDateColumn()
    {
        return new ColumnDefiniton
        {
            name = "ModificationDate",
            displayName = LiteralsResx.MODIFICATION_DATE,
            enableSorting = true,
            enableColumnMenu = false,
            enableFiltering = true,
            DataType = UiGridDataType.Date,
        };
    }

    protected internal ColumnDefiniton GetCreationDateColumn()
    {
        return new ColumnDefiniton
        {
            name = "CreationDate",
            displayName = LiteralsResx.Created,
            enableSorting = true,
            enableColumnMenu = false,
            enableFiltering = true,
            DataType = UiGridDataType.Date,
        };
    }

    /// <summary>
    /// The b, a, L, C, h and Contrast columns share one shape: DataType Number plus the shared
    /// decimal cell filter from UiGridConstants, so all six are formatted the same way. Only their
    /// names and labels differ.
    /// </summary>
    protected internal ColumnDefiniton GetBColumn()
    {
        return new ColumnDefiniton
        {
            name = "b",
            displayName = LiteralsResx.B,
            enableSorting = true,
            enableColumnMenu = false,
            enableFiltering = true,
            cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat,
            DataType = UiGridDataType.Number,
        };
    }

    protected internal ColumnDefiniton GetAColumn()
    {
        return new ColumnDefiniton
        {
            name = "a",
            displayName = LiteralsResx.A,
            enableSorting = true,
            enableColumnMenu = false,
            enableFiltering = true,
            cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat,
            DataType = UiGridDataType.Number,
        };
    }

    protected internal ColumnDefiniton GetLColumn()
    {
        return new ColumnDefiniton
        {
            name = "L",
            displayName = LiteralsResx.L,
            enableSorting = true,
            enableColumnMenu = false,
            enableFiltering = true,
            cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat,
            DataType = UiGridDataType.Number,
        };
    }

    protected internal ColumnDefiniton GetCColumn()
    {
        return new ColumnDefiniton
        {
            name = "C",
            displayName = LiteralsResx.C,
            enableSorting = true,
            enableColumnMenu = false,
            enableFiltering = true,
            cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat,
            DataType = UiGridDataType.Number,
        };
    }

    protected internal ColumnDefiniton GetHColumn()
    {
        return new ColumnDefiniton
        {
            name = "h",
            displayName = LiteralsResx.H,
            enableSorting = true,
            enableColumnMenu = false,
            enableFiltering = true,
            cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat,
            DataType = UiGridDataType.Number,
        };
    }

    protected internal ColumnDefiniton GetContrastColumn()
    {
        return new ColumnDefiniton
        {
            name = "Contrast",
            displayName = LiteralsResx.CONTRAST,
            enableSorting = true,
            enableColumnMenu = false,
            enableFiltering = true,
            cellFilter = UiGridConstants.DefaultDecimalNumberUiGridCellFilterFormat,
            DataType = UiGridDataType.Number,
        };
    }

    /// <summary>
    /// Requests an ascending sort at priority 0, the same sort settings that GetNameColumn uses.
    /// </summary>
    protected internal ColumnDefiniton GetMemoColumn()
    {
        return new ColumnDefiniton
        {
            name = "Memo",
            displayName = LiteralsResx.MEMO,
            enableSorting = true,
            enableColumnMenu = false,
            enableFiltering = true,
            sort = new SortOptions
            {
                SortDirection = SortOptions.Direction.Ascending,
                priority = 0,
            },
        };
    }

    protected internal ColumnDefiniton GetNameColumn()
    {
        return new ColumnDefiniton
        {
            name = "Name",
            displayName = LiteralsResx.NAME,
            enableSorting = true,
            enableColumnMenu = false,
            enableFiltering = true,
            sort = new SortOptions
            {
                SortDirection = SortOptions.Direction.Ascending,
                priority = 0,
            },
        };
    }

    /// <summary>
    /// Produces a definition with the same values as GetMyIdColumn (name MyId, ID label, sortable,
    /// filterable), but as a protected internal instance method rather than a private static one.
    /// </summary>
    protected internal ColumnDefiniton GetSampleIdColumn()
    {
        return new ColumnDefiniton
        {
            name = "MyId",
            displayName = LiteralsResx.ID,
            enableSorting = true,
            enableColumnMenu = false,
            enableFiltering = true,
        };
    }

    /// <summary>
    /// A fixed narrow column (maxWidth 31, resizing off) whose cell is drawn by the colorCell.html
    /// template instead of a bound value. Sorting and filtering are off, and the header tooltip
    /// repeats the label.
    /// </summary>
    protected internal ColumnDefiniton GetColorPreviewColumn()
    {
        return new ColumnDefiniton
        {
            name = "ColorPreview",
            displayName = LiteralsResx.ColorPreview,
            headerTooltip = LiteralsResx.ColorPreview,
            enableSorting = false,
            enableColumnMenu = false,
            cellTemplate = "ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/colorCell.html",
            maxWidth = 31,
            enableFiltering = false,
            enableColumnResizing = false,
        };
    }
}
