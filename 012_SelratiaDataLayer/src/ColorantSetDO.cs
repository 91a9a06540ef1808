/*
 * Reads colorant sets, their ingredients and the related ingredient tables into typed datasets
 * through stored procedures, and writes dataset changes back through insert, update and delete
 * procedures. The read methods that fill the ColorantSetDS ingredient table run two correction
 * passes afterwards, which replace database nulls with defaults on ingredient and colorant set
 * rows. Several procedures are optional: the code checks whether a "Visibility" variant exists and
 * otherwise uses the plain procedure, which has no Visibility parameter. Saves either run in their
 * own transaction or share one passed by reference, so a colorant set and its list can commit or
 * roll back as a unit.
 */
using System;
using System.Collections.Generic;

using Selratia.Biz.Datasets;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Persistence.SqlServer.Legacy;
using Constants = Selratia.Domain.Constants;


namespace Selratia.DataLayer
{
    /// <summary>
    /// Data-access object for colorant sets; it gets DataHelper, DatabaseDO, Log and
    /// SelratiaUserGroupList from DataLayerBase and keeps no state of its own.
    /// </summary>
    public class ColorantSetDO : DataLayerBase
    {
        #region Public Methods

        #region functions for ColorantSetList

        /// <summary>
        /// Fills the list dataset with every colorant set, using one parameterless procedure per
        /// table. DataHelper is called with "?.", so when it is null nothing is filled and no error
        /// is raised.
        /// </summary>
        public void GetColorantSetList(ColorantSetListDS colorantSetListDs)
        {
            DataHelper?.FillDataset(
                FillDataSetParameters.Create(colorantSetListDs)
                    .AddFillDataSetQuery([colorantSetListDs.ColorantSet.TableName], Query.Create("usp_Select_ColorantSet"))
                    .AddFillDataSetQuery([colorantSetListDs.SubIndustry_ColorantSet.TableName], Query.Create("usp_Select_SubIndustry_ColorantSet"))
                    .AddFillDataSetQuery([colorantSetListDs.ColorantSet_Ingredient.TableName], Query.Create("usp_Select_ColorantSet_Ingredient")));
        }

        /// <summary>
        /// A single procedure returns all three tables at once; the table-name list gives the
        /// tables its result sets are loaded into. Rows are limited by the current user's group
        /// list from the base class, and as above a null DataHelper leaves the dataset untouched.
        /// </summary>
        public void GetColorantSetListForCurrentUser(ColorantSetListDS colorantSetListDs)
        {
            DataHelper?.FillDataset(
                FillDataSetParameters.Create(colorantSetListDs)
                    .AddFillDataSetQuery([colorantSetListDs.ColorantSet.TableName, colorantSetListDs.SubIndustry_ColorantSet.TableName, colorantSetListDs.ColorantSet_Ingredient.TableName],
                                         Query.Create("usp_Select_ColorantSet_ByUserGroupList_Complete").AddParameter("@UserGroupList", SelratiaUserGroupList)));
        }

        /// <summary>
        /// Loads only the ColorantSet table for one colorant set id; the sub-industry and
        /// ingredient tables of the list dataset are not touched.
        /// </summary>
        public void GetColorantSetName(ColorantSetListDS colorantSetListDs, Guid colorantSetOid)
        {
            DataHelper.FillDataset(
                FillDataSetParameters.Create(colorantSetListDs)
                    .AddFillDataSetQuery([colorantSetListDs.ColorantSet.TableName],
                                         Query.Create("usp_Select_ColorantSet_ByColorantSet").AddParameter("@ColorantSet_OID", colorantSetOid)));
        }

        /// <summary>
        /// Fills the colorant sets of one folder and their ingredient links with one combined
        /// procedure; SubIndustry_ColorantSet is not loaded by this overload.
        /// </summary>
        public void GetColorantSetList(Guid folderOid, ColorantSetListDS colorantSetListDs)
        {
            DataHelper.FillDataset(
                FillDataSetParameters.Create(colorantSetListDs)
                    .AddFillDataSetQuery([colorantSetListDs.ColorantSet.TableName, colorantSetListDs.ColorantSet_Ingredient.TableName],
                                         Query.Create("usp_Select_ColorantSet_ByFolderComplete").AddParameter("@Folder_OID", folderOid)));
        }

        #endregion functions for ColorantSetList

        #region functions for ColorantSet

