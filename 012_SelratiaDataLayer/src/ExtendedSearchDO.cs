/*
 * Runs search screens against SQL Server stored procedures. Each public search method reads the
 * criteria from the first row of a typed search dataset and turns each criterion into a named
 * query parameter. It then fills one or more result tables from the procedure's output. Most
 * methods follow the same order: clear the result table, accept changes, add the criteria with a
 * null check each, add a user or user-group restriction resolved from the current user, add up to
 * ten numbered custom-property slots, and fill. The shorter overloads only forward to the fullest
 * overload with fixed defaults, and SearchBrand picks between two procedures at run time.
 * SearchSample differs from the rest: it writes into a separate SampleDS and packs custom
 * properties into one delimited string instead of numbered slots.
 */
using System;
using Selratia.Biz.Datasets;
using Selratia.Domain;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Persistence.SqlServer.Legacy;

namespace Selratia.DataLayer;

/// <summary>
/// Declares no fields. Each search builds its query in local variables, so calls on one instance
/// share no state through this class.
/// </summary>
public class ExtendedSearchDO : DataLayerBase
{
    /// <summary>
    /// Fills searchDs.SearchResult from usp_SearchResult. StandardProperties and ReferenceColor
    /// must each hold at least one row, because row 0 of both is indexed without a count check. Any
    /// further rows in those tables are ignored.
    /// </summary>
    public void SearchRecipe(ExtendedSearchDS searchDs)
    {
        // AcceptChanges runs on the whole dataset, not only on SearchResult. It also commits any
        // pending edits in the criteria rows, so every table is Unchanged before the fill adds new
        // rows.
        searchDs.SearchResult.Clear();
        searchDs.AcceptChanges();

        // This is the only search that passes a second argument to Query.Create; all the others
        // use the one-argument form.
        var query = Query.Create("usp_SearchResult", 6);

        // SetQueryParameter names the source column by string, so renaming a dataset column is not
        // caught at compile time. Several pairs differ between parameter and column, such as
        // @Start_Folder_OID reading RootFolder_OID and @ModifiedAfter reading Modified_After.
        ExtendedSearchDS.StandardPropertiesRow standardProperties = searchDs.StandardProperties[0];

        SetQueryParameter(query, "@Start_Folder_OID", standardProperties, "RootFolder_OID");
        SetQueryParameter(query, "@Result_OID", standardProperties, "Result_OID");
        // Only Name and ResultCode pass true as the extra last argument. Every other criterion in
        // this method uses the shorter SetQueryParameter form.
        SetQueryParameter(query, "@Name", standardProperties, "Name", true);
        SetQueryParameter(query, "@Ingredient_OID", standardProperties, "Ingredient_OID");
        SetQueryParameter(query, "@ColorantSet_OID", standardProperties, "ColorantSet_OID");
        SetQueryParameter(query, "@ModifiedAfter", standardProperties, "Modified_After");
        SetQueryParameter(query, "@ModifiedBefore", standardProperties, "Modified_Before");
        SetQueryParameter(query, "@MaxRecords", standardProperties, "MaxRecords");
        SetQueryParameter(query, "@ResultCode", standardProperties, "ResultCode", true);
        SetQueryParameter(query, "@ExcludeLeftoverRecipes", standardProperties, "ExcludeLeftoverRecipes");
        SetQueryParameter(query, "@ExcludeNonApprovedIngredients", standardProperties, "ExcludeNonApprovedIngredients");
        SetQueryParameter(query, "@ExcludeCorrectionHistory", standardProperties, "ExcludeCorrectionHistory");
        SetQueryParameter(query, "@IncludeMasterRecipes", standardProperties, "IncludeMasterRecipes");
        SetQueryParameter(query, "@IncludeProducedRecipes", standardProperties, "IncludeProducedRecipes");
        SetQueryParameter(query, "@IncludeDevelopmentRecipes", standardProperties, "IncludeDevelopmentRecipes");
        SetQueryParameter(query, "@IncludeInProductionRecipes", standardProperties, "IncludeInProductionRecipes");
        SetQueryParameter(query, "@Standard_Sample_ID", standardProperties, "Standard_Sample_ID");
        SetQueryParameter(query, "@SortColumn", standardProperties, "SortColumn");

        // The base-class group list is added as it is, even when it is null. SearchSample and
        // SearchStandard instead substitute a quoted Guid.Empty for a null list. No @UserName
        // parameter is sent here.
        string userGroupList = SelratiaUserGroupList;
        query.AddParameter("@UserGroupList", userGroupList);

        ExtendedSearchDS.ReferenceColorRow refColor = searchDs.ReferenceColor[0];

        // Colour criteria are all or nothing. When IncludeInSearch is true, L, a, b and DeltaEmax
        // are read straight from the typed row with no null checks, so those columns must hold
        // values. When it is false, all four go as null even if the row holds numbers, and the
        // flag is sent as 0.
        if (refColor.IncludeInSearch)
        {
            query.AddParameter("@L", refColor.L);
            query.AddParameter("@a", refColor.a);
            query.AddParameter("@b", refColor.b);
            query.AddParameter("@dEmax", refColor.DeltaEmax);
            query.AddParameter("@IncludeInSearch", 1);
        }
        else
        {
            query.AddParameter("@L", null);
            query.AddParameter("@a", null);
            query.AddParameter("@b", null);
            query.AddParameter("@dEmax", null);
            query.AddParameter("@IncludeInSearch", 0);
        }

        // Ten slot pairs are always added, @PropertyType_ID_1 to 10 and @PropertyValue_1 to 10,
        // and rows past the tenth are ignored. A row whose Value is null or empty leaves its slot
        // null. Slots keep the row index rather than closing gaps: with three rows where the
        // second has an empty Value, slots 1 and 3 are filled and slots 2 and 4 to 10 are null.
        for (int counter = 0; counter < 10; counter++)
        {
            if (searchDs.CustomProperties.Count > counter && string.IsNullOrEmpty(searchDs.CustomProperties[counter].Value) == false)
            {
                // Slot numbers are one-based, so row index 0 becomes @PropertyType_ID_1 and
                // @PropertyValue_1.
                query.AddParameter("@PropertyType_ID_" + (counter + 1), searchDs.CustomProperties[counter].PropertyType_ID);
                query.AddParameter("@PropertyValue_" + (counter + 1),
                    PrepareParameterValues(searchDs.CustomProperties[counter].Value));
            }
            else
            {
                query.AddParameter("@PropertyType_ID_" + (counter + 1), null);
                query.AddParameter("@PropertyValue_" + (counter + 1), null);
            }
        }

        // The query is registered under SearchResult's table name, so the procedure's output loads
        // into the same dataset that supplied the criteria.
        DataHelper.FillDataset(
            FillDataSetParameters.Create(searchDs)
                .AddFillDataSetQuery(new[] { searchDs.SearchResult.TableName }, query)
        );
    }

