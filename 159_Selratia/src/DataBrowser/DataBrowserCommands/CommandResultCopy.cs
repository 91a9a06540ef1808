/*
 * Turns the results selected in a grid into a copy string for the clipboard or for export.
 * CommandResultCopy first lets the user pick a format, then collects the selected OIDs and loads
 * the results, either from the database or from the grid's data set. It wraps them in an
 * ExportResult and passes them to ResultCopy.GetResultCopyString. That method loads blobs and
 * dependent samples and builds the output for the chosen COPY_EXPORT_FORMAT. Throughout, progress
 * is reported through milestone percentages, and SetStepOffsetTarget spreads each phase's span
 * over its items. A cancellation at any check ends the work with an empty string.
 */
using System.ComponentModel;
using DevExpress.XtraGrid.Views.Grid;
using Selratia.Ui.Message.Windows;

using Selratia.Biz.Datasets;
using Selratia.DataLayer;
using Selratia.Services.Compressors;
using Selratia.Biz.Interfaces;
using Selratia.DataLayer.SharedBlob;
using System;
using System.Collections.Generic;
using Selratia.BusinessObject;
using Selratia.BusinessObject.Export;
using Selratia.Domain.Constants;
using Selratia.BusinessLayer;
using Selratia.Localization.Abstractions;
using Selratia.Framework.Interfaces;
using Selratia.Library.Backend.Abstractions.Interfaces;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Auth.Infrastructure.Extensions;

namespace Selratia.DataBrowser.DataBrowserCommands {
  public class CommandResultCopy : CommandBase {
    /// <summary>
    /// Set by UserInterface and read during execution; when no dialog is shown it keeps its earlier
    /// value.
    /// </summary>
    COPY_EXPORT_FORMAT copyExportFormat;

    /// <summary>
    /// Progress milestones in percent: collecting IDs ends at 1, loading results at 6, loading
    /// blobs at 10 and loading samples at 99.
    /// </summary>
    internal const double ProgressCollect = 1d;
    internal const double ProgressLoadResult = 6d;
    internal const double ProgressLoadBlob = 10d;
    internal const double ProgressLoadSamples = 99d;
    public CommandResultCopy(string name) : base(name) {
      preventFurtherUserInput = true;
    }

    public override void UserInterface(CtrlDataBrowser theCtrlDataBrowser) {
      // The format dialog is only shown for the fixed key literal, and the format picked there is
      // stored for the later copy.
      if (stringKeyForDataCheckClipBoard == "{886DC4E8-9544-4B77-82C3-345D4FF42988}") {
        var copyToClipboard = new CopyExportFormat();
        copyToClipboard.ShowDialog();
        copyToClipboard.Dispose();
        copyExportFormat = copyToClipboard.C_E_Format;
      }
    }

    public string ExecuteString(GridView gridView, SelratiaNode actualNode, BackgroundWorker worker) {
      return ExecuteString(gridView, worker, new OverrideFatalError((Exception exception) => MessageBoxHelper.Instance.FatalError(exception)));
    }

