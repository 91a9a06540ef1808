/*
 * Holds three spectrum chart settings, each as a persisted string blob next to a Transient
 * ISpectrumChartSettingsModel property with a matching alias. Nothing in this class converts
 * between the two: each pair is two independent auto-properties, so setting one leaves the other
 * unchanged.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;

namespace Selratia.Domain.DbEntities.Settings;

public class WidgetSettings
{
    [ModelProperty(PropertyAlias = "SpChSeBl")]
    public string SpectrumChartSettingsBlob { get; set; }

    [Transient(PropertyAlias = "SpChSe")]
    public ISpectrumChartSettingsModel SpectrumChartSettings { get; set; }

    [ModelProperty(PropertyAlias = "SCSMcBl")]
    public string SpectrumChartSettingsForMeasurementsComparisonBlob { get; set; }

    [Transient(PropertyAlias = "SCSMc")]
    public ISpectrumChartSettingsModel SpectrumChartSettingsForMeasurementsComparison { get; set; }

    [ModelProperty(PropertyAlias = "SCSLpBl")]
    public string SpectrumChartSettingsForLibraryPreviewBlob { get; set; }

    [Transient(PropertyAlias = "SCSLp")]
    public ISpectrumChartSettingsModel SpectrumChartSettingsForLibraryPreview { get; set; }
}