    /// <summary>
    /// Forwards with appendWildcardsToName set to true.
    /// </summary>
    public void SearchBrand(BrandSearchDS searchDs)
    {
        SearchBrand(searchDs, true);
    }

    /// <summary>
    /// The stored-procedure check runs on every call, so each brand search costs one extra database
    /// round trip before the search itself. Both branches receive the same arguments. They differ
    /// only in how the current user is passed to the procedure.
    /// </summary>
    public void SearchBrand(BrandSearchDS searchDs, bool appendWildcardsToName)
    {
        // Defer implementation to the _ByUserGroupList version if the SP exists in the database.
        if (DatabaseDO.CheckIfStoredProcExists("usp_SearchBrand_ByUserGroupList"))
        {
            SearchBrandByUserGroupList(searchDs, appendWildcardsToName);
        }
        else
        {
            SearchBrandByUser(searchDs, appendWildcardsToName);
        }
    }

    public void SearchBrandByUser(BrandSearchDS searchDs, bool appendWildcardsToName)
    {
        searchDs.SearchResult.Clear();
        searchDs.AcceptChanges();

        var query = Query.Create("usp_SearchBrand");

        BrandSearchDS.PropertiesRow properties = searchDs.Properties[0];

        // appendWildcardsToName governs all the text criteria alike: ID, Name, PartnerName,
        // PartnerID, StandardName, StandardID and DesignName. The date, record-count and status
        // criteria use the form without the flag.
        SetQueryParameter(query, "@ID", properties, "ID", appendWildcardsToName);

        SetQueryParameter(query, "@Name", properties, "Name", appendWildcardsToName);

        SetQueryParameter(query, "@ModifiedAfter", properties, "ModifiedAfter");

        SetQueryParameter(query, "@ModifiedBefore", properties, "ModifiedBefore");

        SetQueryParameter(query, "@MaxRecords", properties, "MaxRecords");

        SetQueryParameter(query, "@PartnerName", properties, "PartnerName", appendWildcardsToName);

        SetQueryParameter(query, "@PartnerID", properties, "PartnerID", appendWildcardsToName);

        SetQueryParameter(query, "@StandardName", properties, "StandardName", appendWildcardsToName);

        SetQueryParameter(query, "@StandardID", properties, "StandardID", appendWildcardsToName);

        // ObjectFactory comes from the statically imported ServiceLocator. The user ID is resolved
        // at each call rather than stored by this class.
        string userName = ObjectFactory.Create<IUserState>().GetUserId();
        query.AddParameter("@UserName", userName);

        SetQueryParameter(query, "@DesignName", properties, "DesignName", appendWildcardsToName);

        // Status is added directly rather than through SetQueryParameter. The explicit null check
        // keeps the typed Status getter from being read on a null column, which would throw.
        if (properties.IsStatusNull())
        {
            query.AddParameter("@Status", null);
        }
        else
        {
            query.AddParameter("@Status", properties.Status);
        }

        // Brand property-type definitions are loaded once, before the slot loop. The
        // CustomPropertiesDO is disposed right after, and the loop only reads the in-memory
        // PropertiesDS.
        var propertyType = new PropertiesDS();
        using (var customPropertiesDo = new CustomPropertiesDO())
        {
            customPropertiesDo.GetPropertyType(propertyType, CustomPropertiesType.BRAND.Name);
        }

        // Unlike SearchRecipe, every existing row fills its slot even when its Value is empty.
        // Wildcards are chosen per row: a row whose PropertyType_ID is found with DataType String,
        // StringList or MultiLineString gets true. A row of another data type gets false, and so
        // does a row whose ID is not among the brand types; that row is still sent.
        for (int counter = 0; counter < 10; counter++)
        {
            if (searchDs.CustomProperties.Count > counter)
            {
                var appendWildcards = false;
                PropertiesDS.PropertyTypeRow row = propertyType.PropertyType.FindByPropertyType_ID(
                    searchDs.CustomProperties[counter].PropertyType_ID
                );

                if (row != null)
                {
                    if (row.DataType == (int)ValueTypes.String ||
                        row.DataType == (int)ValueTypes.StringList ||
                        row.DataType == (int)ValueTypes.MultiLineString)
                    {
                        appendWildcards = true;
                    }
                }

                query.AddParameter("@PropertyType_ID_" + (counter + 1),
                    searchDs.CustomProperties[counter].PropertyType_ID);
                query.AddParameter("@PropertyValue_" + (counter + 1),
                    PrepareParameterValues(searchDs.CustomProperties[counter].Value, appendWildcards));
            }
            else
            {
                query.AddParameter("@PropertyType_ID_" + (counter + 1), null);
                query.AddParameter("@PropertyValue_" + (counter + 1), null);
            }
        }

        DataHelper.FillDataset(
            FillDataSetParameters.Create(searchDs)
                .AddFillDataSetQuery(new[] { searchDs.SearchResult.TableName }, query)
        );
    }

