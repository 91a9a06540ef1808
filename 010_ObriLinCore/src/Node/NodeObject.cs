/*
 * Maintains a graph of named nodes in which a node may have several parents. Each node keeps its
 * children by key, its list of parents, its distance to a root, the parent closest to the root, a
 * slash-separated path and the root itself. Linking or unlinking a child recomputes this
 * information for the child and, recursively, for its descendants. The path always runs through
 * the parent with the smallest distance. Lookups resolve a path one segment at a time, and an
 * event broadcast from the root reaches each reachable node once. The extension methods cast the
 * public node interface to the internal one, so nodes must implement both.
 */
using System.Collections.Generic;
using System.Linq;
using ObriLin.Core.Exceptions;
using ObriLin.Core.Logging;
using ObriLin.Core.Utils;

namespace ObriLin.Core.Node;

public static class NodeObject
{
    public const string RootNodeName = "root";

    private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(NodeObject));

    /// <summary>
    /// The extension methods keep these members consistent; implementers supply storage for them
    /// and the lock objects that guard the child map and the parent list.
    /// </summary>
    internal interface INodeObject : ObriLin.Core.Node.INodeObject
    {
        RamphastosLockObject ChildNodesLockObject { get; }
        Dictionary<string, INodeObject> ChildNodes { get; }
        
        RamphastosLockObject ParentNodesLockObject { get; }
        List<INodeObject> ParentNodes { get; }

        int NodesToRootCount { get; set; }
        bool IsRootNode { get; set; }
        INodeObject ClosestToRootParent { get; set; }
        string RamphastosPath { get; set; }
        INodeObject Root { get; set; }
        void BroadcastEvent(string eventName, System.EventArgs eventArgs);
        void OnEvent(string eventName, System.EventArgs eventArgs);
    }

    public static void Init(this ObriLin.Core.Node.INodeObject publicNodeObject)
    {
        publicNodeObject.Init(RootNodeName);
    }
    
    internal static void Init(this ObriLin.Core.Node.INodeObject publicNodeObject, string rootNodeName)
    {
        // The cast yields null for an object that does not implement the internal interface, and
        // the next line then dereferences null.
        INodeObject nodeObject = publicNodeObject as INodeObject;

        nodeObject.IsRootNode = true;
        // The name given here becomes the first segment of every descendant path, until the node
        // is later recomputed as a root, which resets its path to RootNodeName.
        nodeObject.RamphastosPath = rootNodeName;

        nodeObject.Root = publicNodeObject as INodeObject;
    }

    public static void SetChildNode(this ObriLin.Core.Node.INodeObject publicNodeObject, string nodeKey, ObriLin.Core.Node.INodeObject publicChild)
    {
        INodeObject nodeObject = publicNodeObject as INodeObject;
        INodeObject child = publicChild as INodeObject;

        // Locks the parent's child map first and the child's parent list second.
        lock (nodeObject?.ChildNodesLockObject ?? new RamphastosLockObject())
        {
            lock (child?.ParentNodesLockObject ?? new RamphastosLockObject())
            {
                // Replacing an existing key first detaches the old child from this parent and
                // recomputes its information; if it has no other parents left, it becomes a root.
                if (nodeObject.ChildNodes.ContainsKey(nodeKey))
                {
                    INodeObject oldNode = nodeObject.ChildNodes[nodeKey];

                    oldNode.ParentNodes.Remove(nodeObject);
                    oldNode.UpdateNodeInformation(); // Updates all the nodes refering to this oldNode

                    nodeObject.ChildNodes[nodeKey] = child;
                }
                else
                {
                    nodeObject.ChildNodes.Add(nodeKey, child);
                }

                // A child stored under two keys of the same parent appears only once in its parent
                // list.
                if (!child.ParentNodes.Contains(nodeObject))
                {
                    child.ParentNodes.Add(nodeObject);
                }

                // Recomputes the child's distance, path and root, and through recursion those of
                // its descendants.
                child.UpdateNodeInformation();
            }
        }
    }

    /// <summary>
    /// Always call SetChildNode after this!
    /// </summary>
    public static void RemoveChildNode(this ObriLin.Core.Node.INodeObject publicNodeObject, string nodeKey)
    {
        INodeObject nodeObject = publicNodeObject as INodeObject;
        lock (nodeObject?.ChildNodesLockObject ?? new RamphastosLockObject())
        {
            if (nodeObject.ChildNodes.ContainsKey(nodeKey))
            {
                INodeObject node = nodeObject.ChildNodes[nodeKey];
                lock (node.ParentNodesLockObject ?? new RamphastosLockObject())
                {
                    // The parent is taken out of the child's list before the recompute, so the new
                    // path comes only from the remaining parents; the key is removed afterwards.
                    node.ParentNodes.Remove(nodeObject);
                    node.UpdateNodeInformation(); // Updates now auch the node beeing removed.
                    
                    nodeObject.ChildNodes.Remove(nodeKey);
                }
            }
        }
    }

    /// <summary>
    /// Always call SetChildNode after this!
    /// </summary>
    public static void RemoveChildNode(this ObriLin.Core.Node.INodeObject publicNodeObject, ObriLin.Core.Node.INodeObject publicChild)
    {
        INodeObject nodeObject = publicNodeObject as INodeObject;
        INodeObject child = publicChild as INodeObject;
        // Interface operands compare by reference here, and when the child is stored under several
        // keys only the first match is removed.
        var searchedChild = nodeObject.ChildNodes.FirstOrDefault(x => x.Value == child);
        if (searchedChild.Value != null)
        {
            nodeObject.RemoveChildNode(searchedChild.Key);
        }
        else
        {
            Logger.Warn("Error while trying to remove child node. Child node could not be found any more. We potentially have an inconsistent state now.");
        }
    }

    private static void UpdateNodeInformation(this INodeObject nodeObject)
    {
        // A node with no parents becomes its own root at distance 0 with path RootNodeName. It
        // returns before the loop below, so its children keep their previous values.
        nodeObject.IsRootNode = nodeObject.ParentNodes.Count == 0;

        if (nodeObject.IsRootNode)
        {
            nodeObject.NodesToRootCount = 0;
            nodeObject.ClosestToRootParent = null;
            nodeObject.RamphastosPath = RootNodeName;
            nodeObject.Root = nodeObject;
            return;
        }
        else
        {

            // Example: parents at distances 2 and 0 pick the one at 0, so this node gets distance
            // 1 and a path made of that parent's path, a slash and this node's key.
            nodeObject.ClosestToRootParent = nodeObject.FindParenClosestToRoot();
            nodeObject.NodesToRootCount = nodeObject.ClosestToRootParent.NodesToRootCount + 1;
            nodeObject.UpdateRamphastosPath();

            nodeObject.Root = nodeObject.ClosestToRootParent.Root;
        }

        // The recursion runs for every descendant, each of which is recomputed from its own
        // parents.
        foreach (INodeObject childNode in nodeObject.ChildNodes.Values)
        {
            childNode.UpdateNodeInformation();
        }
    }

    private static void PropagateEvent(this INodeObject nodeObject, string eventName, System.EventArgs eventArgs, IList<INodeObject> visited)
    {
        // The visited list lets a node reachable through several parents handle the event once and
        // stops cycles; each check scans the list.
        if (visited.Contains(nodeObject))
            return;
        visited.Add(nodeObject);

        try 
        {
            // An exception in one handler is logged and does not stop delivery to its children or
            // the rest of the graph.
            nodeObject.OnEvent(eventName, eventArgs);
        }
        catch(System.Exception error)
        {
            Logger.Error("Exception while executing OnEvent", error);
        }

        foreach (INodeObject childNode in nodeObject.ChildNodes.Values)
        {
            childNode.PropagateEvent(eventName, eventArgs, visited);
        }
    }

    /// <summary>
    /// Called on root note, only method used toguarantee that each event will only be called once.
    /// </summary>
    public static void BroadcastEvent(this ObriLin.Core.Node.INodeObject publicNodeObject, string eventName, System.EventArgs eventArgs)
    {
        (publicNodeObject as INodeObject).Root.PropagateEvent(eventName, eventArgs, new List<INodeObject>());
    }

    private static void UpdateRamphastosPath(this INodeObject nodeObject)
    {
        // The name is the first key under which the closest parent holds this node; null means
        // that parent has no entry for it.
        string? nodeName = nodeObject.ClosestToRootParent.GetNodeName(nodeObject);
        if (nodeName == null)
        {
            throw new System.Exception("node seems not to exist on parent.");
        }

        nodeObject.RamphastosPath = nodeObject.ClosestToRootParent.RamphastosPath + "/" + nodeName;
    }

    private static INodeObject FindParenClosestToRoot(this INodeObject nodeObject)
    {
        // A linear scan keeps the parent with the smallest NodesToRootCount, and ties keep the
        // earliest parent in the list. An empty list throws, but UpdateNodeInformation calls this
        // only when parents exist.
        var enumerator = nodeObject.ParentNodes.GetEnumerator();
        
        if (!enumerator.MoveNext())
        {
            throw new System.InvalidOperationException("Sequence was empty");
        }

        INodeObject closestToRoot = enumerator.Current;
        int closestToRootRootCount = closestToRoot.NodesToRootCount;
        while (enumerator.MoveNext())
        {
            INodeObject currentNodeObject = enumerator.Current;
            int currentNodeObjectCount = currentNodeObject.NodesToRootCount;
            if (currentNodeObjectCount < closestToRootRootCount)
            {
                closestToRoot = currentNodeObject;
                closestToRootRootCount = currentNodeObjectCount;
            }
        }

        return closestToRoot;
    }

    private static string GetNodeName(this INodeObject nodeObject, INodeObject child)
    {
        // When nothing matches, FirstOrDefault yields a default pair whose Key is null.
        return nodeObject.ChildNodes.FirstOrDefault(x => x.Value == child).Key;
    }

    public static ObriLin.Core.Node.INodeObject GetChildNode(this ObriLin.Core.Node.INodeObject publicNodeObject, string nodeKey, bool throwException = true)
    {
        return (publicNodeObject as INodeObject).GetChildNode<ObriLin.Core.Node.INodeObject>(nodeKey, throwException);
    }

    public static T GetChildNode<T>(this ObriLin.Core.Node.INodeObject publicNodeObject, string nodeKey, bool throwException = true) where T : class, ObriLin.Core.Node.INodeObject
	{
        INodeObject nodeObject = publicNodeObject as INodeObject;

        // Root handling applies only at a root. With root path "root", the key "root" returns this
        // node, and the key "root/a/b" is shortened to "a/b".
        if (nodeObject.IsRootNode)
        {
            if (!nodeKey.Contains('/'))
            {
                if (nodeKey == nodeObject.RamphastosPath)
                {
                    return nodeObject as T;
                }
            }

            string rootNodeName = nodeObject.Root.RamphastosPath;
            if (nodeKey.Length >= rootNodeName.Length)
            {
                if (nodeKey.StartsWith(rootNodeName + "/", System.StringComparison.Ordinal))
                {
                    // Only a key that begins with the root name followed by a slash has that
                    // prefix stripped.
                    nodeKey = nodeKey.Substring(rootNodeName.Length + 1);
                }
            }
        }

        // A key without a slash names a direct child; otherwise the first segment is resolved here
        // and the rest by recursion on that child.
        int firstSlash = nodeKey.IndexOf('/');
        if (firstSlash == -1)
        {
            if (!nodeObject.ChildNodes.ContainsKey(nodeKey))
            {
                if (throwException)
                {
                    // On a miss, the existing key closest by edit distance, if one is found, is
                    // suggested in the message.
                    if (LevenshteinDistance.TryFindSimilarName(nodeObject.ChildNodes.Keys.ToArray(), nodeKey, out string? bestMatch))
                    {
                        throw new NodeNotFoundException($"Node could not be found: '{nodeKey}'. Did you mean: '{bestMatch}'?");
                    }
                    else
                    {
                        throw new NodeNotFoundException($"Node could not be found: '{nodeKey}'.");
                    }
                }
                else
                {
                    return null;
                }
            }
            // The "as T" cast returns null for a child of another type, even when throwException
            // is set.
            return nodeObject.ChildNodes[nodeKey] as T;
        }
        else
        {
            string remainingPath = nodeKey.Substring(firstSlash + 1);

            string firstPartOfPath = nodeKey.Substring(0, firstSlash);

            if (nodeObject.ChildNodes.TryGetValue(firstPartOfPath, out INodeObject child))
            {
                // Deeper segments follow the same throwException setting.
                return child.GetChildNode<T>(remainingPath, throwException);
            }
            else
            {
                if (!throwException)
                {
                    return null;
                }
                // The message names the path after the missing segment, not the segment itself.
                throw new NodeNotFoundException("Node could not be found when looking for: '" + remainingPath + "'.");
            }
        }
    }

    public static int NumChilds(this ObriLin.Core.Node.INodeObject publicNodeObject)
    {
        return (publicNodeObject as INodeObject).ChildNodes.Count;
    }

    public static int NumParents(this ObriLin.Core.Node.INodeObject publicNodeObject)
    {
        return (publicNodeObject as INodeObject).ParentNodes.Count;
    }

    public static List<ObriLin.Core.Node.INodeObject> GetChildNodes(this ObriLin.Core.Node.INodeObject publicNodeObject)
    {
        INodeObject nodeObject = publicNodeObject as INodeObject;
        // The result is a new list, so changing it leaves the node's child map untouched; the copy
        // is made without taking the child lock.
        List<ObriLin.Core.Node.INodeObject> childNodes = new List<ObriLin.Core.Node.INodeObject>();
        foreach (INodeObject childNode in nodeObject.ChildNodes.Values)
        {
            childNodes.Add(childNode);
        }
        return childNodes;
    }

    public static List<KeyValuePair<string, ObriLin.Core.Node.INodeObject>> GetChildNodesKeyValuePairs(this ObriLin.Core.Node.INodeObject publicNodeObject)
    {
        INodeObject nodeObject = publicNodeObject as INodeObject;
        // Pairs keep the keys, so a child stored under several keys appears once for each key.
        List<KeyValuePair<string, ObriLin.Core.Node.INodeObject>> childNodeKeyValuePairs = new List<KeyValuePair<string, ObriLin.Core.Node.INodeObject>>();
        foreach (var childNode in nodeObject.ChildNodes)
        {
            childNodeKeyValuePairs.Add(new KeyValuePair<string, ObriLin.Core.Node.INodeObject>(childNode.Key, childNode.Value));
        }
        return childNodeKeyValuePairs;
    }
}
