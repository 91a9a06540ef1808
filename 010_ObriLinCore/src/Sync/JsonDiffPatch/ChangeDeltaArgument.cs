/*
 * Pairs a client sync delta with an earlier delta and the connection it came from, and groups
 * batches of these for merging. SyncEqualToOriginal first compares path and raw delta text, and
 * only when the texts differ parses both as JSON and checks that the new delta is contained in the
 * original. GroupChangeDeltaArguments nests three levels: by connection, then by RamphastosPath,
 * then into runs of consecutive deltas sharing a Hash. Each level keeps the order in which keys
 * first appear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ObriLin.Core.Sync.JsonDiffPatch;

/// <summary>
///     Utility class used to coalesce/merge deltas from client.
/// </summary>
public struct ChangeDeltaArgument
{
    public JsonDiffPatchSyncDelta SyncDelta;
    /// <summary>
    /// May be null, in which case SyncEqualToOriginal is false.
    /// </summary>
    public JsonDiffPatchSyncDelta OriginalSyncDelta;
    public IConnectionInfo ConnectionInfo;

    public ChangeDeltaArgument(JsonDiffPatchSyncDelta syncDelta,
        JsonDiffPatchSyncDelta originalSyncDelta, IConnectionInfo connectionInfo)
    {
        SyncDelta = syncDelta;
        OriginalSyncDelta = originalSyncDelta;
        ConnectionInfo = connectionInfo;
    }

    /// <summary>
    ///     At the moment we only test for containment, which is useful when
    ///     client sends small delta due to DOM change as well as full JSON model.
    /// </summary>
    public bool SyncEqualToOriginal
    {
        get
        {
            // With no earlier delta there is nothing to match, so it never counts as equal.
            if (OriginalSyncDelta == null)
                return false;

            // Identical delta strings short-circuit the more costly JSON parse in IsDeltaEqual.
            return SyncDelta.RamphastosPath == OriginalSyncDelta.RamphastosPath &&
                   (SyncDelta.Delta == OriginalSyncDelta.Delta || IsDeltaEqual());
        }
    }

    private bool IsDeltaEqual()
    {
        JToken? jOriginal = JToken.Parse(OriginalSyncDelta.Delta);
        JToken? jSync = JToken.Parse(SyncDelta.Delta);

        // The sync delta is the source, so every property it has must exist in the original, while
        // extra original properties are ignored: sync {"a":1} against original {"a":1,"b":2} is
        // true, and the reverse is false.
        return Contains(jSync, jOriginal);
    }

    /// <summary>
    /// Recursive containment test. Integer and Float tokens are compared after conversion to float,
    /// so 2 matches 2.0. Objects match as subsets, arrays position by position, and leaves by
    /// Equals.
    /// </summary>
    private bool Contains(JToken source, JToken target)
    {
        /*
         * Test targets equality with sync by containment. Unfortunately,
         * we cannot do more since JSON interprets the reference to another ramphastos model
         * as an object. Potentially we could check for the "$id" as well.
         */
        if (source.Type != target.Type)
        {
            // Check if both are numbers but one of different type
            if ((source.Type is JTokenType.Float or JTokenType.Integer) &&
                (target.Type is JTokenType.Float or JTokenType.Integer))
                return source.ToObject<float>() == target.ToObject<float>();

            // Any other type mismatch fails, e.g. the string "1" against the integer 1.
            return false;
        }

        if (source.Type == JTokenType.Object)
        {
            JObject? jSource = source as JObject;
            JObject? jTarget = target as JObject;

            foreach (JProperty? jP in jSource!.Properties())
            {
                if (jP.Name == "$id")
                    continue; // Ignore since this doesn't change anything

                // A property the new delta has but the original lacks breaks containment.
                if (!jTarget!.TryGetValue(jP.Name, out JToken? jT))
                    return false;

                if (!Contains(jP.Value, jT))
                    return false;
            }

            return true;
        }

        if (source.Type == JTokenType.Array)
        {
            JArray? jSource = source as JArray;
            JArray? jTarget = target as JArray;

            // Arrays are not matched as subsets: lengths must be equal and items are compared by
            // index, so [1,2] against [2,1] is false.
            if (jSource!.Count != jTarget!.Count)
                return false;

            for (int i = 0; i < jSource.Count; i++)
                if (!Contains(jSource[i], jTarget[i]))
                    return false;

            return true;
        }

        // Same-typed leaf tokens such as strings, booleans and nulls fall through to Equals.
        return source.Equals(target);
    }

    /// <summary>
    /// ToLookup yields groups in order of first key appearance and keeps source order inside each
    /// group. The source is enumerated when this is called.
    /// </summary>
    private static IEnumerable<(TKey key, IEnumerable<ChangeDeltaArgument> values)>
        GroupByAndPreserveOrder<TKey>(IEnumerable<ChangeDeltaArgument> source,
            Func<ChangeDeltaArgument, TKey> keySelector)
    {
        return source.ToLookup(keySelector)
            .Select(group => (group.Key, (IEnumerable<ChangeDeltaArgument>)group));
    }

    /// <summary>
    /// Splits only where the hash changes between neighbours, so hashes A,A,B,A give (A,[1,2]),
    /// (B,[3]), (A,[4]). Equal hashes that are not adjacent stay separate. Empty input yields
    /// nothing.
    /// </summary>
    public static IEnumerable<(string hash, IEnumerable<ChangeDeltaArgument> arguments)>
        SplitAtHashChanges(IEnumerable<ChangeDeltaArgument> source)
    {
        List<ChangeDeltaArgument> currentList = new();

        foreach (ChangeDeltaArgument item in source)
            if (currentList.Count == 0 ||
                currentList[0].SyncDelta.Hash == item.SyncDelta.Hash)
            {
                currentList.Add(item);
            }
            else
            {
                if (currentList.Count > 0)
                    yield return (currentList[0].SyncDelta.Hash, currentList.ToArray());
                // The run was copied by ToArray above, because this list is reused for the next
                // run.
                currentList.Clear();
                currentList.Add(item);
            }

        // The loop only emits a run when a new hash starts, so the final run is emitted here.
        if (currentList.Count > 0)
            yield return (currentList[0].SyncDelta.Hash, currentList.ToArray());
    }

    public static
        IEnumerable<(IConnectionInfo connection,
            IEnumerable<(string path,
                IEnumerable<(string hash, IEnumerable<ChangeDeltaArgument> arguments)>)>)>
        GroupChangeDeltaArguments(IEnumerable<ChangeDeltaArgument> deltas)
    {
        // The per-path grouping and hash splitting are lazy and run only when the outer result is
        // enumerated.
        return GroupByAndPreserveOrder(deltas, d => d.ConnectionInfo)
            .Select(byConnection => (byConnection.key,
                GroupByAndPreserveOrder(byConnection.values, d => d.SyncDelta.RamphastosPath)
                    .Select(byPath => (byPath.key, SplitAtHashChanges(byPath.values)))));
    }
}
