/*
 * Upgrades stored grid chart settings through nine numbered steps on one JObject. The
 * complete-selection step, registered for 0, 4, 7, 8 and 9, rebuilds the AllColumns.$values list
 * from the attribute catalog visible to the current user. Step 10 shrinks that list to selected
 * columns with short keys, and step 11 works on those short keys. Order matters: step 10 reads the
 * long IsSelected keys written earlier, and step 11 reads the IsTaSe key that step 10 writes.
 * Steps 3 and 12 set the settings $type, first to the Colibri.Ui name and finally to
 * Colibri.Domain.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services.BlobMigrator;
using Newtonsoft.Json.Linq;

namespace Selratia.Domain.BlobMigration;

public class GridChartSettingsBlobMigrator : BlobJTokenMigrator
{
    /// <summary>
    /// Supplies the claims principal whose visible attributes define the rebuilt column list. Only
    /// the complete-selection step reads it, so its result depends on who runs the migration.
    /// </summary>
    private readonly IColibriClaimsPrincipalProvider claimsPrincipalProvider;

    public GridChartSettingsBlobMigrator(IColibriClaimsPrincipalProvider claimsPrincipalProvider) : base()
    {
        this.claimsPrincipalProvider = claimsPrincipalProvider;
        AddMigrationStep(new MigrationStep(0, UpdateToCompleteSelection));
        AddMigrationStep(new MigrationStep(3, UpdateTypePath));
        AddMigrationStep(new MigrationStep(4, UpdateToCompleteSelection));
        AddMigrationStep(new MigrationStep(7, UpdateToCompleteSelection));
        AddMigrationStep(new MigrationStep(8, UpdateToCompleteSelection));
        AddMigrationStep(new MigrationStep(9, UpdateToCompleteSelection));
        AddMigrationStep(new MigrationStep(10, UpdateToStoreOnlySelected));
        AddMigrationStep(new MigrationStep(11, UpdateTargetForSCTVAndTVI));
        AddMigrationStep(new MigrationStep(12, UpdateMoveToColibriDomain));
    }

    /// <summary>
    /// Expects AttributeSelectionSettings.AllColumns to be present; the collection's $type is set
    /// to the generic collection holding the Domain column item type.
    /// </summary>
    public void UpdateMoveToColibriDomain(JObject obj)
    {
        obj["$type"] = new JValue("Colibri.Domain.DbEntities.ColorQualityAggregate.WidgetSettings.GridChartSettingsModel, Colibri.Domain");
        obj["AttributeSelectionSettings"]["AllColumns"]["$type"] =
            new JValue("Colibri.Framework.Collections.ImprovedObservableCollection`1[[Colibri.Domain.DbEntities.ColorQualityAggregate.WidgetSettings.AttributeSelectionColumnItem, Colibri.Domain]], Colibri.Framework");
    }

    public void UpdateTypePath(JObject obj)
    {
        obj["$type"] =
            new JValue("Colibri.Ui.Widgets.GridChart.GridChartSettingsModel, Colibri.Ui");
    }

    // Looks over all columns and checks if they are selected
    // adds an IsSelected and IsTargetSelected tag with the
    // appropriate values to the column.
    private void UpdateToCompleteSelection(JObject obj)
    {
        // Settings without an AttributeSelectionSettings object, or without a $values array under
        // AllColumns, are left unchanged.
        if (obj["AttributeSelectionSettings"] is not JObject attributeSelectionSettings)
        {
            return;
        }

        if(attributeSelectionSettings["AllColumns"]["$values"] is not JArray columns)
        {
            return;
        }

        // Selections are captured before the rebuild, because the old column objects are
        // discarded.
        var (selected, targetSelected) = GetSelected(columns);

        var newColumns = new JArray();
        // The new list follows the catalog order for the Printing list. Columns of attributes
        // outside that list are dropped, and so are any width or position fields.
        var orderedAttributes = AttributeType.GetOrderedAttributeTypesForUserSelection(
            claimsPrincipalProvider.ClaimsPrincipal,
            AttributeTypeListEnum.Printing);

        foreach (var attributeType in orderedAttributes)
        {
            var column = new JObject
            {
                { "Oid", attributeType.AttributeOid },
                { "DisplayName", attributeType.DisplayName }, // Missing Parts of the Attribute Selection Class
                { "Name", attributeType.ToolTip }, // Missing Parts of the Attribute Selection Class
            };

            // Flags are written only when true; a missing flag reads as not selected in
            // GetSelected.
            if (selected.Contains(attributeType.AttributeOid))
            {
                column.Add("IsSelected", true);
            }

            if (targetSelected.Contains(attributeType.AttributeOid))
            {
                column.Add("IsTargetSelected", true);
            }

            newColumns.Add(column);
        }

        // JToken.Replace swaps the $values array inside its parent, so the change lands in the
        // caller's JObject.
        columns.Replace(newColumns);
    }
    
 
    // Removes all auto selected attributes and stores the columns that are selected in the JData.
    // Substitutes the datastructure to a Dictionary like, so that the default attributes are not
    // preselected when added to a newly generated report template
    private void UpdateToStoreOnlySelected(JObject obj)
    {
        if (obj["AttributeSelectionSettings"] is not JObject attributeSelectionSettings)
        {
            return;
        }

        if(attributeSelectionSettings["AllColumns"]["$values"] is not JArray columns)
        {
            return;
        }

        // Reads the long IsSelected and IsTargetSelected keys left by the earlier
        // complete-selection steps.
        var (selected, targetSelected) = GetSelected(columns);

        var newColumns = new JArray();

        foreach (var columnToken in columns)
        {
            // Entries that are not objects or carry no Oid are dropped from the new list.
            if(columnToken is not JObject column || !column.TryGetValue("Oid", out var oidToken)) continue;
            
            var oid = oidToken.ToObject<Guid>();
            
            // Skip non selected attributes
            if (!selected.Contains(oid) && !targetSelected.Contains(oid)) continue;
            
            // Only non-default values are kept, under short keys. For example, {Oid: X,
            // IsSelected: true, ColumnWidth: "120", Position: 0} becomes {Oid: X, IsSe: true,
            // CoWi: "120"}.
            var newObj = new JObject { { "Oid", oid } };

            if (column.TryGetValue("IsSelected", out var isSelectedToken) && isSelectedToken.ToObject<bool>())
            {
                newObj.Add("IsSe", true);
            }
            
            if (column.TryGetValue("ColumnWidth", out var columnWidthToken) && !string.IsNullOrEmpty(columnWidthToken.ToObject<string>()))
            {
                newObj.Add("CoWi", columnWidthToken.ToObject<string>());
            }

            if (column.TryGetValue("Position", out var positionToken) && positionToken.ToObject<int>() != 0)
            {
                newObj.Add("Pos", positionToken.ToObject<int>());
            }

            if (column.TryGetValue("IsTargetSelected", out var isTargetSelectedToken) && isTargetSelectedToken.ToObject<bool>())
            {
                newObj.Add("IsTaSe", true);
            }

            if (column.TryGetValue("TargetColumnWidth", out var targetColumnWidthToken) && !string.IsNullOrEmpty(targetColumnWidthToken.ToObject<string>()))
            {
                newObj.Add("TaCoWi", targetColumnWidthToken.ToObject<string>());
            }

            if (column.TryGetValue("TargetColumnPosition", out var targetColumnPositionToken) && targetColumnPositionToken.ToObject<int>() != 0)
            {
                newObj.Add("TaCoPo", targetColumnPositionToken.ToObject<int>());
            }
            
            // A JSON null precision reads as a null int?, which differs from 0, so it is copied as
            // a null Pre.
            if (column.TryGetValue("Precision", out var precisionToken) && precisionToken.ToObject<int?>() != 0)
            {
                newObj.Add("Pre", precisionToken.ToObject<int?>());
            }

            newColumns.Add(newObj);
        }
        columns.Replace(newColumns);
    }

    /// Substitutes the target selection of the SpotColorToneValue and ToneValueIncrease
    /// attributes with the TargetSpotColorToneValue and TargetToneValueIncrease ones.
    private void UpdateTargetForSCTVAndTVI(JObject obj)
    {
        if (obj["AttributeSelectionSettings"] is not JObject attributeSelectionSettings)
        {
            return;
        }

        if (attributeSelectionSettings["AllColumns"]["$values"] is not JArray columns)
        {
            return;
        }

        // New entries are gathered first and appended after the loop, because adding to columns
        // while iterating over it would throw.
        List<JObject> toAdd = new();
        foreach (var columnToken in columns)
        {
            if (columnToken is not JObject column || !column.TryGetValue("Oid", out var oidToken)) continue;

            var oid = oidToken.ToObject<Guid>();

            // A target selection on either attribute is cleared and replaced by a plain selection
            // of the matching target attribute, appended as a new column.
            if (oid == AttributeType.SpotColorToneValue.AttributeOid)
            {
                if (column.TryGetValue("IsTaSe", out var isTargetSelected) && isTargetSelected.ToObject<bool>())
                {
                    column["IsTaSe"] = false;
                    toAdd.Add(CreateAndSelectNewAttribute(AttributeType.TargetSpotColorToneValue));
                }
            }
            else if (oid == AttributeType.ToneValueIncrease.AttributeOid)
            {
                if (column.TryGetValue("IsTaSe", out var isTargetSelected) && isTargetSelected.ToObject<bool>())
                {
                    column["IsTaSe"] = false;
                    toAdd.Add(CreateAndSelectNewAttribute(AttributeType.TargetToneValueIncrease));
                }
            }
        }

        // Passing the list adds each JObject as its own element; an empty list adds nothing.
        columns.Add(toAdd);
    }

    /// <summary>
    /// The new column carries only Oid and IsSe, with no width, position or precision.
    /// </summary>
    private static JObject CreateAndSelectNewAttribute(AttributeType attributeType)
    {
        return new JObject
        {
            { "Oid", attributeType.AttributeOid },
            { "IsSe", true }
        };
    }


    /// <summary>
    /// Collects the Oids of columns flagged IsSelected and IsTargetSelected into two sets;
    /// non-object entries are skipped and duplicate Oids collapse. A flagged column must have an
    /// Oid, because it is read without a null check.
    /// </summary>
    private static (HashSet<Guid> Selected, HashSet<Guid> TargetSelected) GetSelected(JArray allColumns)
    {
        var selected = new HashSet<Guid>();
        var targetSelected = new HashSet<Guid>();

        foreach (var columnToken in allColumns)
        {
            if (columnToken is not JObject column) continue;
            
            if(column.TryGetValue("IsSelected", out var isSelectedToken) && isSelectedToken.ToObject<bool>())
            {
                selected.Add(column["Oid"].ToObject<Guid>());
            }

            if (column.TryGetValue("IsTargetSelected", out var isTargetSelectedToken) && isTargetSelectedToken.ToObject<bool>())
            {
                targetSelected.Add(column["Oid"].ToObject<Guid>());
            }
        }

        return (selected, targetSelected);
    }
}
