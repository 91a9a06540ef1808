/*
 * Defines a fixed set of job layout tabs as static instances: fourteen in all, covering six job
 * types. The private constructor registers each instance in a static dictionary keyed by its Guid.
 * TryGetFromGuid and AllTypes read from that dictionary. Each tab keeps its JobType, two lazily
 * evaluated localized strings, and a widget list built by one of the private factory methods.
 * IsOverview, IsMeasurement and IsTargetOrSpot group the instances by reference.
 * AuthorizedWidgetsForReportTemplates derives a report variant of the widget list from the
 * overview group.
 */
using System.Collections.Immutable;

using Selratia.Domain.DataContext;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants;
/// <summary>
/// Outside code cannot create instances, because the constructor is private. The set of tabs is
/// therefore exactly the static fields below, and comparisons by reference identify a tab.
/// </summary>
public class JobLayoutTabType
{
    /// <summary>
    /// Holds the persistent identifiers, one per public instance. Each Guid must be distinct,
    /// because the constructor adds them to a dictionary that rejects duplicate keys.
    /// </summary>
    private static class JobLayoutTabTypeOids
    {
        public static readonly Guid SingleMultiColorJobOverviewTypeOid =
            new Guid("422BA235-7F49-4CF0-8716-26A638BBCE50");
        public static readonly Guid SingleMultiColorJobTargetViewTypeOid =
            new Guid("13DCEDA1-CDF3-4F11-80B1-8C8A5DBAFB63");
        public static readonly Guid SingleMultiColorWithCorrectionJobOverviewTypeOid =
            new Guid("3DBAE175-CD51-4037-AB84-EEE11513C16D");
        public static readonly Guid SingleMultiColorWithCorrectionJobTargetViewTypeOid =
            new Guid("73985F26-9794-4370-9E7D-FF4EA70B7E42");
        public static readonly Guid CmykAndSpotJobOverviewTypeOid =
            new Guid("541B74A7-2615-4646-BAD5-1FA3454A5D56");
        public static readonly Guid CmykAndSpotJobMeasurementTypeOid =
            new Guid("77B03641-5B39-442C-96EA-928EB2977D0F");

        public static readonly Guid CmykAndSpotJobSpotColorViewTypeOid =
            new Guid("8A5EAE04-95AF-4CCA-8ADB-B4C7FD740094");
        public static readonly Guid CmykAndSpotWithCorrectionJobOverviewTypeOid =
            new Guid("BFC828EF-E473-4E9B-8538-5167D68E205B");
        public static readonly Guid CmykAndSpotWithCorrectionJobMeasurementTypeOid =
            new Guid("3C057978-E570-469C-83EC-6D7E5DC1AD40");
        public static readonly Guid CmykAndSpotWithCorrectionJobSpotColorViewTypeOid =
            new Guid("D57D999B-09D4-4E8B-BD34-9E486FB760A3");
        public static readonly Guid IndustrialJobOverviewTypeOid =
            new Guid("1B5C3334-19FD-41D8-B316-78CA59FE033A");
        public static readonly Guid IndustrialJobTargetViewTypeOid =
            new Guid("F4C7BB2D-298D-42F7-917E-47BB20FD4992");
        public static readonly Guid IndustrialWithCorrectionJobOverviewTypeOid =
            new Guid("13457E5E-C876-4F5B-A594-DB68CE49E846");
        public static readonly Guid IndustrialWithCorrectionJobTargetViewTypeOid =
            new Guid("8E2FDDD7-2A5F-409D-A6D7-9A4DEF945634");
    }

    /// <summary>
    /// This field must stay above the instance fields. Static initializers run in textual order,
    /// and each instance constructor adds itself here. If it were declared later, it would still be
    /// null during construction and type initialization would fail.
    /// </summary>
    private static readonly Dictionary<Guid, JobLayoutTabType> Dictionary = new();

    /// <summary>
    /// Each instance is built during static initialization. It calls a widget factory method, which
    /// touches no static fields, so it can run before the rest of the class is set up.
    /// </summary>
    public static readonly JobLayoutTabType SingleMultiColorJobOverview = new(JobLayoutTabTypeOids.SingleMultiColorJobOverviewTypeOid,
        JobType.SingleMultiColor, () => LiteralsResx.Overview, () => LiteralsResx.SingleMultiColorJobOverview,
        AuthorizedWidgetsForSingleMultiColorJobOverview());