    private string ExecuteString(GridView gridView, BackgroundWorker worker, OverrideFatalError onError) {
      try {
        int[] selection = gridView.GetSelectedRows();
        ISet<Guid> selectedResultIds = new HashSet<Guid>();

        // offset and target bound the current progress phase; each SetStepOffsetTarget call
        // divides that span by the item count and then moves on to the next milestone.
        double offset = 0d; double target = ProgressCollect;

        double progress = 0d;
        int count = selection.Length;
        // For 4 selected rows: step (1 - 0) / 4 = 0.25, then offset becomes 1 and target becomes
        // 6.
        double step; SetStepOffsetTarget(out step, ref offset, ref target, count, ProgressLoadResult);


        foreach (var i in selection) {
          var resultRow = (ResultDS.ResultRow)gridView.GetDataRow(i);
          selectedResultIds.Add(resultRow.Result_OID);

          progress += step;
          // Each progress check returns an empty string at once if the worker has been cancelled.
          if (CheckCancellationFireProgressChanged(LiteralsResx.ProgressLoadingRecipes, worker, progress)) {
            return string.Empty;
          }
        }

        ResultDS? copyDs;
        // Results are reloaded from the database only for the fixed key in Default format; every
        // other case takes the subset of the data set bound to the grid.
        if (stringKeyForDataCheckClipBoard == "{886DC4E8-9544-4B77-82C3-345D4FF42988}" && copyExportFormat == COPY_EXPORT_FORMAT.Default) {
          count = selectedResultIds.Count;
          // With 4 distinct IDs this gives step (6 - 1) / 4 = 1.25, offset 6 and target 10.
          SetStepOffsetTarget(out step, ref offset, ref target, count, ProgressLoadBlob);
          copyDs = new ResultDS();
          foreach (var rid in selectedResultIds) {
            using (var resultDo = new ResultDO()) {
              resultDo.GetResult(copyDs, rid);
            }

            progress += step;
            if (CheckCancellationFireProgressChanged(LiteralsResx.ProgressLoadingRecipes, worker, progress)) {
              return string.Empty;
            }
          }
        } else {
          var baseDs = ((ResultBO)((System.Data.DataView)gridView.DataSource).Table.DataSet);
          copyDs = baseDs.SelectResults_ByResult(selectedResultIds);
        }

        // Progress is set to the result-loading milestone whichever branch ran.
        progress = ProgressLoadResult;
        if (CheckCancellationFireProgressChanged(LiteralsResx.ProgressLoadingRecipes, worker, progress)) {
          return string.Empty;
        }
        // The number of result rows can exceed the number of distinct IDs; GetResultCopyString
        // uses it to work out the step for the sample phase.
        count = copyDs.Result.Count;
        ExportResult exportResult = new ExportResult();
        var result = new ResultImpl(new ResultBO(copyDs));
        exportResult.AddResult(result, false);




        return ResultCopy.GetResultCopyString(exportResult, stringKeyForDataCheckClipBoard, copyExportFormat, DbInfo.GetXml(), this, worker, count, offset, target, progress, step);

      } catch (Exception ex) {
        onError(ex);
        // Progress is cleared after the error is reported, and the method returns an empty string.
        ResetProgressInfo();
      }
      return string.Empty;
    }

    /// <summary>
    /// Returns true on pending cancellation so the caller stops; otherwise it reports percentage
    /// under itemLabel with the copy-recipe title.
    /// </summary>
    bool CheckCancellationFireProgressChanged(string itemLabel, BackgroundWorker worker, double percentage) {
      if (CheckCancellationPending(worker)){
        return true;
      }
      FireProgressChanged(new ProgressEventArgs(Selratia.Localization.Abstractions.LiteralsResx.ProgressCopyRecipe, itemLabel, percentage));
      return false;
    }
    /// <summary>
    /// Worked example: offset 0, target 1, count 4 and newTarget 6 give step 0.25, offset 1 and
    /// target 6. A count of 0 gives a non-finite step and no exception, since this is double
    /// division.
    /// </summary>
    internal static void SetStepOffsetTarget(out double step, ref double offset, ref double target, int count, double newTarget) {
      step = (target - offset) / count;
      offset = target;
      target = newTarget;
    }
  }

  /// <summary>
  /// Static builders for the copy string and for the sample sets used by the ColorViz, CXF, CXF3
  /// and QC1 formats.
  /// </summary>
  public class ResultCopy {
    static readonly IColibriLogger Log = ObjectFactory.CreateLogger( typeof( ResultCopy ) );

