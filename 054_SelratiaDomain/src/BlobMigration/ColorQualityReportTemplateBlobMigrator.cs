/*
 * Upgrades a stored color quality report template held as JSON by walking the tabs under La.LaPa
 * and each tab's ReTeGrIt grid items, editing them in place. The constructor registers three
 * numbered steps: step 1 renames the strip comparison chart settings type, step 2 swaps target
 * widget Oids according to the tab's type, and step 3 moves widget settings type names from
 * Colibri.Ui to Colibri.Domain. Step 3 matches the name that step 1 writes, so the rename must run
 * first.
 */
using System;
using Selratia.Domain.Constants;
using Selratia.Domain.DataContext;
using Selratia.Domain.Interfaces.Services.BlobMigrator;
using Selratia.Framework.Extensions;
using Newtonsoft.Json.Linq;


namespace Selratia.Domain.BlobMigration;

public class ColorQualityReportTemplateBlobMigrator : BlobJTokenMigrator
{
    public ColorQualityReportTemplateBlobMigrator() : base()
    {
        AddMigrationStep(new MigrationStep(1, UpdateTypePath));
        AddMigrationStep(new MigrationStep(2, UpdateTargetWidgetOids));
        AddMigrationStep(new MigrationStep(3, UpdateWidgetSettingsPath));
    }

    public void UpdateTypePath(JObject obj)
    {
        // Every tab is expected to carry a ReTeGrIt list, and the JObject passed in is edited in
        // place rather than copied.
        foreach (var tabItem in obj["La"]["LaPa"].Children())
        {
            var visibleItem = tabItem["ReTeGrIt"];
            foreach (var gridItem in visibleItem.Children())
            {
                // The null-conditional access skips grid items with no Se or whose Se has no
                // $type.
                if (gridItem["Se"]?["$type"] != null)
                {
                    // Only the namespace and class part changes, so the ", Colibri.Ui" suffix
                    // stays for step 3 to match. A second run changes nothing, since the old name
                    // is not a substring of the new one.
                    gridItem["Se"]["$type"] = new JValue(gridItem["Se"]["$type"].ToString().Replace("Colibri.Ui.Widgets.StripComparisonChart.StripComparisonChartSettingsModel", "Colibri.Ui.Widgets.TargetStripComparisonChart.TargetStripComparisonChartSettingsModel"));
                }
            }
        }
    }
    public void UpdateWidgetSettingsPath(JObject obj)
    {
        foreach (var tabItem in obj["La"]["LaPa"].Children())
        {
            var visibleItem = tabItem["ReTeGrIt"];
            foreach (var gridItem in visibleItem.Children())
            {
                if (gridItem["Se"]?["$type"] != null)
                {
                    // Each Replace matches a full type name including its ", Colibri.Ui" suffix,
                    // so "Colibri.Ui.Widgets.TrendChart.TrendChartSettings, Colibri.Ui" becomes
                    // "Colibri.Domain.DbEntities.ColorQualityAggregate.WidgetSettings.TrendChartSettings,
                    // Colibri.Domain". Names missing from the chain, or already in Colibri.Domain,
                    // pass through unchanged.
                    gridItem["Se"]["$type"] = new JValue(
                        gridItem["Se"]["$type"].ToString()
                            .Replace("Colibri.Ui.Widgets.TargetStripComparisonChart.TargetStripComparisonChartSettingsModel, Colibri.Ui", "Colibri.Domain.DbEntities.ColorQualityAggregate.WidgetSettings.TargetStripComparisonChartSettingsModel, Colibri.Domain")
                            .Replace("Colibri.Ui.Widgets.TrafficLight.TrafficLightSettingsModel, Colibri.Ui",
                                "Colibri.Domain.DbEntities.ColorQualityAggregate.WidgetSettings.TrafficLightSettingsModel, Colibri.Domain")
                            .Replace("Colibri.Ui.Widgets.TrendChart.TrendChartSettings, Colibri.Ui",
                                "Colibri.Domain.DbEntities.ColorQualityAggregate.WidgetSettings.TrendChartSettings, Colibri.Domain")
                            .Replace("Colibri.Ui.Widgets.Target.SingleTargetSettingsModel, Colibri.Ui",
                                "Colibri.Domain.DbEntities.ColorQualityAggregate.WidgetSettings.SingleTargetSettingsModel, Colibri.Domain")
                            .Replace("Colibri.Ui.Widgets.CieLab2DChart.CieLab2DChartSettings, Colibri.Ui",
                                "Colibri.Domain.DbEntities.ColorQualityAggregate.WidgetSettings.CieLab2DChartSettings, Colibri.Domain")
                            .Replace("Colibri.Ui.Widgets.CieLab3DChart.CieLab3DChartSettings, Colibri.Ui",
                                "Colibri.Domain.DbEntities.ColorQualityAggregate.WidgetSettings.CieLab3DChartSettings, Colibri.Domain")
                            .Replace("Colibri.Ui.Widgets.GridChart.GridChartSettingsModel, Colibri.Ui",
                                "Colibri.Domain.DbEntities.ColorQualityAggregate.WidgetSettings.GridChartSettingsModel, Colibri.Domain")
                            .Replace("Colibri.Ui.Widgets.ToneValueChart.DotGainChartSettings, Colibri.Ui",
                                "Colibri.Domain.DbEntities.ColorQualityAggregate.WidgetSettings.DotGainChartSettings, Colibri.Domain")
                            .Replace("Colibri.Ui.Widgets.ToneValueChart.ToneSpreadChartSettings, Colibri.Ui",
                                "Colibri.Domain.DbEntities.ColorQualityAggregate.WidgetSettings.ToneSpreadChartSettings, Colibri.Domain")
                            .Replace("Colibri.Ui.Widgets.RecipeCorrectionHistory.RecipeCorrectionHistorySettingsModel, Colibri.Ui",
                                "Colibri.Domain.DbEntities.ColorQualityAggregate.WidgetSettings.RecipeCorrectionHistorySettingsModel, Colibri.Domain")
                            .Replace("Colibri.Ui.Widgets.SpectrumChart.SpectrumChartSettings, Colibri.Ui",
                                "Colibri.Domain.DbEntities.ColorQualityAggregate.WidgetSettings.SpectrumChartSettings, Colibri.Domain")
                            .Replace("Colibri.Ui.Widgets.ToneValueChart.SpotColorToneValueChartSettings, Colibri.Ui",
                                "Colibri.Domain.DbEntities.ColorQualityAggregate.WidgetSettings.SpotColorToneValueChartSettings, Colibri.Domain")
                    );
                }

                // The attribute selection's column collection carries its own $type, checked
                // separately, and widgets without such settings skip this.
                if (gridItem["Se"]?["AttributeSelectionSettings"]?["AllColumns"]?["$type"] != null)
                {
                    // Replace works on substrings, so the column item type is rewritten even when
                    // it sits inside a generic collection type name.
                    gridItem["Se"]["AttributeSelectionSettings"]["AllColumns"]["$type"] = new JValue(
                        gridItem["Se"]["AttributeSelectionSettings"]["AllColumns"]["$type"].ToString()
                            .Replace("Colibri.Ui.Widgets.AttributeSelection.AttributeSelectionColumnItem, Colibri.Ui", "Colibri.Domain.DbEntities.ColorQualityAggregate.WidgetSettings.AttributeSelectionColumnItem, Colibri.Domain")
                    );
                }
            }
        }
    }