    public static readonly JobLayoutTabType SingleMultiColorJobTargetView = new(JobLayoutTabTypeOids.SingleMultiColorJobTargetViewTypeOid,
        JobType.SingleMultiColor, () => LiteralsResx.TARGET, () => LiteralsResx.SingleMultiColorJobTarget,
        AuthorizedWidgetsForSingleMultiColorJobTargetView());

    public static readonly JobLayoutTabType SingleMultiColorWithCorrectionJobOverview = new(
        JobLayoutTabTypeOids.SingleMultiColorWithCorrectionJobOverviewTypeOid, JobType.SingleMultiColorWithCorrection,
        () => LiteralsResx.Overview, () => LiteralsResx.SingleMultiColorWithCorrectionJobOverview,
        AuthorizedWidgetsForSingleMultiColorWithCorrectionJobOverview());

    public static readonly JobLayoutTabType SingleMultiColorWithCorrectionJobTargetView = new(
        JobLayoutTabTypeOids.SingleMultiColorWithCorrectionJobTargetViewTypeOid, JobType.SingleMultiColorWithCorrection,
        ()=>LiteralsResx.TARGET, () => LiteralsResx.SingleMultiColorWithCorrectionJobTarget,
        AuthorizedWidgetsForSingleMultiColorWithCorrectionJobTargetView());

    public static readonly JobLayoutTabType CmykAndSpotJobOverview = new(JobLayoutTabTypeOids.CmykAndSpotJobOverviewTypeOid,
        JobType.CmykAndSpot, () => LiteralsResx.Overview, () => LiteralsResx.CmykAndSpotJobOverview,
        AuthorizedWidgetsForCmykAndSpotJobOverview());

    public static readonly JobLayoutTabType CmykAndSpotJobMeasurement = new(JobLayoutTabTypeOids.CmykAndSpotJobMeasurementTypeOid,
        JobType.CmykAndSpot, () => LiteralsResx.MEASUREMENT, () => LiteralsResx.CmykAndSpotJobMeasurement,
        AuthorizedWidgetsForCmykAndSpotJobMeasurement());

    public static readonly JobLayoutTabType CmykAndSpotJobSpotColorView = new(JobLayoutTabTypeOids.CmykAndSpotJobSpotColorViewTypeOid,
        JobType.CmykAndSpot, () => LiteralsResx.SpotColors, () => LiteralsResx.CmykAndSpotJobSpotColor,
        AuthorizedWidgetsForCmykAndSpotSpotColorView());

    public static readonly JobLayoutTabType CmykAndSpotWithCorrectionJobOverview = new(
        JobLayoutTabTypeOids.CmykAndSpotWithCorrectionJobOverviewTypeOid, JobType.CmykAndSpotWithCorrection,
        () => LiteralsResx.Overview, () => LiteralsResx.CmykAndSpotWithCorrectionJobOverview,
        AuthorizedWidgetsForCmykAndSpotWithCorrectionJobOverview());

    public static readonly JobLayoutTabType CmykAndSpotWithCorrectionJobMeasurement = new(
        JobLayoutTabTypeOids.CmykAndSpotWithCorrectionJobMeasurementTypeOid, JobType.CmykAndSpotWithCorrection,
        () => LiteralsResx.MEASUREMENT, () => LiteralsResx.CmykAndSpotWithCorrectionJobMeasurement,
        AuthorizedWidgetsForCmykAndSpotWithCorrectionJobMeasurement());

    public static readonly JobLayoutTabType CmykAndSpotWithCorrectionJobSpotColorView = new(
        JobLayoutTabTypeOids.CmykAndSpotWithCorrectionJobSpotColorViewTypeOid, JobType.CmykAndSpotWithCorrection,
        () => LiteralsResx.SpotColors, () => LiteralsResx.CmykAndSpotWithCorrectionJobSpotColorView,
        AuthorizedWidgetsForCmykAndSpotWithCorrectionSpotColorView());

    public static readonly JobLayoutTabType IndustrialJobOverview = new(JobLayoutTabTypeOids.IndustrialJobOverviewTypeOid,
        JobType.Industrial, () => LiteralsResx.Overview, () => LiteralsResx.IndustrialJobOverview,
        AuthorizedWidgetsForIndustrialJobOverview());