    /// <summary>
    /// With this overload, a missing permission is shown in an information box.
    /// </summary>
    internal static string GetResultCopyString(ExportResult exportResult, string stringKeyForDataCheckClipBoard = "{886DC4E8-9544-4B77-82C3-345D4FF42988}", COPY_EXPORT_FORMAT copyExportFormat = COPY_EXPORT_FORMAT.Default, string dbInfoXmlStringified = "<db>None</db>", CommandBase? cmd = null, BackgroundWorker? worker = null, int count = 1, double offset = 0d, double target = 1d, double progress = 0d, double step = 1d) {
      return GetResultCopyString(exportResult, new OverrideErrorOrWarning((string message) => MessageBoxHelper.Instance.Information(message)), stringKeyForDataCheckClipBoard, copyExportFormat, dbInfoXmlStringified, cmd, worker, count, offset, target, progress, step);
    }
    /// <summary>
    /// Runs in three phases, blobs, then samples, then formatting, and reports progress only when
    /// cmd is given. Exceptions are logged and rethrown, unlike in the command's own ExecuteString.
    /// </summary>
    internal static string GetResultCopyString(ExportResult exportResult, OverrideErrorOrWarning noPermission, string stringKeyForDataCheckClipBoard = "{886DC4E8-9544-4B77-82C3-345D4FF42988}", COPY_EXPORT_FORMAT copyExportFormat = COPY_EXPORT_FORMAT.Default, string dbInfoXmlStringified = "<db>None</db>", CommandBase? cmd = null, BackgroundWorker? worker = null, int count = 1, double offset = 0d, double target = 1d, double progress = 0d, double step = 1d) {
      Log.Info("GetResultCopyString");
      try {

        InplaceBlobber sbm = InplaceBlobber.Instance;
        ResultDS copyDs = exportResult.ResultBo;
        // The blob phase advances by the step passed in from the caller and then reports the blob
        // milestone.
        sbm.PreloadAllBlobs(copyDs.Result);
        foreach (ResultDS.ResultRow r in copyDs.Result) {
          sbm.LoadAllBlobs(r);
          progress += step;
          if (CheckCancellationFireProgressChanged(LiteralsResx.ProgressLoadingBlobs, progress, cmd, worker)) {
            return string.Empty;
          }
        }
        if (CheckCancellationFireProgressChanged(LiteralsResx.ProgressLoadingBlobs, CommandResultCopy.ProgressLoadBlob, cmd, worker)) {
          return string.Empty;
        }

        // The sample phase divides the remaining span by count, the number of result rows.
        CommandResultCopy.SetStepOffsetTarget(out step, ref offset, ref target, count, CommandResultCopy.ProgressLoadSamples);
        foreach (var r in copyDs.Result) {
          var SampleDs = Samples.GetSamplesByResult(r);
          SharedBlobManager.LoadSharedBlobIfNeeded(SampleDs.Sample);
          // The samples are stored as XML in the result row, where GetSampleDs and QC_1_CopyRule
          // later read them back.
          r["DependingSamples"] = SampleDs.GetXml();

          progress += step;
          if (CheckCancellationFireProgressChanged(LiteralsResx.ProgressLoadingSamples, progress, cmd, worker)) {
            return string.Empty;
          }
        }
        if (CheckCancellationFireProgressChanged(LiteralsResx.ProgressLoadingSamples, CommandResultCopy.ProgressLoadSamples, cmd, worker)) {
          return string.Empty;
        }

        // The format switch applies only to the fixed key literal.
        if (stringKeyForDataCheckClipBoard == "{886DC4E8-9544-4B77-82C3-345D4FF42988}") {

          switch (copyExportFormat) {
            case COPY_EXPORT_FORMAT.Default: {
                PropertiesDS customPropDs = new PropertiesDS();
                using (var customPropDo = new CustomPropertiesDO()) {
                  customPropDo.GetProperty(customPropDs, copyDs.Result, copyDs.Result.Result_OIDColumn);
                }

                ResetProgressInfo(cmd);
                return stringKeyForDataCheckClipBoard + "|" + StreamCompressor.Compress(copyDs) + "|" + StreamCompressor.Compress(customPropDs) + "|" + dbInfoXmlStringified; //ORIGINAL native export recipe
              }
            case COPY_EXPORT_FORMAT.ColorViz: {
                var data = ColorVizCopyRule(copyDs);
                ResetProgressInfo(cmd);
                return data.GetXml(); //ColorViz export recipe
              }
            case COPY_EXPORT_FORMAT.CXF: {
                // Permission is checked here and again inside GetCxfFromSamples; if it is missing,
                // the handler gets the message and an empty string is returned.
                if (!ClaimsPrincipalExtensions.HasColibriPermission(ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal ,Permissions.Permission.CxfExportAllowed)) {
                  noPermission(Selratia.Localization.Abstractions.LiteralsResx.USER_HAS_NO_PERMISSIONS);
                  return "";
                }
                var data = GetCxfFromSamples(copyDs, noPermission);
                ResetProgressInfo(cmd);
                return data;
              }
            case COPY_EXPORT_FORMAT.CXF3: {
                if (!ClaimsPrincipalExtensions.HasColibriPermission(ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal, Permissions.Permission.Cxf3ExportAllowed)) {
                  noPermission(Selratia.Localization.Abstractions.LiteralsResx.USER_HAS_NO_PERMISSIONS);
                  return "";
                }
               var data = GetCxf3FromSamples(copyDs, noPermission);
                
                ResetProgressInfo(cmd);
                return data;
              }

            case COPY_EXPORT_FORMAT.QC1: {
                var data = QC_1_CopyRule(copyDs);
                ResetProgressInfo(cmd);
                // QC1 output starts with its own GUID literal and a '|' instead of the clipboard
                // key.
                return "{864F535C-A86C-4701-8CC1-06BBABF47571}" + "|" + data.GetXml(); //Quality Control export recipe
              }
            default:
              // An unknown format leaves the switch and ends in the warning and empty string
              // below.
              Log.Warn("GetResultCopyString switch (copyExportFormat) not matching any case!");
              break;
          }
        } else {
          Log.Info("GetResultCopyString non CLIPBOARD_RECIPE");
          ResetProgressInfo(cmd);
          // For any other key the string carries only the compressed results, with no properties
          // and no database info.
          return stringKeyForDataCheckClipBoard + "|" + StreamCompressor.Compress(copyDs); // data export recipe Outside Application
        }
      } catch (Exception ex) {
        Log.Error("GetResultCopyString", ex);
        throw;
      }
      Log.Warn("GetResultCopyString no result!");
      ResetProgressInfo(cmd);
      return string.Empty;
    }