    /// <summary>
    /// Uses the same criteria and custom-property handling as SearchBrandByUser. The caller is
    /// instead identified through GetSelratiaUserGroupList, which returns a group list and also
    /// yields a user name through its out parameter.
    /// </summary>
    public void SearchBrandByUserGroupList(BrandSearchDS searchDs, bool appendWildcardsToName)
    {
        searchDs.SearchResult.Clear();
        searchDs.AcceptChanges();

        var query = Query.Create("usp_SearchBrand_ByUserGroupList");

        BrandSearchDS.PropertiesRow properties = searchDs.Properties[0];

        SetQueryParameter(query, "@ID", properties, "ID", appendWildcardsToName);

        SetQueryParameter(query, "@Name", properties, "Name", appendWildcardsToName);

        SetQueryParameter(query, "@ModifiedAfter", properties, "ModifiedAfter");

        SetQueryParameter(query, "@ModifiedBefore", properties, "ModifiedBefore");

        SetQueryParameter(query, "@MaxRecords", properties, "MaxRecords");

        SetQueryParameter(query, "@PartnerName", properties, "PartnerName", appendWildcardsToName);

        SetQueryParameter(query, "@PartnerID", properties, "PartnerID", appendWildcardsToName);

        SetQueryParameter(query, "@StandardName", properties, "StandardName", appendWildcardsToName);

        SetQueryParameter(query, "@StandardID", properties, "StandardID", appendWildcardsToName);

        string userName, userGroupList;
        userGroupList = GetSelratiaUserGroupList(out userName);
        // Only one identification path carries a value. A null group list sends the user name with
        // a null list, and a non-null list sends the list with a null user name, so the two are
        // never both non-null.
        if (userGroupList == null)
        {
            query.AddParameter("@UserName", userName);
            query.AddParameter("@UserGroupList", null);
        }
        else
        {
            query.AddParameter("@UserName", null);
            query.AddParameter("@UserGroupList", userGroupList);
        }

        SetQueryParameter(query, "@DesignName", properties, "DesignName", appendWildcardsToName);

        if (properties.IsStatusNull())
        {
            query.AddParameter("@Status", null);
        }
        else
        {
            query.AddParameter("@Status", properties.Status);
        }

        var propertyType = new PropertiesDS();
        using (var customPropertiesDo = new CustomPropertiesDO())
        {
            // Uses the BRAND definitions, as in SearchBrandByUser, so the wildcard decision is the
            // same whichever procedure SearchBrand chose.
            customPropertiesDo.GetPropertyType(propertyType, CustomPropertiesType.BRAND.Name);
        }

        for (int counter = 0; counter < 10; counter++)
        {
            if (searchDs.CustomProperties.Count > counter)
            {
                var appendWildcards = false;
                PropertiesDS.PropertyTypeRow row = propertyType.PropertyType.FindByPropertyType_ID(
                    searchDs.CustomProperties[counter].PropertyType_ID
                );

                if (row != null)
                {
                    if (row.DataType == (int)ValueTypes.String ||
                        row.DataType == (int)ValueTypes.StringList ||
                        row.DataType == (int)ValueTypes.MultiLineString)
                    {
                        appendWildcards = true;
                    }
                }

                query.AddParameter("@PropertyType_ID_" + (counter + 1),
                    searchDs.CustomProperties[counter].PropertyType_ID);
                query.AddParameter("@PropertyValue_" + (counter + 1),
                    PrepareParameterValues(searchDs.CustomProperties[counter].Value, appendWildcards));
            }
            else
            {
                query.AddParameter("@PropertyType_ID_" + (counter + 1), null);
                query.AddParameter("@PropertyValue_" + (counter + 1), null);
            }
        }

        DataHelper.FillDataset(
            FillDataSetParameters.Create(searchDs)
                .AddFillDataSetQuery(new[] { searchDs.SearchResult.TableName }, query)
        );
    }

    /// <summary>
    /// The SearchJob overloads form a chain, each adding one argument with a fixed default. The ID,
    /// name, custom-property and brand-name wildcard flags default to true, and allGroups defaults
    /// to false.
    /// </summary>
    public void SearchJob(JobSearchDS searchDs)
    {
        SearchJob(searchDs, true);
    }

    public void SearchJob(JobSearchDS searchDs, bool appendWildcardsToId)
    {
        SearchJob(searchDs, appendWildcardsToId, true);
    }

    public void SearchJob(JobSearchDS searchDs, bool appendWildcardsToId, bool appendWildcardsToName)
    {
        SearchJob(searchDs, appendWildcardsToId, appendWildcardsToName, true);
    }

    public void SearchJob(JobSearchDS searchDs, bool appendWildcardsToId, bool appendWildcardsToName, bool appendWildcardsToCustomProperties)
    {
        SearchJob(searchDs, appendWildcardsToId, appendWildcardsToName, appendWildcardsToCustomProperties, false);
    }

    public void SearchJob(JobSearchDS searchDs, bool appendWildcardsToId, bool appendWildcardsToName, bool appendWildcardsToCustomProperties, bool allGroups)
    {
        SearchJob(searchDs, appendWildcardsToId, appendWildcardsToName, appendWildcardsToCustomProperties, allGroups, true);
    }

