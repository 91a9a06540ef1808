using Newtonsoft.Json;
using System.Collections;

namespace ObriLin.Core.Notification;

/// <summary>
/// EventArgs for collection property changes of a <see cref="RamphastosViewModel"/>.
/// This event is triggered once a <i>non-internal</i> anticipated collection property event is triggered.<i>Non-internal</i> events are collection events which were not triggered by Ramphastos internal routines.
/// <para>
/// This can either be an anticipated <see cref="CollectionActionAdd"/>, <see cref="CollectionActionDelete"/>, <see cref="CollectionActionChange"/>, <see cref="CollectionActionReset"/>
/// or an <i>incoming</i> event triggered by Ramphastos.
/// </para>
/// </summary>
public class CollectionPropertyChangedArguments
{
    /// <summary>
    /// This action denotes the collection was modified by adding new elements, either <i>replacing</i> new elements at another spot
    /// or by adding new elements after/before other elements.
    /// </summary>
    public const string CollectionActionAdd = "Add";

    /// <summary>
    /// This action denotes that an element has been changed <b>in-place</b>, without affecting any element locations in the collection.
    /// </summary>
    public const string CollectionActionChange = "Change";

    /// <summary>
    /// This action denotes that the collection was modified by deleting elements. The entire collection didn't necessarily change.
    /// </summary>
    public const string CollectionActionDelete = "Delete";

    /// <summary>
    /// This action denotes that the entire collection has been modified.
    /// </summary>
    public const string CollectionActionReset = "Reset";

    /// <summary>
    /// The <see cref="ViewModelRamphastosPath"/> of the ViewModel the collection belongs to.
    /// </summary>
    [JsonProperty]
    public string ViewModelRamphastosPath { get; private set; }

    /// <summary>
    /// The PropertyName of the ViewModel the collection is bound to
    /// </summary>
    public string PropertyName;

    /// <summary>
    /// The elements to be modified
    /// </summary>
    public IList Elements;

    /// <summary>
    /// The indices denoting where in the collection elements will be modified. The count of elements in the <i>Indexes</i> is expected to be the same as
    /// the <i>Elements</i> count.
    /// </summary>
    public IList Indexes;

    /// <summary>
    /// The collection action which describes what type of change was made to the collection (f. e. if it's a reset or an element that was added).
    /// </summary>
    [JsonProperty]
    public string Action { get; private set; }

    /// <summary>
    /// Private, so instances are only built by the factory methods, each of which fixes the Action.
    /// </summary>
    private CollectionPropertyChangedArguments() { }

    public static CollectionPropertyChangedArguments CreateArgumentsForAdd(RamphastosViewModel ramphastosViewModel, string propertyName, IList addedElements, IList indexes)
    {
        return new CollectionPropertyChangedArguments
        {
            ViewModelRamphastosPath = ramphastosViewModel.RamphastosPath,
            PropertyName = propertyName,
            Elements = addedElements,
            Indexes = indexes,
            Action = CollectionActionAdd
        };
    }

    public static CollectionPropertyChangedArguments CreateArgumentsForChange(RamphastosViewModel ramphastosViewModel, string propertyName, IList changedItems, IList indexes)
    {
        return new CollectionPropertyChangedArguments
        {
            ViewModelRamphastosPath = ramphastosViewModel.RamphastosPath,
            PropertyName = propertyName,
            Elements = changedItems,
            Indexes = indexes,
            Action = CollectionActionChange
        };
    }

    public static CollectionPropertyChangedArguments CreateArgumentsForDelete(RamphastosViewModel ramphastosViewModel, string propertyName, IList deletedItems, IList indexes)
    {
        return new CollectionPropertyChangedArguments
        {
            ViewModelRamphastosPath = ramphastosViewModel.RamphastosPath,
            PropertyName = propertyName,
            Elements = deletedItems,
            Indexes = indexes,
            Action = CollectionActionDelete
        };
    }

    /// <summary>
    /// A reset carries no elements or indexes; both stay null, so consumers must not enumerate
    /// them.
    /// </summary>
    public static CollectionPropertyChangedArguments CreateArgumentsForClear(RamphastosViewModel ramphastosViewModel, string propertyName)
    {
        return new CollectionPropertyChangedArguments
        {
            ViewModelRamphastosPath = ramphastosViewModel.RamphastosPath,
            PropertyName = propertyName,
            Action = CollectionActionReset
        };
    }
}