    /// <summary>
    /// Without cmd this never cancels and reports nothing.
    /// </summary>
    static bool CheckCancellationFireProgressChanged(string itemLabel, double percentage, CommandBase? cmd = null, BackgroundWorker? worker = null) {
      if (cmd != null) {
        if (cmd.CheckCancellationPending(worker)) {
          return true;
        }
        cmd.FireProgressChanged(new ProgressEventArgs(LiteralsResx.ProgressCopyRecipe, itemLabel, percentage));
      }
      return false;
    }
    static void ResetProgressInfo(CommandBase? cmd) {
      if (cmd != null) {
        // Sends an all-zero, empty progress event so the display is cleared.
        cmd.FireProgressChanged(new ProgressEventArgs(0,0, string.Empty, string.Empty, 0,0, null, null));
      }
    }

    /// <summary>
    /// Exports the sample set built by GetSampleDs as CXF, or returns an empty string after the
    /// handler is called when permission is missing.
    /// </summary>
    internal static string GetCxfFromSamples(ResultDS resultDs, OverrideErrorOrWarning noPermission) {
      if (!ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal.HasColibriPermission(Permissions.Permission.CxfExportAllowed)) {
        noPermission(Selratia.Localization.Abstractions.LiteralsResx.USER_HAS_NO_PERMISSIONS);
        return "";
      }
      return DataImport.CxFConverter.CxFImport.ExportToCxf( GetSampleDs( resultDs ) );
    }
    internal static string GetCxf3FromSamples(ResultDS resultDs, OverrideErrorOrWarning noPermission) {
      if( !ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal.HasColibriPermission(Permissions.Permission.Cxf3ExportAllowed)) {
        noPermission(Selratia.Localization.Abstractions.LiteralsResx.USER_HAS_NO_PERMISSIONS);
        return "";
      }
      return DataImport.CxF3Converter.CxF3Export.Export( GetSampleDs( resultDs ), true );
    }

    /// <summary>
    /// The ColorViz format wraps the same sample set that the CXF exports use.
    /// </summary>
    internal static BusinessObject.CVizSampleBO ColorVizCopyRule(ResultDS resultDs) {
      return new BusinessObject.CVizSampleBO(GetSampleDs(resultDs));
    }
    /// <summary>
    /// Sorting by Result_OID and then by Sequence descending makes the first row of each OID the
    /// one with the highest Sequence, and only that row is used. For rows (A,1), (A,3), (B,2) the
    /// order is A3, A1, B2, so A3 and B2 are read.
    /// </summary>
    internal static BusinessObject.SampleBO GetSampleDs( ResultDS resultDs ) {
      var data = new BusinessObject.SampleBO( );
      var dataBoMerger = new FastDataSetMerger( data );

      // Group by result_oid, ignored sequence
      System.Data.DataRow? prevRow = null;
      var view = new System.Data.DataView( resultDs.Result );
      view.Sort = "Result_OID, Sequence DESC";
      for (var i = 0; i < view.Count; i++) {
        var row = view[i].Row;
        // A row is handled only when its Result_OID differs from the row before it, which is the
        // first row of each group.
        if (prevRow == null || !Equals(row[resultDs.Result.Result_OIDColumn], prevRow[resultDs.Result.Result_OIDColumn])) {
          var depSampleDs = new BusinessObject.SampleBO( );
          // The samples stored in DependingSamples are parsed with DTD processing prohibited.
          depSampleDs.ReadXml( new System.Xml.XmlTextReader( new System.IO.StringReader( (string)row["DependingSamples"] ) ) { DtdProcessing = System.Xml.DtdProcessing.Prohibit } );
          for (int j = 0; j < depSampleDs.Sample.Count; j++) {
            // A backing sample is merged only if no earlier result already added it, so a sample
            // shared by several results appears once.
            if (depSampleDs.Sample[j].SampleType == (int)SAMPLE_TYPE.Backing &&
                data.Sample.FindBySample_OID(depSampleDs.Sample[j].Sample_OID) == null) // check if sample is not already in the SampleDs
            {
              Selratia.Biz.Datasets.SampleDS tempSampleDs = depSampleDs.SelectSamples_BySample_OID(new Guid[] { depSampleDs.Sample[j].Sample_OID });
              dataBoMerger.Merge(tempSampleDs);
            }
          }

          // The physical sample is preferred and the predicted one is the fallback, each renamed
          // to the result's Name. If the referenced sample is not in DependingSamples, Sample[0]
          // throws.
          if (!((ResultDS.ResultRow)row).IsPhysical_Sample_OIDNull()) {
            var sampleDs = depSampleDs.SelectSamples_BySample_OID(new Guid[] { ((ResultDS.ResultRow)row).Physical_Sample_OID });
            sampleDs.Sample[0].Name = ((ResultDS.ResultRow)row).Name;
            dataBoMerger.Merge(sampleDs);
          } else if (!((ResultDS.ResultRow)row).IsPredicted_Sample_OIDNull()) {
            var sampleDs = depSampleDs.SelectSamples_BySample_OID(new Guid[] { ((ResultDS.ResultRow)row).Predicted_Sample_OID });
            sampleDs.Sample[0].Name = ((ResultDS.ResultRow)row).Name;
            dataBoMerger.Merge(sampleDs);
          }

        }
        prevRow = row;

      }
      return data;
    }