    /// <summary>
    /// Every criterion here is added with its own Is…Null check rather than SetQueryParameter. This
    /// keeps each typed getter from being read on a null column.
    /// </summary>
    public void SearchJob(JobSearchDS searchDs, bool appendWildcardsToId, bool appendWildcardsToName, bool appendWildcardsToCustomProperties, bool allGroups, bool appendWildcardsToBrandName)
    {
        searchDs.SearchResult.Clear();
        searchDs.AcceptChanges();

        var query = Query.Create("usp_SearchJob");

        JobSearchDS.PropertiesRow properties = searchDs.Properties[0];

        if (properties.IsIDNull())
        {
            query.AddParameter("@ID", null);
        }
        else
        {
            // Only ID, Name and BrandName follow caller flags. BrandID, PartnerName, PartnerID,
            // StandardName and StandardID use the PrepareParameterValues form without a flag.
            query.AddParameter("@ID", PrepareParameterValues(properties.ID, appendWildcardsToId));
        }

        if (properties.IsNameNull())
        {
            query.AddParameter("@Name", null);
        }
        else
        {
            query.AddParameter("@Name", PrepareParameterValues(properties.Name, appendWildcardsToName));
        }

        if (properties.IsStatusNull())
        {
            query.AddParameter("@Status", null);
        }
        else
        {
            query.AddParameter("@Status", properties.Status);
        }

        if (properties.IsPassedNull())
        {
            query.AddParameter("@Passed", null);
        }
        else
        {
            query.AddParameter("@Passed", properties.Passed);
        }

        if (properties.IsModifiedAfterNull())
        {
            query.AddParameter("@ModifiedAfter", null);
        }
        else
        {
            query.AddParameter("@ModifiedAfter", properties.ModifiedAfter);
        }

        if (properties.IsModifiedBeforeNull())
        {
            query.AddParameter("@ModifiedBefore", null);
        }
        else
        {
            query.AddParameter("@ModifiedBefore", properties.ModifiedBefore);
        }

        if (properties.IsCreatedAfterNull())
        {
            query.AddParameter("@CreatedAfter", null);
        }
        else
        {
            query.AddParameter("@CreatedAfter", properties.CreatedAfter);
        }

        if (properties.IsCreatedBeforeNull())
        {
            query.AddParameter("@CreatedBefore", null);
        }
        else
        {
            query.AddParameter("@CreatedBefore", properties.CreatedBefore);
        }

        if (properties.IsMaxRecordsNull())
        {
            query.AddParameter("@MaxRecords", null);
        }
        else
        {
            query.AddParameter("@MaxRecords", properties.MaxRecords);
        }

        if (properties.IsBrandNameNull())
        {
            query.AddParameter("@BrandName", null);
        }
        else
        {
            query.AddParameter("@BrandName", PrepareParameterValues(properties.BrandName, appendWildcardsToBrandName));
        }

        if (properties.IsBrandIDNull())
        {
            query.AddParameter("@BrandID", null);
        }
        else
        {
            query.AddParameter("@BrandID", PrepareParameterValues(properties.BrandID));
        }

        if (properties.IsPartnerNameNull())
        {
            query.AddParameter("@PartnerName", null);
        }
        else
        {
            query.AddParameter("@PartnerName", PrepareParameterValues(properties.PartnerName));
        }

        if (properties.IsPartnerIDNull())
        {
            query.AddParameter("@PartnerID", null);
        }
        else
        {
            query.AddParameter("@PartnerID", PrepareParameterValues(properties.PartnerID));
        }

        if (properties.IsStandardNameNull())
        {
            query.AddParameter("@StandardName", null);
        }
        else
        {
            query.AddParameter("@StandardName", PrepareParameterValues(properties.StandardName));
        }

        if (properties.IsStandardIDNull())
        {
            query.AddParameter("@StandardID", null);
        }
        else
        {
            query.AddParameter("@StandardID", PrepareParameterValues(properties.StandardID));
        }

        if (properties.IsRecordStatusNull())
        {
            query.AddParameter("@RecordStatus", null);
        }
        else
        {
            query.AddParameter("@RecordStatus", properties.RecordStatus);
        }
        // userName starts as null because the out call runs only when allGroups is false. With
        // allGroups true, the list comes from GetAllSelratiaUserGroupList. If that list is null,
        // both @UserName and @UserGroupList are sent as null.
        string userName = null;
        var userGroupList = allGroups ? GetAllSelratiaUserGroupList() : GetSelratiaUserGroupList(out userName);
        if (userGroupList == null)
        {
            query.AddParameter("@UserName", userName);
            query.AddParameter("@UserGroupList", null);
        }
        else
        {
            query.AddParameter("@UserName", null);
            query.AddParameter("@UserGroupList", userGroupList);
        }

        if (properties.IsStartFolderOIDNull())
        {
            query.AddParameter("@Start_Folder_OID", null);
        }
        else
        {
            query.AddParameter("@Start_Folder_OID", properties.StartFolderOID);
        }

        // An empty UserID is treated like a null column, so the procedure receives null rather
        // than an empty string.
        if (properties.IsUserIDNull() || string.IsNullOrEmpty(properties.UserID))
        {
            query.AddParameter("@UserID", null);
        }
        else
        {
            query.AddParameter("@UserID", properties.UserID);
        }

        // Looks up types by CustomPropertiesType.JOB.Name, so the wildcard check uses job
        // definitions, not brand ones.
        var propertyType = new PropertiesDS();
        using (var customPropertiesDo = new CustomPropertiesDO())
        {
            customPropertiesDo.GetPropertyType(propertyType, CustomPropertiesType.JOB.Name);
        }

        for (int counter = 0; counter < 10; counter++)
        {
            if (searchDs.CustomProperties.Count > counter)
            {
                var appendWildcards = false;
                PropertiesDS.PropertyTypeRow row = propertyType.PropertyType.FindByPropertyType_ID(
                    searchDs.CustomProperties[counter].PropertyType_ID
                );

                if (row != null)
                {
                    if (row.DataType == (int)ValueTypes.String ||
                        row.DataType == (int)ValueTypes.StringList ||
                        row.DataType == (int)ValueTypes.MultiLineString)
                    {
                        appendWildcards = true;
                    }
                }

                query.AddParameter("@PropertyType_ID_" + (counter + 1),
                    searchDs.CustomProperties[counter].PropertyType_ID);
                // The final flag needs both the caller's appendWildcardsToCustomProperties and a
                // string-like type. A String-typed property with the caller flag false gets false.
                // So does a property of any other data type, or an unknown ID, with the caller
                // flag true.
                query.AddParameter("@PropertyValue_" + (counter + 1),
                    PrepareParameterValues(searchDs.CustomProperties[counter].Value, appendWildcardsToCustomProperties && appendWildcards));
            }
            else
            {
                query.AddParameter("@PropertyType_ID_" + (counter + 1), null);
                query.AddParameter("@PropertyValue_" + (counter + 1), null);
            }
        }

        DataHelper.FillDataset(
            FillDataSetParameters.Create(searchDs)
                .AddFillDataSetQuery(new[] { searchDs.SearchResult.TableName }, query)
        );
    }

    /// <summary>
    /// Forwards with appendWildcardsToName set to true.
    /// </summary>
    public void SearchMasterStandard(MasterStandardSearchDS searchDs)
    {
        SearchMasterStandard(searchDs, true);
    }

    /// <summary>
    /// Only StandardName follows appendWildcardsToName. StandardID, BrandName, BrandID, PartnerName
    /// and SubstrateName use the flagless form. SampleType, L, a, b, Status and Delta are passed
    /// unchanged when present.
    /// </summary>
    public void SearchMasterStandard(MasterStandardSearchDS searchDs, bool appendWildcardsToName)
    {
        searchDs.SearchResult.Clear();
        searchDs.AcceptChanges();

        var query = Query.Create("usp_SearchMasterStandard");

        MasterStandardSearchDS.PropertiesRow properties = searchDs.Properties[0];

        if (properties.IsStandardNameNull())
        {
            query.AddParameter("@StandardName", null);
        }
        else
        {
            query.AddParameter(
                "@StandardName", PrepareParameterValues(properties.StandardName, appendWildcardsToName)
            );
        }

        if (properties.IsStandardIDNull())
        {
            query.AddParameter("@StandardID", null);
        }
        else
        {
            query.AddParameter(
                "@StandardID", PrepareParameterValues(properties.StandardID)
            );
        }

        if (properties.IsSampleTypeNull())
        {
            query.AddParameter("@SampleType", null);
        }
        else
        {
            query.AddParameter(
                "@SampleType", properties.SampleType
            );
        }

        if (properties.IsBrandNameNull())
        {
            query.AddParameter("@BrandName", null);
        }
        else
        {
            query.AddParameter(
                "@BrandName", PrepareParameterValues(properties.BrandName)
            );
        }

        if (properties.IsBrandIDNull())
        {
            query.AddParameter("@BrandID", null);
        }
        else
        {
            query.AddParameter(
                "@BrandID", PrepareParameterValues(properties.BrandID)
            );
        }

        if (properties.IsLNull())
        {
            query.AddParameter("@L", null);
        }
        else
        {
            query.AddParameter("@L", properties.L);
        }

        if (properties.IsaNull())
        {
            query.AddParameter("@a", null);
        }
        else
        {
            query.AddParameter("@a", properties.a);
        }

        if (properties.IsbNull())
        {
            query.AddParameter("@b", null);
        }
        else
        {
            query.AddParameter("@b", properties.b);
        }

        if (properties.IsStatusNull())
        {
            query.AddParameter("@Status", null);
        }
        else
        {
            query.AddParameter("@Status", properties.Status);
        }

        if (properties.IsDeltaNull())
        {
            query.AddParameter("@Delta", null);
        }
        else
        {
            query.AddParameter("@Delta", properties.Delta);
        }

        if (properties.IsPartnerNameNull())
        {
            query.AddParameter("@PartnerName", null);
        }
        else
        {
            query.AddParameter(
                "@PartnerName", PrepareParameterValues(properties.PartnerName)
            );
        }

        if (properties.IsSubstrateNameNull())
        {
            query.AddParameter("@SubstrateName", null);
        }
        else
        {
            query.AddParameter(
                "@SubstrateName", PrepareParameterValues(properties.SubstrateName)
            );
        }

        // The user ID goes directly into @UserName with no group-list parameter, as in
        // SearchBrandByUser.
        query.AddParameter("@UserName", ObjectFactory.Create<IUserState>().GetUserId());

        // Skips the property-type lookup and prepares every value with the flagless form. Unlike
        // SearchRecipe, a row with an empty Value still fills its slot.
        for (int counter = 0; counter < 10; counter++)
        {
            if (searchDs.CustomProperties.Count > counter)
            {
                query.AddParameter("@PropertyType_ID_" + (counter + 1),
                    searchDs.CustomProperties[counter].PropertyType_ID);
                query.AddParameter("@PropertyValue_" + (counter + 1),
                    PrepareParameterValues(searchDs.CustomProperties[counter].Value));
            }
            else
            {
                query.AddParameter("@PropertyType_ID_" + (counter + 1), null);
                query.AddParameter("@PropertyValue_" + (counter + 1), null);
            }
        }

        // One query is registered for both SearchResult and DependentSearchResult, so the
        // procedure's output feeds two tables of the search dataset. Only SearchResult is cleared
        // at the start of this method.
        DataHelper.FillDataset(
            FillDataSetParameters.Create(searchDs)
                .AddFillDataSetQuery(
                    new[] { searchDs.SearchResult.TableName, searchDs.DependentSearchResult.TableName }, query)
        );
    }

