/*
 * Event arguments for one property change that travels up an object tree. The model-setter
 * constructor starts with the sender as its own bubbler and the property name as the path. Each
 * GrowTree call then prepends a parent's property name to Path, records that parent in the
 * parallel BubblerList and BubblerNames lists, and shifts the previous bubbler into SubBubbler.
 * The copy constructors carry flags, values and both bubbler lists over into fresh lists, so a
 * copy can grow its own tree without changing the source.
 */
using System;
using System.Collections.Generic;

namespace ObriLin.Core.Notification;

/// <summary>
/// EventArgs of an PropertyChanged Event.
///
/// Default Ramphastos EventArgs are bubbled up and path information/ bubbler are added.
/// </summary>
public class AdvancedPropertyChangedEventArgs : System.ComponentModel.PropertyChangedEventArgs
{
    /// <summary>
    /// Determines constraints for synchronization.
    /// </summary>
    [Flags]
    public enum NotificationFlags
    {
        /// <summary>
        /// Each member is a separate bit, so several constraints combine with |; None (0) means no
        /// constraint is set.
        /// </summary>
        None = 0,
        SessionOnly = 1,
        IgnoredWithSyncOnly = 2,
        CollectionWithSyncOnly = 4,
        JsonIgnore = 8,
        RoutingChild = 16,
        NoSerialize = 32,
        IgnoredWithSyncReduced = 64,
        CollectionWithSyncReduced = 128,
    }

    public object Sender { get; private set; }
    public NotificationFlags Flags { get; internal set; }
    public SyncOnlyAttribute SyncOnlyAttribute { get; internal set; }
    public SyncReducedAttribute[] SyncReducedAttributes { get; internal set; }
    public object Bubbler { get; internal set; }
    public object SubBubbler { get; private set; }
    public string Path { get; internal set; }
    public string BubblerPropertyName { get; set; }
    public string CurrentLevelPropertyName { get; set; }
    public virtual object NewValue { get; private set; }
    public virtual object OldValue { get; private set; }

    /// <summary>
    /// Compares by reference: true until GrowTree installs a bubbler other than the original
    /// sender.
    /// </summary>
    public virtual bool HasNotBubbled => this.Bubbler == this.Sender;
    public bool NewValueHasBeenSet { get; private set; }
    public AdvancedCollectionChangedArguments CollectionArguments { get; internal set; }
    /// <summary>
    /// Both lists grow together, one entry per GrowTree call, starting with the closest parent;
    /// entry i of BubblerNames is the property name under which entry i of BubblerList was reached.
    /// </summary>
    public readonly List<object> BubblerList = [];
    public readonly List<string> BubblerNames = [];

    // Model-Setter C-tor
    public AdvancedPropertyChangedEventArgs(object sender, string propertyName, AdvancedCollectionChangedArguments collectionArguments = null, object oldValue = null, object newValue = null, bool newValueHasBeenSet = false) : base(propertyName)
    {
        this.Sender = sender;
        this.Path = propertyName;

        this.Bubbler = sender;
        this.BubblerPropertyName = propertyName;
        this.CollectionArguments = collectionArguments;

        this.OldValue = oldValue;
        this.NewValue = newValue;
        this.NewValueHasBeenSet = newValueHasBeenSet;
    }

    // Bubble-Up C-tor
    public AdvancedPropertyChangedEventArgs(object sender, string propertyName, object bubbler, string path, string bubblerPropertyName, AdvancedCollectionChangedArguments collectionArguments) : base(propertyName)
    {
        // Old and new values stay null and NewValueHasBeenSet stays false here; the overload below
        // fills them in after chaining to this constructor.
        this.Sender = sender;
        this.Path = path;

        this.Bubbler = bubbler;
        this.BubblerPropertyName = bubblerPropertyName;
        this.CollectionArguments = collectionArguments;
    }
    public AdvancedPropertyChangedEventArgs(object sender, string propertyName, object bubbler, string path, string bubblerPropertyName, AdvancedCollectionChangedArguments collectionArguments, object oldValue, object newValue, bool newValueHasBeenSet) : this(sender, propertyName, bubbler, path, bubblerPropertyName, collectionArguments)
    {
        this.OldValue = oldValue;
        this.NewValue = newValue;
        this.NewValueHasBeenSet = newValueHasBeenSet;
    }

    // Duplication C-tor
    public AdvancedPropertyChangedEventArgs(AdvancedPropertyChangedEventArgs args) : base(args.PropertyName)
    {
        this.Sender = args.Sender;
        this.Path = args.Path;
        this.Bubbler = args.Bubbler;
        this.CollectionArguments = args.CollectionArguments;
        this.OldValue = args.OldValue;
        this.NewValue = args.NewValue;
        this.SyncOnlyAttribute = args.SyncOnlyAttribute;
        this.Flags = args.Flags;
        this.NewValueHasBeenSet = args.NewValueHasBeenSet;
        args.BubblerList.ForEach(e => this.BubblerList.Add(e));
        args.BubblerNames.ForEach(e => this.BubblerNames.Add(e));
    }

    /// <summary>
    /// NewValueHasBeenSet is forced to true, so a null passed as newValue still counts as an
    /// explicitly given value.
    /// </summary>
    public AdvancedPropertyChangedEventArgs(AdvancedPropertyChangedEventArgs args, object newValue) : base(args.PropertyName)
    {
        this.Sender = args.Sender;
        this.Path = args.Path;
        this.Bubbler = args.Bubbler;
        this.CollectionArguments = args.CollectionArguments;
        this.OldValue = args.OldValue;
        this.SyncOnlyAttribute = args.SyncOnlyAttribute;
        this.Flags = args.Flags;
        this.NewValue = newValue;
        this.NewValueHasBeenSet = true;
        args.BubblerList.ForEach(e => this.BubblerList.Add(e));
        args.BubblerNames.ForEach(e => this.BubblerNames.Add(e));
    }

    /// <summary>
    /// Example: Path "Name", then GrowTree(owner, "Owner") gives "Owner.Name", then GrowTree(root,
    /// "Car") gives "Car.Owner.Name". The return value is false when the bubbler is already in
    /// BubblerList, meaning the event has come back to an object it already passed; the path and
    /// lists are still extended in that case.
    /// </summary>
    public bool GrowTree(object bubbler, string propertyName, int index = -1)
    {
        var bubblesUp = !this.BubblerList.Contains(bubbler);
        this.Path = $"{propertyName}.{this.Path}";
        this.BubblerList.Add(bubbler);
        this.BubblerNames.Add(propertyName);

        this.SubBubbler = this.Bubbler;
        this.Bubbler = bubbler;
        this.BubblerPropertyName = propertyName;
        return bubblesUp;
    }

    public int TreeSize => this.BubblerList.Count;

    /// <summary>
    /// Out-of-range indexes, including negative ones, yield false with element set to null instead
    /// of throwing.
    /// </summary>
    public bool TryGetTreeElement(int index, out object element)
    {
        if (index < this.BubblerList.Count && index >= 0)
        {
            element = this.BubblerList[index];
            return true;
        }
        element = null;
        return false;
    }
}
