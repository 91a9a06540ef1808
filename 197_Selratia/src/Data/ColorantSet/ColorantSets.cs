/*
 * Loads colorant set data into typed datasets through a short-lived ColorantSetDO adapter per
 * call, wraps them in ColorantSetBO objects whose formulation type is taken from the first
 * ColorantSet row, and writes changes back. Most save paths stamp ModificationDate on added or
 * modified ingredient rows before writing. CloneColorantSet loads a set for the current user,
 * gives it new identifiers, and saves it under a new name and folder. It then copies the
 * expert-system links and can also copy calibration samples by mapping old ingredient and sample
 * OIDs to the new ones.
 */
using System;
using Selratia.BusinessObject;
using Selratia.DataLayer;
using Selratia.Biz.Datasets;

using Selratia.Framework.SequentialGuids;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Constants;
using Selratia.Domain.Extensions;
using System.Security.Claims;
using System.Threading;
using System.Collections.Generic;

using Selratia.Data.Recipe;
using Selratia.Persistence.SqlServer.Legacy;

namespace Selratia.Data.ColorantSet
{
    public static class ColorantSets
    {
        /// <summary>
        /// Each reader creates a fresh dataset, fills it through an adapter that the using
        /// declaration disposes when the method ends, and returns the filled dataset.
        /// </summary>
        public static ColorantSetListDS GetColorantSetList()
        {
            var colorantSetListDs = new ColorantSetListDS();
            using var adapter = new ColorantSetDO();
            adapter.GetColorantSetList(colorantSetListDs);
            return colorantSetListDs;
        }

        public static ColorantSetListDS GetColorantSetListByFolder(Guid folderOid)
        {
            var colorantSetListDs = new ColorantSetListDS();
            using var adapter = new ColorantSetDO();
            adapter.GetColorantSetList(folderOid, colorantSetListDs);
            return colorantSetListDs;
        }

        public static ColorantSetListDS GetColorantSetListForCurrentUser()
        {
            var colorantSetListDs = new ColorantSetListDS();
            using var adapter = new ColorantSetDO();
            adapter.GetColorantSetListForCurrentUser(colorantSetListDs);
            return colorantSetListDs;
        }

        /// <summary>
        /// Builds the full business object and returns only its dataset, so the result can include
        /// the dummy entry added when the set had no ColorantSet row.
        /// </summary>
        public static ColorantSetDS GetColorantSetDs(Guid colorantSetOid, Guid industryOid, Guid subIndustryOid, Guid languageOid, Guid companyOid, Guid ingredientVisibilityGroupOid)
        {
            return GetColorantSetBo(colorantSetOid, industryOid, subIndustryOid, languageOid, companyOid, ingredientVisibilityGroupOid).ColorantSetDs;
        }

        public static ColorantSetDS GetAllIngredientList()
        {
            var colorantSetds = new ColorantSetDS();
            using var adapter = new ColorantSetDO();
            adapter.GetAllIngredientList(colorantSetds);
            return colorantSetds;
        }

        public static ColorantSetDS GetColorantSetDs(Guid colorantSetOid)
        {
            var colorantSetds = new ColorantSetDS();
            using var adapter = new ColorantSetDO();
            adapter.GetColorantSet(colorantSetds, colorantSetOid);
            return colorantSetds;
        }

        public static ColorantSetDS GetColorantSet(Guid colorantSetOid, Guid companyOid, Guid ingredientVisibilityGroupOid)
        {
            var colorantSetds = new ColorantSetDS();
            using var adapter = new ColorantSetDO();
            adapter.GetColorantSet(colorantSetds, colorantSetOid, companyOid, ingredientVisibilityGroupOid);
            return colorantSetds;
        }

        /// <summary>
        /// Loads the unfiltered dataset through the obsolete constructor and sets FormulationType
        /// only after construction.
        /// </summary>
        public static ColorantSetBO GetColorantSetBo(Guid colorantSetOid)
        {
#pragma warning disable CS0618 // Type or member is obsolete
            var colorantSetBo = new ColorantSetBO(GetColorantSetDs(colorantSetOid));
#pragma warning restore CS0618 // Type or member is obsolete

            InitializeFormulationType(colorantSetBo);

            return colorantSetBo;
        }


        public static ColorantSetBO GetColorantSetBo(Guid colorantSetOid, Guid industryOid, Guid subIndustryOid)
        {
#pragma warning disable CS0618 // Type or member is obsolete
            var colorantSetBo = new ColorantSetBO(GetColorantSetDs(colorantSetOid), industryOid, subIndustryOid);
#pragma warning restore CS0618 // Type or member is obsolete

            InitializeFormulationType(colorantSetBo);

            return colorantSetBo;
        }

