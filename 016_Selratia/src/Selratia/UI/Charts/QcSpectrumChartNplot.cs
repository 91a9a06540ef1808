/*
 * Builds an NPlot chart of spectra: a standard's over-white and over-black spectra plus the
 * spectra of a list of samples. SetResult, SetPhysicalSamples and SetMeasurements each fill the
 * standard fields and the two sample lists, then call UpdateView. UpdateView rebuilds the plot
 * surface from that state: line plots, Y range, axis labels, background, a second X axis and a
 * grid. Images come from GetImage, which draws the surface at 192 dpi, or from GetImagePdf and
 * Repaint, which use Width and Height. CreateSpectrumChartImage makes a print-mode chart of a
 * standard measurement against its breakdown levels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using Selratia.Biz.Interfaces;
using Selratia.Computation.SpectrumCalc;
using Selratia.Framework.Enum;
using Selratia.Localization.Abstractions;
using Selratia.Print;
using Selratia.Spectrometer.Abstractions;
using NPlot;
using PlotSurface2D = NPlot.Windows.PlotSurface2D;

namespace Selratia.UI.Charts;

public class QcSpectrumChartNplot : IRepaintable
{
    /// <summary>
    /// While true, UpdateView returns at once; SetResult sets it around Clear so the lists can be
    /// emptied without a redraw before they are refilled.
    /// </summary>
    private bool supressUpdate = false;
    public const double DefaultXmin = 380;
    public const double DefaultXmax = 730;
    public const double DefaultYmin = 0;
    public const double DefaultYmax = 100;
    public const double DefaultYmaxAbsorbance = 1;
    /// <summary>
    /// Axis windows: the X range is also used for the background brush and the second X axis, and
    /// YMin and YMax apply only when AutoZoomOrdinal is false.
    /// </summary>
    public double XMin = DefaultXmin;
    public double XMax = DefaultXmax;
    public double YMin = DefaultYmin;
    public double YMax = DefaultYmax;
    private const int LineWidth = 1;
    private const int LineWidthHighlighted = 2;
    /// <summary>
    /// Each thread gets its own Pen from the factory; the constructor sets the dash style only on
    /// the Value of the thread running it, and each factory reads SampleColor or StandardColor when
    /// that Value is first created.
    /// </summary>
    private readonly ThreadLocal<Pen> physicalSampleOverWhitePen;
    private readonly ThreadLocal<Pen> physicalSampleOverBlackPen;
    private readonly ThreadLocal<Pen> physicalSampleOverWhitePenHighlighted;
    private readonly ThreadLocal<Pen> physicalSampleOverBlackPenHighlighted;
    private readonly ThreadLocal<Pen> standardOverWhitePen;
    private readonly ThreadLocal<Pen> standardOverBlackPen;
    /// <summary>
    /// Position among the added sample entries that is drawn as the selected one; -1 means none.
    /// </summary>
    private int indexOfSelected = -1;
    private bool isReflectance = true;
    private bool printMode = false;
    private int legendPosition = 1;
    private bool showLegend = false;
    private string? title = null;
    internal Color SampleColor = Color.SeaGreen;
    internal Color StandardColor = Color.Black;
    public bool StdOverWhite = true;
    public bool StdOverBlack = true;
    /// <summary>
    /// Overwritten by UpdateView with whether the standard's over-black collection holds any
    /// spectra, even when StdOverBlack hides them.
    /// </summary>
    public bool StdOverBlackVisible = true;
    public bool SampleOverWhite = true;
    /// <summary>
    /// With ShowAll false outside print mode, UpdateView draws only the selected index or only the
    /// samples in SelectedSampleOids.
    /// </summary>
    public bool ShowAll = true;
    public bool SampleOverBlack = true;
    /// <summary>
    /// When true, the selected sample is drawn with the two-pixel pens instead of the one-pixel
    /// ones.
    /// </summary>
    public bool HighlightSelected = false;
    public bool ShowBg = false;
    private bool absorbanceInsteadOfTransmittance = false;
    /// <summary>
    /// A non-empty set switches UpdateView to drawing only samples whose SampleOid it contains.
    /// </summary>
    private HashSet<Guid>? selectedSampleOids = null;
    private readonly PlotSurface2D plotSurface2D1 = new PlotSurface2D();
    private ISpectrumCollection? standardOverWhiteSpectrum=null;
    private ISpectrumCollection? standardOverBlackSpectrum=null;
    /// <summary>
    /// The two sample lists are filled together, so the over-black entry at a position normally
    /// belongs to the same measurement as the over-white entry at that position; entries may be
    /// null.
    /// </summary>
    private readonly IList<ISpectrumCollection?> sampleOverWhiteSpectrum;
    private readonly IList<ISpectrumCollection?> sampleOverBlackSpectrum;
    private bool autoZoomOrdinal = false;
    /// <summary>
    /// Pixel size used only by GetImagePdf and by Size; zero until set.
    /// </summary>
    private int width = 0;
    private int height = 0;

    /// <summary>
    /// Chains to the parameterless constructor first so the lists and pens exist, then replaces the
    /// surface with the caller's.
    /// </summary>
    public QcSpectrumChartNplot(PlotSurface2D plotSurface2D1)
            : this()
    {
      this.plotSurface2D1 = plotSurface2D1;
    }

    public QcSpectrumChartNplot()
    {
      if (plotSurface2D1 == null)
      {
          plotSurface2D1 = new PlotSurface2D();
      }
      showLegend=false;
      sampleOverWhiteSpectrum=new List<ISpectrumCollection?>();
      sampleOverBlackSpectrum=new List<ISpectrumCollection?>();
      // The pen is created here by reading Value, so this thread's pens use the colors current at
      // construction.
      physicalSampleOverWhitePen = new ThreadLocal<Pen>(() => new Pen(SampleColor, LineWidth));
      physicalSampleOverWhitePen.Value!.DashStyle = DashStyle.Solid;
      physicalSampleOverBlackPen = new ThreadLocal<Pen>(() => new Pen(SampleColor, LineWidth));
      physicalSampleOverBlackPen.Value!.DashStyle = DashStyle.Dash;
      physicalSampleOverWhitePenHighlighted = new ThreadLocal<Pen>(() => new Pen(SampleColor, LineWidthHighlighted));
      physicalSampleOverWhitePenHighlighted.Value!.DashStyle = DashStyle.Solid;
      physicalSampleOverBlackPenHighlighted = new ThreadLocal<Pen>(() => new Pen(SampleColor, LineWidthHighlighted));
      physicalSampleOverBlackPenHighlighted.Value!.DashStyle = DashStyle.Dash;
      standardOverWhitePen = new ThreadLocal<Pen>(() => new Pen(StandardColor, LineWidth));
      standardOverWhitePen.Value!.DashStyle = DashStyle.Solid;
      standardOverBlackPen = new ThreadLocal<Pen>(() => new Pen(StandardColor, LineWidth));
      standardOverBlackPen.Value!.DashStyle = DashStyle.Dash;
    }

    /// <summary>
    /// Builds a print-mode chart, so ShowAll, selection and the background brush are ignored, and
    /// returns a width by height bitmap at the given dpi.
    /// </summary>
    public static Image CreateSpectrumChartImage(ISpectrumMeas spectrumMeas, int width, int height, float dpi, bool autoZoom, double minValue, double maxValue, bool showLegend)
    {
        var qcSpec = new QcSpectrumChartNplot
        {
            ShowLegend = showLegend,
            PrintMode = true,
            AutoZoomOrdinal = autoZoom,
            YMin = minValue,
            YMax = maxValue,
            Width = width,
            Height = height
        };

        var measList = new List<ISpectrumMeas>();
        var spectrumConditions = spectrumMeas.SpectrumConditions;
        // The sample must be an IStandard, or the cast throws; each breakdown level contributes
        // its measurement taken under the same spectrum conditions.
        IEnumerator<IDependentStandard> levelEnum = ((IStandard)spectrumMeas.Sample).BreakdownLevelEnum;
        while (levelEnum.MoveNext())
        {
            // Levels that are null or have no matching measurement are skipped, so the sample list
            // can be shorter than the level count.
            var sm = levelEnum.Current?.SpectrumMeasCollection.GetMeasurement(spectrumConditions);
            if (sm != null)
            {
                measList.Add(sm);
            }
        }
        qcSpec.SetMeasurements(spectrumMeas, measList);
        return qcSpec.GetImagePdf(dpi);
    }
    
    /// <summary>
    /// When true, UpdateView derives the Y range from the plotted data instead of YMin and YMax.
    /// </summary>
    public bool AutoZoomOrdinal
    {
        get => autoZoomOrdinal;
        set => autoZoomOrdinal = value;
    }

    public void SetResult(IResult result, IResultSequence? resultSequence, ILimit limit, ISlot slot)
    {
        // Inactive samples are shown only when a sequence is given and that sequence is inactive;
        // no filter is applied.
        bool showInactive = (resultSequence != null && !resultSequence.IsActive);
        SetResult(result, resultSequence, limit, slot, showInactive, null);
    }

    public void SetResult(IResult result, IResultSequence? selectedResultSeq, ILimit? limit, ISlot? slot, bool showInactiveSamples, ResultSequenceListFilter? filter)
    {
      // The selection is reset here and set again only if selectedResultSeq is met among the added
      // sequences.
      indexOfSelected = -1;

      IDependentStandard standard = result.DependentStandard;
      // A swapped result uses the swapped sequence's physical sample as the standard instead of
      // the result's own dependent standard.
      IResultSequence? swappedSeq = result.Swapped;
      if (swappedSeq != null)
      {
          standard = (IDependentStandard) swappedSeq.PhysicalSample;
      }

      // Only the first compatible measurement is used; if there is none, the view is redrawn with
      // the earlier standard and sample data and the method stops.
      IEnumerator<ISpectrumMeas>? stdMeasEnum = standard.GetCompatibleSpectrumMeasEnum(slot);
      if (stdMeasEnum == null)
      {
        UpdateView();
        return;
      }

      if (!stdMeasEnum.MoveNext())
      {
        UpdateView();
        return;
      }
      standardOverWhiteSpectrum = stdMeasEnum.Current?.OverWhiteSpectrum;
      standardOverBlackSpectrum = stdMeasEnum.Current?.OverBlackSpectrum;

      IEnumerator<IResultSequence> resultSeqEnum = result.GetResultSequenceEnum(showInactiveSamples, filter);
      // Clear would call UpdateView itself; suppressing it avoids drawing the new standard against
      // the old samples.
      supressUpdate = true;
      Clear();
      supressUpdate = false;
      int index = 0;
      while (resultSeqEnum.MoveNext())
      {
        IResultSequence? resultSeq = resultSeqEnum.Current;
        // Sequences without a physical sample are skipped and do not advance the index.
        if (resultSeq != null && !resultSeq.HasPhysicalSample)
        {
          continue;
        }
        ISample? sample = resultSeq?.PhysicalSample;
        // For the swapped sequence, the dependent standard is drawn in the sample's place, or its
        // master standard when it has no measurements for the slot; a null master skips the entry.
        if (resultSeq != null && swappedSeq!=null && swappedSeq.Sequence == resultSeq.Sequence) 
        {
            IDependentStandard dependentStandard = swappedSeq.DependentStandard;
            if (dependentStandard.GetHasSpectrumMeasCollection(slot))
            {
                sample = dependentStandard;
            }
            else
            {
                sample = dependentStandard.MasterStandard;
            }
            if (sample == null)
            {
                continue;
            }
        }
        IEnumerator<ISpectrumMeas>? measEnum = sample?.GetCompatibleSpectrumMeasEnum(slot);
        // When no compatible measurement exists, the first of all the physical sample's
        // measurements is used; a sample with none is skipped.
        if (measEnum!=null && !measEnum.MoveNext())
        {
          measEnum = resultSeq!.PhysicalSample.SpectrumMeasCollection.AllSpectrumMeasEnum;
          if (!measEnum.MoveNext())
          {
            continue;
          }
        }
        // Inactive sequences are left out unless showInactiveSamples is set, and index counts only
        // added entries, so indexOfSelected matches list positions.
        if (resultSeqEnum.Current == null || showInactiveSamples || resultSeqEnum.Current.IsActive) 
        {
          sampleOverWhiteSpectrum.Add(measEnum?.Current?.OverWhiteSpectrum);
          sampleOverBlackSpectrum.Add(measEnum?.Current?.OverBlackSpectrum);
          // Compared by reference, so the selected sequence must be the same object the enumerator
          // returns.
          if (selectedResultSeq==resultSeqEnum.Current)
          {
            indexOfSelected = index;
          }
          ++index;
        }
      }
      if (slot!=null)
      {
        // Exact string comparison: any other mode, or a different casing, turns the chart to
        // transmittance or absorbance.
        IsReflectance = slot.Mode == "Reflectance";
      }
      UpdateView();
    }

    public void SetPhysicalSamples(ISlot slot, IList<ISample?> sampleList, IList<int> indexes, ISample sample, int selectedIndex)
    {
      indexOfSelected=-1;
      sampleOverWhiteSpectrum.Clear();
      sampleOverBlackSpectrum.Clear();
      // The sample must be an IDependentStandard; its own measurements for the slot are used, else
      // its master standard's, else the view is redrawn with no samples.
      IDependentStandard standard = (IDependentStandard) sample;
      IEnumerator<ISpectrumMeas>? stdMeasEnum = null;
      if (standard.GetHasSpectrumMeasCollection(slot))
      {
          stdMeasEnum = standard.SpectrumMeasCollection.GetSpectrumMeasEnum(slot);
      }
      else
      {
          if (standard.MasterStandard != null)
          {
              stdMeasEnum = standard.MasterStandard.SpectrumMeasCollection.GetSpectrumMeasEnum(slot);
          }
          else
          {
              UpdateView();
              return;
          }
      }
      // With no measurement for the slot the standard fields keep their earlier values while the
      // sample lists stay empty.
      if (!stdMeasEnum.MoveNext())
      {
        UpdateView();
        return;
      }

      if (slot != null)
      {
          IsReflectance = slot.Mode == "Reflectance";
      }
      
      standardOverWhiteSpectrum = stdMeasEnum.Current?.OverWhiteSpectrum;
      standardOverBlackSpectrum = stdMeasEnum.Current?.OverBlackSpectrum;
      if (sampleList.Count > 0)
      {
        // indexes maps list positions to external indexes; e.g. indexes [3, 7, 9] with
        // selectedIndex 7 gives indexOfSelected 1.
        if (indexes.Contains(selectedIndex))
        {
          indexOfSelected = indexes.IndexOf(selectedIndex);
        }
        foreach (ISample? gp in sampleList)
        {
            // A sample whose collection has no measurement for the slot adds nothing to either
            // list, so later entries move up one position.
            IEnumerator<ISpectrumMeas> measEnum = gp.SpectrumMeasCollection.GetSpectrumMeasEnum(slot);
            if (measEnum.MoveNext())
            {
                sampleOverWhiteSpectrum.Add(measEnum.Current?.OverWhiteSpectrum);
                sampleOverBlackSpectrum.Add(measEnum.Current?.OverBlackSpectrum);
            }
        }
      }
      else
      {
        // With no samples, only the standard's spectra are shown, and both sample lists are left
        // empty.
        indexOfSelected = -1;
        standardOverWhiteSpectrum = stdMeasEnum.Current?.OverWhiteSpectrum;
        standardOverBlackSpectrum = stdMeasEnum.Current?.OverBlackSpectrum;
        sampleOverWhiteSpectrum.Clear();
        sampleOverBlackSpectrum.Clear();
      }
      
      // Runs after both branches, so a selection can be set even when the sample list was empty.
      if (indexes.Contains(selectedIndex))
      {
        indexOfSelected = indexes.IndexOf(selectedIndex);
      }
      UpdateView();
    }

    public void SetMeasurements(ISpectrumMeas standardMeas, IList<ISpectrumMeas> sampleMeasList)
    {
      sampleOverWhiteSpectrum.Clear();
      sampleOverBlackSpectrum.Clear();
      // Every geometry other than transmission is treated as reflectance, which picks the "R [%]"
      // Y label.
      IsReflectance = standardMeas.Geometry != Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_TRANSMISSION;
      standardOverWhiteSpectrum = standardMeas.OverWhiteSpectrum;
      standardOverBlackSpectrum = standardMeas.OverBlackSpectrum;
      foreach (ISpectrumMeas sampleMeas in sampleMeasList)
      {
        sampleOverWhiteSpectrum.Add(sampleMeas.OverWhiteSpectrum);
        sampleOverBlackSpectrum.Add(sampleMeas.OverBlackSpectrum);
      }
      UpdateView();
    }

    /// <summary>
    /// Gets the bitmap of the chart.
    /// </summary>
    public Bitmap GetImage()
    {
      // 480 pixels at 192 dpi give a 2.5 inch square; the current surface is drawn as is, without
      // calling UpdateView.
      var bitmap = new Bitmap(480, 480);
      bitmap.SetResolution(192, 192);
      var graphics = Graphics.FromImage(bitmap);
      graphics.Clear(Color.White);

      // The rectangle is one pixel smaller than the bitmap so the right and bottom edges of the
      // frame stay inside it.
      plotSurface2D1.Draw(graphics,new Rectangle(0, 0, bitmap.Width - 1, bitmap.Height - 1));

      return bitmap;
   }

    /// <summary>
    /// Gets the bitmap of the chart.
    /// </summary>
    public Bitmap GetImage(int w, int h)
    {
        var bitmap = new Bitmap(w, h);
        bitmap.SetResolution(192, 192);
        var graphics = Graphics.FromImage(bitmap);
        graphics.Clear(Color.White);

        plotSurface2D1.Draw(graphics, new Rectangle(0, 0, bitmap.Width - 1, bitmap.Height - 1));

        return bitmap;
    }

    /// <summary>
    /// Gets the bitmap of the chart.
    /// </summary>
    public Bitmap GetImagePdf()
    {
      // Width and Height must be positive first, since a Bitmap cannot have a zero size; Repaint
      // fills the white background.
      var bitmap = new Bitmap(Width, Height);
      var graphics = Graphics.FromImage(bitmap);

      Repaint(graphics, new Rectangle(0,0, Width, Height));
      return bitmap;
   }

    /// <summary>
    /// Gets the bitmap of the chart.
    /// </summary>
    public Bitmap GetImagePdf(float dpi)
    {
      // Same as GetImagePdf() but with the resolution set, which the static
      // CreateSpectrumChartImage relies on for print output.
      var bitmap = new Bitmap(Width, Height);
      bitmap.SetResolution(dpi, dpi);
      var graphics = Graphics.FromImage(bitmap);

      Repaint(graphics, new Rectangle(0, 0, Width, Height));
      return bitmap;
   }

    /// <summary>
    /// Clears the chart.
    /// </summary>
    public void Clear()
    {
      // Only the sample lists are emptied; the standard spectra stay and are redrawn.
      sampleOverWhiteSpectrum.Clear();
      sampleOverBlackSpectrum.Clear();
      UpdateView();
    }

    /// <summary>
    /// Updates the QC spectrum chart.
    /// </summary>
    public void UpdateView()
    {
      if (supressUpdate)
        return;
      List<LinePlot> lpList = new List<LinePlot>();

      // Removes earlier plots so repeated calls do not stack line plots on the surface.
      plotSurface2D1.Clear();
      if (showLegend)
      {
        plotSurface2D1.Legend = new Legend();
        plotSurface2D1.LegendZOrder = 100;
        LegendPositioner.SetLegendPosition(plotSurface2D1.Legend, 0);
        LegendPositioner.SetLegendPosition(plotSurface2D1.Legend, legendPosition);
      }
      if (title != null)
      {
        plotSurface2D1.Title = title;
      }

      // The standard's label starts with its over-white sample name and gets the over-white suffix
      // only when over-black spectra exist.
      string sampleLabelText = "";
      if (standardOverWhiteSpectrum != null)
      {
          sampleLabelText = standardOverWhiteSpectrum.SampleName;
      }

      // Both standard plots are created only inside this block, so without an over-black
      // collection the standard is not drawn.
      if (standardOverBlackSpectrum != null)
      {
        if (standardOverBlackSpectrum.SpectrumEnum.Count() > 0)
        {
          sampleLabelText = sampleLabelText + " " + LiteralsResx.OVER_WHITE;
        }
        CreateLinePlot(standardOverWhiteSpectrum, sampleLabelText, standardOverWhitePen.Value, lpList, StdOverWhite, AbsorbanceInsteadOfTransmittance);
        StdOverBlackVisible = CreateLinePlot(standardOverBlackSpectrum, standardOverBlackSpectrum.SampleName + " " + LiteralsResx.OVER_BLACK, standardOverBlackPen.Value, lpList, StdOverBlack, AbsorbanceInsteadOfTransmittance);
      }

      // Determine min and max among all linePlots (only Y axis)
      double localMax = double.MinValue;
      // Starting at the opposite extremes lets the first plotted value set both bounds.
      double localMin = double.MaxValue;

      // Two filtered modes outside print mode: no selected oids means only the entry at
      // indexOfSelected is drawn; a non-empty set means only samples whose oid it holds.
      bool showOnlySelected = (ShowAll == false && (SelectedSampleOids == null || SelectedSampleOids.Count == 0)) && !printMode;
      bool showSelectedOnly = (ShowAll == false && SelectedSampleOids != null && SelectedSampleOids.Count > 0)&& !printMode;
      var spectrumPens = SpectrumPens.Instance;
      int index = 0;
      // index counts non-null entries, and filtered ones still advance it, so each sample keeps
      // its pen color from SpectrumPens whatever else is hidden.
      foreach (var overWhiteEnum in sampleOverWhiteSpectrum)
      {
        if (overWhiteEnum != null)
        {
          if (showSelectedOnly && !SelectedSampleOids!.Contains(overWhiteEnum.SampleOid)) 
          {  
              index++;
              continue;
          }
          string sampleName = overWhiteEnum.SampleName;
          // The over-white suffix is added only when the over-black entry at the same position has
          // spectra.
          if (sampleOverBlackSpectrum.Count > index && sampleOverBlackSpectrum[index]!=null && sampleOverBlackSpectrum[index]!.SpectrumEnum.Count() > 0)
          {
            sampleName = sampleName + " " + LiteralsResx.OVER_WHITE;
          }

          // The selected entry uses the sample-color pens; in the selected-only mode the loop
          // stops after it, and entries before it were not drawn.
          if (index == indexOfSelected)
          {
            CreateLinePlot(overWhiteEnum, sampleName, HighlightSelected ? physicalSampleOverWhitePenHighlighted.Value! : physicalSampleOverWhitePen.Value!, lpList, SampleOverWhite, AbsorbanceInsteadOfTransmittance);
            if (showOnlySelected)
            {
              break; // jump out if index=selected
            }
          }
          else
          {
            if (!showOnlySelected)
            {
              CreateLinePlot(overWhiteEnum, sampleName, spectrumPens.GetPhysicalSampleOverWhitePen(index), lpList, SampleOverWhite, AbsorbanceInsteadOfTransmittance);
            }
          }
          index++;
        }
      }
      index = 0;
      // Mirrors the over-white loop so selection, filtering and pen indexes line up for the
      // over-black entries.
      foreach (var overBlackEnum in sampleOverBlackSpectrum)
      {
        if (overBlackEnum != null)
        {
          if (showSelectedOnly && !SelectedSampleOids!.Contains(overBlackEnum.SampleOid)) 
          {  
              index++;
              continue;
          }
          if (index==indexOfSelected)
          {
            CreateLinePlot(overBlackEnum, overBlackEnum.SampleName + " " + LiteralsResx.OVER_BLACK, HighlightSelected ? physicalSampleOverBlackPenHighlighted.Value! : physicalSampleOverBlackPen.Value!, lpList, SampleOverBlack, AbsorbanceInsteadOfTransmittance);
            if (showOnlySelected)
            {
              break; // jump out if index=selected
            }
          }
          else
          {
            if (!showOnlySelected)
            {
              CreateLinePlot(overBlackEnum, overBlackEnum.SampleName + " " + LiteralsResx.OVER_BLACK, spectrumPens.GetPhysicalSampleOverBlackPen(index), lpList, SampleOverBlack, AbsorbanceInsteadOfTransmittance);
            }
          }
          index++;
        }
      }
      
      // The Y range is taken over every plotted value, the standard's included; CreateLinePlot
      // always passes double arrays.
      foreach (var lp in lpList)
      {
        // Include the max/min of the linePlot
        double[] yData = lp.OrdinateData as double[];
        if (yData != null)
        {
            foreach (double value in yData) {
                if (value > localMax)
                    localMax = value;
                if (value < localMin)
                    localMin = value;
            }
        }

        plotSurface2D1.Add(lp, NPlot.PlotSurface2D.XAxisPosition.Bottom, NPlot.PlotSurface2D.YAxisPosition.Left);
      }

      // Padding in display units: 0.05 in absorbance, 5 percentage points otherwise; e.g. data
      // from 12 to 87 gives a range of 7 to 92.
      double margin = AbsorbanceInsteadOfTransmittance ? 0.05 : 5;
      
      // The top is capped at 100 and the bottom at 0, so data reaching 98 gives a top of 100.
      localMax = Math.Min(DefaultYmax, localMax + margin);
      localMin = Math.Max(0, localMin - margin);

      // With nothing plotted, axes, background and grid are not set and the cleared surface is
      // refreshed empty.
      if (lpList.Count > 0)
      {
        if (AutoZoomOrdinal)
        {
          // Autozoom mode: use calculated extremes
          plotSurface2D1.YAxis1.WorldMax = localMax;
          plotSurface2D1.YAxis1.WorldMin = localMin;
        }
        else
        {
          // Fixed window: use defaults
          plotSurface2D1.YAxis1.WorldMax = YMax;
          plotSurface2D1.YAxis1.WorldMin = YMin;
        }

        plotSurface2D1.XAxis1.WorldMax = XMax;
        plotSurface2D1.XAxis1.WorldMin = XMin;
        plotSurface2D1.XAxis1.Label = "nm";
        // Reflectance wins over the absorbance flag when choosing the Y label.
        if (isReflectance)
        {
          plotSurface2D1.YAxis1.Label = "R [%]";
        }
        else
        {
          plotSurface2D1.YAxis1.Label = AbsorbanceInsteadOfTransmittance ? "A" : "T [%]";
        }
        plotSurface2D1.ShowCoordinates = true;
        // The background brush spans the current X window and is never used in print mode.
        if (PrintMode == false && ShowBg)
        {
          plotSurface2D1.PlotBackBrush = new TrueColorLinearBrush(XMin, XMax);
        }
        else
        {
          plotSurface2D1.PlotBackBrush = null;
        }

        // A second X axis with the same range and no tick text; it is rebuilt on every update.
        plotSurface2D1.XAxis2 = new RainbowAxis(XMin, XMax, 6);
        plotSurface2D1.XAxis2.WorldMax = XMax;
        plotSurface2D1.XAxis2.WorldMin = XMin;
        plotSurface2D1.XAxis2.HideTickText = true;

        var grid = new Grid();
        grid.HorizontalGridType = Grid.GridType.Coarse;
        // Major lines use the minor pen so all grid lines look alike.
        grid.MajorGridPen = grid.MinorGridPen;
        grid.VerticalGridType = Grid.GridType.Coarse;
        // Z-order -1 draws the grid beneath the line plots.
        plotSurface2D1.Add(grid,NPlot.PlotSurface2D.XAxisPosition.Bottom,NPlot.PlotSurface2D.YAxisPosition.Left, -1);
      }
      // Redraws the surface with the newly built plots.
      plotSurface2D1.Refresh();
    }

    /// <summary>
    /// Gets/Sets the reflectance mode of the spectrum.
    /// </summary>
    public bool IsReflectance
    {
      get => isReflectance;
        set => isReflectance = value;
    }

    /// <summary>
    /// Gets/Sets print mode / printing layout.
    /// </summary>
    public bool PrintMode
    {
      get => printMode;
        set => printMode = value;
    }

    /// <summary>
    /// Gets/Sets the boolean value of the absorbance (true) or transmittance (false)
    /// </summary>
    public bool AbsorbanceInsteadOfTransmittance
    {
      get => (absorbanceInsteadOfTransmittance);
        set => absorbanceInsteadOfTransmittance=value;
    }
    
    /// <summary>
    /// Gets/Sets the legend position.
    /// </summary>
    public int LegendPosition
    {
      get => legendPosition;
        set => legendPosition = value;
    }

    /// <summary>
    /// Gets/Sets whether to show the legend.
    /// </summary>
    public bool ShowLegend
    {
      get => showLegend;
        set => showLegend=value;
    }

    /// <summary>
    /// Gets/Sets the title of the chart.
    /// </summary>
    public string? Title
    {
      get => title;
        set => title = value;
    }

    /// <summary>
    /// Gets/Sets the oids of the selected samples.
    /// </summary>
    public HashSet<Guid>? SelectedSampleOids
    {
      get => selectedSampleOids;
        set => selectedSampleOids = value;
    }

    /// <summary>
    /// Returns whether the collection holds at least one spectrum, even when show is false or
    /// entries are null; a null collection returns false.
    /// </summary>
    private static bool CreateLinePlot(ISpectrumCollection? spectrumCollection, string? label, Pen pen, 
      ICollection<LinePlot> lpList, bool show,bool absorbanceInsteadOfTransmittance=false)
    {
      bool spectraPresent=false;
      if (spectrumCollection == null)
      {
        return false;
      }
      IEnumerator<ISpectrumLegacy?>? spectrumEnum=spectrumCollection.SpectrumEnum;
      while (spectrumEnum != null && spectrumEnum.MoveNext())
      {
        if (show)
        {
          ISpectrumLegacy? spectrum = spectrumEnum.Current;
          if (spectrum != null)
          {
            var yData = new double[spectrum.YData.Length];
            // Absorbance values come from a copy of YData converted in place, so the spectrum's
            // own data is untouched.
            if (absorbanceInsteadOfTransmittance)
            {
              Array.Copy(spectrum.YData, yData, yData.Length);
              SpectrumConverter.FromTransmittanceToAbsorbance(yData);
            }
            else if (spectrumEnum.Current!=null)
            {
                // Otherwise values are scaled by 100 for percent display; e.g. 0.42 becomes 42.
                for (int j = 0; j < spectrumEnum.Current.YData.Length; j++)
                {
                    yData[j] = DefaultYmax * spectrum.YData[j];
                }
            }
          
            var linePlot = new LinePlot(yData, spectrum.XData);
            // The label joins the caller's label and the spectrum name with a space; all spectra
            // of a collection share one pen.
            linePlot.Label = label + " " + spectrum.Name;
            linePlot.Pen = pen;
            lpList.Add(linePlot);
          }
        }
        spectraPresent=true;
      }
      return(spectraPresent);
    }

  #region Repaintable

    public void Repaint(Graphics g, Rectangle bounds)
    {
      // The clip is saved and restored so drawing the chart leaves the caller's Graphics clip as
      // it was.
      RectangleF oldBounds = g.ClipBounds;
      g.SetClip(bounds);
      g.Clear(Color.White);
      plotSurface2D1?.Draw(g, bounds);

      g.SetClip(oldBounds);
    }

    public int Width { get => width; set => width = value; }

    public int Height { get => height; set => height = value; }

    /// <summary>
    /// Takes height before width, unlike Size; e.g. SetSize(300, 400) gives Width 400 and Height
    /// 300, and then rebuilds the plot.
    /// </summary>
    public void SetSize(int h, int w)
    {
        Height =h;
        Width =w;
        UpdateView();
    }

    public Size Size
    {
      // Sets both dimensions without calling UpdateView.
      set
      {
          Width = value.Width;
          Height = value.Height;
      }
        get => new Size(Width, Height);
    }
  
  #endregion
}
