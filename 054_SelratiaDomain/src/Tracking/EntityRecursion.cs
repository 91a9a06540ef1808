/*
 * Walks entity object graphs to reset tracking state, to find the path to an entity by Oid, and to
 * report referential-integrity or tracking-state mismatches. Each public call creates its own
 * visited set, so shared children and back references are handled once and cycles end.
 * SetToUnchanged gets its children from EntityRecursionCache, which skips properties marked
 * MetaInfoTracking, MetaInfoReference or Transient. The Find and Check walks use plain reflection
 * over every public non-indexed property instead. They follow only IList elements and single
 * values that are ModelBase, and build paths such as "/Lines[1]/".
 */
using System.Collections;
using System.Reflection;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using System.Text;

namespace Selratia.Domain.Tracking;

public class EntityRecursion<TEntity> where TEntity : ITrackable
{
    /// <summary>
    /// The visited set is shared across all roots, so an entity reachable from several roots is set
    /// only once.
    /// </summary>
    public void SetTrackingStateToUnchanged(IEnumerable<TEntity> entities)
    {
        var visited = new HashSet<object>();
        foreach (var entity in entities)
        {
            SetToUnchanged(entity, visited);
        }
    }
    
    private void SetToUnchanged(ITrackable item, ISet<object> visited)
    {
        if (item == null)
        {
            return;
        }
        
        // The visited check comes before the state change; without it a parent-child back
        // reference would recurse forever.
        if (visited.Contains(item))
        {
            return;
        }
        
        visited.Add(item);
        item.TrackingState = TrackingState.Unchanged;

        // Cached children may include nulls from unset navigation properties, and the null check
        // at the top ignores them.
        var trackables = EntityRecursionCache.GetTrackables(item);
        foreach (var trackable in trackables)
        {
            SetToUnchanged(trackable, visited);
        }
    }
    
    /// <summary>
    /// Returns the path of the first entity whose Oid matches, searching depth-first in reflection
    /// property order: a matching root gives "/", and root.Lines[1] gives "/Lines[1]/". The result
    /// is null when nothing matches and string.Empty when item is null.
    /// </summary>
    public string FindEntity(ModelBase item, Guid oid)
    {
        var visited = new HashSet<object>();
        var sb = new StringBuilder();
        return FindEntity(item, visited, oid, sb);
    }
    
    private string FindEntity(ModelBase item, ISet<object> visited, Guid oid, StringBuilder sb)
    {
        // Null and already-visited items return string.Empty, while an exhausted subtree returns
        // null at the end; callers treat both as a miss through IsNullOrEmpty.
        if (item == null)
        {
            return string.Empty;
        }
        
        if (visited.Contains(item))
        {
            return string.Empty;
        }
        
        visited.Add(item);
        sb.Append(@"/");
        
        if (item.Oid == oid)
        {
            return sb.ToString();
        }

        foreach (var property in GetProperties(item))
        {
            if (property.GetIndexParameters().Length == 0)
            {
                var currentSb = new StringBuilder(sb.ToString()).Append(property.Name);
                // GetValue runs every public getter, including computed ones such as
                // CustomPropertiesAsReadOnly, so their cost is paid during the walk.
                var value = property.GetValue(item, null);
                if (value is IList list)
                {
                    // listIndex also counts elements that are not ModelBase, so the bracketed
                    // index always matches the element's real position in the list.
                    var listIndex = 0;
                    foreach (var element in list)
                    {
                        if (element is ModelBase child)
                        {
                            var path = FindEntity(child, visited, oid, new StringBuilder(currentSb.ToString()).Append(@"[").Append(listIndex).Append(@"]"));
                            if (!string.IsNullOrEmpty(path))
                            {
                                return path;
                            }
                        }
                        listIndex++;
                    }
                }
                else
                {
                    if (value is ModelBase child)
                    {
                        // currentSb is created fresh for each property, so the "/" the recursive
                        // call appends cannot leak into sibling properties.
                        var path = FindEntity(child, visited, oid, currentSb);
                        if (!string.IsNullOrEmpty(path))
                        {
                            return path;
                        }
                    }
                }
            }
        }
        
        return null;
    }
    
    /// <summary>
    /// No attribute filtering is done here, unlike EntityRecursionCache, so Transient and meta-info
    /// properties are walked too.
    /// </summary>
    private static IEnumerable<PropertyInfo> GetProperties(ITrackable item)
    {
        var type = item.GetType();
        var properties = type.GetProperties();
        return properties;
    }

    /// <summary>
    /// Each root gets the prefix "[index]", so property Items element 2 of the first root is
    /// reported as "[0]/Items[2]/". Because visited is shared, an entity reachable from two roots
    /// is reported only under the first path found.
    /// </summary>
    public string CheckReferentialIntegrity(IList<ModelBase> modelBase)
    {
        var visited = new HashSet<object>();
        var sb = new StringBuilder();
        var index = 0;
        foreach (var aw in modelBase)
        {
            CheckReferentialIntegrity(aw, visited, new StringBuilder(@"[" + index.ToString() + @"]"), sb);
            ++index;
        }

        return sb.ToString();
    }