    /// <summary>
    /// Forwards with appendWildcardsToName set to true.
    /// </summary>
    public void SearchStandard(StandardSearchDS searchDs)
    {
        SearchStandard(searchDs, true);
    }

    public void SearchStandard(StandardSearchDS searchDs, bool appendWildcardsToName)
    {
        // A null userGroupList makes the full overload fall back to SelratiaUserGroupList, unless
        // a Partner_OID is set.
        SearchStandard(searchDs, appendWildcardsToName, null);
    }

    /// <summary>
    /// The caller may supply its own group list, but it is used only when Properties has no
    /// Partner_OID. StandardName goes through SetQueryParameter with the flag, while StandardID
    /// uses the flagless PrepareParameterValues form.
    /// </summary>
    public void SearchStandard(StandardSearchDS searchDs, bool appendWildcardsToName, string userGroupList)
    {
        searchDs.SearchResult.Clear();
        searchDs.AcceptChanges();

        var query = Query.Create("usp_SearchStandard");

        StandardSearchDS.PropertiesRow properties = searchDs.Properties[0];

        SetQueryParameter(query, "@StandardName", properties, "StandardName", appendWildcardsToName);

        if (properties.IsStandardIDNull())
        {
            query.AddParameter("@StandardID", null);
        }
        else
        {
            query.AddParameter(
                "@StandardID", PrepareParameterValues(properties.StandardID)
            );
        }

        if (properties.IsStart_Folder_OIDNull())
        {
            query.AddParameter("@Start_Folder_OID", null);
        }
        else
        {
            // Start_Folder_OID is sent in its string form rather than as the typed column value.
            // Substrate_OID below is handled the same way.
            query.AddParameter("@Start_Folder_OID", properties.Start_Folder_OID.ToString());
        }

        if (properties.IsLNull())
        {
            query.AddParameter("@L", null);
        }
        else
        {
            query.AddParameter("@L", properties.L);
        }

        if (properties.IsaNull())
        {
            query.AddParameter("@a", null);
        }
        else
        {
            query.AddParameter("@a", properties.a);
        }

        if (properties.IsbNull())
        {
            query.AddParameter("@b", null);
        }
        else
        {
            query.AddParameter("@b", properties.b);
        }

        if (properties.IsStatusNull())
        {
            query.AddParameter("@Status", null);
        }
        else
        {
            query.AddParameter("@Status", properties.Status);
        }

        if (properties.IsDeltaNull())
        {
            query.AddParameter("@Delta", null);
        }
        else
        {
            query.AddParameter("@Delta", properties.Delta);
        }

        if (properties.IsSubstrate_OIDNull())
        {
            query.AddParameter("@Substrate_OID", null);
        }
        else
        {
            query.AddParameter("@Substrate_OID", properties.Substrate_OID.ToString());
        }

        // @UserGroupList is always non-null here and is resolved in priority order. A set
        // Partner_OID wins and is sent alone, wrapped in single quotes. Otherwise the caller's
        // list is used, then SelratiaUserGroupList, and if both are null a quoted Guid.Empty. For
        // example, a caller list together with a Partner_OID is ignored entirely. No @UserName
        // parameter is sent.
        if (properties.IsPartner_OIDNull())
        {
            if (userGroupList == null)
            {
                userGroupList = SelratiaUserGroupList;
            }

            if (userGroupList == null)
            {
                query.AddParameter("@UserGroupList", "'" + Guid.Empty + "'");
            }
            else
            {
                query.AddParameter("@UserGroupList", userGroupList);
            }
        }
        else
        {
            query.AddParameter("@UserGroupList", "'" + properties.Partner_OID + "'");
        }

        if (properties.IsModifiedAfterNull())
        {
            query.AddParameter("@ModifiedAfter", null);
        }
        else
        {
            query.AddParameter("@ModifiedAfter", properties.ModifiedAfter);
        }

        if (properties.IsModifiedBeforeNull())
        {
            query.AddParameter("@ModifiedBefore", null);
        }
        else
        {
            query.AddParameter("@ModifiedBefore", properties.ModifiedBefore);
        }

        if (properties.IsCreatedAfterNull())
        {
            query.AddParameter("@CreatedAfter", null);
        }
        else
        {
            query.AddParameter("@CreatedAfter", properties.CreatedAfter);
        }

        if (properties.IsCreatedBeforeNull())
        {
            query.AddParameter("@CreatedBefore", null);
        }
        else
        {
            query.AddParameter("@CreatedBefore", properties.CreatedBefore);
        }

        // These four flags and IDs go through SetQueryParameter without a wildcard argument and
        // are added after the date criteria.
        SetQueryParameter(query, "@Brand_OID", properties, "Brand_OID");

        SetQueryParameter(query, "@IncludeMaster", properties, "IncludeMaster");

        SetQueryParameter(query, "@IncludeDependent", properties, "IncludeDependent");

        SetQueryParameter(query, "@GroupStandards", properties, "GroupStandards");

        var propertyType = new PropertiesDS();
        using (var customPropertiesDo = new CustomPropertiesDO())
        {
            // STANDARD type definitions decide wildcards per slot, with the same String,
            // StringList and MultiLineString rule as the brand searches.
            customPropertiesDo.GetPropertyType(propertyType, CustomPropertiesType.STANDARD.Name);
        }

        for (int counter = 0; counter < 10; counter++)
        {
            if (searchDs.CustomProperties.Count > counter)
            {
                var appendWildcards = false;
                PropertiesDS.PropertyTypeRow row = propertyType.PropertyType.FindByPropertyType_ID(
                    searchDs.CustomProperties[counter].PropertyType_ID
                );

                if (row != null)
                {
                    if (row.DataType == (int)ValueTypes.String ||
                        row.DataType == (int)ValueTypes.StringList ||
                        row.DataType == (int)ValueTypes.MultiLineString)
                    {
                        appendWildcards = true;
                    }
                }

                query.AddParameter("@PropertyType_ID_" + (counter + 1),
                    searchDs.CustomProperties[counter].PropertyType_ID);
                query.AddParameter("@PropertyValue_" + (counter + 1),
                    PrepareParameterValues(searchDs.CustomProperties[counter].Value, appendWildcards));
            }
            else
            {
                query.AddParameter("@PropertyType_ID_" + (counter + 1), null);
                query.AddParameter("@PropertyValue_" + (counter + 1), null);
            }
        }

        // The output is split into SearchResult and DependentSearchResult as in
        // SearchMasterStandard, and again only SearchResult was cleared.
        DataHelper.FillDataset(
            FillDataSetParameters.Create(searchDs)
                .AddFillDataSetQuery(
                    new[] { searchDs.SearchResult.TableName, searchDs.DependentSearchResult.TableName }, query)
        );
    }

