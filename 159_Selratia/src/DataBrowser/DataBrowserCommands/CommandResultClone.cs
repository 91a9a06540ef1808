/*
 * Builds a clipboard string holding copies of the results selected in a grid, with every result,
 * sample and custom property given a new OID. ExecuteString collects the selected OIDs and loads
 * the matching results, either from the database or from the data set bound to the grid, then
 * hands them to CloneRecipes. CloneRecipes loads blobs, stores each result's re-keyed samples as
 * XML, re-keys results and their sample links, re-points the custom properties, and compresses
 * everything into '|'-separated fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;


using DevExpress.XtraGrid.Views.Grid;
using Selratia.Ui.Message.Windows;


using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.DataLayer.SharedBlob;
using Selratia.BusinessLayer;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Services.Compressors;

namespace Selratia.DataBrowser.DataBrowserCommands {
  public class CommandResultClone : CommandBase {
    /// <summary>
    /// Filled by ExecuteString; CloneRecipes then rewrites its OIDs in place.
    /// </summary>
    ResultDS resultDs;

    public CommandResultClone(string name) : base(name) {
    }

    public override void UserInterface(CtrlDataBrowser theCtrlDataBrowser) {
    }
    public string ExecuteString(GridView gridView, SelratiaNode actualNode, BackgroundWorker worker) {
      OverrideFatalError onError = new OverrideFatalError((Exception exception) => MessageBoxHelper.Instance.FatalError(exception));
      try {
        int[] selection = gridView.GetSelectedRows();
        // A set, so a Result_OID shown on several selected rows is kept once.
        ISet<Guid> selectedResultIds = new HashSet<Guid>();

        foreach(var i in selection) {
          var resultRow = (ResultDS.ResultRow)gridView.GetDataRow(i);
          selectedResultIds.Add(resultRow.Result_OID);
        }
        // For the fixed key literal every result is reloaded from the database into a fresh
        // ResultDS; for any other key the rows come from the data set already bound to the grid.
        if (stringKeyForDataCheckClipBoard == "{886DC4E8-9544-4B77-82C3-345D4FF42988}") {
          resultDs = new ResultDS();
          foreach (var rid in selectedResultIds) {
            using (var resultDo = new DataLayer.ResultDO()) {
              resultDo.GetResult(resultDs, rid);
            }
          }
        } else {
          var baseDs = ((ResultBO)((System.Data.DataView)gridView.DataSource).Table.DataSet);
          resultDs = baseDs.SelectResults_ByResult(selectedResultIds);
        }

        return CloneRecipes(resultDs, onError, stringKeyForDataCheckClipBoard, DbInfo.GetXml());

      } catch (Exception ex) {
        // The error goes to the fatal error box and the method then returns an empty string.
        onError( ex );
      }

      return "";
    }
    public static string CloneRecipes(ResultDS resultDs, OverrideFatalError errorHandler, string clipboardKey, string dbInfoXml) {
      try {

        InplaceBlobber sbm = InplaceBlobber.Instance;
        sbm.PreloadAllBlobs(resultDs.Result);
        foreach (ResultDS.ResultRow r in resultDs.Result) {
          sbm.LoadAllBlobs(r);
        }
        resultDs.Result.Columns.Add("DependingSamples");

        PropertiesDS customPropDs = new PropertiesDS();
        using (var customPropDo = new DataLayer.CustomPropertiesDO()) {
          customPropDo.GetProperty(customPropDs, resultDs.Result, resultDs.Result.Result_OIDColumn);
        }

        Dictionary<Guid, Guid> resultOids = new Dictionary<Guid, Guid>();

        foreach (ResultDS.ResultRow r in resultDs.Result) {

          var sampleDs = Samples.GetSamplesByResult(r);
          // Column 0 holds each sample's old OID and column 1 its new one, paired by row index.
          var oldSampleOids = new Guid[sampleDs.Sample.Count, 2];

          for (var i = 0; i < sampleDs.Sample.Count; i++) {
            oldSampleOids[i,0] = sampleDs.Sample[i].Sample_OID;
          }

          sampleDs.CreateNewGuids();  //new sample OIDs

          for (var i = 0; i < sampleDs.Sample.Count; i++) {
            oldSampleOids[i,1] = sampleDs.Sample[i].Sample_OID;
          }

          SharedBlobManager.LoadSharedBlobIfNeeded(sampleDs.Sample);

          r["DependingSamples"] = sampleDs.GetXml();

          Guid newResultOid;
          // Rows that share a Result_OID get the same new OID: with two rows of OID A, the first
          // maps A to a new A2, and the second finds A in the dictionary and also gets A2.
          if (resultOids.TryGetValue(r.Result_OID, out newResultOid)) {
            r.Result_OID = newResultOid;
          } else {
            newResultOid = Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid();
            resultOids.Add(r.Result_OID, newResultOid);
            r.Result_OID = newResultOid;
          }

          // Any of the four sample links that points at an old OID is switched to the new one; if
          // sample i went from X to Y, a Target_Sample_OID of X becomes Y.
          for (int i = 0; i < sampleDs.Sample.Count; i++) {
            if (!r.IsStandard_Sample_OIDNull() && oldSampleOids[i,0] == r.Standard_Sample_OID) {
              r.Standard_Sample_OID = oldSampleOids[i,1];
            }
            if (!r.IsTarget_Sample_OIDNull() && oldSampleOids[i,0] == r.Target_Sample_OID) {
              r.Target_Sample_OID = oldSampleOids[i,1];
            }
            if (!r.IsPredicted_Sample_OIDNull() && oldSampleOids[i,0] == r.Predicted_Sample_OID) {
              r.Predicted_Sample_OID = oldSampleOids[i,1];
            }
            if (!r.IsPhysical_Sample_OIDNull() && oldSampleOids[i,0] == r.Physical_Sample_OID) {
              r.Physical_Sample_OID = oldSampleOids[i,1];
            }

          }

        }

        foreach (PropertiesDS.PropertyRow pr in customPropDs.Property) {
          // A Record_OID missing from the dictionary throws KeyNotFoundException, which the catch
          // below reports.
          pr.Record_OID = resultOids[pr.Record_OID];
          pr.Property_OID = Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid( );
        }

        // The fixed key gets results, properties and database info; any other key gets the results
        // only.
        if (clipboardKey == "{886DC4E8-9544-4B77-82C3-345D4FF42988}") {
          return clipboardKey + "|" + StreamCompressor.Compress(resultDs) + "|" + StreamCompressor.Compress(customPropDs) + "|" + dbInfoXml;
        } else {
          return clipboardKey + "|" + StreamCompressor.Compress(resultDs);
        }

      } catch (Exception ex) {

        errorHandler(ex);
      }
      return "";
    }
  }
}
