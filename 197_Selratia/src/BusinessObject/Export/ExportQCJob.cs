/*
 * Gathers jobs into a set of data objects (folders, results, limit samples, slot and spectrum
 * conditions, designs, report settings and custom properties), and converts between those objects
 * and a string of compressed segments joined by '|'. AddJob fills the sets, CompressedXml writes
 * them out, and SetCompressedXml reads them back by decompressing each segment and routing it by
 * the start tag it contains. The serialization constructor and GetObjectData carry that same
 * string. Store writes a loaded set to the database under a target folder and may replace or skip
 * jobs that already exist. Clear must run before any other member, because every set field starts
 * out null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Xml;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.DataLayer;
using Selratia.DataLayer.SharedBlob;
using Selratia.Biz;
using Selratia.Biz.Datasets;
using Selratia.BusinessLayer.I_BL_DALTELIX_API;
using Selratia.Biz.Interfaces;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.DependencyInjection;
using Selratia.Services.Compressors;
using Selratia.Ui.Message;
using MessageBoxExResult = Selratia.Ui.Message.MessageBoxEx.MessageBoxExResult;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Domain.Constants;
using Selratia.Domain.RepositoryExtensions.Delete;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Framework.Enum;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.FolderAggregate;


namespace Selratia.BusinessObject.Export
{
  /// <summary>
  /// Custom ISerializable whose whole state travels as a single "CompressedXml" string, built by
  /// GetObjectData and read back by the deserialization constructor.
  /// </summary>
  [Serializable]
  public class ExportQCJob : IExport, ISerializable
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public ExportQCJob()
    {
      // Every other member reads the sets that Clear creates, so it runs first.
      Clear();
    }

    /// <summary>
    /// Construtor deserializacao
    /// </summary>
    public ExportQCJob(SerializationInfo info,
      StreamingContext context)
    {
      // Clear has to come first because SetCompressedXml reads some segments into the existing
      // result, spectrum and sample objects instead of creating new ones.
      Clear();
      var compressedXml = (string)info.GetValue("CompressedXml", typeof(string));
      // No separate properties XML travels with serialization, so null is passed for it.
      SetCompressedXml(compressedXml, null);
    }

    /// <summary>
    /// Clear all the sets
    /// </summary>
    public virtual void Clear()
    {
      // Clear assigns new objects rather than emptying the old ones, so references obtained
      // earlier through the public properties keep the old data.
      FolderBo = new FolderBO();
      ExportResult = new ExportResult();
      exportSamples = new ExportSamples();
      SpectrumConditionsBo = new SpectrumConditionsBO();
      JobIdToCustomProperties = new Dictionary<string, ICustomPropertyContainer>();
      designBo = new DesignBO();
      // The flag is set again on every call because the line above creates a new ExportSamples
      // object.
      exportSamples.HoldFolderInfo = true;
      reportSettingsBo = new ReportSettingsBO();
      propertiesBo = new PropertiesBO();
    }

    /// <summary>
    /// Add a job to the export object
    /// </summary>
    /// <param name="jobs"></param>
    /// <param name="onlyLastResultSequence"></param>
    public void AddJobs(IEnumerable<IJob> jobs, bool onlyLastResultSequence)
    {
      // Jobs are merged in enumeration order; a later job with the same key replaces the earlier
      // entry in JobIdToCustomProperties.
      foreach (var job in jobs)
      {
        AddJob(job, onlyLastResultSequence);
      }
    }

    /// <summary>
    /// SetCompressedXml replaces these three objects wholesale whenever a matching segment appears.
    /// </summary>
    private DesignBO designBo;
    private PropertiesBO propertiesBo;
    private ReportSettingsBO reportSettingsBo;


    /// <summary>
    /// Designs
    /// </summary>
    public DesignBO DesignBO => designBo;
    
    /// <summary>
    /// Holds the jobs' results together with their samples; ResultBo and SampleBo expose its inner
    /// sets.
    /// </summary>
    protected ExportResult ExportResult;
    /// <summary>
    /// Holds the jobs' limit-holder samples, kept apart from the result samples.
    /// </summary>
    private ExportSamples exportSamples;

    /// <summary>
    /// Add a job to the export object
    /// </summary>
    /// <param name="job"></param>
    /// <param name="onlyLastResultSequence"></param>
    public void AddJob(IJob job, bool onlyLastResultSequence)
    {
      // A null job is ignored without error.
      if (job == null)
      {
        return;
      }
      // The job must really be a FolderImpl (and later a JobImpl); any other IJob implementation
      // throws InvalidCastException at these casts. Its folder set is reloaded when it holds more
      // than one folder row.
      if (((FolderImpl)job).FolderBO.Folder.Count > 1)
      {
        ((IBO)job).Reload();
      }
      IEnumerator<IResult> enumerator = job.AllResultEnum;
      while (enumerator.MoveNext())
      {
        // Each result is added with the onlyLastResultSequence flag passed through unchanged.
        ExportResult.AddResult(enumerator.Current, onlyLastResultSequence);
      }
      job.InitBlob();
      // Merging brings the job's folder rows into the shared FolderBo; Store and AllJobs later
      // iterate these rows.
      this.FolderBo.Merge(((FolderImpl)job).FolderBO);

      if (job.HasJobLimits)
      {
        // The standard limit holder gets its blob initialised before it is added as a sample.
        var limitHolder = ((JobImpl)job).GetLimitHolderStandard(false);
        limitHolder.InitBlob();
        exportSamples.AddSample(limitHolder, false);
      }
      if (job.Slot != null)
      {
        // A temporary dataset holds only this job's spectrum-conditions row and slot row
        // (ImportRow copies them), so the merge adds just the one slot.
        var ncdataset = new SpectrumConditionsDS();
        ncdataset.SpectrumConditions.ImportRow(((ISpectrumConditions)job.Slot).SpectrumConditionsRow.DataRow);
        ncdataset.Slot.ImportRow(job.Slot.SlotRow);
        SpectrumConditionsBo.Merge(ncdataset);
      }
      if (job.Design != null)
      {
        // Designs, report settings and properties are merged only when present, so a job without
        // them adds nothing.
        designBo.Merge(job.Design.DataSet);
      }

      if (job.ReportSettingsDS != null)
      {
        reportSettingsBo.Merge(job.ReportSettingsDS);
      }

      if(job.PropertiesDS != null)
      {
        propertiesBo.DataSet.Merge(job.PropertiesDS);
      }

      // The key falls back to the OID text when ID is null or empty; for example, ID "" and OID g
      // gives the key g.ToString().
      var jobID = string.IsNullOrEmpty(job.ID) ? job.OID.ToString() : job.ID;
      this.JobIdToCustomProperties[jobID] = job.Properties;
    }

    /// <summary>
    /// Filled only by AddJob. It is not written into CompressedXml, so it is empty after
    /// deserialization.
    /// </summary>
    protected IDictionary<string, ICustomPropertyContainer> JobIdToCustomProperties;

    /// <summary>
    /// Sets the dataset using compressed xml
    /// </summary>
    public void SetCompressedXml(string compressedXml, string compressedPropertiesXml)
    {
      // When the string starts with either fixed marker, the first '|' segment is a header and is
      // skipped.
      var startIndex = 0;
      if (compressedXml.StartsWith("{94A0501C-74FA-4653-9084-8816E6542BAF}") ||
          compressedXml.StartsWith("{A256EC8A-55D2-4734-A945-95449DE7195C}"))
      {
        startIndex = 1;
      }
      // The format depends on segment bodies never containing '|'.
      var ls = compressedXml.Split('|');
      // At least two segments after any header are required, or nothing is read; for example, a
      // marker followed by one segment gives 2 - 1 = 1, and the string is ignored.
      if (ls.Length - startIndex >= 2)
      {
        for (int i = startIndex; i < ls.Length; i++)
        {
          // Empty segments, such as those produced by "||", are skipped.
          if (ls[i].Length > 0)
          {
            // Each segment is decompressed only to identify it. The first matching tag wins, so a
            // segment that contains the folder tag is always read as folders.
            var txt = StreamCompressor.DeCompress(ls[i]);
            if (txt.Contains(FolderBO.XML_TAG_START_FOLDER))
            {
              // Folders replace the current set outright, while spectrum conditions are read into
              // the existing object.
              FolderBo = new FolderBO();
              FolderBo.ReadXml(new XmlTextReader(new StringReader(txt)) { XmlResolver = null });
            }
            else if (txt.Contains(ResultBO.XML_TAG_START_RESULT))
            {
              // Results and samples are handed on still compressed; their own SetCompressedXml
              // decompresses them again.
              ExportResult.SetCompressedXml(ls[i], null);
            }
            else if (txt.Contains(SpectrumConditionsBO.XML_TAG_START_SPECTRUMCONDITIONS))
            {
              SpectrumConditionsBo.ReadXml(new XmlTextReader(new StringReader(txt)) { XmlResolver = null });
            }
            else if (txt.Contains(SampleBO.XmlTagStartSample))
            {
              // The properties XML passed in goes only to the samples.
              exportSamples.SetCompressedXml(ls[i], compressedPropertiesXml);
            }
            else if (txt.Contains(DesignBO.XML_TAG_START_DESIGN))
            {
              // Design, report settings and properties are each rebuilt from the compressed
              // segment, replacing what Clear created.
              designBo = new DesignBO(ls[i]);
            }
            else if(txt.Contains(ReportSettingsBO.XML_TAG_START_REPORTSETTINGS))
            {
              reportSettingsBo = new ReportSettingsBO(ls[i]);
            }
            else if(txt.Contains(PropertiesBO.XmlTagStartProperties))
            {
              propertiesBo = new PropertiesBO(ls[i]);
            }
          }
        }
      }
    }

    /// <summary>
    /// Dataset to  Compressed XML 
    /// </summary>
    public string CompressedXml
    {
      get
      {
        // Folder, result and spectrum segments are always written, in that order; the others are
        // added only when non-empty. For example, a job with no samples, design, settings or
        // properties gives three segments, which meets SetCompressedXml's minimum of two.
        var sb = new StringBuilder(1024 * 10);
        sb.Append(StreamCompressor.Compress(FolderBo));
        sb.Append('|');
        sb.Append(ExportResult.CompressedXml);
        sb.Append('|');
        sb.Append(StreamCompressor.Compress(SpectrumConditionsBo));
        if (exportSamples.SampleBO.Sample.Count > 0)
        {
          sb.Append('|');
          sb.Append(exportSamples.CompressedXml);
        }

        if (designBo.Design.Count > 0)
        {
          sb.Append('|');
          sb.Append(designBo.GetCompressedData());
        }

        if (reportSettingsBo.ReportSettings.Count > 0)
        {
          sb.Append('|');
          sb.Append(reportSettingsBo.GetCompressedData());
        }

        if (propertiesBo.DataSet.Property.Count > 0)
        {
          sb.Append('|');
          sb.Append(propertiesBo.GetCompressedXML());
        }
        return sb.ToString();
      }
    }

    /// <summary>
    /// Dataset to  Compressed XML for folder export
    /// </summary>
    public string CompressedXmlForFolderExport
    {
      get
      {
        // Same layout with ':' between segments and no design segment.
        var sb = new StringBuilder(1024 * 10);
        sb.Append(StreamCompressor.Compress(FolderBo));
        sb.Append(":");
        sb.Append(ExportResult.CompressedXml);
        sb.Append(":");
        sb.Append(StreamCompressor.Compress(SpectrumConditionsBo));
        if (exportSamples.SampleBO.Sample.Count > 0)
        {
          sb.Append(":");
          sb.Append(exportSamples.CompressedXml);
        }
        if (reportSettingsBo.ReportSettings.Count > 0)
        {
          sb.Append(":");
          sb.Append(reportSettingsBo.GetCompressedData());
        }
        if (propertiesBo.DataSet.Property.Count > 0)
        {
          sb.Append(":");
          sb.Append(propertiesBo.GetCompressedXML());
        }
        return sb.ToString();
      }
    }

    /// <summary>
    /// Dataset to  Xml
    /// </summary>
    public string Xml
    {
      get
      {
        // Writes the same sets as uncompressed XML text.
        var sb = new StringBuilder(1024 * 10);
        sb.Append(FolderBo.GetXml());
        sb.Append('|');
        sb.Append(ExportResult.Xml);
        sb.Append('|');
        sb.Append(SpectrumConditionsBo.GetXml());
        if (exportSamples.SampleBO.Sample.Count > 0)
        {
          sb.Append('|');
          sb.Append(exportSamples.GetXml());
        }
        if (reportSettingsBo.ReportSettings.Count > 0)
        {
          sb.Append(":");
          sb.Append(reportSettingsBo.GetXml());
        }

        if (propertiesBo.DataSet.Property.Count > 0)
        {
          sb.Append(":");
          sb.Append(propertiesBo.GetXml());
        }

        return sb.ToString();
      }
    }

    public int Store(bool silent)
    {
      return 0;
    }

    public int Store(IFolder folder, bool silent)
    {
      // Interactive overload: each conflict opens a Yes / Yes-to-all / No dialog, and the result
      // is turned into an OverrideSaveAnswerTuple.
      return Store(folder, silent, (s) =>
      {
        var msgService = ServiceLocator.ObjectFactory.Create<IMessageBoxService>();
        MessageBoxExResult result = msgService.YesAllYesNoQuestion(s);
        return new OverrideSaveAnswerTuple(result.Button.ToButtonAnswer(), result.SaveAnswer);
      });
    }

    /// <summary>
    /// save via SelratiaPersistenceManager
    /// </summary>
    public int Store(IFolder folder, bool silent, OverrideYesAllYesNoQuestionSaveAnswer overrideUpdate)
    {
      try
      {
        // ret counts folder rows written; it is the return value unless an exception occurs in
        // interactive mode.
        var ret = 0;
        ISlot[] allSlots = null;
        // Starts as "No" with SaveAnswer false, so the first conflict always prompts.
        OverrideSaveAnswerTuple answer = new OverrideSaveAnswerTuple(ButtonAnswerEnum.No, false);
        // count is the last row index; looping backwards lets rows be removed without skipping any
        // that remain.
        int count = FolderBo.Folder.Count - 1;

        // Iterate over the folders collection 
        if (count >= 0)
        {
          for (int i = count; i >= 0; i--)
          {
            FolderDS.FolderRow fodrow = (FolderDS.FolderRow)FolderBo.Folder[i];
            // A non-null result means a job with this folder OID already exists in the database.
            IJob test = ColibriBusinessObjectFactory.GetJobIfExists(fodrow.Folder_OID);
            if (test != null)
            {
              bool doOverride;
              if (silent)
              {
                doOverride = true;
              }
              else
              {
                // Once an answer comes back with SaveAnswer set, it is reused for all remaining
                // conflicts without another prompt.
                if (!answer.SaveAnswer)
                {
                  string s = test.PathAndName + "\n\r" + LiteralsResx.ALREADY_EXIST_IN_DATABASE + "\n\r" +
                             LiteralsResx.YOU_WANT_TO_UPDATE_IT;
                  answer = overrideUpdate.Invoke(s);
                }           
                doOverride = answer.Button == ButtonAnswerEnum.Yes;
              }
              if (doOverride)
              {
                // The parent OID is read before Delete so the old parent folder can be removed if
                // the deletion left it empty.
                Guid parentFolderOid = test.ParentFolder_OID;
                test.Delete();
                DeleteFolderIfEmpty(parentFolderOid);
                ret = SetUserGroupFolderAndSlots(folder, fodrow, ref allSlots, ret);
              }
              else
              {
                // Declining when only one row is left deletes the target folder if it is empty and
                // returns 0 without saving anything.
                if (FolderBo.Folder.Count == 1)
                {
                  // Checks if folder is empty
                  DeleteFolderIfEmpty(folder.OID);
                  // no more folders to import
                  return 0;
                }
                // A declined row is removed so the folder save below skips it.
                fodrow.Table.Rows.Remove(fodrow);
              }
            }
            else
            {
              ret = SetUserGroupFolderAndSlots(folder, fodrow, ref allSlots, ret);
            }
          }
        }
        else // special cases : a folder with subfolder(s)
        {
          // With no folder rows, ret is set to 1 and the remaining sets are still saved.
          ret = 1;
        }
        // Blobs are saved before the folder set itself.
        SharedBlobManager.SaveBlobs(FolderBo.Folder);
        SelratiaPersistenceManager.Instance.Save(FolderBo);

        // Results with no recipe type get SpectrumExpress before storing.
        ResultBo.SetRecipeTypeWhereUndefined(RECIPE_TYPE.SpectrumExpress);

        foreach (ResultDS.ResultRow resultrow in ResultBo.Result)
        {
          // Every calculation, combinatorics, formulation, template and expert-system reference,
          // value and OID alike, is cleared on each result before it is stored.
          resultrow.SetCalculationParametersNull();
          resultrow.SetCalculationParametersOidNull();
          resultrow.SetCombinatoricsParametersNull();
          resultrow.SetCombinatoricsParametersOidNull();
          resultrow.SetFormulationParametersNull();
          resultrow.SetFormulationParametersOidNull();
          resultrow.SetTemplateDataNull();
          resultrow.SetTemplateDataOidNull();
          resultrow.SetExpertSystemParametersNull();
          resultrow.SetExpertSystemParametersOidNull();
        }
        ExportResult.Store(null, true);
        // make sure no samples are saved twice
        foreach (SampleDS.SampleRow sampleRow in ExportResult.SampleBo.Sample)
        {
          // Samples already stored with the results are marked to be ignored, so
          // exportSamples.Store does not write them a second time.
          exportSamples.AddSampleToIgnore(sampleRow.Sample_OID);
        }
        exportSamples.Store(null, true);
        foreach (ReportSettingsDS.ReportSettingsRow rssRow in reportSettingsBo.ReportSettings)
        {
          // SetAdded changes an unchanged DataRow to Added, so Save inserts these rows as new
          // records.
          rssRow.SetAdded();
        }
        foreach (ReportSettingsDS.Folder_ReportSettingsRow frRow in reportSettingsBo.Folder_ReportSettings)
        {
          frRow.SetAdded();
        }

        SharedBlobManager.SaveBlobs(reportSettingsBo.ReportSettings);
        reportSettingsBo.Save();

        // Sample custom properties from the results are merged in first, so they are also marked
        // Added and saved.
        propertiesBo.DataSet.Merge(ExportResult.SampleCustomProperties);
        foreach (PropertiesDS.PropertyRow propertyRow in propertiesBo.DataSet.Property)
        {
          propertyRow.SetAdded();
        }

        using (var customPropertiesDO = new CustomPropertiesDO())
        {
          customPropertiesDO.SavePropertyForDefinedTypes(propertiesBo.DataSet);
        }

        return ret;
      }
      catch (Exception ex)
      {
        // In silent mode the exception is rethrown; interactively it is shown as a fatal error and
        // Store returns 0.
        if (silent)
        {
          throw;
        }
        var msgService = ServiceLocator.ObjectFactory.Create<IMessageBoxService>();
        msgService.FatalError(ex);
      }
      return 0;
    }

    private void DeleteFolderIfEmpty(Guid folderOID)
    {
      var objectFactory = ServiceLocator.ObjectFactory;
      var jobRepository = objectFactory.Create<IJobRepository>();
      // The async repository calls are blocked on through Task.Run and GetResult, so this method
      // runs synchronously.
      var jobsForFolder = Task.Run(() => jobRepository.GetByFolderAsync(folderOID, false, false, true)).GetAwaiter().GetResult();
      // The folder is deleted only when no job refers to it.
      if (jobsForFolder.IsNullOrEmpty())
      {
        var folderRepository = objectFactory.Create<IFolderRepository>();

        var kids = Task.Run(() => folderRepository.TryGetByOidsAsync(objectFactory.Create<IUserState>(), new List<Guid>() { folderOID }, false, CancellationToken.None)).GetAwaiter().GetResult();
        // Deletion happens only if the lookup returned something.
        if (kids != null)
        {
          Task.Run(() => folderRepository.DeleteAsync(objectFactory, kids, CancellationToken.None, new Progress<ProgressInformation>())).GetAwaiter().GetResult();
        }
      }
    }

    /// <summary>
    /// Prepares one folder row for saving and returns ret + 1; slots is loaded on first need and
    /// shared across calls through ref.
    /// </summary>
    private int SetUserGroupFolderAndSlots(IFolder folder, FolderDS.FolderRow row, ref ISlot[] slots, int ret)
    {
      // remove the already existent user groups before adding
      for (int j = FolderBo.UserGroup_Folder.Count - 1; j >= 0; j--)
      {
        // Existing user-group links are removed first, so the access copied from the parent below
        // replaces them instead of adding to them.
        FolderDS.UserGroup_FolderRow ugrow = (FolderDS.UserGroup_FolderRow)FolderBo.UserGroup_Folder[j];
        if (ugrow.Folder_OID == row.Folder_OID)
        {
          FolderBo.UserGroup_Folder.Rows.Remove(ugrow);
        }
      }
      if (folder != null)
      {
        // With a target folder the row is moved under it; with null it keeps its current parent.
        row.Parent_Folder_OID = folder.OID;
      }
      new JobImpl(FolderBo, row).AddFolderAccessFromParentFolder();
      if (!row.IsSlot_OIDNull())
      {
        if (slots == null)
        {
          // All slots are loaded once per Store; for example, three rows with slots cause one
          // GetAllSlots call.
          slots = ColibriBusinessObjectFactory.GetAllSlots(false);
        }
        Guid slotOid = row.Slot_OID;
        bool addSlotToDb = true;
        // Linear search by OID; a slot that is already stored is not saved again.
        foreach (ISlot item in slots)
        {
          if (item.OID == slotOid)
          {
            addSlotToDb = false;
            break;
          }
        }
        if (addSlotToDb)
        {
          // The slot row comes from SpectrumConditionsBo, which AddJob or SetCompressedXml must
          // have filled for this OID.
          new SlotImpl(SpectrumConditionsBo,
            SpectrumConditionsBo.Slot.FindBySlot_OID(slotOid)).Save();
        }
      }

      ret++;
      return ret;
    }

    /// <summary>
    /// Returns all the jobs
    /// </summary>
    public List<IJob> AllJobs
    {
      get
      {
        // Builds one JobImpl per folder row, last row first. All of them share FolderBo and the
        // one result set.
        var ret = new List<IJob>();
        // save all the folders in all the setTrays
        for (int i = FolderBo.Folder.Count - 1; i >= 0; i--)
        {
          var fodrow = (FolderDS.FolderRow)FolderBo.Folder[i];
          var tray = new JobImpl(FolderBo, fodrow);
          tray.SetResultDS(ExportResult.ResultBo);
          ret.Add(tray);
        }
        return ret;
      }
    }

    /// <consumarities>
    /// Returns the FolderBO
    /// </consumarities>
    public FolderBO FolderBo { get; protected set; }

    /// <consumarities>
    /// Returns the ResultBO
    /// </consumarities>
    public ResultBO ResultBo => ExportResult.ResultBo;

    /// <consumarities>
    /// Returns the SampleBO
    /// </consumarities>
    public SampleBO SampleBo => ExportResult.SampleBo;


    /// <consumarities>
    /// Returns the ExportSamples
    /// </consumarities>
    public ExportSamples ExportSamples => exportSamples;

    /// <consumarities>
    /// Returns the SpectrumConditionsBO
    /// </consumarities>
    public SpectrumConditionsBO SpectrumConditionsBo { get; protected set; }

    /// <summary>
    /// Task Factory for XML Parse 
    /// </summary>

    public static IJob TranslateCompressedXmlToJob(string compressedXml, bool offline)
    {
      // Restores the job from the string. With offline set, the cache is cleared and the global
      // persistence manager is switched to one backed by this export.
      var ejq = new ExportQCJob();
      ejq.SetCompressedXml(compressedXml, null);
      if (offline)
      {
        var ejqpm = new ExportQCJobPersistenceManager(ejq);
        ColibriBusinessObjectFactory.ClearCache(false);
        SelratiaPersistenceManager.Init(ejqpm);
      }
      List<IJob> ret = ejq.AllJobs;
      // Returns the job built from the last folder row, or null when there are no rows.
      return ret.Count > 0 ? ret[0] : null;
    }

    /// <summary>
    /// Task Factory -  Parse Folder To XML
    /// </summary>
    public static string TranslateJobToCompressedXml(IJob job, bool onlyLastResultSequence)
    {
      var ejq = new ExportQCJob();
      // The string round-trips through TranslateCompressedXmlToJob.
      ejq.AddJob(job, onlyLastResultSequence);
      return ejq.CompressedXml;
    }

    /// <summary>
    /// GetObjectData for Serialization
    /// </summary>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      // The same string is read back by the deserialization constructor under the same key.
      info.AddValue("CompressedXml", CompressedXml, typeof(string));
    }
  }

}