    /// <summary>
    /// Forwards with appendWildcardsToName set to true.
    /// </summary>
    public void SearchDependentStandard(DependentStandardSearchDS searchDs)
    {
        SearchDependentStandard(searchDs, true);
    }

    /// <summary>
    /// Adds the C and h criteria alongside L, a and b. Only StandardName follows
    /// appendWildcardsToName. SubstrateName passes an explicit false, and the other text criteria
    /// use the flagless form.
    /// </summary>
    public void SearchDependentStandard(DependentStandardSearchDS searchDs, bool appendWildcardsToName)
    {
        searchDs.SearchResult.Clear();
        searchDs.AcceptChanges();

        var query = Query.Create("usp_SearchDependentStandard");

        DependentStandardSearchDS.PropertiesRow properties = searchDs.Properties[0];

        if (properties.IsStandardNameNull())
        {
            query.AddParameter("@StandardName", null);
        }
        else
        {
            query.AddParameter(
                "@StandardName", PrepareParameterValues(properties.StandardName, appendWildcardsToName)
            );
        }

        if (properties.IsStandardIDNull())
        {
            query.AddParameter("@StandardID", null);
        }
        else
        {
            query.AddParameter(
                "@StandardID", PrepareParameterValues(properties.StandardID)
            );
        }

        if (properties.IsSampleTypeNull())
        {
            query.AddParameter("@SampleType", null);
        }
        else
        {
            query.AddParameter(
                "@SampleType", properties.SampleType
            );
        }

        if (properties.IsBrandNameNull())
        {
            query.AddParameter("@BrandName", null);
        }
        else
        {
            query.AddParameter(
                "@BrandName", PrepareParameterValues(properties.BrandName)
            );
        }

        if (properties.IsBrandIDNull())
        {
            query.AddParameter("@BrandID", null);
        }
        else
        {
            query.AddParameter(
                "@BrandID", PrepareParameterValues(properties.BrandID)
            );
        }

        if (properties.IsLNull())
        {
            query.AddParameter("@L", null);
        }
        else
        {
            query.AddParameter("@L", properties.L);
        }

        if (properties.IsaNull())
        {
            query.AddParameter("@a", null);
        }
        else
        {
            query.AddParameter("@a", properties.a);
        }

        if (properties.IsbNull())
        {
            query.AddParameter("@b", null);
        }
        else
        {
            query.AddParameter("@b", properties.b);
        }

        if (properties.IsCNull())
        {
            query.AddParameter("@C", null);
        }
        else
        {
            query.AddParameter("@C", properties.C);
        }

        if (properties.IshNull())
        {
            query.AddParameter("@h", null);
        }
        else
        {
            query.AddParameter("@h", properties.h);
        }

        if (properties.IsStatusNull())
        {
            query.AddParameter("@Status", null);
        }
        else
        {
            query.AddParameter("@Status", properties.Status);
        }

        if (properties.IsDeltaNull())
        {
            query.AddParameter("@Delta", null);
        }
        else
        {
            query.AddParameter("@Delta", properties.Delta);
        }

        if (properties.IsPartnerNameNull())
        {
            query.AddParameter("@PartnerName", null);
        }
        else
        {
            query.AddParameter(
                "@PartnerName", PrepareParameterValues(properties.PartnerName)
            );
        }

        if (properties.IsSubstrateNameNull())
        {
            query.AddParameter("@SubstrateName", null);
        }
        else
        {
            query.AddParameter(
                "@SubstrateName", PrepareParameterValues(properties.SubstrateName, false)
            );
        }

        if (properties.IsExcludeDependentStandardsNull())
        {
            query.AddParameter("@ExcludeDependentStandards", null);
        }
        else
        {
            // A non-null value is sent as is. Only a null column or false leaves dependent
            // standards unfiltered.
            query.AddParameter("@ExcludeDependentStandards", properties.ExcludeDependentStandards);
        }

        // Same identification rule as SearchBrandByUserGroupList: either the user name or the
        // group list carries a value, never both.
        string userName, userGroupList;
        userGroupList = GetSelratiaUserGroupList(out userName);
        if (userGroupList == null)
        {
            query.AddParameter("@UserName", userName);
            query.AddParameter("@UserGroupList", null);
        }
        else
        {
            query.AddParameter("@UserName", null);
            query.AddParameter("@UserGroupList", userGroupList);
        }

        // Custom values use the flagless form with no type lookup, and every existing row up to
        // the tenth fills its slot.
        for (int counter = 0; counter < 10; counter++)
        {
            if (searchDs.CustomProperties.Count > counter)
            {
                query.AddParameter("@PropertyType_ID_" + (counter + 1),
                    searchDs.CustomProperties[counter].PropertyType_ID);
                query.AddParameter("@PropertyValue_" + (counter + 1),
                    PrepareParameterValues(searchDs.CustomProperties[counter].Value));
            }
            else
            {
                query.AddParameter("@PropertyType_ID_" + (counter + 1), null);
                query.AddParameter("@PropertyValue_" + (counter + 1), null);
            }
        }

        // The second table filled here is BreakdownSample, not DependentSearchResult.
        DataHelper.FillDataset(
            FillDataSetParameters.Create(searchDs)
                .AddFillDataSetQuery(
                    new[] { searchDs.SearchResult.TableName, searchDs.BreakdownSample.TableName }, query)
        );
    }

