/*
 * Renders spectrum charts as picture boxes in one of three modes. The constructor taking one
 * ISpectrumMeas draws that single measurement as one image. For a result, if the settings give
 * MaxSpectra above 0, one spectrum is collected per qualifying result sequence. Those spectra are
 * drawn in groups of at most MaxSpectra per chart, each chart compared against the dependent
 * standard's first compatible spectrum, with the charts stacked downward. Without MaxSpectra, one
 * static chart of the result and its last sequence is drawn. Settings are read in the
 * constructors, and ReportContentHeight is the running height left by CreateSubreport.
 */
#region using

using System.Collections.Generic;
using System.Drawing;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using DevExpress.XtraReports.UI;
using Selratia.Biz.Interfaces;
using Selratia.UI.Charts;

#endregion

namespace Selratia.Reporting.Subreports;

public class SpectrumChartSubreport : Subreport
{
  private readonly bool showInactiveSamples;
  private readonly ResultSequenceListFilter filter;
  private readonly IResult result;
  private readonly ISlot slot;
  private readonly ISpectrumMeas spectrumMeas;

  private int reportContentHeight;

  /// <summary>
  /// -1 means no MaxSpectra setting was found, which selects the single static chart for a result.
  /// </summary>
  private int maxSpectra = -1;
  private bool autoZoom;
  private double userMinValue;
  private double userMaxValue = 100;
  private bool showLegend;
  private XRPictureBox pbSpectrumChart = new();

  public SpectrumChartSubreport(IBuildingBlock buildingBlock, IResult result, bool showInactiveSamples, ResultSequenceListFilter filter, ISlot slot, SpectrumChartSettingsDS spectrumChartSettingsDs)
  {
    this.result = result;
    this.showInactiveSamples = showInactiveSamples;
    this.filter = filter;
    this.slot = slot;

    this.buildingBlock = buildingBlock;
    InitSpectrumChartSettings(spectrumChartSettingsDs);
  }

  public SpectrumChartSubreport(IBuildingBlock buildingBlock, ISpectrumMeas spectrumMeas, SpectrumChartSettingsDS spectrumChartSettingsDs)
  {
    this.spectrumMeas = spectrumMeas;

    this.buildingBlock = buildingBlock;
    InitSpectrumChartSettings(spectrumChartSettingsDs);
  }

  private void InitSpectrumChartSettings(SpectrumChartSettingsDS spectrumChartSettingsDs)
  {
    if (spectrumChartSettingsDs.SpectrumChartSettings.Count > 0)
    {
      // Only the first settings row is used, and the other settings are read only when MaxSpectra
      // is present; otherwise auto zoom is off, the Y range is 0 to 100 and the legend is hidden.
      if (!spectrumChartSettingsDs.SpectrumChartSettings[0].IsMaxSpectraNull())
      {
        maxSpectra = spectrumChartSettingsDs.SpectrumChartSettings[0].MaxSpectra;
        autoZoom = !spectrumChartSettingsDs.SpectrumChartSettings[0].IsAutoZoomNull() && spectrumChartSettingsDs.SpectrumChartSettings[0].AutoZoom;
        userMinValue = spectrumChartSettingsDs.SpectrumChartSettings[0].IsMinYNull() ? 0 : spectrumChartSettingsDs.SpectrumChartSettings[0].MinY;
        userMaxValue = spectrumChartSettingsDs.SpectrumChartSettings[0].IsMaxYNull() ? 100 : spectrumChartSettingsDs.SpectrumChartSettings[0].MaxY;
        showLegend = !spectrumChartSettingsDs.SpectrumChartSettings[0].IsShowLegendNull() && spectrumChartSettingsDs.SpectrumChartSettings[0].ShowLegend;
      }
    }
  }

