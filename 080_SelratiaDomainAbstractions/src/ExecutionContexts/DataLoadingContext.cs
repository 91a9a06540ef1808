using Selratia.Framework.ExecutionContext;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Domain.Abstractions.ExecutionContexts;

/// <summary>
/// Simple execution context to be used to configure entities as 'TrackAdded' (and therefore lock oid) or 'Unchanged' (and therefore not lock oid).
/// This context is problematic if tracking context changes (no current system behaviour) because traversing object chains can be undone like this.
/// </summary>
public class DataLoadingContext : LabeledExecutionContext {
    private const string LoadingLabel = "DataLoading";

    protected override string Label => LoadingLabel;

    /// <summary>
    /// True only while the current execution context carries the loading label.
    /// </summary>
    public static bool IsLoading => IsExecutionContextLabeled(LoadingLabel);
}
