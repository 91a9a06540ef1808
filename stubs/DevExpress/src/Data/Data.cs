// Stand-in written for this project for DevExpress (DevExpress.Data): sorting, summaries and the
// data contracts grids and reports read.
using System;
using System.Collections;
using System.ComponentModel;

namespace DevExpress.Data;

public enum ColumnSortOrder { None, Ascending, Descending }

public enum SummaryItemType { Sum, Min, Max, Count, Average, Custom, None }

public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }

public enum CustomSummaryProcess { Start, Calculate, Finalize }

/// <summary>One step of a custom summary: Start, one Calculate per row, then Finalize.</summary>
public class CustomSummaryEventArgs : EventArgs
{
    public CustomSummaryEventArgs(int rowHandle, object fieldValue, object item, CustomSummaryProcess process, bool isTotalSummary)
    {
        RowHandle = rowHandle;
        FieldValue = fieldValue;
        Item = item;
        SummaryProcess = process;
        IsTotalSummary = isTotalSummary;
    }

    public int RowHandle { get; }

    public object FieldValue { get; }

    public object Item { get; }

    public CustomSummaryProcess SummaryProcess { get; }

    public bool IsTotalSummary { get; }

    public bool IsGroupSummary => !IsTotalSummary;

    public object TotalValue { get; set; }

    public bool TotalValueReady { get; set; }
}

public delegate void CustomSummaryEventHandler(object sender, CustomSummaryEventArgs e);

/// <summary>How the selection of a view changed.</summary>
public class SelectionChangedEventArgs : EventArgs
{
    public SelectionChangedEventArgs(CollectionChangeAction action, int controllerRow)
    {
        Action = action;
        ControllerRow = controllerRow;
    }

    public CollectionChangeAction Action { get; }

    public int ControllerRow { get; }
}

public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

/// <summary>Gives display names for a data source and its fields.</summary>
public interface IDisplayNameProvider
{
    string GetDataSourceDisplayName();

    string GetFieldDisplayName(string[] fieldAccessors);
}

/// <summary>A list whose rows have detail lists.</summary>
public interface IRelationList
{
    int RelationCount { get; }

    string GetRelationName(int index, int relationIndex);

    IList GetDetailList(int index, int relationIndex);

    bool IsMasterRowEmpty(int index, int relationIndex);
}
