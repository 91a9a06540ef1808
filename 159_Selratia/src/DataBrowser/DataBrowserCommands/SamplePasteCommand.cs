/*
 * Pastes clipboard sample text into the database. CommandSamplePaste, SamplePaste and the
 * BarManager overload all delegate to SamplePasteHelper.Paste. Paste splits the text on '|' and
 * handles two prefixes specially, ColorViz and QC1, by loading their samples into targetDs and
 * reconciling them with the samples already stored. Any other text is handed to
 * ExportSamples.Store, and its results are saved too. All saves share one transaction, passed by
 * ref, which is committed on success and rolled back on any exception.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Xml;

using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.BusinessObject.Export;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Services.Compressors;
using Selratia.Spectrometer.Abstractions;
using Selratia.Ui.Message;
using Selratia.Ui.Message.Windows;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Localization.Abstractions;

namespace Selratia.DataBrowser.DataBrowserCommands
{
  public class CommandSamplePaste : CommandBase
  {
    public CommandSamplePaste(string name)
      : base(name)
    {
    }

    /// <summary>
    /// Pastes into the current node's folder without silent mode, using the command's own clipboard
    /// key. Questions are shown on Manager.Form, and both failure callbacks show a fatal error.
    /// </summary>
    public bool Execute(string dataXml, DevExpress.XtraGrid.Views.Grid.GridView gv, DataBrowser.SelratiaNode actualNode, BackgroundWorker worker)
    {
      return SamplePasteHelper.Paste(
        dataXml,
        stringKeyForDataCheckClipBoard,
        actualNode.OID,
        false,
        m => new OverrideTuple(MessageBoxHelper.Instance.YesAllYesNoQuestionInvoked(Manager.Form, m).Button.ToButtonAnswer()),
        ex =>
        {
          MessageBoxHelper.Instance.FatalError(ex);
        },
        s =>
        {
          Selratia.Ui.Message.MessageBoxEx.MessageBoxExResult msgBoxResult = MessageBoxHelper.Instance.YesAllYesNoQuestion(s);
          return new OverrideSaveAnswerTuple(msgBoxResult.Button.ToButtonAnswer(), msgBoxResult.SaveAnswer);
        },
        (s, n) =>
        {
          Selratia.Ui.Message.MessageBoxEx.MessageBoxExResult msgBoxResult = MessageBoxHelper.Instance.CancelAllCancelRenameAllRenameQuestion(s, n);
          return new OverrideSaveAnswerRenameTuple(msgBoxResult.Button.ToButtonAnswer(), msgBoxResult.SaveAnswer, msgBoxResult.Renamed);
        },
        ex =>
        {
          MessageBoxHelper.Instance.FatalError(ex);
        });
    }
  }
  public class SamplePasteHelper
  {
    /// <summary>
    /// The factory can be null, in which case Log is null; every log call uses ?. so logging is
    /// optional.
    /// </summary>
    private static readonly Selratia.Framework.Interfaces.IColibriLogger Log = Selratia.Domain.Abstractions.Factory.ServiceLocator.ObjectFactory?.Create<Selratia.Framework.Interfaces.IColibriLogger>();

    /// <summary>
    /// Same wiring as CommandSamplePaste.Execute, but the questions are parented to the given
    /// BarManager's form.
    /// </summary>
    public static bool Paste(string stringifiedSampleXml, string stringKeyForDataCheckClipBoard, Guid? folderOid, bool silentMode, DevExpress.XtraBars.BarManager manager) => Paste(
       stringifiedSampleXml,
       stringKeyForDataCheckClipBoard,
       folderOid,
       silentMode,
       m => new OverrideTuple(MessageBoxHelper.Instance.YesAllYesNoQuestionInvoked(manager.Form, m).Button.ToButtonAnswer()),
       ex =>
       {
         MessageBoxHelper.Instance.FatalError(ex);
       },
       s =>
       {
         Selratia.Ui.Message.MessageBoxEx.MessageBoxExResult msgBoxResult = MessageBoxHelper.Instance.YesAllYesNoQuestion(s);
         return new OverrideSaveAnswerTuple(msgBoxResult.Button.ToButtonAnswer(), msgBoxResult.SaveAnswer);
       },
       (s, n) =>
       {
         Selratia.Ui.Message.MessageBoxEx.MessageBoxExResult msgBoxResult = MessageBoxHelper.Instance.CancelAllCancelRenameAllRenameQuestion(s, n);
         return new OverrideSaveAnswerRenameTuple(msgBoxResult.Button.ToButtonAnswer(), msgBoxResult.SaveAnswer, msgBoxResult.Renamed);
       },
       ex =>
       {
         MessageBoxHelper.Instance.FatalError(ex);
       }
    );

    public static bool Paste(
      string stringifiedSampleXml,
      string stringKeyForDataCheckClipBoard,
      Guid? folderOid,
      bool silentMode,
      OverrideYesAllYesNoQuestion overrideYesAllYesNoQuestion,
      OverrideFatalError overrideFatalError,
      OverrideYesAllYesNoQuestionSaveAnswer overrideYesAllYesNoQuestionSaveAnswer,
      OverrideCancelAllRenameQuestionSaveAnswer overrideCancelAllRenameQuestionSaveAnswer,
      OverrideFatalError overrideFailedCancelCallback
      )
    {
      // tran stays null until a save call assigns it through its ref parameter, which is why
      // Commit and Rollback use ?.
      IClassicTransaction tran = null;

      try
      {
        Log?.InfoFormat("Paste 1 {0}", folderOid);

        Log?.Debug("Paste 3 extract data");
        // In every branch, field 1 of the split text holds the sample payload.
        string[] dataRow = stringifiedSampleXml.Split('|');

        SampleDS sourceDs = new();
        SampleDS targetDs = new();

        // first create default source Ds for existing samples
        Log?.Debug("Paste 4 set up source data");
        // For ColorViz text, the XML is read with DTD processing prohibited and converted to
        // samples. The first special key then sets every SampleType to 2 and the second to 3;
        // other keys keep the types as read.
        if (stringifiedSampleXml.StartsWith("{E88B7A93-B316-4548-8D83-4103C694A1A7}"))
        {
          // load data

          CVizSampleBO cVizSampleBO = new();
          cVizSampleBO.ReadXml(new XmlTextReader(new StringReader(dataRow[1])) { DtdProcessing = DtdProcessing.Prohibit });
          targetDs = cVizSampleBO.GetColibriSamples();

          Log?.DebugFormat("Paste 5 {0}", stringKeyForDataCheckClipBoard);
          switch (stringKeyForDataCheckClipBoard)
          {
            case "{389DA011-80C6-4E83-9345-C258F026E991}":

              foreach (SampleDS.SampleRow sampleRow in targetDs.Sample)
              {
                sampleRow.SampleType = 2;
              }
              break;
            case "{9191E212-59E2-4091-8AF3-AE27412B93F9}":

              foreach (SampleDS.SampleRow sampleRow in targetDs.Sample)
              {
                sampleRow.SampleType = 3;
              }
              break;
            default:
              break;
          }
        }
        else if (stringifiedSampleXml.StartsWith("{864F535C-A86C-4701-8CC1-06BBABF47571}"))
        {
          Log?.Debug("Paste 6 CLIPBOARD_QUALITY_CONTROL_1");
          // load data
          targetDs.ReadXml(new XmlTextReader(new StringReader(dataRow[1])) { DtdProcessing = DtdProcessing.Prohibit });
          // After reading the XML, relations are rebuilt and a bandpass-correction state is
          // guessed where it is missing. Only the second special key forces SampleType 3 here.
          targetDs.FixRelations();

          targetDs.GuessBandpassCorrectionStateIfUndefined();

          if (stringKeyForDataCheckClipBoard == "{9191E212-59E2-4091-8AF3-AE27412B93F9}")
          {
            foreach (SampleDS.SampleRow sampleRow in targetDs.Sample)
            {
              sampleRow.SampleType = 3;
            }
          }
        }
        else
        {
          Log?.Debug("Paste 7");
          ExportSamples exportSamples = new();
          string customProperties = null;
          // Exactly five fields means the Default copy layout, where field 3 holds the compressed
          // custom properties; otherwise none are passed.
          if (dataRow.Length == 5)
          {
            customProperties = dataRow[3];
          }

          Log?.Debug("Paste 8 customProperties");
          exportSamples.SetCompressedXml(dataRow[1], customProperties);

          IFolder folder = null;
          if (folderOid.HasValue)
          {
            folder = ColibriBusinessObjectFactory.GetFolder(folderOid.Value, CustomPropertiesType.NONE);
          }

          // The whole field array is checked, and lab and color-preview values are recalculated
          // before storing when it requires that.
          if (DatabaseInfoDS.LabRecalculationRequired(dataRow))
          {
            exportSamples.SampleBO.CalculateLabAndColorPreview(true);
          }

          // Store receives the save-answer and rename callbacks for its own questions and can open
          // the shared transaction.
          exportSamples.Store(
            folder,
            silentMode,
            ref tran,
            overrideYesAllYesNoQuestionSaveAnswer,
            overrideCancelAllRenameQuestionSaveAnswer,
            overrideFailedCancelCallback
          );

          // Results are read from field 2 only when there are more than three fields. For
          // key|samples|dbInfo, field 2 is database info and is skipped.
          if (3 < dataRow.Length && !string.IsNullOrEmpty(dataRow[2]))
          {
            Log?.Debug("Paste 9 ResultBO");
            Selratia.BusinessLayer.Results.SaveResults(
              StreamCompressor.DeCompressToDataSet<ResultBO>(dataRow[2]),
              ref tran);
          }

          Log?.Debug("Paste 10 tran?.Commit();");
          // This branch commits and returns at once; the reconciliation below is used only by the
          // ColorViz and QC1 branches.
          tran?.Commit();
          return true;
        }

        // sourceDs collects what the database already holds for each pasted OID.
        foreach (SampleDS.SampleRow sampleRow in targetDs.Sample)
        {
          Log?.DebugFormat("Paste 11 targetDs.Merge(Samples {0}", sampleRow.Sample_OID);

          sourceDs.Merge(Samples.GetSample(sampleRow.Sample_OID));
        }

        Log?.Debug("Paste 12 SaveBlob");
        SampleDS.SampleDataTable sampleDataTable = sourceDs.Sample;
        Selratia.DataLayer.SharedBlob.InplaceBlobber.Instance.SaveBlob(sampleDataTable);
        for (int i = 0; i < targetDs.Sample.Count; i++)
        {
          Log?.DebugFormat("Paste 13 {0} Sample {1}", i, targetDs.Sample[i].Sample_OID);

          // A pasted sample that already exists is updated without asking in silent mode;
          // otherwise the user is asked.
          if (null != sourceDs.Sample.FindBySample_OID(targetDs.Sample[i].Sample_OID))
          {
            bool updateExisting = true;

            if (!silentMode)
            {
              string question = targetDs.Sample[i].Name + " " + LiteralsResx.ALREADY_EXIST_IN_DATABASE + "\n\r" + LiteralsResx.YOU_WANT_TO_UPDATE_IT;

              updateExisting = overrideYesAllYesNoQuestion(question).Button == ButtonAnswerEnum.Yes;
            }

            if (updateExisting)
            {
              // On update, the sample's folder links are moved to folderOid in the stored copy,
              // and that copy is saved within the transaction.
              DataBrowserHelper.MoveSampleInFolders(sourceDs, targetDs, targetDs.Sample[i].Sample_OID, folderOid);

              Log?.Debug($"Paste 14 {i} SaveSamples");
              Selratia.BusinessLayer.Samples.SaveSamples(sourceDs, ref tran);
            }
            else
            {
              Log?.Debug($"Paste 15 {i} RemoveSampleInFolders");
              // When the user declines, the pasted sample's folder links are removed from targetDs
              // before the final save.
              DataBrowserHelper.RemoveSampleInFolders(targetDs.Sample[i].GetFolder_SampleRows());
            }
          }
          else
          {
            Log?.Debug($"Paste 16 {i} put new link in source");
            // A new sample gets its folder links against an empty source dataset.
            DataBrowserHelper.MoveSampleInFolders(new SampleDS(), targetDs, targetDs.Sample[i].Sample_OID, folderOid);
          }
        }

        Log?.Info("Paste 17 SaveSamples");
        // All of targetDs is saved in the same transaction, then the transaction is committed.
        Selratia.BusinessLayer.Samples.SaveSamples(targetDs, ref tran);
        Log?.Info("Paste 18 tran?.Commit();");
        tran?.Commit();
        return true;
      }
      catch (System.Exception ex)
      {
        Log?.Error("Paste 19 Exception " + ex.Message, ex);

        // On failure, the transaction is rolled back and the error is reported only outside silent
        // mode; the method then returns false.
        tran?.Rollback();

        if (!silentMode)
        {
          overrideFatalError(ex);
        }
      }

      Log?.Info("Paste 20 return false;");
      return false;
    }

    /// <summary>
    /// Asks whether to replace an existing sample, using localized texts; only the Yes button
    /// returns true.
    /// </summary>
    public static bool MessageBoxReplaceIt(DevExpress.XtraBars.BarManager manager, string sampleRowName)
    {
      string question = sampleRowName + " " + Literals.Instance.GetLiteral("ALREADY_EXIST_IN_DATABASE") + "\n\r" + Literals.Instance.GetLiteral("YOU_WANT_TO_UPDATE_IT");

      Selratia.Ui.Message.MessageBoxEx.MessageBoxExResult question1 = MessageBoxHelper.Instance.YesAllYesNoQuestionInvoked(manager.Form, question);

      return question1.Button == Selratia.Ui.Message.MessageBoxEx.MessageBoxExResult.ButtonEnum.Yes;
    }
  }

  public class SamplePaste : ISamplePaste
  {
    /// <summary>
    /// Uses silent mode, so Paste never calls the yes/no or fatal-error callbacks and null is
    /// passed for them. The other null callbacks go on to ExportSamples.Store.
    /// </summary>
    public bool PasteSample(string sampleXmlData, Guid? folderOidNullable)
    {
      return SamplePasteHelper.Paste(
        sampleXmlData,
        "{9191E212-59E2-4091-8AF3-AE27412B93F9}",
        folderOidNullable,
        true,
        null,
        null,
        null,
        null,
        null
      );
    }
  }
}
