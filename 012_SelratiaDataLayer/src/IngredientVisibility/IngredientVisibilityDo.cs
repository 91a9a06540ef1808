/*
 * Builds and saves ingredient visibility for each user group of each colorant set. Load without
 * IDs reads every colorant set and every user group, then loads the ingredients of each pair
 * through the per-pair Load and joins the results. It goes one colorant set at a time and reports
 * progress once per pair. Save groups the incoming models by colorant set and then by user group.
 * For each pair it reads the colorant set once, sets visibility on the matching ingredient rows
 * and writes the set back, all through one shared ColorantSetDO.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Biz.Datasets;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Tuples.IngredientVisibility;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;

namespace Selratia.DataLayer.IngredientVisibility
{
    /// <summary>
    /// The helpers keep no state; each call opens and disposes its own data objects.
    /// </summary>
    public static class IngredientVisibilityDo
    {
        /// <summary>
        /// Load all ingredient visibility models
        /// </summary>
        public static List<IngredientVisibilityModel> Load(IProgress<Selratia.Domain.ProgressInformation> progress)
        {
            var groups = GetGroupsWithOidAndName();
            var colorantSets = GetColorantSetsWithOidAndName();


            var result = new List<IngredientVisibilityModel>();

            // Progress runs from 0 to the number of pairs; for example, 3 user groups and 4
            // colorant sets give a max of 12, and the last report in the loop carries counter 12.
            var max = groups.Count*colorantSets.Count;
            var counter = 0;
            // A null progress skips reporting; this first report shows 0 of max before any pair is
            // loaded.
            progress?.Report(new Domain.ProgressInformation(LiteralsResx.LOADING, Selratia.Domain.Constants.ProgressInfoType.Ok, 0, counter, max));
            
            foreach (var colorantSetKeyValue in colorantSets)
            {
                var colorantSetOid = colorantSetKeyValue.Key;
                var colorantSetName = colorantSetKeyValue.Value;

                foreach (var groupKeyValue in groups)
                {
                    var groupOid = groupKeyValue.Key;
                    var groupName = groupKeyValue.Value;
                    
                    counter++;
                    progress?.Report(new Domain.ProgressInformation(LiteralsResx.LOADING, Selratia.Domain.Constants.ProgressInfoType.Ok, 0, counter, max));
                    
                    // The group OID is passed both as the group and as the ingredient visibility
                    // group.
                    var iv = Load(colorantSetOid, colorantSetName, groupOid, groupName, groupOid);
                    result.AddRange(iv);
                }
            }

            return result;
        }
        
        /// <summary>
        /// Read ingredients from the database of one colorant set and one group into transport models.
        /// </summary>
        public static List<IngredientVisibilityModel> Load(Guid colorantSetOid, string colorantSetName, Guid groupOid, string groupName, Guid ingredientVisibilityGroupOid)
        {
            var data = new ColorantSetDS();
            using (var colorantSetDo = new ColorantSetDO())
            {
                colorantSetDo.GetColorantSet(data, colorantSetOid, groupOid, ingredientVisibilityGroupOid);
            }

            var result = new List<IngredientVisibilityModel>();
            // Each ingredient row filled in by the read yields one model.
            foreach (var ingredient in data.Ingredient)
            {
                // Visibility is true only when the row's user group visibility is Visible; null
                // product codes and display colours become empty strings.
                result.Add(new IngredientVisibilityModel(
                    groupOid,
                    colorantSetOid,
                    groupName,
                    colorantSetName,
                    ingredient.GetIngredientTypeOrDefault(),
                    ingredient.GetColorGroupOrDefault(),
                    ingredient.Name,
                    ingredient.Oid,
                    ingredient.IsProductCodeNull() ? "" : ingredient.ProductCode,
                    ingredient.GetIngredientUserGroupVisibilityOrDefault() == Selratia.Domain.Constants.IngredientUserGroupVisibility.Visible,
                    ingredient.GetApprovedOrDefault(),
                    ingredient.IsDisplayColorOverWhiteBlackNull() ? "" : ingredient.DisplayColorOverWhiteBlack
                ));

            }
            return result;
        }

        /// <summary>
        /// Returns key=>value colorant set Oid => colorant set name.
        /// </summary>
        public static Dictionary<Guid, string> GetColorantSetsWithOidAndName()
        {
            var result = new Dictionary<Guid, string>();

            using (var colorantSetDo = new ColorantSetDO())
            {
                var ds = new ColorantSetListDS();
                colorantSetDo.GetColorantSetList(ds);
                
                foreach (var colibriColorantSetRow in ds.ColorantSet)
                {
                    // Add throws if two rows share a colorant set OID, so the list must hold
                    // unique OIDs.
                    result.Add(colibriColorantSetRow.ColorantSet_OID, colibriColorantSetRow.Name);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns key=>value user group Oid => user group Name.
        /// </summary>
        public static Dictionary<Guid, string> GetGroupsWithOidAndName()
        {
            var result = new Dictionary<Guid, string>();

            using (var ugDo = new UserGroupDO())
            {
                var ds = new UserGroupDS();
                ugDo.GetUserGroups(ds);
                
                foreach (var row in ds.ColibriUserGroup)
                {
                    // As with colorant sets, a repeated user group OID makes Add throw.
                    result.Add(row.ColibriUserGroup_OID, row.Name);
                }
            }

            return result;
        }

        /// <summary>
        /// The ColorantSetOid, UserGroupOid, IngredientOid and Visibility of each model drive the
        /// update; ingredients not found in their set are logged and skipped rather than failing
        /// the save.
        /// </summary>
        public static void Save(List<IngredientVisibilitySaveModel> ingredientVisibilityModelList)
        {
            using (var colorantSetDo = new ColorantSetDO())
            {
                foreach (var colorantSetGroup in ingredientVisibilityModelList.GroupBy(i => i.ColorantSetOid))
                {
                    var colorantSetOid = colorantSetGroup.Key;

                    // Each colorant set and user group pair gets one read and one save, however
                    // many models it holds; for example, five models spread over two groups of one
                    // set cause two reads and two saves.
                    foreach (var groupGroup in colorantSetGroup.GroupBy(i => i.UserGroupOid))
                    {
                        // Read the color set
                        var ds = new ColorantSetDS();
                        var userGroupOid = groupGroup.Key;
                        // The user group OID also serves as the ingredient visibility group, as in
                        // Load.
                        colorantSetDo.GetColorantSet(ds, colorantSetOid, userGroupOid, userGroupOid);

                        // Update ingredient visibility in this set
                        foreach (var ingredientVisibilityModel in groupGroup)
                        {
                            var ingredientOid = ingredientVisibilityModel.IngredientOid;
                            var ingredientRow = ds.Ingredient.FindByIngredient_OID(ingredientOid);

                            // A missing ingredient is skipped, and the set is still saved
                            // afterwards even if nothing in it changed.
                            if (ingredientRow == null)
                            {
                                ServiceLocator.ObjectFactory.Create<IColibriLogger>().WarnFormat("Could not find ingredient '{0}' on colorant set '{1}'. Cannot save.", ingredientOid, colorantSetOid);
                                continue;
                            }
                            
                            // The boolean is stored as the integer value of the Visible or Hidden
                            // type enum.
                            ingredientRow.Visibility = (int) (ingredientVisibilityModel.Visibility ? Selratia.Domain.Constants.IngredientUserGroupVisibility.Visible.TypeEnum : Selratia.Domain.Constants.IngredientUserGroupVisibility.Hidden.TypeEnum);
                        }

                        // Save the updated set
                        colorantSetDo.SaveColorantSet(ds);
                    }
                }
            }
        }
    }
}
