namespace Selratia.Domain.Extensions;

public static class HashSetExtensions
{
    /// <summary>
    /// Divides the contents of this hash set in the given number of parts. If the given hashset has 60 items and is divided into 6 parts, each part will have 10 items.
    /// </summary>
    public static IList<HashSet<T>> Divide<T>(this HashSet<T> hashset, int divisions)
    {
        if (hashset == null)
    {
        throw new ArgumentNullException();
    }

    if (divisions <= 0)
    {
        throw new ArgumentOutOfRangeException();
    }

    // At least divisions + 1 items are required; a count equal to divisions also throws.
    if (hashset.Count <= divisions)
    {
        throw new InvalidOperationException($"The hashset has too few items to divide into {divisions} parts");
    }

    var result = new HashSet<T>[divisions];
    for (var i = 0; i < divisions; i++)
    {
        result[i] = new HashSet<T>();
    }

    // Base part size. The remainder gives how many leading parts take one extra item. For example,
    // 62 items into 6 parts gives 10 and 2, so the parts hold 11, 11, 10, 10, 10, 10.
    var itemsOfLargerParts = hashset.Count / divisions;
    var partsWithExtraItem = hashset.Count % divisions;

    var setItemCount = 0;

    var k = 0;
    foreach (var item in hashset)
    {
        result[k].Add(item);
        setItemCount += 1;

        // If we have placed an adequate amount of items into the array index, go to the next index
        if (setItemCount >= itemsOfLargerParts)
        {
            // The first partsWithExtraItem parts take one item more than the remaining parts.
            if (k >= partsWithExtraItem || setItemCount != itemsOfLargerParts)
            {
                // A leading part moves on only after its extra item, when the count reaches base +
                // 1. Later parts move on at exactly the base count.
                ++k;
                setItemCount = 0;
            }
        }
    }

    // The list is read-only, but the sets inside it can still be changed. Which items land in
    // which part follows the set's enumeration order.
    return Array.AsReadOnly(result);
    }
}
