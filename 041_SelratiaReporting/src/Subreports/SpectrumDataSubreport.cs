/*
 * Builds a report section that lists the spectral values of one or more samples as pairs of
 * bordered tables. CreateSubreport first fills three parallel lists of samples, spectrum Y data
 * and measurements. It takes them either from a result's sequence, with the dependent standard
 * first and then physical samples, or from the single measurement given to the second constructor.
 * It then lays out a color preview, a bold name label and two tables for each entry.
 * reportContentHeight grows as each control is placed, so ReportContentHeight gives the section's
 * total height once CreateSubreport has run.
 */
using Selratia.Biz.Interfaces;
using Selratia.Reporting;
using Selratia.Spectrometer.Abstractions;
using Selratia.Utils;
using Selratia.Utils.Converters;
using C5.Windows.Utils;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

namespace Selratia.Reporting.Subreports
{
  public class SpectrumDataSubreport : Subreport
  {
    /// <summary>
    /// Set only by the first constructor; the second leaves it null, which sends CreateSubreport to
    /// the single-measurement branch.
    /// </summary>
    private readonly IResult result;
    private readonly bool showInactiveSamples;
    private readonly ResultSequenceListFilter filter;
    private readonly ISlot slot;
    private const int DefaultPadding = 6;
    private int reportContentHeight;
    /// <summary>
    /// Set only by the second constructor and read only when result is null.
    /// </summary>
    private readonly ISpectrumMeas spectrumMeas;

    public SpectrumDataSubreport(IBuildingBlock buildingBlock, IResult result, bool showInactiveSamples,
      ResultSequenceListFilter filter, ISlot slot)
    {
      this.result = result;
      this.showInactiveSamples = showInactiveSamples;
      this.filter = filter;
      this.slot = slot;
      this.buildingBlock = buildingBlock;
    }

    public SpectrumDataSubreport(IBuildingBlock buildingBlock, ISpectrumMeas spectrumMeas)
    {
      this.spectrumMeas = spectrumMeas;
      this.buildingBlock = buildingBlock;
    }

