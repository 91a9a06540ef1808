/*
 * Keeps the recipe report's settings in a compressed blob and unpacks it on first access into a
 * dataset whose single row holds two further compressed columns, one for image settings and one
 * for spectrum chart settings. Each layer is loaded lazily and then cached, so later edits go to
 * the cached objects. Apply compresses both nested datasets back into the row before calling the
 * base Apply. Save calls Apply first so that those edits are written into the row before the base
 * save runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using Selratia.Services.Compressors;

namespace Selratia.BusinessObject
{
  public class RecipeReportSettingsImpl : ReportImpl
  {
    #region Fields
    /// <summary>
    /// Null until first read; after that it is the only copy the other properties use.
    /// </summary>
    private RecipeReportSettingsDS recipeReportSettingsDs;
    private RecipeReportSettingsDS.RecipeReportSettingsRow recipeReportSettingsRow;
    /// <summary>
    /// Cached copy of the Image column's contents; edits made here reach the row only when Apply
    /// runs.
    /// </summary>
    private ImageSettingsDS imageSettings;
    /// <summary>
    /// Cached copy of the SpectrumChart column's contents; like the image settings, it is written
    /// back only by Apply.
    /// </summary>
    private SpectrumChartSettingsDS spectrumChartSettings;
    

    #endregion

    #region Constructors

    public RecipeReportSettingsImpl() : base(ReportTypeEnum.RecipeReport)
    {
    }
   
    /// <summary>
    /// New RecipeReportSettingsImpl from an existing one
    /// </summary>
    /// <param name="reportSettingsDs">The dataset the report settings is part of</param>
    /// <param name="reportSettingsRow">The datarow the report settings corresponds to in the dataset</param>
    public RecipeReportSettingsImpl(ReportSettingsDS reportSettingsDs, ReportSettingsDS.ReportSettingsRow reportSettingsRow)
      : base(reportSettingsDs, reportSettingsRow)
    { }
    public RecipeReportSettingsImpl(ReportSettingsDS.ReportSettingsRow reportSettingsRow)
      : base(reportSettingsRow)
    { }
    /// <summary>
    /// New unsaved Impl Object
    /// </summary>
    /// <param name="folderOID"></param>
    public RecipeReportSettingsImpl(Guid folderOID)
      : base(folderOID, ReportTypeEnum.RecipeReport)
    { }

    public RecipeReportSettingsImpl(ReportSettingsDS reportSettingsDs)
      : base(reportSettingsDs, ReportTypeEnum.RecipeReport)
    { }

    public RecipeReportSettingsImpl(ReportSettingsImpl reportSettingsImpl) 
      : base(reportSettingsImpl)
    {}
    #endregion

    #region ReportImpl Members

    public override DataSet ReportDataSet
    {
      get
      {
        return RecipeReportSettingsDs;
      }
    }

    #endregion

    #region Inherited Members

    public override void Apply()
    {
      // Each dataset is written as XML into a stream, and that stream is compressed into the
      // column. Reading a nested property that was never loaded creates an empty dataset, so the
      // column becomes non-null even when nothing was edited.
      RecipeReportSettingsRow.Image = StreamCompressor.Compress(stream => this.ImageSettings.WriteXml(stream));
      RecipeReportSettingsRow.SpectrumChart = StreamCompressor.Compress(stream => this.SpectrumChartSettings.WriteXml(stream));
      base.Apply();
    }
    public override void Save()
    {
      // Without Apply here, changes to the cached nested datasets would not be in the row when the
      // base save runs.
      this.Apply();
      base.Save();
    }

    public override List<Guid> GetImageOIDs()
    {
      var list = base.GetImageOIDs();

      // Only the first image settings row adds an OID; an empty table adds nothing to the base
      // list.
      if (this.ImageSettings.ImageSettings.Count > 0)
      {
        list.Add(this.ImageSettings.ImageSettings[0].Image_OID);
      }

      return list;
    }

    #endregion

    #region Properties

    public RecipeReportSettingsDS.RecipeReportSettingsRow RecipeReportSettingsRow
    {
      get
      {
        if (recipeReportSettingsRow == null)
        {
          // An empty table gets one row with a new sequential GUID and nulls in the other three
          // columns. Later reads then return that same row, which is now Rows[0].
          if (RecipeReportSettingsDs.RecipeReportSettings.Rows.Count <= 0)
          {
            recipeReportSettingsRow = RecipeReportSettingsDs.RecipeReportSettings.AddRecipeReportSettingsRow(Framework.SequentialGuids.SequentialGuidCreator.NewGuid(),
                                                                                                             null, null, null);
          }
          else
          {
            recipeReportSettingsRow = (RecipeReportSettingsDS.RecipeReportSettingsRow)RecipeReportSettingsDs.RecipeReportSettings.Rows[0];
          }
        }
        return recipeReportSettingsRow;
      }
    }

    public RecipeReportSettingsDS RecipeReportSettingsDs
    {
      get
      {
        if (recipeReportSettingsDs != null)
          return recipeReportSettingsDs;

        var data = Blob;
        // A null Blob gives an empty dataset rather than an error.
        recipeReportSettingsDs = data == null ? new RecipeReportSettingsDS() : StreamCompressor.DeCompressToDataSet<RecipeReportSettingsDS>(data);

        return recipeReportSettingsDs;
      }
    }

    public ImageSettingsDS ImageSettings
    {
      get
      {
        if (imageSettings != null)
          return imageSettings;

        // Indexing [0] matches the cached row, because the row getter above has already made sure
        // a first row exists.
        imageSettings = RecipeReportSettingsRow.IsImageNull() ? new ImageSettingsDS() : StreamCompressor.DeCompressToDataSet<ImageSettingsDS>(RecipeReportSettingsDs.RecipeReportSettings[0].Image);

        return imageSettings;
      }
    }

    public SpectrumChartSettingsDS SpectrumChartSettings
    {
      get
      {
        if(spectrumChartSettings != null)
          return spectrumChartSettings;

        spectrumChartSettings = RecipeReportSettingsRow.IsSpectrumChartNull() ? new SpectrumChartSettingsDS() : StreamCompressor.DeCompressToDataSet<SpectrumChartSettingsDS>(RecipeReportSettingsRow.SpectrumChart); 
        
        return spectrumChartSettings;
      }
    }

    #endregion
  }
}
