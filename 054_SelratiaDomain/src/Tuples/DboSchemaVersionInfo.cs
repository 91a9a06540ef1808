/*
 * Describes a database schema version in one of two shapes: a legacy pair of schema and procedures
 * numbers, or a single modern dbo version number with the legacy pair pinned at its final values.
 * The constructors and Create pick the shape, and the Is, Needs and TooNew properties compare the
 * stored numbers with the legacy constants and the current application version.
 * GetPendingMigrations turns the gap into single-step versions, legacy steps first.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Constants;

namespace Selratia.Domain.Tuples;

/// <summary>
/// In the modern instance, there's only one param saved in ExtendedProperties: DboVersionNumber, while the old one has SchemaVersion and ProceduresVersion
/// </summary>
public class DboSchemaVersionInfo : IDboSchemaVersionInfo, IEquatable<DboSchemaVersionInfo>
{
    /// <summary>
    /// IsLegacy holds only while SchemaVersion is below this, so a legacy pair already at 324 is
    /// treated like a modern instance.
    /// </summary>
    private const int LegacySchemaVersion = 324;
    private const int LegacyProceduresVersion = 457;

    /// <summary>
    /// Compared by value, so any instance holding -1, -1 and the threshold dbo version counts as
    /// undefined.
    /// </summary>
    public static readonly DboSchemaVersionInfo Undefined = new(-1, -1);

    public DboSchemaVersionInfo(int schemaVersion, int proceduresVersion) : this(schemaVersion, proceduresVersion, DatabaseVersionConstants.BacpacThresholdVersionNumber)
    {
    }

    public DboSchemaVersionInfo(DboVersionNumber dboVersionNumber) : this(LegacySchemaVersion, LegacyProceduresVersion, dboVersionNumber)
    {
    }

    private DboSchemaVersionInfo(int schemaVersion, int proceduresVersion, DboVersionNumber colibriDboVersion)
    {
        SchemaVersion = schemaVersion;
        ProceduresVersion = proceduresVersion;
        ColibriDboVersion = colibriDboVersion;
    }

    public int SchemaVersion { get; }

    public int ProceduresVersion { get; }

    public DboVersionNumber ColibriDboVersion { get; }

    public override string ToString()
    {
        // A modern instance prints "324.457.<dbo>", while a legacy pair such as 300 and 400 prints
        // "300.400".
        if (!IsLegacy)
        {
            return $"{SchemaVersion}.{ProceduresVersion}.{ColibriDboVersion.VersionNumber}";
        }
        return $"{SchemaVersion}.{ProceduresVersion}";
    }

    /// <summary>
    /// Returns the number that moves for this shape: the dbo number when modern, the schema number
    /// when legacy.
    /// </summary>
    public int GetVersion()
    {
        if (!IsLegacy)
        {
            return ColibriDboVersion.VersionNumber;
        }
        return SchemaVersion;
    }

    public bool IsUndefined => this == Undefined;

    /// <summary>
    /// SchemaVersion and ProceduresVersion
    /// </summary>
    public bool IsLegacy => SchemaVersion < LegacySchemaVersion;
    public bool NeedsLegacySchemaUpdate => SchemaVersion < LegacySchemaVersion;
    public bool NeedsModernSchemaUpdate => ColibriDboVersion < DatabaseVersionConstants.CurrentAppVersion;
    public bool SchemaTooNew => ColibriDboVersion > DatabaseVersionConstants.CurrentAppVersion;
    public bool LegacySchemaVersionTooNew => SchemaVersion > LegacySchemaVersion;
    public bool LegacyProceduresVersionTooNew => ProceduresVersion > LegacyProceduresVersion;
    public bool IsSchemaVersionCorrect => SchemaVersion == LegacySchemaVersion && ColibriDboVersion == DatabaseVersionConstants.CurrentAppVersion;
    public bool NeedsLegacyProcedureUpdate => ProceduresVersion < LegacyProceduresVersion;

    public IReadOnlyCollection<DboSchemaVersionInfo> GetPendingMigrations()
    {
        var list = new List<DboSchemaVersionInfo>();
        // Legacy steps: schema 322 yields 323 and 324, each with procedures 457, and from 324
        // upward this loop adds nothing.
        for (int i = SchemaVersion + 1; i <= LegacySchemaVersion; i++)
        {
            list.Add(new DboSchemaVersionInfo(i, LegacyProceduresVersion, DatabaseVersionConstants.BacpacThresholdVersionNumber));
        }

        // Then one entry per dbo number above the stored one up to the current version: with the
        // threshold stored and the current version two higher, two entries follow.
        for (int i = ColibriDboVersion.VersionNumber + 1; i <= DatabaseVersionConstants.CurrentAppVersion.VersionNumber; i++)
        {
            list.Add(new DboSchemaVersionInfo(new DboVersionNumber(i)));
        }
        return list;
    }


    /// <summary>
    /// A null other fails the first comparison, since comparing an int with a null int? is false.
    /// </summary>
    public bool Equals(DboSchemaVersionInfo other)
        => SchemaVersion == other?.SchemaVersion && ProceduresVersion == other.ProceduresVersion && ColibriDboVersion?.VersionNumber == other.ColibriDboVersion.VersionNumber;

    public override bool Equals(object obj) => Equals(obj as DboSchemaVersionInfo);

    public override int GetHashCode() => HashCode.Combine(SchemaVersion, ProceduresVersion, ColibriDboVersion);

    /// <summary>
    /// Null on the left gives true only when the right is null too.
    /// </summary>
    public static bool operator ==(DboSchemaVersionInfo left, DboSchemaVersionInfo right)
    {
        return left?.Equals(right) ?? right is null;
    }

    public static bool operator !=(DboSchemaVersionInfo left, DboSchemaVersionInfo right)
    {
        return !(left?.Equals(right) ?? right is null);
    }


    public static DboSchemaVersionInfo Create(int? schemaVersion, int? proceduresVersion, int? dboVersionNumber)
    {
        // A null dboVersionNumber makes the lifted comparison false and falls through to the
        // legacy pair: (320, 450, null) gives a legacy instance, and a missing half of the pair
        // gives Undefined.
        if (dboVersionNumber >= DatabaseVersionConstants.BacpacThresholdVersionNumber.VersionNumber)
        {
            return new DboSchemaVersionInfo(new DboVersionNumber(dboVersionNumber.Value));
        }

        if (schemaVersion != null && proceduresVersion != null)
        {
            return new DboSchemaVersionInfo(schemaVersion.Value, proceduresVersion.Value);
        }

        return Undefined;
    }
}
