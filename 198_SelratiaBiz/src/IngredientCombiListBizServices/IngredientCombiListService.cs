/*
 * Builds and maintains ingredient combination lists for a colorant set. Each list holds
 * color-group combinations and explicit ingredient combinations, stored as collections of typed
 * items. The methods that change a list (creating an exclude list, adding combinations, importing)
 * finish by stamping the list's modification date through the claims principal provider.
 * ExpandCombinations turns a list into concrete sets of ingredient oids: color-group combinations
 * are resolved against the set's ingredients grouped by color group, and explicit ingredient
 * combinations are copied as stored. The service also converts lists to and from a data transfer
 * model, builds a display preview, and reports unsaved changes from the entities' tracking states.
 */
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Collection;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation.Numerics;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Biz.IngredientCombiListBizServices
{
    public class IngredientCombiListService : IIngredientCombiListService
    {
        /// <summary>
        /// Used only for debug output while color-group combinations are expanded.
        /// </summary>
        private readonly IColibriLoggerSingleton log;
        /// <summary>
        /// Supplies the Cartesian product for two-group combinations in
        /// GetIngredientCombiFromColorGroupCombi.
        /// </summary>
        private readonly ISetOperations setTheoryOperations;
        /// <summary>
        /// Handed to each list's UpdateModificationDate whenever this service changes a list.
        /// </summary>
        private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;

        public IngredientCombiListService(
            IColibriLoggerSingleton log,
            ISetOperations setTheoryOperations,
            IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
        {
            this.log = log;
            this.setTheoryOperations = setTheoryOperations;
            this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
        }

        /// <summary>
        /// Returns a new exclude list bound to the given colorant set, with its modification date
        /// stamped. It is not added to any collection here, so the caller must attach it.
        /// </summary>
        public IngredientCombiList CreateExcludeList(Guid colorantSetOid, string name)
        {
            IngredientCombiList ingredientCombiList = new IngredientCombiList();
            ingredientCombiList.ColorantSetOid = colorantSetOid;
            ingredientCombiList.Name = name;
            ingredientCombiList.ListType = IngredientCombiListType.ExcludeList;
            UpdateModificationDate(ingredientCombiList);
            return ingredientCombiList;
        }

        /// <summary>
        /// Expands the Combinations (of ColorGroups and Ingredients) from the IngredientCombiLists to a
        /// list of lists of ingredient-oids.
        /// </summary>
        /// <param name="ingredientCombiList">List of ColorGroupCombis and IngredientCombis</param>
        /// <param name="ingredients">All Ingredients from ColorantSet</param>
        /// <returns>The generated combinations</returns>
        public List<LinkedList<Guid>> ExpandCombinations(
            IngredientCombiList ingredientCombiList,
            IEnumerable<IReadOnlyCommonIngredient> ingredients)
        {
            // Color-group expansions come first in the result, followed by the explicit ingredient
            // combinations in their stored order. Nothing removes duplicates between the two
            // parts.
            List<LinkedList<Guid>> expandedCombinations = new List<LinkedList<Guid>>();

            // Create the Dictionary, that maps the ColorGroup to a collection of it's Ingredients.
            var ingredientsPerColorGroup = CreateIngredientsPerColorGroup(ingredients);

            // Expand the ColorGroupCombis
            foreach (var colorGroupColibriCollection in ingredientCombiList.ColorGroupCombis)
            {
                // Throws if any item in this combination is not a color-group item, or if its oid
                // cannot be parsed as a color group.
                LinkedList<ColorGroupTypeSafe> colorGroupCombinations = GetColorGroupCombinations(
                    colorGroupColibriCollection);

                // A combination that includes a color group with no ingredients in the set
                // contributes nothing here instead of failing.
                var ingredientCombiFromColorGroupCombi = GetIngredientCombiFromColorGroupCombi(
                    ingredientsPerColorGroup,
                    colorGroupCombinations);
                expandedCombinations.AddRange(ingredientCombiFromColorGroupCombi);
            }

            // Add the IngredientCombis
            foreach (ColibriCollection ingredientColibriCollection in ingredientCombiList.IngredientCombis)
            {
                LinkedList<Guid> expandedCombi = new LinkedList<Guid>();

                // An empty ingredient combination aborts the whole expansion with an exception, so
                // no partial result is returned.
                if (ingredientColibriCollection.ColibriCollectionItems.Count == 0)
                {
                    throw new Exception("No items in this IngredientCombi!");
                }

                foreach (ColibriCollectionItem colibriItem in ingredientColibriCollection.ColibriCollectionItems)
                {
                    // Items are checked one by one, so a mixed combination fails at its first item
                    // that is not an ingredient.
                    if (colibriItem.ItemType != SelratiaCollectionItemTypeEnum.IngredientItem)
                    {
                        throw new Exception("Wrong ItemType. We only allow IngredientItem here.");
                    }
                    // Oids are taken as stored and in order, without checking that they occur in
                    // the ingredients passed in.
                    expandedCombi.AddLast(colibriItem.ItemOid);
                }

                if (expandedCombi.Count > 0)
                {
                    expandedCombinations.Add(expandedCombi);
                }
            }

            return expandedCombinations;
        }

        /// <summary>
        /// Wraps the groups, in input order, as color-group items in a new collection and appends
        /// it. Nothing compares it with existing combinations, so adding the same groups twice
        /// stores two entries.
        /// </summary>
        public void AddColorGroupCombination(
            IngredientCombiList ingredientCombiList,
            IEnumerable<ColorGroupTypeSafe> colorGroupCombination)
        {
            ColibriCollection colorGroupCombi = new ColibriCollection();

            var colorGroupItems = this.CreateColorGroupItems(colorGroupCombination);
            colorGroupCombi.AddColibriCollectionItems(colorGroupItems);

            ingredientCombiList.ColorGroupCombis.Add(colorGroupCombi);
            UpdateModificationDate(ingredientCombiList);
        }

        /// <summary>
        /// Wraps the ingredients, in input order, as ingredient items in a new collection and
        /// appends it. As with color groups, duplicates of existing combinations are not detected.
        /// </summary>
        public void AddIngredientCombination(
            IngredientCombiList ingredientCombiList,
            IEnumerable<IReadOnlyCommonIngredient> ingredientCombination)
        {
            IList<ColibriCollectionItem> ingredientItems = CreateIngredientItems(ingredientCombination);

            ColibriCollection ingredientCombi = new ColibriCollection();
            ingredientCombi.AddColibriCollectionItems(ingredientItems);

            ingredientCombiList.IngredientCombis.Add(ingredientCombi);
            UpdateModificationDate(ingredientCombiList);
        }

        /// <summary>
        /// A pending deletion counts as a change before any list is inspected, so after a removal
        /// this reports true even if every remaining list is unchanged.
        /// </summary>
        public bool HasUnsavedChanges(ManualTrackingCollection<IngredientCombiList> ingredientCombiLists)
        {
            if (ingredientCombiLists.GetDeletedEntities().Count > 0)
            {
                return true;
            }

            foreach (IngredientCombiList item in ingredientCombiLists)
            {
                if (this.HasUnsavedChanges(item))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks items with Check.ArgumentNullCheck before use, then turns each list into one
        /// model, in input order.
        /// </summary>
        public IngredientCombiListDataTransferContainerModel ToImportExportModel(IList<IngredientCombiList> items)
        {
            Check.ArgumentNullCheck(items, nameof(items), nameof(ToImportExportModel));

            List<IngredientCombiListDataTransferModel> models = new List<IngredientCombiListDataTransferModel>();
            foreach (var icl in items)
            {
                models.Add(this.ToImportExportModelInternal(icl));
            }

            IngredientCombiListDataTransferContainerModel container = new IngredientCombiListDataTransferContainerModel();
            container.Models.AddRange(models);
            return container;
        }

        /// <summary>
        /// Wraps the single list in an array, so the result is a container holding exactly one
        /// model.
        /// </summary>
        public IngredientCombiListDataTransferContainerModel ToImportExportModel(IngredientCombiList icl)
        {
            return ToImportExportModel(new IngredientCombiList[] { icl });
        }

        /// <summary>
        /// Only oids are exported. Each combination keeps its own oid and the oids of its items,
        /// while item names, color previews and item types are dropped, so an import must rebuild
        /// them from the colorant set and the color-group lookup.
        /// </summary>
        private IngredientCombiListDataTransferModel ToImportExportModelInternal(IngredientCombiList icl)
        {
            IngredientCombiListDataTransferModel iclDataTransfer = new IngredientCombiListDataTransferModel();
            iclDataTransfer.Name = icl.Name;
            iclDataTransfer.Oid = icl.Oid;
            iclDataTransfer.ListTypeEnum = icl.ListTypeEnum;
            iclDataTransfer.ColorantSetOid = icl.ColorantSetOid;
            iclDataTransfer.ColorGroupCombis = new List<Combi>();

            foreach (ColibriCollection combiCollection in icl.ColorGroupCombis)
            {
                Combi combiContainer = new Combi();
                combiContainer.Oid = combiCollection.Oid;
                combiContainer.ItemOids = combiCollection.ColibriCollectionItems.Select(i => i.ItemOid).ToList();
                iclDataTransfer.ColorGroupCombis.Add(combiContainer);
            }

            iclDataTransfer.IngredientCombis = new List<Combi>();
            foreach (ColibriCollection combiCollection in icl.IngredientCombis)
            {
                Combi combiContainer = new Combi();
                combiContainer.Oid = combiCollection.Oid;
                combiContainer.ItemOids = combiCollection.ColibriCollectionItems.Select(i => i.ItemOid).ToList();
                iclDataTransfer.IngredientCombis.Add(combiContainer);
            }

            return iclDataTransfer;
        }

        /// <summary>
        /// Rebuilds a list from an exported model, taking the list's oid, name, type and
        /// ColorantSetOid from the model; the colorantSet argument serves only to resolve
        /// ingredient oids into ingredients. The Combi.Oid values in the model are not read,
        /// because each combination is recreated through the Add methods, which also restamp the
        /// modification date.
        /// </summary>
        public IngredientCombiList FromImportExportModel(
            IngredientCombiListDataTransferModel icl,
            ColorantSet colorantSet)
        {
            IngredientCombiList ingredientCombiListWithNewColorantSet = new IngredientCombiList();
            ingredientCombiListWithNewColorantSet.Name = icl.Name;
            ingredientCombiListWithNewColorantSet.Oid = icl.Oid;
            ingredientCombiListWithNewColorantSet.ListTypeEnum = icl.ListTypeEnum;
            // ListType is derived from the imported enum, so both type properties on the new list
            // agree.
            ingredientCombiListWithNewColorantSet.ListType = IngredientCombiListType.FromEnum(icl.ListTypeEnum);
            ingredientCombiListWithNewColorantSet.ColorantSetOid = icl.ColorantSetOid;

            // Collects the set's ingredients once; each oid lookup below then searches this list
            // linearly.
            List<Ingredient> ingredients = new List<Ingredient>();
            foreach (var cs_ingr in colorantSet.ColorantSetIngredient)
            {
                ingredients.Add(cs_ingr.Ingredient);
            }

            foreach (Combi combiContainer in icl.IngredientCombis)
            {
                var ingredientList = new List<Ingredient>();

                foreach (Guid itemOid in combiContainer.ItemOids)
                {
                    Ingredient ingredient = ingredients.FirstOrDefault(i => i.Oid == itemOid);
                    // An ingredient oid missing from the set aborts the whole import with an
                    // ImportException naming the set, and no partial list is returned.
                    if (ingredient == null)
                    {
                        throw new ImportException($"Ingredient {itemOid} was not found in ColorantSet {colorantSet.Name}");
                    }
                    ingredientList.Add(ingredient);
                }

                AddIngredientCombination(ingredientCombiListWithNewColorantSet, ingredientList);
            }

            // Color-group combinations are added after the ingredient combinations. Their oids go
            // through ColorGroupTypeSafe.FromGuid and are not checked against the colorant set.
            foreach (Combi combiContainer in icl.ColorGroupCombis)
            {
                var colorGroupList = new List<ColorGroupTypeSafe>();

                foreach (Guid item in combiContainer.ItemOids)
                {
                    colorGroupList.Add(ColorGroupTypeSafe.FromGuid(item));
                }

                AddColorGroupCombination(ingredientCombiListWithNewColorantSet, colorGroupList);
            }

            return ingredientCombiListWithNewColorantSet;
        }

        /// <summary>
        /// Reports a change as soon as the list itself, any combination collection, or any item
        /// inside one is not Unchanged. Checking stops at the first such entity.
        /// </summary>
        public bool HasUnsavedChanges(IngredientCombiList ingredientCombiList)
        {
            if (ingredientCombiList.TrackingState != TrackingState.Unchanged)
            {
                return true;
            }

            foreach (var c in ingredientCombiList.ColorGroupCombis)
            {
                if (c.TrackingState != TrackingState.Unchanged)
                {
                    return true;
                }

                foreach (var ci in c.ColibriCollectionItems)
                {
                    if (ci.TrackingState != TrackingState.Unchanged)
                    {
                        return true;
                    }
                }
            }

            foreach (var c in ingredientCombiList.IngredientCombis)
            {
                if (c.TrackingState != TrackingState.Unchanged)
                {
                    return true;
                }

                foreach (var ci in c.ColibriCollectionItems)
                {
                    if (ci.TrackingState != TrackingState.Unchanged)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The display strings are built from the item names stored on the combinations, not from
        /// the current ingredients.
        /// </summary>
        public IngredientCombiListPreview CreateIngredientCombiListPreview(
            IngredientCombiList ingredientCombiList,
            string colorantSetName)
        {
            IngredientCombiListPreview preview = new IngredientCombiListPreview()
            {
                Oid = ingredientCombiList.Oid,
                Name = ingredientCombiList.Name,
                ColorantSetName = colorantSetName,
                ColorGroupCombisString = CreateColorGroupCombiDisplayString(ingredientCombiList),
                IngredientCombisString = CreateIngredientCombiDisplayString(ingredientCombiList),
                ModificationDate = ingredientCombiList.ModificationDate
            };

            return preview;
        }

        /// <summary>
        /// Names are sorted within each combination, and the joined combinations are sorted again,
        /// so the text does not depend on insertion order. For example, combinations {Red, Blue}
        /// and {Green} give "Blue, Red / Green".
        /// </summary>
        private string CreateColorGroupCombiDisplayString(IngredientCombiList ingredientCombiList)
        {
            var colorGroupCombisNames = new List<string>();

            foreach (var colorGroupCombi in ingredientCombiList.ColorGroupCombis)
            {
                var colorGroupItemsNames = new List<string>();
                foreach (var colorGroupItems in colorGroupCombi.ColibriCollectionItems)
                {
                    colorGroupItemsNames.Add(colorGroupItems.Name);
                }
                colorGroupItemsNames.Sort();
                colorGroupCombisNames.Add(String.Join(", ", colorGroupItemsNames));
            }
            colorGroupCombisNames.Sort();
            return String.Join(" / ", colorGroupCombisNames);
        }

        /// <summary>
        /// Uses the same scheme as the color-group text; a list with no ingredient combinations
        /// yields an empty string.
        /// </summary>
        private string CreateIngredientCombiDisplayString(IngredientCombiList ingredientCombiList)
        {
            var ingredientCombisNames = new List<string>();

            foreach (var ingredientCombi in ingredientCombiList.IngredientCombis)
            {
                var ingredientItemsNames = new List<string>();
                foreach (var ingredientItems in ingredientCombi.ColibriCollectionItems)
                {
                    ingredientItemsNames.Add(ingredientItems.Name);
                }
                ingredientItemsNames.Sort();
                ingredientCombisNames.Add(String.Join(", ", ingredientItemsNames));
            }
            ingredientCombisNames.Sort();
            return String.Join(" / ", ingredientCombisNames);
        }

        /// <summary>
        /// Name and color preview are copied when the item is created, so the preview keeps the
        /// name the ingredient had at that moment. The IngredientItem type set here is what
        /// ExpandCombinations requires when it reads the combination back.
        /// </summary>
        private IList<ColibriCollectionItem> CreateIngredientItems(IEnumerable<IReadOnlyCommonIngredient> ingredientCombination)
        {
            IList<ColibriCollectionItem> ingredientItems = new List<ColibriCollectionItem>();
            foreach (IReadOnlyCommonIngredient ingredient in ingredientCombination)
            {
                ColibriCollectionItem ingredientItem = new ColibriCollectionItem();
                ingredientItem.ColorPreview = ingredient.GetDisplayColorOverWhiteBlack();
                ingredientItem.ItemType = SelratiaCollectionItemType.IngredientItem.Type;
                ingredientItem.Info = "";
                ingredientItem.ItemOid = ingredient.Oid;
                ingredientItem.Name = ingredient.GetName();
                ingredientItems.Add(ingredientItem);
            }
            return ingredientItems;
        }

        /// <summary>
        /// Stores each group's GroupOid as the item oid, which GetColorGroupCombinations later
        /// parses back with ColorGroupTypeSafe.FromGuid.
        /// </summary>
        private List<ColibriCollectionItem> CreateColorGroupItems(
            IEnumerable<ColorGroupTypeSafe> colorGroupCombination)
        {
            List<ColibriCollectionItem> colorGroupItems = new List<ColibriCollectionItem>();

            foreach (var colorGroupCombi in colorGroupCombination)
            {
                ColibriCollectionItem colorGroupItem = new ColibriCollectionItem();
                colorGroupItem.ColorPreview = colorGroupCombi.ColorPreview;
                colorGroupItem.ItemType = SelratiaCollectionItemType.ColorGroupItem.Type;
                colorGroupItem.Info = "";
                colorGroupItem.ItemOid = colorGroupCombi.GroupOid;
                colorGroupItem.Name = colorGroupCombi.DisplayString;
                colorGroupItems.Add(colorGroupItem);
            }

            return colorGroupItems;
        }

        /// <summary>
        /// Converts a stored color-group combination back into typed color groups, keeping the item
        /// order.
        /// </summary>
        private static LinkedList<ColorGroupTypeSafe> GetColorGroupCombinations(ColibriCollection colorGroupColibriCollection)
        {
            var colorGroupCombinations = new LinkedList<ColorGroupTypeSafe>();
            foreach (ColibriCollectionItem colibriItem in colorGroupColibriCollection.ColibriCollectionItems)
            {
                if (colibriItem.ItemType != SelratiaCollectionItemTypeEnum.ColorGroupItem)
                {
                    throw new ArgumentException("Wrong ItemType - we only allow ColorGroupItem here.");
                }

                ColorGroupTypeSafe colorGroupType;
                try
                {
                    colorGroupType = ColorGroupTypeSafe.FromGuid(colibriItem.ItemOid);
                }
                catch (Exception e)
                {
                    // The original exception is folded into the message text, not attached as
                    // InnerException.
                    throw new Exception("Could not parse ColorGroup! " + e);
                }
                colorGroupCombinations.AddLast(colorGroupType);
            }

            return colorGroupCombinations;
        }

        /// <summary>
        /// Groups ingredient oids by color group, in input order; an ingredient repeated in the
        /// input is listed twice under its group. A group with no ingredients never gets a key,
        /// which is how GetIngredientCombiFromColorGroupCombi detects it.
        /// </summary>
        private static Dictionary<ColorGroupTypeSafe, List<Guid>> CreateIngredientsPerColorGroup(IEnumerable<IReadOnlyCommonIngredient> ingredients)
        {
            Dictionary<ColorGroupTypeSafe, List<Guid>> ingredientsPerColorGroup = new Dictionary<ColorGroupTypeSafe, List<Guid>>();

            foreach (var ingredient in ingredients)
            {
                var colorGroup = ingredient.ColorGroupTypeSafe;
                if (!ingredientsPerColorGroup.ContainsKey(colorGroup))
                {
                    ingredientsPerColorGroup.Add(colorGroup, new List<Guid>());
                }
                ingredientsPerColorGroup[colorGroup].Add(ingredient.Oid);
            }

            return ingredientsPerColorGroup;
        }

        /// <summary>
        /// Turns one color-group combination into ingredient combinations. The lookup runs before
        /// the size checks, so a combination with an unknown group returns an empty list whatever
        /// its size, and only fully resolved combinations reach the checks below.
        /// </summary>
        private List<LinkedList<Guid>> GetIngredientCombiFromColorGroupCombi(
           IReadOnlyDictionary<ColorGroupTypeSafe, List<Guid>> ingredientsPerColorGroup,
           LinkedList<ColorGroupTypeSafe> colorGroupCombi)
        {
            LinkedList<List<Guid>> expandedIngredientCombis = new LinkedList<List<Guid>>();
            foreach (ColorGroupTypeSafe colorGroupColibriItem in colorGroupCombi)
            {
                List<Guid> ingredientsOfColorGroup;
                if (!ingredientsPerColorGroup.TryGetValue(colorGroupColibriItem, out ingredientsOfColorGroup))
                {
                    log.DebugFormat("Could not find any ingredients for this ColorGroup '{0}' ({1}).", colorGroupColibriItem.DisplayString, colorGroupColibriItem.Group);
                    return new List<LinkedList<Guid>>();
                }
                expandedIngredientCombis.AddLast(ingredientsOfColorGroup);
            }

            // Only an empty combination, for which the loop above never ran, reaches this check
            // with zero groups.
            if (colorGroupCombi.Count == 0)
            {
                throw new ArgumentException("No ColorGroups...");
            }

            // A single group yields the whole group as one combination, followed by each of its
            // ingredients alone. A group with ingredients A and B gives [A, B], [A], [B].
            if (colorGroupCombi.Count == 1)
            {
                var result = new List<LinkedList<Guid>>();

                result.Add(new LinkedList<Guid>(expandedIngredientCombis.First.Value));

                foreach (var id in expandedIngredientCombis.First.Value)
                {
                    var ll = new LinkedList<Guid>();
                    ll.AddLast(id);
                    result.Add(ll);
                }

                return result;
            }

            // Two groups yield one ordered pair for each element of the product of their
            // ingredient lists.
            if (colorGroupCombi.Count == 2)
            {
                var first = expandedIngredientCombis.First;
                var second = first.Next;
                if (second == null)
                {
                    throw new ArgumentException("No second element in linked-list.");
                }

                var cart = setTheoryOperations.CartesianProduct(first.Value, second.Value);

                foreach (Tuple<Guid, Guid> t in cart)
                {
                    log.Debug(t.Item1.ToString() + "; " + t.Item2.ToString());
                }

                var l = new List<LinkedList<Guid>>();
                foreach (Tuple<Guid, Guid> t in cart)
                {
                    // A pair holding the same ingredient twice is skipped. This happens when the
                    // two groups share ingredients: if the product lists all pairs, the same group
                    // {A, B} listed twice keeps only (A, B) and (B, A).
                    if (t.Item1 == t.Item2) { continue; }
                    var r = new LinkedList<Guid>();
                    r.AddLast(t.Item1);
                    r.AddLast(t.Item2);
                    l.Add(r);
                }

                return l;
            }

            throw new NotImplementedException("Not implemented yet for more than 2 ColorGroup-Combinations.");
        }

        #region Api

        /// <summary>
        /// Called by every method here that changes a list, so each change stamps the modification
        /// date through the claims principal provider.
        /// </summary>
        private void UpdateModificationDate(IngredientCombiList ingredientCombiList)
        {
            ingredientCombiList.UpdateModificationDate(this.colibriClaimsPrincipalProvider);
        }

        #endregion
    }
}