    public static readonly JobLayoutTabType IndustrialJobTargetView = new(JobLayoutTabTypeOids.IndustrialJobTargetViewTypeOid, 
        JobType.Industrial, () => LiteralsResx.TARGET, () => LiteralsResx.IndustrialJobTarget,
        AuthorizedWidgetsForIndustrialJobTargetView());

    public static readonly JobLayoutTabType IndustrialWithCorrectionJobOverview = new(
        JobLayoutTabTypeOids.IndustrialWithCorrectionJobOverviewTypeOid, JobType.IndustrialWithCorrection,
        () => LiteralsResx.Overview, () => LiteralsResx.IndustrialWithCorrectionJobOverview,
        AuthorizedWidgetsForIndustrialWithCorrectionJobOverview());

    public static readonly JobLayoutTabType IndustrialWithCorrectionJobTargetView = new(
        JobLayoutTabTypeOids.IndustrialWithCorrectionJobTargetViewTypeOid, JobType.IndustrialWithCorrection,
        () => LiteralsResx.TARGET, () => LiteralsResx.IndustrialWithCorrectionJobTarget,
        AuthorizedWidgetsForIndustrialWithCorrectionJobTargetView());

    public Guid Oid { get; }

    /// <summary>
    /// The widget list passed in is stored as-is rather than copied. Every factory call builds a
    /// new list, so no two tabs share one.
    /// </summary>
    private JobLayoutTabType(Guid oid, JobType jobType, Func<string> titleDelegate, Func<string> displayNameDelegate, 
        List<WidgetType> authorizedWidgetTypes)
    {
        Oid = oid;
        JobType = jobType;
        TitleDelegate = titleDelegate;
        DisplayNameDelegate = displayNameDelegate;
        AuthorizedWidgetTypes = authorizedWidgetTypes;
        // Registers the instance so TryGetFromGuid and AllTypes can find it. A repeated Oid would
        // make Dictionary.Add throw and break type initialization for every tab.
        Dictionary.Add(Oid, this);
    }

    private Func<string> TitleDelegate { get; }
    /// <summary>
    /// The delegate is invoked on every read rather than cached. Title and DisplayName therefore
    /// return whatever LiteralsResx yields at the moment of access.
    /// </summary>
    public string Title => TitleDelegate.Invoke();
    private Func<string> DisplayNameDelegate { get; }
    public string DisplayName =>
        DisplayNameDelegate.Invoke();

    /// <summary>
    /// Combines the job type's display name with the short tab title, separated by one space.
    /// </summary>
    public override string ToString() => JobType.DisplayName + " " + Title;
    public JobType JobType { get; }
    /// <summary>
    /// Returns the stored list itself, exposed as a read-only collection, not a copy.
    /// </summary>
    public IReadOnlyCollection<WidgetType> AuthorizedWidgets()
    {
        return AuthorizedWidgetTypes;
    }

    private List<WidgetType> AuthorizedWidgetTypes { get; }

    /// <summary>
    /// Report templates get the tab's widgets, plus SummaryWidget for overview tabs that lack it.
    /// For SingleMultiColorJobOverview, the three stored widgets become four: SummaryWidget,
    /// TrafficLight, StripComparisonChart, ColorQualityJobOverviewTrendChartWidget.
    /// IndustrialJobOverview goes from four to five.
    /// </summary>
    public IReadOnlyCollection<WidgetType> AuthorizedWidgetsForReportTemplates()
    {
        // The Contains check prevents SummaryWidget from appearing twice if it is ever added to an
        // overview list directly. None of the current overview lists contain it.
        if (IsOverview() && !AuthorizedWidgetTypes.Contains(WidgetType.SummaryWidget))
        {
            // A new list is built so that the stored widget list is not altered. SummaryWidget
            // comes first, followed by the tab's widgets in their original order.
            List<WidgetType> result = new List<WidgetType> { WidgetType.SummaryWidget };
            result.AddRange(AuthorizedWidgetTypes);
            return result;
        }
        return AuthorizedWidgetTypes;
    }

    /// <summary>
    /// Uses reference comparison against the six overview instances. A new overview tab must be
    /// added here, or report templates will not get SummaryWidget for it.
    /// </summary>
    public bool IsOverview()
    {
        return this == SingleMultiColorJobOverview || this == SingleMultiColorWithCorrectionJobOverview ||
               this == CmykAndSpotJobOverview || this == CmykAndSpotWithCorrectionJobOverview ||
               this == IndustrialJobOverview || this == IndustrialWithCorrectionJobOverview;
    }