        /// <summary>
        /// Loads one colorant set with all its ingredients and their dependent data, then applies
        /// the two default-correction passes. Both group ids may be Guid.Empty, and the
        /// two-argument overload passes exactly that.
        /// </summary>
        public void GetColorantSet(ColorantSetDS colorantSetDs, Guid colorantSetOid, Guid colibriUserGroupOid, Guid ingredientVisibilityUserGroupOid)
        {
            // Guid.Empty is turned into a null parameter value, so the procedure gets a database
            // null rather than an empty GUID. For example, the two-argument overload passes
            // Guid.Empty for both groups, so both parameters go out as null.
            Guid? visibilityOfUserGroup = colibriUserGroupOid == Guid.Empty ? null : colibriUserGroupOid;
            Guid? ingredientVisibilityUg = ingredientVisibilityUserGroupOid == Guid.Empty ? null : ingredientVisibilityUserGroupOid;

            Query query;
            // The visibility-group procedure is used only if it exists in the connected database.
            // Otherwise the older procedure is called and the ingredient visibility group argument
            // is ignored.
            if (DatabaseDO.CheckIfStoredProcExists("usp_Select_Ingredient_ByColorantSet_IngredientVisibilityGroup_Complete"))
            {
                query = Query.Create("usp_Select_Ingredient_ByColorantSet_IngredientVisibilityGroup_Complete")
                    .AddParameter("@colorantSet_OID", colorantSetOid)
                    .AddParameter("@ColibriUserGroup_OID", visibilityOfUserGroup)
                    .AddParameter("@IngredientVisibilityGroup_OID", ingredientVisibilityUg);
            }
            else
            {
                query = Query.Create("usp_Select_Ingredient_ByColorantSet_Complete")
                    .AddParameter("@colorantSet_OID", colorantSetOid)
                    .AddParameter("@ColibriUserGroup_OID", visibilityOfUserGroup);
            }

            // One procedure call fills eight tables; its result sets are loaded into the listed
            // tables, so the list has to match what the procedure returns.
            DataHelper.FillDataset(
                FillDataSetParameters.Create(colorantSetDs)
                    .AddFillDataSetQuery(
                        [
                            colorantSetDs.Ingredient.TableName,
                            colorantSetDs.Viscosity.TableName,
                            colorantSetDs.Ingredient_ExpertKey.TableName,
                            colorantSetDs.SpectrumConditions.TableName,
                            colorantSetDs.OpticalData.TableName,
                            colorantSetDs.IngredientComposition.TableName,
                            colorantSetDs.ColorantSet.TableName,
                            colorantSetDs.ColorantSet_Ingredient.TableName
                        ],
                        query));

            // Runs after the fill so that rows with null ApprovedForDALTELIX or Visibility get
            // values before any caller reads them.
            CorrectApprovedForDaltelixAndVisibility(colorantSetDs);
            CorrectColorantSetDefaults(colorantSetDs);
        }

        /// <summary>
        /// Convenience overload without group filtering: both group ids are sent as database nulls.
        /// </summary>
        public void GetColorantSet(ColorantSetDS colorantSetDs, Guid colorantSetOid)
        {
            GetColorantSet(colorantSetDs, colorantSetOid, Guid.Empty, Guid.Empty);
        }

