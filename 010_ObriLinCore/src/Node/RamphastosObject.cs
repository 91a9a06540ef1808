/*
 * Base object that turns property assignments into links in the node graph. Each SetValue override
 * passes the old and new values on before the base class stores the value: an old node or
 * collection is detached and a new one is linked under the property name. Collections are
 * represented by a CollectionNode whose children are the collection's node elements, keyed by
 * index. Change notifications from children keep that CollectionNode in step with adds, deletes,
 * replacements and resets. Node bookkeeping sits in explicit internal interface members, with
 * read-only public views that JSON ignores, except for the path. Dispose requests are passed on to
 * child objects of this type.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using ObriLin.Core.Notification;
using ObriLin.Core.Serialization;
using ObriLin.Core.Utils;
using System.Collections.Generic;
using System.Collections.Immutable;
using static ObriLin.Core.Node.NodeObject;

namespace ObriLin.Core.Node;

#pragma warning disable CS8632

public class RamphastosObject : AdvancedNotifyingObject, NodeObject.INodeObject
{
    public string RamphastosType => nameof(RamphastosObject);

    /// <summary>
    /// Created lazily as a new GUID on first read, so each instance keeps one identifier; the
    /// private setter lets JsonProperty deserialization restore a stored value.
    /// </summary>
    private string? hash = null;
    [JsonProperty]
    public string Hash
    {
        get
        {
            if (hash == null)
            {
                hash = Guid.NewGuid().ToString();
            }
            return hash;
        }
        private set
        {
            hash = value;
        }
    }

    /// <summary>
    /// Explicit members hold the state that NodeObject maintains; the public properties beside them
    /// only read it.
    /// </summary>
    int NodeObject.INodeObject.NodesToRootCount { get; set; }

    [JsonIgnore]
    public int NodesToRootCount => (this as NodeObject.INodeObject).NodesToRootCount;
    bool NodeObject.INodeObject.IsRootNode { get; set; }

    [JsonIgnore]
    public bool IsRootNode => (this as NodeObject.INodeObject).IsRootNode;

    NodeObject.INodeObject NodeObject.INodeObject.ClosestToRootParent { get; set;}
    [JsonIgnore]
    public ObriLin.Core.Node.INodeObject ClosestToRootParent => (this as NodeObject.INodeObject).ClosestToRootParent;
    string NodeObject.INodeObject.RamphastosPath { get; set; }

    [JsonProperty]
    [RamphastosSerializeClientOnly]
    public string RamphastosPath => (this as NodeObject.INodeObject).RamphastosPath;
    NodeObject.INodeObject NodeObject.INodeObject.Root { get; set; }
    void NodeObject.INodeObject.BroadcastEvent(string eventName, EventArgs eventArgs)
    {
        this.BroadcastEvent(eventName, eventArgs);
    }

    void NodeObject.INodeObject.OnEvent(string eventName, EventArgs eventArgs)
    {
        OnEvent(eventName, eventArgs);
    }

    protected virtual void OnEvent(string eventName, EventArgs? eventArgs) { }

    internal bool LinkedWithController = false;

    /// <summary>
    /// Serializes property-driven relinking and the dispose walk over children for this instance.
    /// </summary>
    private readonly object updateLock = new object();

    private readonly System.Collections.Generic.Dictionary<string, NodeObject.INodeObject> childNodes = new System.Collections.Generic.Dictionary<string, NodeObject.INodeObject>();
    [JsonIgnore]
    public RamphastosLockObject ChildNodesLockObject => childNodesLockObject;
    private readonly RamphastosLockObject childNodesLockObject = new RamphastosLockObject();
    System.Collections.Generic.Dictionary<string, NodeObject.INodeObject> NodeObject.INodeObject.ChildNodes => childNodes;

    [JsonIgnore]
    public RamphastosLockObject ParentNodesLockObject => parentNodesLockObject;
    private readonly RamphastosLockObject parentNodesLockObject = new RamphastosLockObject();
    private readonly System.Collections.Generic.List<NodeObject.INodeObject> parentNodes = new System.Collections.Generic.List<NodeObject.INodeObject>();
    List<NodeObject.INodeObject> NodeObject.INodeObject.ParentNodes => parentNodes;

    [JsonIgnore]
    public INodeObject Root => (this as NodeObject.INodeObject).Root;
    
    /// <summary>
    /// Each instance starts as a root named RootNodeName; assigning it to another object's property
    /// later links it under that object through SetValue.
    /// </summary>
    public RamphastosObject()
    {
        this.Init();
    }
    
    /// <summary>
    /// Relinking runs before the base call, even when the base then finds the value unchanged.
    /// </summary>
    protected override bool SetValue<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
    {
        T oldValue = field;

        this.UpdatePropertyRegistration(oldValue, value, propertyName);

        return base.SetValue(ref field, value, propertyName);
    }

    protected override bool SetValue<T>(T oldValue, T value, Action<T> setter, [CallerMemberName] string propertyName = null)
    {
        UpdatePropertyRegistration(oldValue, value, propertyName);

        return base.SetValue(oldValue, value, setter, propertyName);
    }

    protected override bool SetValue<T>(ref T field, T value, PropertyChangedEventArgs args)
    {
        T oldValue = field;

        UpdatePropertyRegistration(oldValue, value, args.PropertyName);

        return base.SetValue(ref field, value, args);
    }

    protected void UpdatePropertyRegistration(object oldValue, object newValue, string propertyName)
    {
        // The early return below uses == on object operands, which compares references, so boxed
        // value-type values never take it.
        lock(updateLock)
        {
            // Optimisation:
            //  If for a property the old value is equal to the new value and the child node has already been defined -> do not update anything; it stays the same and does not have to be changed.
            //  (This is useful, as properties can be set to the same instance multiple times - especially when defined in xaml bindings.)
            if (oldValue == newValue && childNodes.ContainsKey(propertyName))
                return;


            // Update MVVM Tree structure
            UpdateNodeInformation(oldValue as INodeObject, newValue as INodeObject, propertyName);

            // This runs for every assignment, since an old collection may need unlinking even when
            // the new value is not a node.
            UpdateCollectionNode(this, oldValue as System.Collections.Specialized.INotifyCollectionChanged, newValue as System.Collections.Specialized.INotifyCollectionChanged, propertyName);
        }
    }
    

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void UpdateNodeInformation(INodeObject? oldNode, INodeObject? newNode, string propertyName)
    {
        // The old node is removed by identity, not by name; the new node is set under the property
        // name, which replaces any entry still there.
        if (oldNode != null)
        {
            (this as INodeObject).RemoveChildNode(oldNode);
        }
        if (newNode != null)
        {
            (this as INodeObject).SetChildNode(propertyName, newNode);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static void UpdateCollectionNode(INodeObject parent, INotifyCollectionChanged? oldCollection, INotifyCollectionChanged? newCollection, string propertyName)
    {
        // The old collection's entry is removed by name only when a new collection arrives or the
        // current child is a CollectionNode. Example: setting the property to null removes the
        // CollectionNode, while setting it to a plain node leaves the entry that
        // UpdateNodeInformation already replaced.
        if (oldCollection != null && (newCollection != null || parent.GetChildNode(propertyName, false) is CollectionNode))
        {
            parent.RemoveChildNode(propertyName);
        }

        if (newCollection != null)
        {
            // An entry still present under the name is reused as the collection node; otherwise a
            // new CollectionNode wraps the collection.
            INodeObject? collectionNode = parent.GetChildNode(propertyName, false);
            if (collectionNode == null)
            {
                collectionNode = CreateCollectionNode(newCollection);
                parent.SetChildNode(propertyName, collectionNode);
            }

            SetChildNoteOnCollectionNode(collectionNode, newCollection);
        }
    }

    private static void SetChildNoteOnCollectionNode(INodeObject collectionNode, INotifyCollectionChanged newCollection)
    {
        // Only IList collections are walked. A node element is linked under its index as a string,
        // so the third element goes under "2", and a nested collection gets its own CollectionNode
        // under that index.
        if (newCollection is IList listNewCollection)
        {
            for(int i = 0; i < listNewCollection.Count; i++)
            {
                if (listNewCollection[i] is INodeObject listNewElement)
                {
                    collectionNode.SetChildNode(i.ToString(), listNewElement);
                }

                if (listNewCollection[i] is INotifyCollectionChanged listNewElementCollection)
                {
                    UpdateCollectionNode(collectionNode, null, listNewElementCollection, i.ToString());
                }
            }
        }
    }

    private void UpdateCollectionElements(AdvancedPropertyChangedEventArgs args)
    {
        if (args.CollectionArguments == null)
            return;

        // The CollectionNode is looked up by the changed property's name, and a missing entry
        // throws NodeNotFoundException.
        CollectionNode collectionNode = (this as INodeObject).GetChildNode<CollectionNode>(args.PropertyName);

        if (args.CollectionArguments.Action == ObriLin.Core.Notification.AdvancedCollectionChangedAction.Add)
        {
            // Indexes[i] is taken as the position of NewElements[i], so both lists are read in
            // step.
            for(int i = 0; i < args.CollectionArguments.NewElements.Count; i++)
            {
                if (args.CollectionArguments.NewElements[i] is INodeObject newElement)
                {
                    collectionNode.SetChildNode(args.CollectionArguments.Indexes[i].ToString(), newElement);
                }

                if (args.CollectionArguments.NewElements[i] is INotifyCollectionChanged newElementCollection)
                {
                    UpdateCollectionNode(collectionNode, null, newElementCollection, args.CollectionArguments.Indexes[i].ToString());
                }
            }

            if (args.CollectionArguments.Indexes.Count > 0)
            {
                // CorrectPathAfterInsert receives only the last inserted index.
                collectionNode.CorrectPathAfterInsert(args.CollectionArguments.Indexes.Last());
            }
        }
        else if (args.CollectionArguments.Action == ObriLin.Core.Notification.AdvancedCollectionChangedAction.Delete)
        {
            // Deleted node elements are unlinked by identity; CorrectPathAfterDelete then receives
            // the last index and the number of removed entries.
            foreach (object oldElement in args.CollectionArguments.OldElements)
            {
                if (oldElement is INodeObject oldNodeElement)
                {
                    collectionNode.RemoveChildNode(oldNodeElement);
                }
            }
            
            collectionNode.CorrectPathAfterDelete(args.CollectionArguments.Indexes.Last(), args.CollectionArguments.Indexes.Count);
        }
        else if (args.CollectionArguments.Action == ObriLin.Core.Notification.AdvancedCollectionChangedAction.Replace)
        {
            // Old node elements are unlinked before new ones are set at the given indexes, and
            // OldElements[i] is paired with NewElements[i].
            foreach (object oldElement in args.CollectionArguments.OldElements)
            {
                if (oldElement is INodeObject oldNodeElement)
                {
                    collectionNode.RemoveChildNode(oldNodeElement);
                }
            }

            // As in Add, nested collections among the new elements are linked here.
            for(int i = 0; i < args.CollectionArguments.NewElements.Count; i++)
            {
                if (args.CollectionArguments.NewElements[i] is INodeObject newElement)
                {
                    collectionNode.SetChildNode(args.CollectionArguments.Indexes[i].ToString(), newElement);
                }

                UpdateCollectionNode(collectionNode, args.CollectionArguments.OldElements[i] as INotifyCollectionChanged, args.CollectionArguments.NewElements[i] as INotifyCollectionChanged, args.CollectionArguments.Indexes[i].ToString());
            }
        }
        else if (args.CollectionArguments.Action == ObriLin.Core.Notification.AdvancedCollectionChangedAction.Reset)
        {
            // Only node elements among the old ones are unlinked and nothing is added back; a
            // missing old-element list is an error.
            if (args.CollectionArguments.OldElements == null)
                throw new ApplicationException($"Clear in {nameof(UpdateCollectionElements)} requires a list of all old elements.");

            foreach (object oldElement in args.CollectionArguments.OldElements)
            {
                if (oldElement is INodeObject oldNodeElement)
                {
                    collectionNode.RemoveChildNode(oldNodeElement);
                }
            }
        }
        else
        {
            throw new NotImplementedException();
        }
    }

    private static INodeObject CreateCollectionNode(INotifyCollectionChanged newNode)
    {
        var collectionNode = new CollectionNode(newNode);

        return collectionNode;
    }
    
    /// <summary>
    /// Only direct children that are RamphastosObject instances receive the trigger, and each
    /// passes it on in turn.
    /// </summary>
    protected sealed override void TriggerChildDispose(bool triggerChildDispose)
    {
        lock (updateLock)
        {
            foreach (NodeObject.INodeObject childNode in childNodes.Values)
            {
                if (childNode is RamphastosObject childNodeClone)
                {
                    childNodeClone.TryTriggerDispose(triggerChildDispose);
                }
            }
        }
    }

    protected override void OnPropertyChangedOnChild(AdvancedPropertyChangedEventArgs args)
    {
        // Collection structure is updated only for notifications flagged as not yet bubbled,
        // before the bubbling decision below.
        if (args.HasNotBubbled)
        {
            UpdateCollectionElements(args);
        }

        // Any other sub-bubbler, null included, falls through to the base handler.
        switch (args.SubBubbler)
        {
            case RamphastosViewModel:
                // Limit bubbling to controller at this level, disapering in default bubbling for views.
                return;
        }

        base.OnPropertyChangedOnChild(args);
    }
}