    public override void CreateSubreport()
    {
      base.CreateSubreport();

      var samples = new List<ISample>();
      var spectrums = new List<double[]>();
      var spectrumMeases = new List<ISpectrumMeas>();

      if (result != null)
      {
        var resultSequenceEnum = result.GetResultSequenceEnum(showInactiveSamples, filter);

        // The first sequence entry is handled apart from the rest: its dependent standard,
        // measured in the given slot, is listed first, and its physical sample, if any, follows.
        if (resultSequenceEnum.MoveNext())
        {
          samples.Add(resultSequenceEnum.Current.DependentStandard);

          var spectrumMeasEnum = resultSequenceEnum.Current.DependentStandard.SpectrumMeasCollection.GetSpectrumMeasEnum(slot);

          // Only the first measurement is used. If the standard has none in this slot, Current is
          // null and the method returns before any control is added, so ReportContentHeight keeps
          // its previous value.
          spectrumMeasEnum.MoveNext();

          var spectrumMeas = spectrumMeasEnum.Current;

          if (spectrumMeas == null) return;

          // The Y data of the over-white spectrum for the geometry's default sequence is indexed
          // column by column when the tables are filled.
          var spectrum = spectrumMeas.OverWhiteSpectrum.GetSpectrum(spectrumMeas.Geometry.DefaultSequence);

          spectrums.Add(spectrum.YData);

          spectrumMeases.Add(spectrumMeas);

          if (resultSequenceEnum.Current.PhysicalSample != null)
          {
            samples.Add(resultSequenceEnum.Current.PhysicalSample);

            var measEnum = resultSequenceEnum.Current.PhysicalSample.SpectrumMeasCollection.DefaultSpectrumMeasEnum;

            measEnum.MoveNext();

            spectrumMeas = measEnum.Current;

            spectrum = spectrumMeas.OverWhiteSpectrum.GetSpectrum(spectrumMeas.Geometry.DefaultSequence);

            spectrums.Add(spectrum.YData);

            spectrumMeases.Add(spectrumMeas);
          }

          // Later entries contribute only their physical samples, and entries without one are
          // skipped.
          while (resultSequenceEnum.MoveNext())
          {
            if (resultSequenceEnum.Current.PhysicalSample == null) continue;

            samples.Add(resultSequenceEnum.Current.PhysicalSample);

            var measEnum = resultSequenceEnum.Current.PhysicalSample.SpectrumMeasCollection.DefaultSpectrumMeasEnum;

            measEnum.MoveNext();

            spectrumMeas = measEnum.Current;

            spectrum = spectrumMeas.OverWhiteSpectrum.GetSpectrum(spectrumMeas.Geometry.DefaultSequence);

            spectrums.Add(spectrum.YData);

            spectrumMeases.Add(spectrumMeas);
          }
        }
      }
      else if (spectrumMeas != null)
      {
        samples.Add(spectrumMeas.Sample);

        var spectrum = spectrumMeas.OverWhiteSpectrum.GetSpectrum(spectrumMeas.Geometry.DefaultSequence);

        spectrums.Add(spectrum.YData);

        spectrumMeases.Add(spectrumMeas);
      }
      
      // The layout starts 10 px down, so the preview picture, placed 5 px above each name label,
      // stays inside the band.
      reportContentHeight = 10;

      var cellWidth = ReportContentWidth - 10;

      // The same index selects the sample, the spectrum and the measurement, because the three
      // lists were filled in step.
      for (var spectrumMeasIndex = 0; spectrumMeasIndex < samples.Count; spectrumMeasIndex++)
      {
        var colorPreview = spectrumMeases[spectrumMeasIndex].ColorPreview.GetColorPreviewImage();

        var pictureBox = new XRPictureBox
        {
          Sizing = ImageSizeMode.StretchImage,
          Image = colorPreview,
          Location = new Point(5, reportContentHeight - 5),
          Width = 50,
          Height = 20
        };

        var specFmt = SpectrumConverterDS.GetSpectrumFormat(spectrumMeases[spectrumMeasIndex].SpectrumConditions.SpectrumConditionsRow);

        var xLabelOffset = 5;
        // An even value count puts the color preview beside the name, and the label is shifted to
        // 60 px to clear the 50 px picture at x = 5. An odd count puts the preview into the first
        // column of the upper table instead.
        var customLayout = specFmt.ValuesCount % 2 == 0;

        if (customLayout)
        {
          detail.Controls.Add(pictureBox);
          xLabelOffset = 60;
        }

        var nameLabel = new XRLabel
        {
          Text = string.IsNullOrEmpty(samples[spectrumMeasIndex].Name) ? "" : samples[spectrumMeasIndex].Name,
          Font = new Font(DefaultFont.FontFamily, DefaultFont.Size, FontStyle.Bold),
          Location = new Point(xLabelOffset, reportContentHeight),
          Width = cellWidth - xLabelOffset
        };

        detail.Controls.Add(nameLabel);

        // The name line takes the font height plus a 5 px gap.
        reportContentHeight += (int)(DefaultFont.GetHeight() + 5f);

        var table = new XRTable();

        table.BeginInit();

        table.Font = new Font(DefaultFont.FontFamily, 9, FontStyle.Regular);
        table.Padding = new PaddingInfo(3, 3, 0, 0, 100);
        table.Borders = BorderSide.All;
        table.BorderWidth = 1;
        table.Location = new Point(5, reportContentHeight);
        table.Width = cellWidth;

        // The upper table is given 30 px and the lower one 40 px before the next entry starts.
        reportContentHeight += 30;

        var table2 = new XRTable();

        table2.BeginInit();

        table2.Font = new Font(DefaultFont.FontFamily, 9, FontStyle.Regular);
        table2.Padding = new PaddingInfo(3, 3, 0, 0, 100);
        table2.Borders = BorderSide.All;
        table2.BorderWidth = 1;
        table2.Location = new Point(5, reportContentHeight);
        table2.Width = cellWidth;

        reportContentHeight += 40;

        var row = new XRTableRow {ForeColor = ReportImpl.SpectrumDataHeaderForeground, BackColor = ReportImpl.SpectrumDataHeaderBackground};

        table.Rows.Add(row);

        var row2 = new XRTableRow();

        table.Rows.Add(row2);

        var row3 = new XRTableRow {ForeColor = ReportImpl.SpectrumDataHeaderForeground, BackColor = ReportImpl.SpectrumDataHeaderBackground};

        table2.Rows.Add(row3);

        var row4 = new XRTableRow();

        table2.Rows.Add(row4);

        // Integer division splits the values between the two tables. For 16 values each table gets
        // 8 columns. For 31 values, valuesPerRow is 15: columns 0–14 go to the upper table, which
        // also gets the preview cell, and columns 15–30 go to the lower one, so both end up with
        // 16 cells.
        var valuesPerRow = specFmt.ValuesCount / 2;

        for (var colIndex = 0; colIndex < specFmt.ValuesCount; colIndex++)
        {
          // The preview occupies one extra column ahead of the first value. Its header cell is
          // empty and its data cell holds the picture.
          if (colIndex == 0 && !customLayout)
          {
            var image = spectrumMeases[spectrumMeasIndex].ColorPreview.GetColorPreviewImage();

            var previewBox = new XRPictureBox {Sizing = ImageSizeMode.StretchImage,
              Image = image};

            var colWidth = new XRTableCell {Width = cellWidth/valuesPerRow, Text = ""};

            var colHeight = new XRTableCell {Width = cellWidth / valuesPerRow};

            colHeight.Controls.Add(previewBox);

            row.Cells.Add(colWidth);

            row2.Cells.Add(colHeight);
          }

          // The header shows the value's position on the spectral axis. For example, with
          // FirstValue 400 and Step 10, column 3 is labelled 430.
          var headerCell = new XRTableCell {Width = cellWidth / valuesPerRow,
            Text = (specFmt.FirstValue + colIndex * specFmt.Step).ToString(CultureInfo.CurrentCulture)};

          // Values are scaled by 100 and shown with one decimal, so 0.4567 is shown as 45.7 under
          // the current culture's number format.
          var spectrumCell = new XRTableCell {Width = cellWidth / valuesPerRow,
            Text = (spectrums[spectrumMeasIndex][colIndex] * 100.0).ToString("N1")};

          if (colIndex < valuesPerRow)
          {
            row.Cells.Add(headerCell);
            row2.Cells.Add(spectrumCell);
          }
          else
          {
            row3.Cells.Add(headerCell);
            row4.Cells.Add(spectrumCell);
          }
        }

        // EndInit pairs with the BeginInit above and is called only after all rows and cells
        // exist.
        table.EndInit();
        detail.Controls.Add(table);

        table2.EndInit();
        detail.Controls.Add(table2);

        // A 5 px gap separates consecutive entries.
        reportContentHeight += 5;
      }
    }

    public override int ReportContentHeight => reportContentHeight;
  }
}