        /// <summary>
        /// Loads everything linked to one product code, using a separate procedure per table
        /// instead of one combined call.
        /// </summary>
        public void GetIngredientByProductCode(ColorantSetDS colorantSetDs, String productCode)
        {
            Query ingredientQuery;
            // As in GetColorantSet, the visibility variant is chosen only if it exists. Here both
            // group parameters are always null, so no group filter is passed.
            if (DatabaseDO.CheckIfStoredProcExists("usp_Select_Ingredient_ByProductCode_IngredientVisibilityGroup"))
            {
                ingredientQuery = Query.Create("usp_Select_Ingredient_ByProductCode_IngredientVisibilityGroup")
                    .AddParameter("@ProductCode", productCode)
                    .AddParameter("@colibriUserGroup_OID", null)
                    .AddParameter("@IngredientVisibilityGroup_OID", null);
            }
            else
            {
                ingredientQuery = Query.Create("usp_Select_Ingredient_ByProductCode")
                    .AddParameter("@ProductCode", productCode)
                    .AddParameter("@colibriUserGroup_OID", null);
            }

            // Seven queries in one fill request, all keyed on the same product code.
            // IngredientComposition is not loaded by this method.
            DataHelper.FillDataset(
                FillDataSetParameters.Create(colorantSetDs)
                    .AddFillDataSetQuery([colorantSetDs.Ingredient.TableName], ingredientQuery)
                    .AddFillDataSetQuery([colorantSetDs.Viscosity.TableName],
                                         Query.Create("usp_Select_Viscosity_ByProductCode").AddParameter("@ProductCode", productCode))
                    .AddFillDataSetQuery([colorantSetDs.Ingredient_ExpertKey.TableName],
                                         Query.Create("usp_Select_Ingredient_Expertkey_ByProductCode").AddParameter("@ProductCode", productCode))
                    .AddFillDataSetQuery([colorantSetDs.SpectrumConditions.TableName],
                                         Query.Create("usp_Select_SpectrumConditions_ByProductCode").AddParameter("@ProductCode", productCode))
                    .AddFillDataSetQuery([colorantSetDs.OpticalData.TableName],
                                         Query.Create("usp_Select_OpticalData_ByProductCode").AddParameter("@ProductCode", productCode))
                    .AddFillDataSetQuery([colorantSetDs.ColorantSet.TableName],
                                         Query.Create("usp_Select_ColorantSet_ByProductCode").AddParameter("@ProductCode", productCode))
                    .AddFillDataSetQuery([colorantSetDs.ColorantSet_Ingredient.TableName],
                                         Query.Create("usp_Select_ColorantSet_Ingredient_ByProductCode").AddParameter("@ProductCode", productCode)));

            CorrectApprovedForDaltelixAndVisibility(colorantSetDs);
            CorrectColorantSetDefaults(colorantSetDs);
        }

        /// <summary>
        /// Loads every ingredient and every per-user-group price row. The ColorantSet table is not
        /// filled here, so the colorant set correction pass only touches rows the dataset already
        /// held.
        /// </summary>
        public void GetAllIngredientsWithAllPrices(ColorantSetDS colorantSetDs)
        {
            DataHelper.FillDataset(
                FillDataSetParameters.Create(colorantSetDs)
                    .AddFillDataSetQuery([colorantSetDs.Ingredient.TableName], Query.Create("usp_Select_Ingredient"))
                    .AddFillDataSetQuery([colorantSetDs.Ingredient_UserGroup_Price.TableName],
                                         Query.Create("usp_Select_Ingredient_UserGroup_Price"))
            );

            CorrectApprovedForDaltelixAndVisibility(colorantSetDs);
            CorrectColorantSetDefaults(colorantSetDs);
        }

        /// <summary>
        /// Saves a colorant set dataset and a list dataset under one transaction. The transaction
        /// variable starts null and goes to both saves by reference, so the second save receives
        /// whatever the first left there.
        /// </summary>
        public void SaveColorantSetAndColorantSetList(ColorantSetDS colorantSetDs, ColorantSetListDS colorantSetListDs)
        {
            IClassicTransaction transaction = null;
            try
            {
                // Both saves share one transaction, so the colorant set and the list are committed
                // together or rolled back together.
                // Copies are saved so the caller's datasets keep their pending changes until the
                // commit succeeds.
                ColorantSetDS colorantSetCopy = (ColorantSetDS)colorantSetDs.Copy();
                ColorantSetListDS colorantSetListCopy = (ColorantSetListDS)colorantSetListDs.Copy();
                // SaveColorantSet accepts changes on the copy it gets, not on colorantSetDs, so
                // the caller's rows stay pending until the commit has succeeded.
                SaveColorantSet(colorantSetCopy, ref transaction);
                SaveColorantSetList(colorantSetListCopy, ref transaction);
                // The null check means nothing is committed if neither save set a transaction.
                transaction?.Commit();
                // Changes are accepted on the caller's datasets only after the commit; if any step
                // throws, these lines are skipped and both datasets keep their pending changes for
                // a retry.
                colorantSetDs.AcceptChanges();
                colorantSetListDs.AcceptChanges();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);

                // The rollback undoes both saves, since they share the transaction.
                transaction?.Rollback();

                // error has to pop up high
                throw;
            }
        }

