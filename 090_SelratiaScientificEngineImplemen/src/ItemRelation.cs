/*
 * Links an attached item index to a span of parent index and ratio pairs.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct ItemRelation
{
    public int attached_item_index;
    public CApiSpan<ItemRatio> parents;
}
