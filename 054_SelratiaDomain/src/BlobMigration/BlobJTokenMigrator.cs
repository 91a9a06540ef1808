using System;
using System.Collections.Generic;
using Selratia.Domain.Interfaces.Services.BlobMigrator;
using Selratia.Framework.Architecture;
using Newtonsoft.Json.Linq;

namespace Selratia.Domain.BlobMigration;

/// <summary>
/// An implementation of <see cref="IBlobMigrator"/> that directly manipulates the JSON of the blob.<br/>
/// <br/>
/// A version number is stored automatically under the key <c>_BlVe</c> in the blob. If not present, it will be automatically inserted with value <c>0</c>.<br/>
/// In <see cref="Migrate"/> all necessary migration steps are taken to reach the given blob version. That means, action #i is executed on the JSON 
/// object (= a specific blob version) if i >= the stored blob version and i &lt; the given target version in <see cref="Migrate"/>. For example:<br/>
/// <br/>
/// <c>this.Migrate(blob, toVersion: 3);</c><br/>
/// <br/>
/// will execute actions #0, #1, #2 in that order on a blob of version '0' (newest blob version after migration would be '3'). Versions without
/// a stored action are skipped.<br/>
/// <br/>
/// Migration actions are stored in <see cref="singleVersionMigrators"/> as <see cref="MigrationStep"/> and can be added with 
/// <see cref="AddMigrationStep"/>:<br/>
/// <br/>
/// <c> this.AddMigrationStep(new BlobJTokenMigrator.MigrationStep(blobVersion, UpdateTypePath));</c><br/>
/// <br/>
/// Example implementation:<br/>
/// <br/>
/// public class ColorQualityBlobMigrator : BlobJTokenMigrator<br/>
/// {<br/>
/// public ColorQualityBlobMigrator()<br/>
///     {<br/>
///         this.AddMigrationStep(new BlobJTokenMigrator.MigrationStep(0, RemoveFolderPath));<br/>
///     }<br/>
///     <br/>
/// public void RemoveFolderPath(JObject jToken)<br/>
///     {<br/>
///         jToken.Remove("Fo");<br/>
///     }<br/>
/// }<br/>
/// 
/// </summary>
public abstract class BlobJTokenMigrator : IBlobMigrator
{
    /// <summary>
    /// Key of the version number stored in every migrated blob.
    /// </summary>
    protected const string VersionAlias = "_BlVe";
    /// <summary>
    /// Keyed by FromVersion, so each version has at most one step.
    /// </summary>
    private readonly Dictionary<int, MigrationStep> singleVersionMigrators = new();

    protected void AddMigrationStep(MigrationStep migrationStep)
    {
        Check.ArgumentNullCheck(migrationStep, nameof(migrationStep), nameof(AddMigrationStep));

        try
        {
            // A second step with the same FromVersion makes Dictionary.Add throw, which is
            // rethrown with context.
            singleVersionMigrators.Add(migrationStep.FromVersion, migrationStep);
        }
        catch (Exception e)
        {
            throw new Exception($"Could not add step (FromVersion='{migrationStep.FromVersion}') for '{this.GetType()}'.", e);
        }
    }

    /// <summary>
    /// Returns its input unchanged.
    /// </summary>
    protected JObject DummyMigrator(JObject oldVersion)
    {
        return oldVersion;
    }

    /// <summary>
    /// Parses the blob, runs the steps from the stored version up to toVersion - 1, then stamps
    /// toVersion.
    /// </summary>
    public string Migrate(string blob, int toVersion)
    {
        // Arrays and primitive JSON come back unchanged; invalid JSON throws from Parse.
        if (!(JToken.Parse(blob) is JObject jToken))
        {
            return blob;
        }
        if (!jToken.TryGetValue(VersionAlias, out var version))
        {
            // A blob without a version is treated as version 0 and runs from the first step.
            version = new JValue(0);
            jToken.Add(VersionAlias, version);
        }
        // A stored version at or above toVersion runs no step, e.g. stored 3 with toVersion 2 runs
        // nothing.
        for (int currentVersion = version.ToObject<int>(); currentVersion < toVersion; ++currentVersion)
        {
            if (singleVersionMigrators.TryGetValue(currentVersion, out var val))
            {
                // Steps change jToken in place, and each sees the result of the one before.
                val.Action(jToken);
            }
        }

        // Written even when no step ran, so a newer stored version is lowered to toVersion.
        jToken[VersionAlias] = new JValue(toVersion);
        return jToken.ToString();
    }

    /// <summary>
    /// One step that moves a blob from FromVersion to FromVersion + 1.
    /// </summary>
    protected class MigrationStep
    {
        public MigrationStep(int fromVersion, Action<JObject> action)
        {
            FromVersion = fromVersion;
            Action = action;
        }

        public int FromVersion { get; }

        public Action<JObject> Action { get; }
    }
}