        /// <summary>
        /// Stand-alone save in its own transaction. The overload it calls accepts the dataset's
        /// changes right after UpdateDataset, so on a failed commit the rows are already marked
        /// unchanged.
        /// </summary>
        public void SaveColorantSet(ColorantSetDS colorantSetDs)
        {
            IClassicTransaction transaction = null;
            try
            {
                SaveColorantSet(colorantSetDs, ref transaction);
                transaction?.Commit();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);

                transaction?.Rollback();

                // error has to pop up high
                throw;
            }
        }

        /// <summary>
        /// Builds one update parameter per table of the colorant set dataset and sends them to
        /// UpdateDataset in one call. The caller owns the transaction passed in tran and must
        /// commit or roll it back. This method accepts changes on colorantSetDs before that
        /// happens, which is why the combined save passes a copy.
        /// </summary>
        public void SaveColorantSet(ColorantSetDS colorantSetDs, ref IClassicTransaction tran)
        {
            // The SpectrumConditions and ColorantSet column lists come from this provider; the
            // other tables use the column names written out below.
            PersistentColumnsProvider persistentColumnsProvider = PersistentColumnsProvider.Instance;

            List<IUpdateDatasetParameter> updateParams = new List<IUpdateDatasetParameter>();

            UpdateDatasetParameter ingredientParam = UpdateDatasetParameter.Create(colorantSetDs.Ingredient.TableName);

            // The visibility insert procedure takes the same columns as the plain one plus
            // "Visibility". Insert and update are checked separately, so the database may have one
            // variant and not the other.
            if (DatabaseDO.CheckIfStoredProcExists("usp_Insert_Ingredient_Visibility"))
            {
                ingredientParam.AddInsertQuery("usp_Insert_Ingredient_Visibility", "Ingredient_OID", "IngredientType", "ColorGroup", "Name", "ColorIndex", "TranslationCode", "Memo", "GlobalPrice", "Density",
                               "BindConc", "Conc", "Titer", "MinConc", "MaxConc", "Effect", "Special", "IsConcCorr", "CreationDate", "ModificationDate", "ColibriUserGroup_OID", "Price", "Supplier_OID", "SupplierCode", "Supplier",
                               "Alias_Supplier", "ApprovedForDALTELIX", "Item_OID", "ItemNumber", "ItemName", "TradeName", "Alias_Item", "IsTransparent", "InkPasteConc", "DisplayColorOverWhiteBlack", "ConcentrationFactor", "ProductCode", "Strength", "LotNo", "Visibility");
            }
            else
            {
                ingredientParam.AddInsertQuery("usp_Insert_Ingredient", "Ingredient_OID", "IngredientType", "ColorGroup", "Name", "ColorIndex", "TranslationCode", "Memo", "GlobalPrice", "Density",
                               "BindConc", "Conc", "Titer", "MinConc", "MaxConc", "Effect", "Special", "IsConcCorr", "CreationDate", "ModificationDate", "ColibriUserGroup_OID", "Price", "Supplier_OID", "SupplierCode", "Supplier",
                               "Alias_Supplier", "ApprovedForDALTELIX", "Item_OID", "ItemNumber", "ItemName", "TradeName", "Alias_Item", "IsTransparent", "InkPasteConc", "DisplayColorOverWhiteBlack", "ConcentrationFactor", "ProductCode", "Strength", "LotNo");
            }

            // The update column list is longer than the insert list: it also carries the price
            // row, colorant-set link, item link and supplier-item link ids plus "Recommended".
            if (DatabaseDO.CheckIfStoredProcExists("usp_Update_Ingredient_Visibility"))
            {
                ingredientParam.AddUpdateQuery("usp_Update_Ingredient_Visibility", "Ingredient_OID", "IngredientType", "ColorGroup", "Name", "ColorIndex", "TranslationCode", "Memo", "GlobalPrice", "Density",
                               "BindConc", "Conc", "Titer", "MinConc", "MaxConc", "Effect", "Special", "IsConcCorr", "CreationDate", "ModificationDate", "ColibriUserGroup_OID", "Ingredient_UserGroup_Price_OID", "Price", "Supplier_OID", "SupplierCode", "Supplier",
                               "Alias_Supplier", "ApprovedForDALTELIX", "Item_OID", "ItemNumber", "ItemName", "TradeName", "Alias_Item", "Recommended", "ColorantSet_Ingredient_OID", "Item_Ingredient_OID", "Supplier_Item_OID", "IsTransparent", "InkPasteConc", "DisplayColorOverWhiteBlack", "ConcentrationFactor", "ProductCode", "Strength", "LotNo", "Visibility");
            }
            else
            {
                ingredientParam.AddUpdateQuery("usp_Update_Ingredient", "Ingredient_OID", "IngredientType", "ColorGroup", "Name", "ColorIndex", "TranslationCode", "Memo", "GlobalPrice", "Density",
                               "BindConc", "Conc", "Titer", "MinConc", "MaxConc", "Effect", "Special", "IsConcCorr", "CreationDate", "ModificationDate", "ColibriUserGroup_OID", "Ingredient_UserGroup_Price_OID", "Price", "Supplier_OID", "SupplierCode", "Supplier",
                               "Alias_Supplier", "ApprovedForDALTELIX", "Item_OID", "ItemNumber", "ItemName", "TradeName", "Alias_Item", "Recommended", "ColorantSet_Ingredient_OID", "Item_Ingredient_OID", "Supplier_Item_OID", "IsTransparent", "InkPasteConc", "DisplayColorOverWhiteBlack", "ConcentrationFactor", "ProductCode", "Strength", "LotNo");
            }

            // Deletes by Ingredient_OID alone, whichever insert and update variants were chosen.
            ingredientParam.AddDeleteQuery("usp_Delete_Ingredient", "Ingredient_OID");
            updateParams.Add(ingredientParam);

            // Uses the same provider column list for insert and update, so a column added to that
            // list goes to both procedures.
            updateParams.Add(UpdateDatasetParameter.Create(colorantSetDs.SpectrumConditions.TableName)
                .AddInsertQuery("usp_Insert_SpectrumConditions", persistentColumnsProvider.GetColumnNames("SpectrumConditions"))
                .AddUpdateQuery("usp_Update_SpectrumConditions", persistentColumnsProvider.GetColumnNames("SpectrumConditions"))
                .AddDeleteQuery("usp_Delete_SpectrumConditions", "SpectrumConditions_OID"));

            // Optical data rows name their spectrum conditions and ingredient by id, so both
            // parent tables are in the same update request.
            updateParams.Add(UpdateDatasetParameter.Create(colorantSetDs.OpticalData.TableName)
                .AddInsertQuery("usp_Insert_OpticalData",
                                "OpticalData_OID", "SpectrumConditions_OID", "Ingredient_OID", "Omega", "Tau", "Br", "Model", "Param0", "Param1", "Param2", "Param3", "Param4")
                .AddUpdateQuery("usp_Update_OpticalData",
                                "OpticalData_OID", "SpectrumConditions_OID", "Ingredient_OID", "Omega", "Tau", "Br", "Model", "Param0", "Param1", "Param2", "Param3", "Param4")
                .AddDeleteQuery("usp_Delete_OpticalData", "OpticalData_OID"));

            updateParams.Add(UpdateDatasetParameter.Create(colorantSetDs.Viscosity.TableName)
                .AddInsertQuery("usp_Insert_Viscosity", "Viscosity_OID", "Ingredient_OID", "Sequence", "Viscosity",
                                "SolvConc", "InkConc", "Unit")
                .AddUpdateQuery("usp_Update_Viscosity", "Viscosity_OID", "Ingredient_OID", "Sequence", "Viscosity",
                                "SolvConc", "InkConc", "Unit")
                .AddDeleteQuery("usp_Delete_Viscosity", "Viscosity_OID"));

            updateParams.Add(UpdateDatasetParameter.Create(colorantSetDs.Ingredient_ExpertKey.TableName)
                .AddInsertQuery("usp_Insert_Ingredient_ExpertKey", "Ingredient_ExpertKey_OID", "Ingredient_OID",
                                "ExpertKey_OID", "Value")
                .AddUpdateQuery("usp_Update_Ingredient_ExpertKey", "Ingredient_ExpertKey_OID", "Ingredient_OID",
                                "ExpertKey_OID", "Value")
                .AddDeleteQuery("usp_Delete_Ingredient_ExpertKey", "Ingredient_ExpertKey_OID"));

            updateParams.Add(UpdateDatasetParameter.Create(colorantSetDs.IngredientComposition.TableName)
                .AddInsertQuery("usp_Insert_IngredientComposition", "IngredientComposition_OID", "Ingredient_OID",
                                "Element_Ingredient_OID", "Concentration")
                .AddUpdateQuery("usp_Update_IngredientComposition", "IngredientComposition_OID", "Ingredient_OID",
                                "Element_Ingredient_OID", "Concentration")
                .AddDeleteQuery("usp_Delete_IngredientComposition", "IngredientComposition_OID"));

            // Uses the provider list for ColorantSet, while SaveColorantSetList writes the column
            // list out in full; a column change has to be checked in both places.
            updateParams.Add(UpdateDatasetParameter.Create(colorantSetDs.ColorantSet.TableName)
                .AddInsertQuery("usp_Insert_ColorantSet", persistentColumnsProvider.GetColumnNames("ColorantSet"))
                .AddUpdateQuery("usp_Update_ColorantSet", persistentColumnsProvider.GetColumnNames("ColorantSet"))
                .AddDeleteQuery("usp_Delete_ColorantSet", "ColorantSet_OID"));

            updateParams.Add(UpdateDatasetParameter.Create(colorantSetDs.ColorantSet_Ingredient.TableName)
                .AddInsertQuery("usp_Insert_ColorantSet_Ingredient", "ColorantSet_Ingredient_OID", "ColorantSet_OID",
                                "Ingredient_OID", "Recommended")
                .AddUpdateQuery("usp_Update_ColorantSet_Ingredient", "ColorantSet_Ingredient_OID", "ColorantSet_OID",
                                "Ingredient_OID", "Recommended")
                .AddDeleteQuery("usp_Delete_ColorantSet_Ingredient", "ColorantSet_Ingredient_OID"));


            // Price rows per user group follow the same pattern as ingredients: the visibility
            // variants of insert and update are chosen independently and add only "Visibility".
            UpdateDatasetParameter ingredientUserGroupPriceParam = UpdateDatasetParameter.Create(colorantSetDs.Ingredient_UserGroup_Price.TableName);

            if (DatabaseDO.CheckIfStoredProcExists("usp_Insert_Ingredient_UserGroup_Price_Visibility"))
            {
                ingredientUserGroupPriceParam.AddInsertQuery("usp_Insert_Ingredient_UserGroup_Price_Visibility", "Ingredient_UserGroup_Price_OID", "Ingredient_OID",
                                    "ColibriUserGroup_OID", "Price", "ConcentrationFactor", "ItemNumber", "ItemName", "Visibility");
            }
            else
            {
                ingredientUserGroupPriceParam.AddInsertQuery("usp_Insert_Ingredient_UserGroup_Price", "Ingredient_UserGroup_Price_OID", "Ingredient_OID",
                                    "ColibriUserGroup_OID", "Price", "ConcentrationFactor", "ItemNumber", "ItemName");
            }

            if (DatabaseDO.CheckIfStoredProcExists("usp_Update_Ingredient_UserGroup_Price_Visibility"))
            {
                ingredientUserGroupPriceParam.AddUpdateQuery("usp_Update_Ingredient_UserGroup_Price_Visibility", "Ingredient_UserGroup_Price_OID", "Ingredient_OID",
                                    "ColibriUserGroup_OID", "Price", "ConcentrationFactor", "ItemNumber", "ItemName", "Visibility");
            }
            else
            {
                ingredientUserGroupPriceParam.AddUpdateQuery("usp_Update_Ingredient_UserGroup_Price", "Ingredient_UserGroup_Price_OID", "Ingredient_OID",
                                    "ColibriUserGroup_OID", "Price", "ConcentrationFactor", "ItemNumber", "ItemName");
            }

            ingredientUserGroupPriceParam.AddDeleteQuery("usp_Delete_Ingredient_UserGroup_Price", "Ingredient_UserGroup_Price_OID");
            updateParams.Add(ingredientUserGroupPriceParam);


            // All tables go in one UpdateDataset call under the transaction in tran, which is
            // passed on by reference.
            DataHelper.UpdateDataset(ref tran, colorantSetDs, updateParams.ToArray());
            // Marks every row of the dataset unchanged before the caller commits; a later rollback
            // does not restore the pending state.
            colorantSetDs.AcceptChanges();
        }

        #endregion functions for ColorantSet

        /// <summary>
        /// Stand-alone list save in its own transaction, following the same commit and rollback
        /// pattern as SaveColorantSet.
        /// </summary>
        public void SaveColorantSetList(ColorantSetListDS colorantSetListDs)
        {
            IClassicTransaction transaction = null;
            try
            {
                SaveColorantSetList(colorantSetListDs, ref transaction);
                transaction?.Commit();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);

                transaction?.Rollback();

                // error has to pop up high
                throw;
            }
        }

        /// <summary>
        /// Writes the three list tables in one UpdateDataset call under the caller's transaction
        /// and then accepts changes on colorantSetListDs. The ColorantSet and
        /// ColorantSet_Ingredient procedures are the same ones SaveColorantSet uses.
        /// </summary>
        public void SaveColorantSetList(ColorantSetListDS colorantSetListDs, ref IClassicTransaction tran)
        {
            List<IUpdateDatasetParameter> updateParams = new List<IUpdateDatasetParameter>();

            // The ColorantSet columns are written out here instead of taken from
            // PersistentColumnsProvider, and insert and update use identical lists.
            updateParams.Add(UpdateDatasetParameter.Create(colorantSetListDs.ColorantSet.TableName)
                .AddInsertQuery("usp_Insert_ColorantSet", "ColorantSet_OID",
                                "Name", "Memo", "Info", "Status", "TranslationCode", "SortOrder", "DefaultFormulationType",
                                "IsTransparent", "DefaultThickness", "DefaultThicknessUnit", "DefaultInkDisplayType",
                                "IsOpaque", "DefaultViscosityUnit", "DefaultTiter", "HasViscosity", "HasSolvent",
                                "Industry_OID", "SubIndustry_OID", "TopcoatThickness", "OpticalContact",
                                "HasTechnicalBinder", "WorkWithDefaultBlack", "WorkWithDefaultWhite",
                                "Folder_OID", "SolventName", "TechnicalBinderName", "Abbreviation", "MinThickness", "MaxThickness", "ThicknessStep", "GravimetricVolumetricModeEnum", "UsDefaultThicknessUnit", "DefaultViscosity")
                .AddUpdateQuery("usp_Update_ColorantSet", "ColorantSet_OID",
                                "Name", "Memo", "Info", "Status", "TranslationCode", "SortOrder", "DefaultFormulationType",
                                "IsTransparent", "DefaultThickness", "DefaultThicknessUnit", "DefaultInkDisplayType",
                                "IsOpaque", "DefaultViscosityUnit", "DefaultTiter", "HasViscosity", "HasSolvent",
                                "Industry_OID", "SubIndustry_OID", "TopcoatThickness", "OpticalContact",
                                "HasTechnicalBinder", "WorkWithDefaultBlack", "WorkWithDefaultWhite",
                                "Folder_OID", "SolventName", "TechnicalBinderName", "Abbreviation", "MinThickness", "MaxThickness", "ThicknessStep", "GravimetricVolumetricModeEnum", "UsDefaultThicknessUnit", "DefaultViscosity")
                .AddDeleteQuery("usp_Delete_ColorantSet", "ColorantSet_OID"));

            updateParams.Add(UpdateDatasetParameter.Create(colorantSetListDs.SubIndustry_ColorantSet.TableName)
                .AddInsertQuery("usp_Insert_SubIndustry_ColorantSet", "SubIndustry_ColorantSet_OID",
                                "SubIndustry_OID", "ColorantSet_OID")
                .AddUpdateQuery("usp_Update_SubIndustry_ColorantSet", "SubIndustry_ColorantSet_OID",
                                "SubIndustry_OID", "ColorantSet_OID")
                .AddDeleteQuery("usp_Delete_SubIndustry_ColorantSet", "SubIndustry_ColorantSet_OID"));

            updateParams.Add(UpdateDatasetParameter.Create(colorantSetListDs.ColorantSet_Ingredient.TableName)
                .AddInsertQuery("usp_Insert_ColorantSet_Ingredient", "ColorantSet_Ingredient_OID", "ColorantSet_OID", "Ingredient_OID", "Recommended")
                .AddUpdateQuery("usp_Update_ColorantSet_Ingredient", "ColorantSet_Ingredient_OID", "ColorantSet_OID", "Ingredient_OID", "Recommended")
                .AddDeleteQuery("usp_Delete_ColorantSet_Ingredient", "ColorantSet_Ingredient_OID"));

            // tran is passed on by reference, so in the combined save this call joins the
            // transaction that SaveColorantSet already used.
            DataHelper.UpdateDataset(ref tran, colorantSetListDs, updateParams.ToArray());
            colorantSetListDs.AcceptChanges();
        }

        /// <summary>
        /// Fills only the ingredient table with the full ingredient list, then runs the same
        /// corrections as the other ingredient reads.
        /// </summary>
        public void GetAllIngredientList(ColorantSetDS colorantSetDs)
        {
            DataHelper.FillDataset(
                FillDataSetParameters.Create(colorantSetDs)
                    .AddFillDataSetQuery([colorantSetDs.Ingredient.TableName], Query.Create("usp_Select_List_AllIngredient")));

            CorrectApprovedForDaltelixAndVisibility(colorantSetDs);
            CorrectColorantSetDefaults(colorantSetDs);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Sets defaults on every ingredient row that has nulls; rows that already have values are
        /// not changed.
        /// </summary>
        private static void CorrectApprovedForDaltelixAndVisibility(ColorantSetDS colorantSetDs)
        {
            foreach (var row in colorantSetDs.Ingredient)
            {
                // A missing ApprovedForDALTELIX is treated as approved.
                if (row.IsNull("ApprovedForDALTELIX"))
                {
                    row.ApprovedForDALTELIX = true;
                }

                if (row.IsVisibilityNull())
                {
                    // A null Visibility gets the default ingredient visibility from a status
                    // object created through the service locator, stored as the int of its enum. A
                    // new object is created for each row that needs it.
                    row.Visibility = (int)ServiceLocator.ObjectFactory.Create<IColibriStatusPoco>().DefaultIngredientUserGroupVisibility.TypeEnum;
                }
            }
        }

        /// <summary>
        /// Fills null settings on every ColorantSet row. Industry and sub-industry are set first
        /// because the thickness and sub-industry defaults below depend on them.
        /// </summary>
        private static void CorrectColorantSetDefaults(ColorantSetDS colorantSetDs)
        {
            foreach (var colorantSet in colorantSetDs.ColorantSet)
            {
                if (colorantSet.IsIndustry_OIDNull())
                {
                    colorantSet.Industry_OID = Constants.INDUSTRY_GUID.PLASTICS;
                }

                if (colorantSet.IsSubIndustry_OIDNull())
                {
                    colorantSet.SubIndustry_OID = Constants.SUB_INDUSTRY_GUID.POLYOLEFINE;
                }

                // The thickness depends on the industry, which at this point can no longer be
                // null. A row with no industry becomes PLASTICS above and gets 1. An INKS row gets
                // 0.005 and a PAINTS_COATINGS row gets 0.05. Any other industry leaves
                // DefaultThickness null.
                if (colorantSet.IsDefaultThicknessNull())
                {
                    if (colorantSet.Industry_OID == Constants.INDUSTRY_GUID.PLASTICS)
                        colorantSet.DefaultThickness = 1;
                    else if (colorantSet.Industry_OID == Constants.INDUSTRY_GUID.INKS)
                        colorantSet.DefaultThickness = 0.005;
                    else if (colorantSet.Industry_OID == Constants.INDUSTRY_GUID.PAINTS_COATINGS)
                        colorantSet.DefaultThickness = 0.05;
                }

                // Read once per row after SubIndustry_OID has been filled, so the unit, titer,
                // viscosity, binder, solvent and topcoat defaults below come from the row's
                // sub-industry or the fallback of GetSubIndustryOrDefault.
                Constants.SubIndustryTypeSafe safeSubIndustryType = colorantSet.GetSubIndustryOrDefault();

                if (colorantSet.IsDefaultThicknessUnitNull())
                {
                    colorantSet.DefaultThicknessUnit = (int)safeSubIndustryType.DefaultThicknessUnit.UnitEnum;
                }

                // Null formulation type defaults to WhiteBasis, stored as the int value of the
                // enum.
                if (colorantSet.IsDefaultFormulationTypeNull())
                {
                    colorantSet.DefaultFormulationType = (int)Constants.FORMULATION_TYPE.WhiteBasis;
                }

                if (colorantSet.IsDefaultTiterNull())
                {
                    colorantSet.DefaultTiter = safeSubIndustryType.DefaultTiter;
                }

                if (colorantSet.IsHasViscosityNull())
                {
                    colorantSet.HasViscosity = safeSubIndustryType.HasViscosity;
                }

                if (colorantSet.IsHasTechnicalBinderNull())
                {
                    colorantSet.HasTechnicalBinder = safeSubIndustryType.CanHaveTechnicalBinder;
                }

                if (colorantSet.IsHasSolventNull())
                {
                    colorantSet.HasSolvent = safeSubIndustryType.HasViscosity;
                }

                if (colorantSet.IsTopcoatThicknessNull())
                {
                    colorantSet.TopcoatThickness = safeSubIndustryType.DefaultTopcoatThickness;
                }

                // Both default-color flags are set to true when null, whatever the industry.
                if (colorantSet.IsWorkWithDefaultBlackNull())
                {
                    colorantSet.WorkWithDefaultBlack = true;
                }

                if (colorantSet.IsWorkWithDefaultWhiteNull())
                {
                    colorantSet.WorkWithDefaultWhite = true;
                }
            }
        }

        #endregion Private Methods


    }
}
