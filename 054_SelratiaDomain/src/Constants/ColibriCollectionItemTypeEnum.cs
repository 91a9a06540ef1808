/*
 * Collection item types with explicit values from 0 to 10. Declaration order doesn't matter, but
 * changing a number changes the value each item type maps to.
 */
namespace Selratia.Domain.Constants
{
    public enum SelratiaCollectionItemTypeEnum
    {
        StandardItem = 0,
        StandardFolderItem = 1,
        ResultFolderItem = 2,
        CatalogFolderItem = 3,
        CatalogItem = 4,
        ResultItem = 5,
        QcJobItem = 6,
        IngredientItem = 7,
        ColorGroupItem = 8,
        ColorQualityItem = 9,
        ColorChartItem = 10
    }
}