    /// <summary>
    /// Forwards with appendWildcardsToName set to true.
    /// </summary>
    public void SearchSubstrate(SubstrateSearchDS searchDs)
    {
        SearchSubstrate(searchDs, true);
    }

    /// <summary>
    /// Only Name follows appendWildcardsToName; ID uses the flagless form and Status is passed
    /// unchanged.
    /// </summary>
    public void SearchSubstrate(SubstrateSearchDS searchDs, bool appendWildcardsToName)
    {
        searchDs.SearchResult.Clear();
        searchDs.AcceptChanges();

        var query = Query.Create("usp_SearchSubstrate");

        SubstrateSearchDS.PropertiesRow properties = searchDs.Properties[0];

        if (properties.IsNameNull())
        {
            query.AddParameter("@Name", null);
        }
        else
        {
            query.AddParameter("@Name", PrepareParameterValues(properties.Name, appendWildcardsToName));
        }

        if (properties.IsIDNull())
        {
            query.AddParameter("@ID", null);
        }
        else
        {
            query.AddParameter("@ID", PrepareParameterValues(properties.ID));
        }

        if (properties.IsStatusNull())
        {
            query.AddParameter("@Status", null);
        }
        else
        {
            query.AddParameter("@Status", properties.Status);
        }

        // Same identification rule as the other group-list searches: a null list sends the user
        // name, and a non-null list sends the list alone.
        string userName, userGroupList;
        userGroupList = GetSelratiaUserGroupList(out userName);
        if (userGroupList == null)
        {
            query.AddParameter("@UserName", userName);
            query.AddParameter("@UserGroupList", null);
        }
        else
        {
            query.AddParameter("@UserName", null);
            query.AddParameter("@UserGroupList", userGroupList);
        }

        var propertyType = new PropertiesDS();
        using (var customPropertiesDo = new CustomPropertiesDO())
        {
            // SUBSTRATE type definitions decide wildcards per slot, as in the brand and standard
            // searches.
            customPropertiesDo.GetPropertyType(propertyType, CustomPropertiesType.SUBSTRATE.Name);
        }

        for (int counter = 0; counter < 10; counter++)
        {
            if (searchDs.CustomProperties.Count > counter)
            {
                var appendWildcards = false;
                PropertiesDS.PropertyTypeRow row = propertyType.PropertyType.FindByPropertyType_ID(
                    searchDs.CustomProperties[counter].PropertyType_ID
                );

                if (row != null)
                {
                    if (row.DataType == (int)ValueTypes.String ||
                        row.DataType == (int)ValueTypes.StringList ||
                        row.DataType == (int)ValueTypes.MultiLineString)
                    {
                        appendWildcards = true;
                    }
                }

                query.AddParameter("@PropertyType_ID_" + (counter + 1),
                    searchDs.CustomProperties[counter].PropertyType_ID);
                query.AddParameter("@PropertyValue_" + (counter + 1),
                    PrepareParameterValues(searchDs.CustomProperties[counter].Value, appendWildcards));
            }
            else
            {
                query.AddParameter("@PropertyType_ID_" + (counter + 1), null);
                query.AddParameter("@PropertyValue_" + (counter + 1), null);
            }
        }

        DataHelper.FillDataset(
            FillDataSetParameters.Create(searchDs)
                .AddFillDataSetQuery(new[] { searchDs.SearchResult.TableName }, query)
        );
    }

    public void SearchColibriUser(ColibriUserSearchDS searchDs)
    {
        SearchColibriUser(searchDs, true);
    }

    /// <summary>
    /// Sends only Name, PartnerName and DisplayName. No user, group or custom-property parameters
    /// are added, so results are not restricted by the caller's groups here. Only Name follows
    /// appendWildcardsToName.
    /// </summary>
    public void SearchColibriUser(ColibriUserSearchDS searchDs, bool appendWildcardsToName)
    {
        searchDs.SearchResult.Clear();
        searchDs.AcceptChanges();

        var query = Query.Create("usp_SearchColibriUser");

        ColibriUserSearchDS.PropertiesRow properties = searchDs.Properties[0];

        if (properties.IsNameNull())
        {
            query.AddParameter("@Name", null);
        }
        else
        {
            query.AddParameter(
                "@Name", PrepareParameterValues(properties.Name, appendWildcardsToName)
            );
        }

        if (properties.IsPartnerNameNull())
        {
            query.AddParameter("@PartnerName", null);
        }
        else
        {
            query.AddParameter(
                "@PartnerName", PrepareParameterValues(properties.PartnerName)
            );
        }

        if (properties.IsDisplayNameNull())
        {
            query.AddParameter("@DisplayName", null);
        }
        else
        {
            query.AddParameter("@DisplayName", PrepareParameterValues(properties.DisplayName));
        }

        DataHelper.FillDataset(
            FillDataSetParameters.Create(searchDs)
                .AddFillDataSetQuery(new[] { searchDs.SearchResult.TableName }, query)
        );
    }

    /// <summary>
    /// Has no flagged overload. Name goes through the flagless PrepareParameterValues form, while
    /// ID and RecordStatus are sent as they are when present.
    /// </summary>
    public void SearchColibriUserGroup(UserGroupSearchDS searchDs)
    {
        searchDs.SearchResult.Clear();
        searchDs.AcceptChanges();

        var query = Query.Create("usp_SearchColibriUserGroup");

        UserGroupSearchDS.PropertiesRow properties = searchDs.Properties[0];

        if (properties.IsIDNull())
        {
            query.AddParameter("@ID", null);
        }
        else
        {
            query.AddParameter("@ID", properties.ID);
        }

        if (properties.IsNameNull())
        {
            query.AddParameter("@Name", null);
        }
        else
        {
            query.AddParameter(
                "@Name", PrepareParameterValues(properties.Name)
            );
        }

        if (properties.IsRecordStatusNull())
        {
            query.AddParameter("@RecordStatus", null);
        }
        else
        {
            query.AddParameter("@RecordStatus", properties.RecordStatus);
        }

        // Ten slots as in the other searches. There is no type lookup, and every existing row
        // fills its slot.
        for (int counter = 0; counter < 10; counter++)
        {
            if (searchDs.CustomProperties.Count > counter)
            {
                query.AddParameter("@PropertyType_ID_" + (counter + 1),
                    searchDs.CustomProperties[counter].PropertyType_ID);
                query.AddParameter("@PropertyValue_" + (counter + 1),
                    PrepareParameterValues(searchDs.CustomProperties[counter].Value));
            }
            else
            {
                query.AddParameter("@PropertyType_ID_" + (counter + 1), null);
                query.AddParameter("@PropertyValue_" + (counter + 1), null);
            }
        }

        DataHelper.FillDataset(
            FillDataSetParameters.Create(searchDs)
                .AddFillDataSetQuery(new[] { searchDs.SearchResult.TableName }, query)
        );
    }