    /// <summary>
    /// Only the two CmykAndSpot job types have a measurement tab, so just two instances match.
    /// </summary>
    public bool IsMeasurement()
    {
        return this == CmykAndSpotJobMeasurement || this == CmykAndSpotWithCorrectionJobMeasurement;
    }

    /// <summary>
    /// Matches the six target and spot-color tabs. Together with IsOverview (six) and IsMeasurement
    /// (two), the three predicates cover all fourteen instances, each exactly once.
    /// </summary>
    public bool IsTargetOrSpot()
    {
        return this == SingleMultiColorJobTargetView || this == SingleMultiColorWithCorrectionJobTargetView ||
               this == CmykAndSpotJobSpotColorView || this == CmykAndSpotWithCorrectionJobSpotColorView ||
               this == IndustrialJobTargetView || this == IndustrialWithCorrectionJobTargetView;
    }

    /// <summary>
    /// Returns the dictionary's value collection, so it reflects all fourteen registered instances.
    /// </summary>
    public static IReadOnlyCollection<JobLayoutTabType> AllTypes() => Dictionary.Values;

    /// <summary>
    /// Returns null instead of throwing when the Guid is not registered, so callers must check the
    /// result.
    /// </summary>
    public static JobLayoutTabType TryGetFromGuid(Guid jobLayoutTabTypeOids)
    {
        if (!Dictionary.TryGetValue(jobLayoutTabTypeOids, out var result))
        {
            return null;
        }
        return result;
    }

    /// <summary>
    /// Each call evaluates the collection expression and returns a new List, which makes the later
    /// AddRange calls on returned lists safe from cross-tab sharing.
    /// </summary>
    private static List<WidgetType> AuthorizedWidgetsForSingleMultiColorJobOverview() =>
        [
            WidgetType.TrafficLight,
            WidgetType.StripComparisonChart,
            WidgetType.ColorQualityJobOverviewTrendChartWidget
        ];

    private static List<WidgetType> AuthorizedWidgetsForCmykAndSpotJobOverview() =>
        [
            WidgetType.TrafficLight,
            WidgetType.StripComparisonChart,
            WidgetType.ColorQualityJobOverviewTrendChartWidget
        ];

    /// <summary>
    /// Starts from a new copy of the base overview list, leaving the result with the same three
    /// widgets as the base overview.
    /// </summary>
    private static List<WidgetType> AuthorizedWidgetsForSingleMultiColorWithCorrectionJobOverview()
    {
        var result = AuthorizedWidgetsForSingleMultiColorJobOverview();
        result.AddRange([]);
        return result;
    }

    private static List<WidgetType> AuthorizedWidgetsForCmykAndSpotWithCorrectionJobOverview()
    {
        var result = AuthorizedWidgetsForCmykAndSpotJobOverview();
        result.AddRange([]);
        return result;
    }

    private static List<WidgetType> AuthorizedWidgetsForIndustrialJobOverview() =>
        [
            WidgetType.TrafficLight,
            WidgetType.StripComparisonChart,
            WidgetType.ColorQualityJobOverviewTrendChartWidget,
            WidgetType.AllSamplesSequentialGridWidget
        ];

    private static List<WidgetType> AuthorizedWidgetsForIndustrialWithCorrectionJobOverview()
    {
        var result = AuthorizedWidgetsForIndustrialJobOverview();
        result.AddRange([]);
        return result;
    }

    /// <summary>
    /// Lists nineteen measurement widgets: eleven charts and grids, followed by the four CieLab 2D
    /// and the four CieLab 3D charts, one per process ink.
    /// </summary>
    private static List<WidgetType> AuthorizedWidgetsForCmykAndSpotJobMeasurement() =>
        [
            WidgetType.ToneValueChart, 
            WidgetType.SpotColorToneValueChart,
            WidgetType.ToneSpreadChart,
            WidgetType.StripComparisonChart,
            WidgetType.AllPatchesGridWidget, 
            WidgetType.ProcessColorsGridWidget, 
            WidgetType.SpotColorsGridWidget,
            WidgetType.SubstratesGridWidget,
            WidgetType.SecondariesGridWidget,
            WidgetType.TertiariesGridWidget,
            WidgetType.GrayBalanceGridWidget, 
            WidgetType.CieLab2DChartCyan, 
            WidgetType.CieLab2DChartMagenta,
            WidgetType.CieLab2DChartYellow, 
            WidgetType.CieLab2DChartBlack, 
            WidgetType.CieLab3DChartCyan,
            WidgetType.CieLab3DChartMagenta,
            WidgetType.CieLab3DChartYellow, 
            WidgetType.CieLab3DChartBlack
        ];