    public void UpdateTargetWidgetOids(JObject obj)
    {
        foreach (var tabItem in obj["La"]["LaPa"].Children())
        {
            // Type of TabItem depends on Migration Step
            var jobj = tabItem as JObject;
            
            // A tab that is not a JObject gives a null jobj, and the lookup then falls back to
            // Guid.Empty instead of reading JoLaTaTyOi.
            var jobLayoutTabType = JobLayoutTabType.TryGetFromGuid(jobj?["JoLaTaTyOi"].ToObject<Guid>() ?? Guid.Empty);
            // Target widgets become strip comparison charts on overview tabs and single target
            // widgets on target or spot tabs; tabs of other types are left unchanged.
            if (jobLayoutTabType.IsOverview())
            {
                ConvertTargetWidgetOids(jobj, WidgetType.StripComparisonChart.Oid);
            }
            else if (jobLayoutTabType.IsTargetOrSpot())
            {
                ConvertTargetWidgetOids(jobj, WidgetType.SingleTargetWidget.Oid);
            }
        }
    }

    /// <summary>
    /// Swaps the Oid of each grid item under the tab's ReTeGrIt that holds the target widget Oid;
    /// every other item keeps its Oid.
    /// </summary>
    private void ConvertTargetWidgetOids(JObject page, Guid replacementOid)
    {
        foreach (var gridItem in page["ReTeGrIt"].Children())
        {
            // Non-object entries and items without WiTyOid are skipped, because a null never
            // equals the target Oid.
            if (gridItem is not JObject jobj || jobj["WiTyOid"]?.ToObject<Guid>() != WidgetType.TargetWidget.Oid) continue;
            // The Guid converts implicitly to a JValue that replaces the old value in place.
            jobj["WiTyOid"] = replacementOid;
        }
    }
}
