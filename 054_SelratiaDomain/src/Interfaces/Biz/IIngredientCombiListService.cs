/*
 * Declares work on ingredient combination lists tied to a colorant set: creating an exclude list
 * from a colorant set Guid and a name, adding color group or ingredient combinations, expanding a
 * list against ingredients into lists of ingredient Guids, checking unsaved changes for one list
 * or a tracked collection, converting to and from an import/export model, and building a preview
 * with a colorant set name.
 */
using System.Collections.Generic;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Domain.Interfaces.Biz;

public interface IIngredientCombiListService
{
    IngredientCombiList CreateExcludeList(Guid colorantSetOid, string name);

    List<LinkedList<Guid>> ExpandCombinations(
        IngredientCombiList ingredientCombiList,
        IEnumerable<IReadOnlyCommonIngredient> ingredients);

    void AddColorGroupCombination(
        IngredientCombiList ingredientCombiList,
        IEnumerable<ColorGroupTypeSafe> colorGroupCombination);

    void AddIngredientCombination(
        IngredientCombiList ingredientCombiList,
        IEnumerable<IReadOnlyCommonIngredient> ingredientCombination);

    bool HasUnsavedChanges(IngredientCombiList ingredientCombiList);
    bool HasUnsavedChanges(ManualTrackingCollection<IngredientCombiList> ingredientCombiLists);

    IngredientCombiListDataTransferContainerModel
        ToImportExportModel(IngredientCombiList icl);

    IngredientCombiListDataTransferContainerModel
        ToImportExportModel(IList<IngredientCombiList> items);

    /// <summary>
    /// Import needs the target ColorantSet passed in, while export takes only the lists.
    /// </summary>
    IngredientCombiList FromImportExportModel(
        IngredientCombiListDataTransferModel icl, ColorantSet colorantSet);

    IngredientCombiListPreview CreateIngredientCombiListPreview(IngredientCombiList ingredientCombiList,
        string colorantSetName);
}