    /// <summary>
    /// Groups rows in the same way as GetSampleDs, but merges with DataSet.Merge and uses the
    /// target sample instead of the predicted one as the fallback.
    /// </summary>
    internal static SampleDS QC_1_CopyRule(ResultDS resultDs) {
      var data = new SampleDS( );

      // Group by result_oid, ignored sequence
      System.Data.DataRow? prevRow = null;
      var view = new System.Data.DataView( resultDs.Result );
      view.Sort = "Result_OID, Sequence DESC";
      for (var i = 0; i < view.Count; i++) {
        System.Data.DataRow row = view[i].Row;
        if (prevRow == null || !Equals(row[resultDs.Result.Result_OIDColumn], prevRow[resultDs.Result.Result_OIDColumn])) {
          var depSampleDs = new BusinessObject.SampleBO(  );
          depSampleDs.ReadXml( new System.Xml.XmlTextReader( new System.IO.StringReader( (string)row["DependingSamples"] ) ) { DtdProcessing = System.Xml.DtdProcessing.Prohibit } );

          for (int j = 0; j < depSampleDs.Sample.Count; j++) {
            if (depSampleDs.Sample[j].SampleType == (int)SAMPLE_TYPE.Backing &&
                data.Sample.FindBySample_OID(depSampleDs.Sample[j].Sample_OID) == null) // check if sample is not already in the SampleDs
            {
              data.Merge( depSampleDs.SelectSamples_BySample_OID( new Guid[] { depSampleDs.Sample[j].Sample_OID } ) );
            }
          }

          // Physical sample first, target sample otherwise, each renamed to the result's Name.
          if (!((ResultDS.ResultRow)row).IsPhysical_Sample_OIDNull()) {
            var sampleDs = depSampleDs.SelectSamples_BySample_OID( new Guid[] { ((ResultDS.ResultRow)row).Physical_Sample_OID } );
            sampleDs.Sample[0].Name = ((ResultDS.ResultRow)row).Name;
            data.Merge( sampleDs );
          } else if (!((ResultDS.ResultRow)row).IsTarget_Sample_OIDNull()) {
            var sampleDs = depSampleDs.SelectSamples_BySample_OID( new Guid[] { ((ResultDS.ResultRow)row).Target_Sample_OID } );
            sampleDs.Sample[0].Name = ((ResultDS.ResultRow)row).Name;
            data.Merge( sampleDs );
          }

        }

        prevRow = row;
      }

      // The X and Y strings of every spectrum row in the merged set are decrypted in place before
      // the set is returned.
      foreach (var sample in data.Spectrum) {
        if (sample != null) {
          sample.XData = Selratia.Framework.EncryptionDecryption.SpectrumEncryptDecrypt.DecryptSpectrumString(sample?.XData);
          sample.YData = Selratia.Framework.EncryptionDecryption.SpectrumEncryptDecrypt.DecryptSpectrumString(sample?.YData);
        }
      }

      return data;
    }
  }
}
