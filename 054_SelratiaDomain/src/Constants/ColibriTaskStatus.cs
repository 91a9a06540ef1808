/*
 * Represents task states as a closed set of instances, one per enum value, each registered in a
 * public lookup when constructed. Display names are translated on first use and cached per
 * instance. Custom serialization writes the status and the display name, and deserialization
 * rebuilds the object from the stored status alone, checking it against the lookup.
 */
using System.Runtime.Serialization;
using Selratia.Domain.Abstractions;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants;

[Serializable]
public class ColibriTaskStatus : ISerializable, IEquatable<ColibriTaskStatus>
{
  /// <summary>
  /// Initialized before the instances below because static initializers run in textual order, and
  /// the constructor adds to it.
  /// </summary>
  public static readonly Dictionary<ColibriTaskStatusEnum, ColibriTaskStatus> AllColibriTaskStates = [];

  public static readonly ColibriTaskStatus Created = new(ColibriTaskStatusEnum.Created);
  public static readonly ColibriTaskStatus Starting = new(ColibriTaskStatusEnum.Starting);
  public static readonly ColibriTaskStatus Running = new(ColibriTaskStatusEnum.Running);
  public static readonly ColibriTaskStatus Finished = new(ColibriTaskStatusEnum.Finished);
  public static readonly ColibriTaskStatus Error = new(ColibriTaskStatusEnum.Error);
  public static readonly ColibriTaskStatus CancellationRequested = new(ColibriTaskStatusEnum.CancellationRequested);
  public static readonly ColibriTaskStatus Cancelling = new(ColibriTaskStatusEnum.Cancelling);
  public static readonly ColibriTaskStatus Cancelled = new(ColibriTaskStatusEnum.Cancelled);
  public static readonly ColibriTaskStatus Unknown = new(ColibriTaskStatusEnum.Unknown);
  public static readonly ColibriTaskStatus Deleted = new(ColibriTaskStatusEnum.Deleted);

  private ColibriTaskStatus(ColibriTaskStatusEnum status)
  {
    Status = status;
    AllColibriTaskStates.Add(status, this);
  }

  public ColibriTaskStatusEnum Status { get; private set; }

  private string? displayName;

  /// <summary>
  /// Cached after the first read, so an instance keeps the translation of the language that was
  /// active at that moment.
  /// </summary>
  [Transient(PropertyAlias = "DiNa")]
  public string DisplayName => displayName ??= GetTranslation(Status);

  private const string StatusPropertyName = nameof(Status);
  private const string DisplayNamePropertyValue = nameof(DisplayName);

  /// <summary>
  /// Produces a new object rather than the registered instance, so compare deserialized states with
  /// Equals, not by reference. FromEnum throws KeyNotFoundException for a stored value that has no
  /// registered instance.
  /// </summary>
  public ColibriTaskStatus(SerializationInfo info, StreamingContext context)
  {
    var statusEnum = (ColibriTaskStatusEnum)info.GetInt32(StatusPropertyName);
    Status = FromEnum(statusEnum).Status;
  }

  public void GetObjectData(SerializationInfo info, StreamingContext context)
  {
    info.AddValue(StatusPropertyName, Status);
    // The display name is written but never read back by the deserialization constructor.
    info.AddValue(DisplayNamePropertyValue, DisplayName);
  }

  public bool Equals(ColibriTaskStatus? other)
  {
    // Equality depends only on Status; for example, a deserialized Running equals the static
    // Running.
    return other is not null && Status.Equals(other.Status);
  }

  public static ColibriTaskStatus FromEnum(ColibriTaskStatusEnum status)
  {
    // Uses the indexer, so an unregistered value throws KeyNotFoundException instead of returning
    // a default.
    return AllColibriTaskStates[status];
  }

  private static string GetTranslation(ColibriTaskStatusEnum status)
  {
    // The fallback arm covers enum values not listed here and returns a fixed, untranslated text.
    return status switch
    {
      ColibriTaskStatusEnum.Created => LiteralsResx.ColibriTaskStatusCreated,
      ColibriTaskStatusEnum.Starting => LiteralsResx.ColibriTaskStatusStarting,
      ColibriTaskStatusEnum.Running => LiteralsResx.ColibriTaskStatusRunning,
      ColibriTaskStatusEnum.Finished => LiteralsResx.ColibriTaskStatusFinished,
      ColibriTaskStatusEnum.Error => LiteralsResx.ColibriTaskStatusError,
      ColibriTaskStatusEnum.CancellationRequested => LiteralsResx.ColibriTaskStatusCancellationRequested,
      ColibriTaskStatusEnum.Cancelling => LiteralsResx.ColibriTaskStatusCancelling,
      ColibriTaskStatusEnum.Cancelled => LiteralsResx.ColibriTaskStatusCancelled,
      ColibriTaskStatusEnum.Unknown => LiteralsResx.ColibriTaskStatusUnknown,
      ColibriTaskStatusEnum.Deleted => LiteralsResx.ColibriTaskStatusDeleted,
      _ => $"Unknown {nameof(ColibriTaskStatusEnum)}"
    };
  }
}