    /// <summary>
    /// Reuses the base measurement list unchanged; the generic correction widgets are not appended
    /// here. The with-correction measurement tab therefore has the same nineteen widgets in a
    /// separate list.
    /// </summary>
    private static List<WidgetType> AuthorizedWidgetsForCmykAndSpotWithCorrectionJobMeasurement()
    {
        return AuthorizedWidgetsForCmykAndSpotJobMeasurement();
    }

    private static List<WidgetType> AuthorizedWidgetsForCmykAndSpotSpotColorView() =>
        [
            WidgetType.SpectrumChart,
            WidgetType.CieLab2DChart,
            WidgetType.CieLab3DChart,
            WidgetType.SpotColorToneValueChart,
            WidgetType.SingleTargetWidget,
            WidgetType.SingleTargetMeasurementTrendChartWidget,
            WidgetType.AllPatchesGridWidget
        ];

    /// <summary>
    /// Builds the seven spot-view widgets, then appends the eight generic correction widgets, for
    /// fifteen in total.
    /// </summary>
    private static List<WidgetType> AuthorizedWidgetsForCmykAndSpotWithCorrectionSpotColorView()
    {
        var result = AuthorizedWidgetsForCmykAndSpotSpotColorView();
        // AddRange appends after the base entries, so the correction widgets always come last, in
        // the order the generic method lists them.
        result.AddRange(AuthorizedWidgetsGenericWithCorrectionJobTargetView());
        return result;
    }

    private static List<WidgetType> AuthorizedWidgetsForSingleMultiColorJobTargetView() =>
        [
            WidgetType.SpectrumChart,
            WidgetType.CieLab2DChart,
            WidgetType.CieLab3DChart,
            WidgetType.SingleTargetWidget,
            WidgetType.SingleTargetMeasurementTrendChartWidget,
            WidgetType.AllSamplesGridWidget
        ];

    /// <summary>
    /// Yields six target widgets followed by the eight correction widgets, fourteen in all.
    /// </summary>
    private static List<WidgetType> AuthorizedWidgetsForSingleMultiColorWithCorrectionJobTargetView()
    {
        var result = AuthorizedWidgetsForSingleMultiColorJobTargetView();
        result.AddRange(AuthorizedWidgetsGenericWithCorrectionJobTargetView());
        return result;
    }

    /// <summary>
    /// Shared by the three with-correction target and spot views. A new list is created on each
    /// call, so appending it cannot affect other tabs.
    /// </summary>
    private static List<WidgetType> AuthorizedWidgetsGenericWithCorrectionJobTargetView() =>
        [
            WidgetType.EditJobMeasurementRecipe,
            WidgetType.RecipeCorrectionHistoryGrid,
            WidgetType.ShadeWidget,
            WidgetType.ColorimetryWidget,
            WidgetType.DeltaWidget,
            WidgetType.NextRecipe,
            WidgetType.LightboxWidget,
            WidgetType.SpectrumConditionsWidget
        ];

    /// <summary>
    /// Differs from the single/multi-color target list only by the trailing SpectralDataGridWidget,
    /// giving seven widgets.
    /// </summary>
    private static List<WidgetType> AuthorizedWidgetsForIndustrialJobTargetView() =>
        [
            WidgetType.SpectrumChart,
            WidgetType.CieLab2DChart,
            WidgetType.CieLab3DChart,
            WidgetType.SingleTargetWidget,
            WidgetType.SingleTargetMeasurementTrendChartWidget,
            WidgetType.AllSamplesGridWidget,
            WidgetType.SpectralDataGridWidget
        ];

    /// <summary>
    /// Seven industrial target widgets plus eight correction widgets give fifteen.
    /// SpectralDataGridWidget stays before the correction widgets.
    /// </summary>
    private static List<WidgetType> AuthorizedWidgetsForIndustrialWithCorrectionJobTargetView()
    {
        var result = AuthorizedWidgetsForIndustrialJobTargetView();
        result.AddRange(AuthorizedWidgetsGenericWithCorrectionJobTargetView());
        return result;
    }
}
