using System;

namespace Selratia.Domain.Abstractions;

/// <summary>
/// Schema history of a persisted property: the model version and date it was added in, its
/// maximum length, and how rows stored before that version get a value for it (a fixed
/// <see cref="DefaultValue"/>, a <see cref="DefaultValueCalculationType"/>, or a
/// <see cref="DefaultValueFactory"/> type).
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public class MigrationAttribute : Attribute
{
    public int AddedVersion { get; set; }

    /// <summary>Date the property was added, written dd-MM-yyyy.</summary>
    public string AddedDate { get; set; }

    public int MaxLength { get; set; }

    public object DefaultValue { get; set; }

    public DefaultValueCalculationTypeEnum DefaultValueCalculationType { get; set; }

    public Type DefaultValueFactory { get; set; }
}