    /// <summary>
    /// Results go into sampleSearchResultDs, a separate SampleDS, not into searchDs. DataSet.Clear
    /// empties every table of it and is not followed by AcceptChanges, and searchDs is left
    /// untouched. addWildcards drives Name, SampleCode, ID and the custom-property values.
    /// </summary>
    public void SearchSample(SampleSearchDS searchDs, SampleDS sampleSearchResultDs, bool addWildcards)
    {
        sampleSearchResultDs.Clear();

        var query = Query.Create("usp_SearchSample");

        SampleSearchDS.StandardPropertiesRow standardProperties = searchDs.StandardProperties[0];

        // StandardProperties must hold at least one row. Only Name, SampleCode and ID pass the
        // wildcard flag; the rest use the shorter form.
        SetQueryParameter(query, "@Start_Folder_OID", standardProperties, "StartFolderOID");
        SetQueryParameter(query, "@SampleType", standardProperties, "SampleType");
        SetQueryParameter(query, "@Name", standardProperties, "Name", addWildcards);
        SetQueryParameter(query, "@SampleCode", standardProperties, "SampleCode", addWildcards);
        SetQueryParameter(query, "@ID", standardProperties, "ID", addWildcards);
        SetQueryParameter(query, "@StatusList", standardProperties, "StatusList");
        SetQueryParameter(query, "@IncludeDependentStandards", standardProperties, "IncludeDependentStandards");
        SetQueryParameter(query, "@Depth", standardProperties, "Depth");

        // A null group list is replaced by a quoted Guid.Empty, so @UserGroupList is never null.
        // No @UserName parameter is sent.
        string userGroupList = SelratiaUserGroupList;

        if (userGroupList == null)
        {
            query.AddParameter("@UserGroupList", "'" + Guid.Empty + "'");
        }
        else
        {
            query.AddParameter("@UserGroupList", userGroupList);
        }

        // The Count check allows ReferenceColor to be empty. An empty table gives null colour
        // criteria and a 0 flag, the same as IncludeInSearch being false.
        if (searchDs.ReferenceColor.Count > 0 && searchDs.ReferenceColor[0].IncludeInSearch)
        {
            query.AddParameter("@L", searchDs.ReferenceColor[0].L);
            query.AddParameter("@a", searchDs.ReferenceColor[0].a);
            query.AddParameter("@b", searchDs.ReferenceColor[0].b);
            query.AddParameter("@dEmax", searchDs.ReferenceColor[0].DeltaEmax);
            query.AddParameter("@IncludeInSearch", 1);
        }
        else
        {
            query.AddParameter("@L", null);
            query.AddParameter("@a", null);
            query.AddParameter("@b", null);
            query.AddParameter("@dEmax", null);
            query.AddParameter("@IncludeInSearch", 0);
        }

        // Include contrast
        if (searchDs.ReferenceColor.Count > 0 && searchDs.ReferenceColor[0].IncludeContrastInSearch &&
            !searchDs.ReferenceColor[0].IsContrastNull() && !searchDs.ReferenceColor[0].IsDeltaContrastNull())
        {
            query.AddParameter("@Contrast", searchDs.ReferenceColor[0].Contrast);
            // Contrast criteria are independent of IncludeInSearch and are sent only when both
            // values are present. DeltaContrast is sent as its absolute value, so -2.5 and 2.5
            // give the same tolerance of 2.5.
            query.AddParameter("@DeltaContrast", Math.Abs(searchDs.ReferenceColor[0].DeltaContrast));
        }
        else
        {
            query.AddParameter("@Contrast", null);
            query.AddParameter("@DeltaContrast", null);
        }

        // Custom properties are packed into one string of ID;value pairs, each followed by a
        // vertical bar, with no ten-row limit.
        var customPropertiesString = new System.Text.StringBuilder();

        foreach (SampleSearchDS.CustomPropertiesRow row in searchDs.CustomProperties)
        {
            var appendWildcards = false;
            if (addWildcards)
            {
                // A new CustomPropertiesDO and PropertiesDS are created for every row, and only
                // when addWildcards is true. With addWildcards false, no property types are read
                // and every value is prepared with the flag false. The row's TableName value is
                // passed as the property type name.
                using (var customPropertiesDo = new CustomPropertiesDO())
                {
                    PropertiesDS propertiesDs = new PropertiesDS();
                    customPropertiesDo.GetPropertyType(propertiesDs, row.TableName);

                    // get datatype from PropertyType.PropertyType_ID
                    PropertiesDS.PropertyTypeRow propertiesRow = propertiesDs.PropertyType.FindByPropertyType_ID(row.PropertyType_ID);

                    if (propertiesRow != null)
                    {
                        // Only string-like data types get wildcards appended
                        if (propertiesRow.DataType == (int)ValueTypes.String ||
                            propertiesRow.DataType == (int)ValueTypes.StringList ||
                            propertiesRow.DataType == (int)ValueTypes.MultiLineString)
                        {
                            appendWildcards = true;
                        }
                    }
                }
            }

            // The value is passed through PrepareParameterValues before it is appended. The ID and
            // the separators are written as they are.
            customPropertiesString.Append(row.PropertyType_ID).Append(";").Append(PrepareParameterValues(row.Value, appendWildcards)).Append("|");
        }

        if (customPropertiesString.Length > 0)
        {
            // The trailing bar is dropped by taking all but the last character. For example, rows
            // with IDs 4 and 9 build "4;v1|9;v2|" and send "4;v1|9;v2", where v1 and v2 are the
            // prepared values. With no rows the builder stays empty and null is sent.
            query.AddParameter("@CustomProperties", customPropertiesString.ToString(0, customPropertiesString.Length - 1));
        }
        else
        {
            query.AddParameter("@CustomProperties", null);
        }

        // One query fills seven tables of SampleDS, from Sample through Folder_Sample, so the
        // procedure's output must cover each of them.
        DataHelper.FillDataset(
            FillDataSetParameters.Create(sampleSearchResultDs)
                .AddFillDataSetQuery(new[]
                {
                    sampleSearchResultDs.Sample.TableName, sampleSearchResultDs.SolidRecipe.TableName,
                    sampleSearchResultDs.SpectrumConditions.TableName,
                    sampleSearchResultDs.Sample_Spectrum.TableName, sampleSearchResultDs.Spectrum.TableName,
                    sampleSearchResultDs.Sample_Limits.TableName, sampleSearchResultDs.Folder_Sample.TableName
                }, query)
        );
    }
}