        /// <summary>
        /// Uses the company- and visibility-filtered load. When no ColorantSet row came back,
        /// InitializeFormulationType has already returned without setting anything, so the dummy
        /// entry added afterwards does not supply a formulation type.
        /// </summary>
        public static ColorantSetBO GetColorantSetBo(Guid colorantSetOid, Guid industryOid, Guid subIndustryOid, Guid languageOid, Guid companyOid, Guid ingredientVisibilityGroupOid)
        {
            var colorantSetBo = new ColorantSetBO(GetColorantSet(colorantSetOid, companyOid, ingredientVisibilityGroupOid), industryOid, subIndustryOid);

            InitializeFormulationType(colorantSetBo);
            if (colorantSetBo.ColorantSet.Count == 0)
            {
                colorantSetBo.AddDummyEntry(colorantSetOid, subIndustryOid);
            }

            return colorantSetBo;
        }

        /// <summary>
        /// Derives FormulationType from DefaultFormulationType on the first ColorantSet row. With
        /// no rows it leaves FormulationType untouched, with a null column it sets UNDEFINED, and
        /// otherwise it casts the stored value to the enum.
        /// </summary>
        private static void InitializeFormulationType(ColorantSetBO colorantSetBo)
        {
            if (colorantSetBo.ColorantSet.Count < 1)
            {
                return;
            }

            ColorantSetDS.ColorantSetRow row = colorantSetBo.ColorantSet[0];

            if (row.IsDefaultFormulationTypeNull())
            {
                colorantSetBo.FormulationType = FORMULATION_TYPE.UNDEFINED;
                return;
            }

            colorantSetBo.FormulationType = (FORMULATION_TYPE)row.DefaultFormulationType;
        }

        public static ColorantSetDS GetIngredientByProductCode(string productCode)
        {
            var colorantSetDs = new ColorantSetDS();
            using var adapter = new ColorantSetDO();
            adapter.GetIngredientByProductCode(colorantSetDs, productCode);
            return colorantSetDs;
        }

        /// <summary>
        /// Only Added and Modified ingredient rows get the current UTC time; unchanged and deleted
        /// rows keep their stored date.
        /// </summary>
        private static void UpdateModificationDate(ColorantSetDS colorantSetDs)
        {
            foreach (ColorantSetDS.IngredientRow ingredientRow in colorantSetDs.Ingredient)
            {
                if (ingredientRow.RowState == System.Data.DataRowState.Modified
                    || ingredientRow.RowState == System.Data.DataRowState.Added)
                {
                    ingredientRow.ModificationDate = DateTime.UtcNow;
                }
            }
        }

        /// <summary>
        /// After UpdatePreparation.UnchangeChanges has processed the dataset, HasChanges decides
        /// whether to write. With nothing pending, no adapter is opened and no modification date is
        /// touched.
        /// </summary>
        public static void SaveColorantSet(ColorantSetDS colorantSetDs)
        {
            UpdatePreparation.UnchangeChanges(colorantSetDs);
            if (colorantSetDs.HasChanges())
            {
                UpdateModificationDate(colorantSetDs);
                using var adapter = new ColorantSetDO();
                adapter.SaveColorantSet(colorantSetDs);
            }
        }

        /// <summary>
        /// Writes both datasets through one adapter, with no change check and no modification-date
        /// stamping.
        /// </summary>
        public static void SaveColorantSetAndColorantSetList(ColorantSetDS colorantSetDs, ColorantSetListDS colorantSetListDs)
        {
            using var adapter = new ColorantSetDO();
            adapter.SaveColorantSetAndColorantSetList(colorantSetDs, colorantSetListDs);
        }

        /// <summary>
        /// Stamps dates whether or not anything changed and hands the caller's transaction to the
        /// adapter by reference, so the callee may reassign it.
        /// </summary>
        public static void SaveColorantSet(ColorantSetDS colorantSetDs, ref Domain.Interfaces.Persistence.IClassicTransaction tran)
        {
            UpdateModificationDate(colorantSetDs);
            ColorantSetDO colorantDto = new ColorantSetDO();
            colorantDto.SaveColorantSet(colorantSetDs, ref tran);
        }

        public static void SaveColorantSetList(ColorantSetListDS colorantSetListDs)
        {
            using var adapter = new ColorantSetDO();
            adapter.SaveColorantSetList(colorantSetListDs);
        }

