using System;
using Selratia.Domain.Constants;
using Selratia.Domain.DataContext;
using Selratia.Domain.Interfaces.Services.BlobMigrator;
using Newtonsoft.Json.Linq;

namespace Selratia.Domain.BlobMigration;

/// <summary>
/// Step 0 retargets widget kinds and step 1 scales the grid; both walk the tabs under "QcLaTaSe".
/// </summary>
public class JobLayoutSettingsMigrator : BlobJTokenMigrator
{
    public JobLayoutSettingsMigrator() : base()
    {
        AddMigrationStep(new MigrationStep(0, UpdateTargetWidgetOids));
        AddMigrationStep(new MigrationStep(1, UpdateGridsterLayoutSettings));
    }

    public void UpdateTargetWidgetOids(JObject obj)
    {
        foreach (var tabItem in obj["QcLaTaSe"]["Tabs"].Children())
        {
            // A missing "DaCo" gives Guid.Empty, which is passed to TryGetFromGuid in place of a
            // tab type.
            var jobLayoutTabType = JobLayoutTabType.TryGetFromGuid(tabItem["DaCo"]?.ToObject<Guid>() ?? Guid.Empty);
            if (jobLayoutTabType.IsOverview())
            {
                ConvertTargetWidgetOids(tabItem, WidgetType.StripComparisonChart.Oid);
            }
            else if (jobLayoutTabType.IsTargetOrSpot())
            {
                ConvertTargetWidgetOids(tabItem, WidgetType.SingleTargetWidget.Oid);
            }
        }
    }

    private void ConvertTargetWidgetOids(JToken tab, Guid replacementOid)
    {
        foreach (var tabItem in tab["LaPa"].Children())
        {
            foreach (var gridItem in tabItem["GrIt"].Children())
            {
                if (gridItem is not JObject jobj || jobj["WiTyOid"]?.ToObject<Guid>() != WidgetType.TargetWidget.Oid) continue;
                jobj["WiTyOid"] = replacementOid;
            }
        }
    }

    /// <summary>
    /// Since Grid cells have been changed from a 24x48 Matrix to a 96x192 matrix all compatible
    /// migrations need to multiply their grid settings with 4. To be Explicitly safe, this is 
    /// hardcoded and not dependent on the configuration variables. It was manually checked to be
    /// valid in LIR 26.
    /// </summary>
    private void UpdateGridsterLayoutSettings(JObject obj)
    {
        foreach (var tab in obj["QcLaTaSe"]["Tabs"].Children())
        {
            foreach (var tabItem in tab["LaPa"].Children())
            {
                foreach (var gridItem in tabItem["GrIt"].Children())
                {
                    if (gridItem is not JObject jobj) continue;
                    
                    // Setting Column, Row, Size X and Size Y.
                    if (jobj["Co"] != null) jobj["Co"] = (int?)jobj["Co"] * 4;
                    // Each value is multiplied by 4, so a widget at column 3 with a width of 2
                    // ends up at column 12 with a width of 8. An explicit null stays null.
                    if (jobj["Ro"] != null) jobj["Ro"] = (int?)jobj["Ro"] * 4;
                    if (jobj["SiX"] != null) jobj["SiX"] = (int?)jobj["SiX"] * 4;
                    if (jobj["SiY"] != null) jobj["SiY"] = (int?)jobj["SiY"] * 4;
                }
            }
        }
    }
}
