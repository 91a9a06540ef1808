using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using ObriLin.Core.Utils;

namespace ObriLin.Core.Node;

/// <summary>
/// Wraps an <see cref="INotifyCollectionChanged"/> collection to make it work with Ramphastos.
/// Child nodes are kept at the names of their indices in the collection.
/// </summary>
public class CollectionNode : RamphastosObject
{
    /// <summary>
    /// Null if the wrapped collection is not an IList; the path corrections then throw when they
    /// read Count.
    /// </summary>
    private IList Collection => (this.notifyingCollection as IList);
    private readonly RamphastosLockObject internalCollectionLockObject = new();
    private readonly INotifyCollectionChanged notifyingCollection;

    public CollectionNode(INotifyCollectionChanged notifyingCollection)
    {
        this.notifyingCollection = notifyingCollection;
        NodeObject.Init(this);
    }

    /// <summary>
    /// Child nodes are keyed by index strings. After deleting 2 items ending at index 4, nodes "5"
    /// and up are re-keyed starting from "3".
    /// </summary>
    internal void CorrectPathAfterDelete(int lastDeletedIndex, int numDeleted = 1)
    {
        lock (this.internalCollectionLockObject)
        {
            IList<INodeObject> shiftNodes = [];
            // Count is already post-delete, so numDeleted is added back to reach the old last
            // index.
            for (int i = lastDeletedIndex + 1; i < this.Collection.Count + numDeleted; i++)
            {
                string name = i.ToString();
                var childNode = NodeObject.GetChildNode<INodeObject>(this, name, false);
                if (childNode == null)
                    continue;

                shiftNodes.Add(childNode);
                NodeObject.RemoveChildNode(this, name);
            }
            
            int s = lastDeletedIndex - numDeleted + 1;
            foreach (var node in shiftNodes)
            {
                string name = s.ToString();
                NodeObject.SetChildNode(this, name, node);
                s++;
            }
        }
    }

    /// <summary>
    /// Re-keys every item from the insert position onward, taken from the live collection; items
    /// that are not node objects keep their slot number but get no entry.
    /// </summary>
    internal void CorrectPathAfterInsert(int insertPositionIndex)
    {
        lock (this.internalCollectionLockObject)
        {
            IList<INodeObject> shiftNodes = new List<INodeObject>();
            for (int i = insertPositionIndex; i < this.Collection.Count; i++)
            {
               shiftNodes.Add(this.Collection[i] as INodeObject); 
            }
            
            int s = insertPositionIndex;
            foreach (var node in shiftNodes)
            {
                string name = s.ToString();
                if (node != null)
                    NodeObject.SetChildNode(this, name, node);
                s++;
            }
        }
    }
}