        /// <summary>
        /// Method to enable cloning colorant sets
        /// </summary>
        /// <param name="colorantSetOid">Guid of colorant set to clone</param>
        /// <param name="newName">New name of cloned colorant set</param>
        /// <param name="newFolderOid">New folder of cloned colorant set</param>
        /// <param name="includingCalibSamples">Clone calib samples is selected</param>
        /// <returns>Guid of the new cloned colorantset</returns>
        public static Guid CloneColorantSet(Guid colorantSetOid, string newName, Guid newFolderOid, bool includingCalibSamples)
        {
            // The source set is loaded only when the current user has a principal with a non-empty
            // name. The load is filtered by the user's folder access default group and ingredient
            // visibility group.
            var colorantSetBaseDs = new ColorantSetBO();
            IUserState userState = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<IUserState>();
            ClaimsPrincipal principal = userState.Principal;
            if (principal != null)
            {
                if (!string.IsNullOrEmpty(principal.Identity?.Name))
                {
                    Guid companyOid = userState.GetFolderAccessDefaultGroupOid(Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<Framework.Interfaces.IColibriLogger>());
                    Guid ingredientVisibilityGroupOid = userState.GetIngredientVisibilityGroupOid(CancellationToken.None);
#pragma warning disable CS0618 // Type or member is obsolete
                    using var adapter = new ColorantSetDO();
                    adapter.GetColorantSet(colorantSetBaseDs, colorantSetOid, companyOid, ingredientVisibilityGroupOid);
#pragma warning restore CS0618 // Type or member is obsolete
                }
            }

            var ingredientOidList = new Dictionary<Guid, Guid>();
            var sampleOidList = new Dictionary<Guid, Guid>();

            // Old ingredient OIDs are captured by position before CreateNewGuids replaces them.
            // Index i later pairs each old OID with its new one; for example, an Ingredient[0]
            // that was A and becomes A' yields the map entry A -> A'.
            var originalIngredientOids = new Guid[colorantSetBaseDs.Ingredient.Count];
            for (int i = 0; i < colorantSetBaseDs.Ingredient.Count; i++)
            {
                originalIngredientOids[i] = colorantSetBaseDs.Ingredient[i].Ingredient_OID;
            }

            colorantSetBaseDs.CreateNewGuids();

            // After CreateNewGuids this property yields the newly generated identifier, which the
            // expert-system link copy below needs alongside the source OID.
            Guid newColorantSetOid = colorantSetBaseDs.ColorantSet_OID;
            UpdateModificationDate(colorantSetBaseDs);
            // The new name and folder are written to the first row before the single save below.
            colorantSetBaseDs.ColorantSet[0].Name = newName;
            colorantSetBaseDs.ColorantSet[0].Folder_OID = newFolderOid;
#pragma warning disable CS0618 // Type or member is obsolete
            using (var adapter = new ColorantSetDO())
            {
                adapter.SaveColorantSet(colorantSetBaseDs);
            }

            // Loads the expert system of the source set, adds links from the source set to the new
            // set, and saves it.
            ExpertSystemAdminBo expertSystemAdminBo = new ExpertSystemAdminBo(ExpertSystem.GetExpertSystemForAdministration(colorantSetOid));
            expertSystemAdminBo.AddLinksToNewColorantSet(colorantSetOid, newColorantSetOid);
            ExpertSystem.SaveExpertSystemForAdministration(expertSystemAdminBo);
#pragma warning restore CS0618 // Type or member is obsolete

            if (includingCalibSamples)
            {
                for (int i = 0; i < colorantSetBaseDs.Ingredient.Count; i++)
                {
                    // Builds the old-to-new ingredient map by row index. Dictionary.Add throws on
                    // a duplicate old OID.
                    ingredientOidList.Add(originalIngredientOids[i], colorantSetBaseDs.Ingredient[i].Ingredient_OID);
                }

                var sampleDo = new SampleDO();
                var sampleDs = new SampleBO();
                
#pragma warning disable CS0618 // Type or member is obsolete
                sampleDo.GetSampleByColorantSetWithIngredientCalibration(sampleDs, colorantSetOid);
#pragma warning restore CS0618 // Type or member is obsolete

                // originalSamples is built from sampleDs before CreateNewGuids and is read
                // afterwards to get the old sample and calibration OIDs.
                var originalSamples = new SampleBO((System.Data.DataSet)sampleDs);

                sampleDs.CreateNewGuids();

                for (int i = 0; i < originalSamples.Sample.Count; i++)
                {
                    // Pairs each old sample OID with the new one at the same index, the same way
                    // ingredients were paired.
                    sampleOidList.Add(originalSamples.Sample[i].Sample_OID, sampleDs.Sample[i].Sample_OID);
                }

                // Each original calibration row yields a new row with a fresh sequential GUID, the
                // remapped ingredient, and the remapped sample row, and a null UsageList becomes
                // an empty string. An OID missing from either map makes the indexer throw
                // KeyNotFoundException.
                foreach (SampleDS.IngredientCalibrationRow row in originalSamples.IngredientCalibration)
                {
                    Guid ingredientOid = ingredientOidList[row.Ingredient_OID];
                    Guid sampleOid = sampleOidList[row.Sample_OID];
                    string usageList = row.IsUsageListNull() ? "" : row.UsageList;
                    sampleDs.IngredientCalibration.AddIngredientCalibrationRow(SequentialGuidCreator.NewGuid(), ingredientOid,
                                                                               sampleDs.Sample.FindBySample_OID(sampleOid), usageList);
                }

                // Solid recipe ingredients found in the map are redirected to the cloned
                // ingredients. The exception is swallowed, so rows whose ingredient is not in the
                // map keep their original OID.
                foreach (SampleDS.SolidRecipeRow solidRecipeRow in sampleDs.SolidRecipe)
                {
                    try
                    {
                        solidRecipeRow.Ingredient_OID = ingredientOidList[solidRecipeRow.Ingredient_OID];
                    }
                    catch (KeyNotFoundException)
                    {
                    }
                }

                sampleDo.SaveSamples(sampleDs);
            }

            // Returns the same value as newColorantSetOid, the identifier of the saved clone.
            return colorantSetBaseDs.ColorantSet[0].ColorantSet_OID;
        }

        public static string VssId = "$Id$";
    }
}