    public string CheckReferentialIntegrity(ModelBase item)
    {
        var visited = new HashSet<object>();
        var sb = new StringBuilder();
        CheckReferentialIntegrity(item, visited, new StringBuilder(), sb);
        return sb.ToString();
    }

    private static void CheckReferentialIntegrity(ITrackable item, ISet<object> visited, StringBuilder path, StringBuilder message)
    {
        if (item == null)
        {
            return;
        }
        
        if (visited.Contains(item))
        {
            return;
        }
        
        visited.Add(item);
        path.Append(@"/");
        
        // The comparison is lifted to nullable Guid, so a group whose ProductTemplate is null but
        // whose ProductTemplateOid has a value also counts as a violation.
        if (item is Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2.SequentialGroup sg)
        {
            // foreign key of products uses Nullable so we need to handle foreign key differently
            if (sg.ProductTemplateOid == null || sg.ProductTemplateOid.Value != sg.ProductTemplate?.Oid)
            {
                message.Append("Referential Integrity Violation: ").Append(path).Append(Environment.NewLine);
            }
        } 
        else if (item is Selratia.Domain.DbEntities.SharedBlob.SharedBlob sb)
        {
            // One line is appended for each sample whose SharedBlobOid is null or differs from the
            // blob's Oid, and every such line carries the blob's own path.
            foreach (var aw in sb.AbstractSamples)
            {
                if (aw.SharedBlobOid == null || aw.SharedBlobOid.Value != sb.Oid)
                {
                    message.Append("Referential Integrity Violation: ").Append(path).Append(Environment.NewLine);
                }   
            }
        }

        foreach (var property in GetProperties(item))
        {
            if (property.GetIndexParameters().Length == 0)
            {
                var currentSb = new StringBuilder(path.ToString()).Append(property.Name);
                var value = property.GetValue(item, null);
                if (value is IList list)
                {
                    var listIndex = 0;
                    foreach (var element in list)
                    {
                        if (element is ModelBase child)
                        {
                            CheckReferentialIntegrity(child, visited, new StringBuilder(currentSb.ToString()).Append(@"[").Append(listIndex).Append(@"]"), message);
                        }

                        listIndex++;
                    }
                }
                else
                {
                    if (value is ModelBase child)
                    {
                        CheckReferentialIntegrity(child, visited, currentSb, message);
                    }
                }
            }
        }
    }
    
    public string CheckTrackingState(IList<ModelBase> modelBase, TrackingState trackingState)
    {
        var visited = new HashSet<object>();
        var sb = new StringBuilder();
        var index = 0;
        foreach (var aw in modelBase)
        {
            CheckTrackingState(aw, visited, new StringBuilder(@"[" + index.ToString() + @"]"), sb, trackingState);
            ++index;
        }

        return sb.ToString();
    }

    
    /// <summary>
    /// An empty result means every reachable entity has the expected state; otherwise each
    /// mismatching entity adds one line with its path and its actual TrackingState.
    /// </summary>
    public string CheckTrackingState(ModelBase item, TrackingState trackingState)
    {
        var visited = new HashSet<object>();
        var sb = new StringBuilder();
        CheckTrackingState(item, visited, new StringBuilder(), sb, trackingState);
        return sb.ToString();
    }

    private static void CheckTrackingState(ITrackable item, ISet<object> visited, StringBuilder path, StringBuilder message, TrackingState trackingState)
    {
        if (item == null)
        {
            return;
        }
        
        if (visited.Contains(item))
        {
            return;
        }
        
        visited.Add(item);
        path.Append(@"/");
        
        if (item.TrackingState != trackingState)
        {
            message.Append("Check tracking state failed: ").Append(path).Append("TrackingState: ").Append(item.TrackingState).Append(Environment.NewLine);
        }

        foreach (var property in GetProperties(item))
        {
            if (property.GetIndexParameters().Length == 0)
            {
                var currentSb = new StringBuilder(path.ToString()).Append(property.Name);
                var value = property.GetValue(item, null);
                if (value is IList list)
                {
                    var listIndex = 0;
                    foreach (var element in list)
                    {
                        if (element is ModelBase child)
                        {
                            CheckTrackingState(child, visited, new StringBuilder(currentSb.ToString()).Append(@"[").Append(listIndex).Append(@"]"), message, trackingState);
                        }

                        listIndex++;
                    }
                }
                else
                {
                    if (value is ModelBase child)
                    {
                        CheckTrackingState(child, visited, currentSb, message, trackingState);
                    }
                }
            }
        }
    }
}