  public override void CreateSubreport()
  {
    base.CreateSubreport();

    if (spectrumMeas is not null)
    {
      var width = ReportContentWidth - 10;
      var height = ReportContentWidth * 350 / 650 - 10;
      var size = new Size(width, height);
      var image = QcSpectrumChartNplot.CreateSpectrumChartImage(spectrumMeas, width, height, 100, autoZoom, userMinValue, userMaxValue, showLegend);
      pbSpectrumChart.Image = image;
      pbSpectrumChart.Location = new Point(5, 5);
      pbSpectrumChart.Size = size;
      detail.Controls.Add(pbSpectrumChart);
      reportContentHeight += pbSpectrumChart.Height + 10;
      return;
    }

    if (maxSpectra > 0)
    {
      // The comparison spectrum is the dependent standard's first measurement compatible with the
      // slot, or null when it has none.
      var it1 = ((ISample)result.DependentStandard).GetCompatibleSpectrumMeasEnum(slot);
      ISpectrumMeas spectrumMeasCompare = null;
      var compareSpectrumMeasList = new List<ISpectrumMeas>();
      if (it1 is not null && it1.MoveNext())
      {
        spectrumMeasCompare = it1.Current;
      }

      var it = result.GetResultSequenceEnum(showInactiveSamples, filter);
      while (it.MoveNext())
      {
        // A null sequence still adds a null entry. A sequence with a physical sample uses its
        // first slot-compatible spectrum or, failing that, its first spectrum of any kind, and is
        // skipped if it has none.
        if (it.Current is null || it.Current.HasPhysicalSample)
        {
          var it2 = it.Current?.PhysicalSample.GetCompatibleSpectrumMeasEnum(slot);
          if (it2 is not null && !it2.MoveNext())
          {
            it2 = it.Current.PhysicalSample.SpectrumMeasCollection.AllSpectrumMeasEnum;
            if (!it2.MoveNext())
            {
              continue;
            }
          }

          // Inactive sequences contribute a spectrum only when showInactiveSamples is set.
          if (it.Current is null || showInactiveSamples || it.Current.IsActive)
          {
            compareSpectrumMeasList.Add(it2 is not null ? it2.Current : null);
          }
        }
      }

      reportContentHeight += 5;
      var list = new List<ISpectrumMeas>();
      for (var i = 0; i < compareSpectrumMeasList.Count; i++)
      {
        list.Add(compareSpectrumMeasList[i]);
        // A chart is drawn once the group holds maxSpectra entries or the last item is reached;
        // with maxSpectra 3 and 7 spectra, the charts hold 3, 3 and 1.
        if ((i + 1) % maxSpectra != 0 && i != compareSpectrumMeasList.Count - 1)
        {
          continue;
        }

        var spectrumChart = new QcSpectrumChartNplot();
        spectrumChart.ShowLegend = true;
        spectrumChart.PrintMode = true;
        spectrumChart.AutoZoomOrdinal = autoZoom;
        spectrumChart.YMin = userMinValue;
        spectrumChart.YMax = userMaxValue;
        spectrumChart.ShowLegend = showLegend;
        spectrumChart.Width = ReportContentWidth - 10;
        spectrumChart.Height = ReportContentWidth * 350 / 650 - 10;

        if (slot is not null)
        {
          // The chart is drawn as reflectance only when the slot's Mode is exactly "Reflectance".
          spectrumChart.IsReflectance = slot.Mode == "Reflectance";
        }

        spectrumChart.SetMeasurements(spectrumMeasCompare, list);
        var img = spectrumChart.GetImagePdf(100);
        // Each chart gets its own picture box, so the field ends up holding the last one added.
        pbSpectrumChart = new XRPictureBox();
        pbSpectrumChart.Image = img;
        pbSpectrumChart.Location = new Point(5, reportContentHeight);
        pbSpectrumChart.Size = spectrumChart.Size;
        detail.Controls.Add(pbSpectrumChart);
        // Charts start 5 units down and each advances the running height by its own height plus 5.
        reportContentHeight += pbSpectrumChart.Height + 5;
        list = new List<ISpectrumMeas>();
      }

      return;
    }

    var spectrumChart2 = new QcSpectrumChartStatic();
    spectrumChart2.ShowLegend = true;
    spectrumChart2.PrintMode = true;
    spectrumChart2.AutoZoomOrdinal = autoZoom;
    spectrumChart2.YMin = userMinValue;
    spectrumChart2.YMax = userMaxValue;
    spectrumChart2.ShowLegend = showLegend;
    spectrumChart2.Width = ReportContentWidth - 10;
    spectrumChart2.Height = ReportContentWidth * 350 / 650 - 10;
    var enumerator = result.GetResultSequenceEnum(showInactiveSamples, filter);
    IResultSequence res = null;
    // Only the last sequence from the enumeration is kept; it stays null if there are none.
    while (enumerator.MoveNext())
    {
      res = enumerator.Current;
    }

    spectrumChart2.SetResult(result, res, null, slot, showInactiveSamples, filter);
    var img2 = spectrumChart2.GetImagePdf(100);
    pbSpectrumChart.Image = img2;
    pbSpectrumChart.Location = new Point(5, 5);
    pbSpectrumChart.Size = spectrumChart2.Size;
    detail.Controls.Add(pbSpectrumChart);
    reportContentHeight += pbSpectrumChart.Height + 10;
  }

  public override int ReportContentHeight => reportContentHeight;
}
