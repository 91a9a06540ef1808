/*
 * Holds one row of the batch calculation monitor grid: a task's id, status, name, user, start and
 * finish times, time estimate, and whether the task may be cancelled or deleted, all set through
 * the constructor. It implements INotifyPropertyChanged and offers SetField and OnPropertyChanged
 * as helpers for raising change notifications.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Selratia.Domain.Abstractions.Interfaces;

namespace Selratia.Ui.BatchCalculationMonitor.Grid;

public class BatchCalculationMonitorData : INotifyPropertyChanged, IEntity<Guid>, IHasReadableOid<Guid>
{
    public Guid Oid { get; set; }
    public string StatusName { get; set; }
    public string TaskName { get; set; }
    public string ColibriUser { get; set; }
    public DateTime? LocalTimeStarted { get; set; }
    public DateTime? LocalTimeFinished { get; set; }
    public TimeSpan? CalculationTimeEstimate { get; set; }
    public bool IsCancellable { get; set; }
    public bool IsDeletable { get; set; }
    public BatchCalculationMonitorData(
        Guid oid,
        string statusName,
        string taskName,
        string colibriUser,
        DateTime? localTimeStarted,
        DateTime? localTimeFinished,
        TimeSpan? calculationTimeEstimate,
        bool isCancellable,
        bool isDeletable)
    {
        this.Oid = oid;
        this.StatusName = statusName;
        this.TaskName = taskName;
        this.ColibriUser = colibriUser;
        this.LocalTimeStarted = localTimeStarted;
        this.LocalTimeFinished = localTimeFinished;
        this.CalculationTimeEstimate = calculationTimeEstimate;
        this.IsCancellable = isCancellable;
        this.IsDeletable = isDeletable;
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Compares with the type's default equality comparer. On equal values it leaves the field
    /// alone, raises nothing and returns false; otherwise it stores the value, raises
    /// PropertyChanged with the calling member's name and returns true.
    /// </summary>
    protected bool SetField<T>(ref T field, T value, [CallerMemberName] string? propertyName = null)
    {
        if (EqualityComparer<T>.Default.Equals(field, value)) return false;
        field = value;
        OnPropertyChanged(propertyName);
        return true;
    }
}
