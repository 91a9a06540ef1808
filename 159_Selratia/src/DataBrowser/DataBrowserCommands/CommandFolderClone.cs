/*
 * Turns a folder subtree and the records in it into a clipboard string, giving copied folders,
 * records and link rows new sequential GUIDs. Execute picks a clone routine by clipboard key.
 * Sample, recipe, template and can routines load records folder by folder, replace folder OIDs,
 * remap Parent_Folder_OID, and pass the folder dataset plus the loaded datasets to
 * GetClipboardString. The FolderDS rows are changed in place, so the caller's dataset ends up
 * holding the new keys. An unknown key, the report template or QC job key, or an exception (after
 * overrideFatalError runs) yields an empty string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using C5;

using Selratia.Biz.Datasets;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.DataLayer;
using Selratia.DataLayer.SharedBlob;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework;
using Selratia.Framework.SequentialGuids;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Ui.Message.Windows;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    public class CommandFolderClone : CommandBase
    {
        public CommandFolderClone(string name)
            : base(name)
        {
        }

        public override void UserInterface(CtrlDataBrowser theCtrlDataBrowser)
        {
        }

        /// <summary>
        /// These are the sample columns that may hold another sample's OID. CloneSampleFolder pulls
        /// each referenced sample into the copy if it is not already there.
        /// </summary>
        public static readonly string[] DependentSampleNames =
            {
                "Backing_Sample_OID", "Whitebase_SampleOID", "Fulltone_Sample_OID", "Grouping_Sample_OID", "Master_Sample_OID"
            };

        /// <summary>
        /// Loads the node's folder together with its child folders from the node's own FolderDS. It
        /// then clones them using stringKeyForDataCheckClipBoard and the current DbInfo XML, and
        /// reports failures through the message box fatal error.
        /// </summary>
        public string Execute(SelratiaNode actualNode, BackgroundWorker worker)
        {
            var fds = (FolderDS)actualNode.FolderRow.Table.DataSet;
            var folder = new FolderBO(fds).SelectFolderWithChildFolder(actualNode.FolderRow.Folder_OID);
            return Execute(folder, stringKeyForDataCheckClipBoard, DbInfo.GetXml(), ex => MessageBoxHelper.Instance.FatalError(ex));
        }

        public string Execute(FolderDS fds, string stringKey, string dbInfo, OverrideFatalError overrideFatalError)
        {
            try
            {
                // The key alone selects the routine. Five keys share the sample path, and each of
                // the others has its own.
                switch (stringKey)
                {
                    case "{87673B62-BEAF-4D48-9F3F-222CBAA27C5E}":
                    case "{34D01C60-5339-4F58-9908-8CF40D83146C}":
                    case "{412E06DC-B54E-4087-A263-C5220564329F}":
                    case "{369615C5-7454-44a8-A539-D42FE76261DA}":
                    case "{4E94D1E7-677C-415E-8BD5-D1D12FD9B652}":
                        return CloneSampleFolder(fds, stringKey, dbInfo);
                    case "{772E3E1C-9BB8-4EED-A884-6ADAD2D6589B}":
                        return CloneRecipeFolder(fds, stringKey, dbInfo);
                    case "{741383AF-E62A-4A1A-A8DC-51AD4583BBE7}":
                        return CloneTemplateFolder(fds, stringKey, dbInfo);
                    case "{7229F511-33E7-4DAC-963A-73F9FF61FEB9}":
                        return CloneQCJobFolder(fds);
                    case "{F7319112-3AF3-40AA-B357-E50F01DD8B92}":
                        return CloneReportTemplateFolder(fds);
                    case "{1E9C7A30-2C67-42A9-8C40-BABEFDA2CC9B}":
                        return CloneCanFolder(fds, stringKey, dbInfo);
                }
            }
            catch (Exception ex)
            {
                // After the callback, control falls through to the empty string return.
                overrideFatalError(ex);
            }
            return "";
        }

        string CloneCanFolder(FolderDS fds, string stringKey, string dbInfo)
        {
            var propertiesDs = new PropertiesDS();
            // GetCansDataSet fills propertiesDs with the re-keyed properties of every can copied.
            var result = GetCansDataSet(fds, ref propertiesDs);

            return GetClipboardString(new System.Data.DataSet[] { fds, result, propertiesDs }, stringKey, dbInfo);
        }

        /// <summary>
        /// Folders are handled in table order and a child's Parent_Folder_OID is looked up in
        /// folderOidMapping, so each parent row must come before its children; a parent outside the copy is kept.
        /// </summary>
        TintingDS GetCansDataSet(FolderDS fds, ref PropertiesDS propertiesDs)
        {
            var resultDs = new TintingDS();
            // One repository instance serves all cans in all folders.
            var canDataRepository = ServiceLocator.ObjectFactory.Create<ICanDataRepository>();
            using (var tintingDo = new TintingDO())
            using (var customPropertiesDo = new CustomPropertiesDO())
            {
                Dictionary<Guid, Guid> folderOidMapping = new Dictionary<Guid, Guid>();
                // For folder A with child B, A is handled first and maps A-old to A-new. B's
                // Parent_Folder_OID of A-old is then replaced by A-new.
                foreach (FolderDS.FolderRow precisionFolderRow in fds.Folder)
                {
                    var tintingDs = new TintingDS();
                    tintingDo.GetCanDataByFolder(tintingDs, precisionFolderRow.Folder_OID);
                    
                    // The user group rows are read before Folder_OID changes, so they are found
                    // under the original key.
                    FolderDS.UserGroup_FolderRow[] groupFolderRows = precisionFolderRow.GetUserGroup_FolderRows();
                    // This holds the original OID, which becomes the mapping key before the row
                    // gets its new OID.
                    var newFolderOid = precisionFolderRow.Folder_OID;
                    precisionFolderRow.Folder_OID = SequentialGuidCreator.NewGuid();
                    // Dictionary.Add throws if the same folder OID appears twice. Execute catches
                    // the exception.
                    folderOidMapping.Add(newFolderOid, precisionFolderRow.Folder_OID);
                    if (!precisionFolderRow.IsRootFolder() &&
                        folderOidMapping.TryGetValue(precisionFolderRow.Parent_Folder_OID, out var newParentFolderOid))
                    {
                        precisionFolderRow.Parent_Folder_OID = newParentFolderOid;
                    }
                    foreach (FolderDS.UserGroup_FolderRow ug in groupFolderRows)
                    {
                        ug.ColibriUserGroup_Folder_OID = SequentialGuidCreator.NewGuid();
                        ug.Folder_OID = precisionFolderRow.Folder_OID;
                    }
                    // The new folder OID is passed so each can's folder link rows point at the
                    // copied folder.
                    CommandCanCloneCommon.CloneAndFillTintingDsAndPropertiesDs(tintingDs, propertiesDs, precisionFolderRow.Folder_OID,
                                                                               canDataRepository, customPropertiesDo);
                    // Each folder's tinting rows are merged into the single result dataset.
                    DataSetHelper.FastMerge(resultDs, tintingDs);
                }
                return resultDs;
            }
        }

        string CloneReportTemplateFolder(FolderDS fds)
        {
            return "";
        }

        string CloneTemplateFolder(FolderDS fds, string stringKey, string dbInfo)
        {
            var result = GetResultDataSet(fds);

        
            return GetClipboardString(new System.Data.DataSet[] { fds, result }, stringKey, dbInfo);
        }

        string CloneRecipeFolder(FolderDS fds, string stringKey, string dbInfo)
        {
            var propertiesDs = new PropertiesDS();
            var result = GetResultDataSet(fds, ref propertiesDs);

            return GetClipboardString(new System.Data.DataSet[] { fds, result, propertiesDs }, stringKey, dbInfo);
        }

        string CloneQCJobFolder(FolderDS fds)
        {
            return "";
        }

        string CloneSampleFolder(FolderDS fds, string stringKey, string dbInfo)
        {
            // The SampleBO gathers every sample to copy: the folder samples plus referenced
            // samples from elsewhere.
            var Target_DB_Results = new SampleBO();

            var merge = new FastDataSetMerger(Target_DB_Results);
            var folderEnummerator = fds.Folder.GetEnumerator();
            Dictionary<Guid, Guid> folderOidMapping = new Dictionary<Guid, Guid>();
            while (folderEnummerator != null && folderEnummerator.MoveNext())
            {
                var acutalSampleFolder = (FolderDS.FolderRow)folderEnummerator.Current;

                ServiceLocator.ObjectFactory?.Create<Framework.Interfaces.IColibriLogger>()?.Debug("Reading Samples from Folder " + acutalSampleFolder.Name);
                // Samples are loaded with the folder's original OID, before it is replaced below.
                var samples = BusinessLayer.Samples.GetSamplesByFolder(acutalSampleFolder.Folder_OID);
                foreach (SampleDS.SampleRow actualSample in samples.Sample)
                {
                    foreach (var colName in DependentSampleNames)
                    {
                        if (!actualSample.IsNull(colName))
                        {
                            var actualSampleOid = (Guid)actualSample[colName];
                            // A referenced sample is fetched only if neither the target nor this
                            // folder's samples already contain it. For example, a
                            // Master_Sample_OID pointing into another folder loads that sample
                            // once, however many rows reference it.
                            if ((Target_DB_Results).Sample.FindBySample_OID(actualSampleOid) == null &&
                                samples.Sample.FindBySample_OID(actualSampleOid) == null)
                            {
                                var sampleBo = BusinessLayer.Samples.GetSample(actualSampleOid);
                                merge.Merge(sampleBo);
                            }
                        }
                    }
                }
                // The old-to-new pair is kept so that Parent_Folder_OID values can be rewritten
                // after all folders have been processed.
                var newFolderOid = SequentialGuidCreator.NewGuid();
                folderOidMapping.Add(acutalSampleFolder.Folder_OID, newFolderOid);
                acutalSampleFolder.Folder_OID = newFolderOid;
                // Link rows move to the new folder and get their own OIDs before being merged.
                foreach (SampleDS.Folder_SampleRow folderSample in samples.Folder_Sample)
                {
                    folderSample.Folder_OID = newFolderOid;
                    folderSample.Folder_Sample_OID = SequentialGuidCreator.NewGuid();
                }
                foreach (FolderDS.UserGroup_FolderRow groupFolderRow in fds.UserGroup_Folder)
                {
                    // Only rows whose Folder_OID already equals the new folder OID get a new link
                    // OID.
                    if (groupFolderRow.Folder_OID == newFolderOid)
                    {
                        groupFolderRow.ColibriUserGroup_Folder_OID = SequentialGuidCreator.NewGuid();
                    }
                }
                merge.Merge(samples);
            }
            // This runs after the loop, so children keep working whatever their order relative to
            // their parents. Parents outside the copy keep their OID.
            foreach (var oldNewGuid in folderOidMapping)
            {
                foreach (FolderDS.FolderRow folderRow in fds.Folder)
                {
                    if (!folderRow.IsParent_Folder_OIDNull() && oldNewGuid.Key == folderRow.Parent_Folder_OID)
                    {
                        folderRow.Parent_Folder_OID = oldNewGuid.Value;
                    }
                }
            }
            // Column 0 keeps each sample's OID from before CreateNewGuids, and column 1 the OID
            // after it. A pair is matched by row index i, so the row order must be the same before
            // and after.
            var oidMapping = new Guid[Target_DB_Results.Sample.Count, 2];
            for (int i = 0; i < Target_DB_Results.Sample.Count; i++)
            {
                oidMapping[i, 0] = Target_DB_Results.Sample[i].Sample_OID;
            }

            // load shared blobs that are not loaded so far in the Target dataset
            SharedBlobManager.LoadSharedBlobIfNeeded(Target_DB_Results.Sample, true);

            // Turning constraints on makes a violation throw here, and Execute catches it.
            Target_DB_Results.EnforceConstraints = true;
            Target_DB_Results.CreateNewGuids();
            var properties = new PropertiesDS();
            var sharedBlobMerge = new FastDataSetMerger(properties);
            for (int i = 0; i < Target_DB_Results.Sample.Count; i++)
            {
                oidMapping[i, 1] = Target_DB_Results.Sample[i].Sample_OID;

                // The SampleImpl is built from the old OID so its properties can be loaded. Those
                // properties are then moved to the sample's new OID.
                var actualSampleImpl = new SampleImpl(oidMapping[i, 0]);
                foreach (PropertiesDS.PropertyRow property in actualSampleImpl.PropertiesDS.Property)
                {
                    property.Record_OID = Target_DB_Results.Sample[i].Sample_OID;
                    property.Property_OID = SequentialGuidCreator.NewGuid();
                }
                // Only the first sample contributes its PropertyEnumeration and PropertyType rows.
                // Later samples have these tables cleared before merging.
                if (i != 0)
                {
                    actualSampleImpl.PropertiesDS.PropertyEnumeration.Clear();
                    actualSampleImpl.PropertiesDS.PropertyType.Clear();
                }
                sharedBlobMerge.Merge(actualSampleImpl.PropertiesDS);
            }
            return GetClipboardString(new System.Data.DataSet[] { fds, Target_DB_Results, properties }, stringKey, dbInfo);
        }

        /// <summary>
        /// This overload loads properties but discards them, so the template clipboard carries only
        /// folders and results.
        /// </summary>
        ResultDS GetResultDataSet(FolderDS fds)
        {
            var propertiesDs = new PropertiesDS();
            return GetResultDataSet(fds,ref propertiesDs);
        }

        ResultDS GetResultDataSet(FolderDS fds, ref PropertiesDS propertiesDs)
        {
            var inplaceBlobber = InplaceBlobber.Instance;
            var target_DB_Results = new ResultDS();
            Dictionary<Guid, Guid> folderOidMapping = new Dictionary<Guid, Guid>();
            foreach (FolderDS.FolderRow folderRow in fds.Folder)
            {
                // Results are fetched by the folder's original OID before that OID is replaced.
                DataSetHelper.FastMerge(target_DB_Results, BusinessLayer.Results.GetResultByFolder(folderRow.Folder_OID));
                var newFolderOid = SequentialGuidCreator.NewGuid();
                folderOidMapping.Add(folderRow.Folder_OID, newFolderOid);
                folderRow.Folder_OID = newFolderOid;
                foreach (FolderDS.UserGroup_FolderRow groupFolderRow in fds.UserGroup_Folder)
                {
                    if (groupFolderRow.Folder_OID == newFolderOid)
                    {
                        groupFolderRow.ColibriUserGroup_Folder_OID = SequentialGuidCreator.NewGuid();
                    }
                }
            }
            foreach (var oldNewGuid in folderOidMapping)
            {
                foreach (FolderDS.FolderRow folderRow in fds.Folder)
                {
                    if (!folderRow.IsParent_Folder_OIDNull() && oldNewGuid.Key == folderRow.Parent_Folder_OID)
                    {
                        folderRow.Parent_Folder_OID = oldNewGuid.Value;
                    }
                }
            }

            // Blobs are preloaded for the whole table first, then loaded row by row, so the copied
            // results carry their blob data.
            inplaceBlobber.PreloadAllBlobs(target_DB_Results.Result);
            foreach (ResultDS.ResultRow resultRow in target_DB_Results.Result)
            {
                inplaceBlobber.LoadAllBlobs(resultRow);
            }
            using (var customPropertiesDo = new CustomPropertiesDO())
            {
                // The properties of every loaded result are fetched at once, keyed by Result_OID.
                // They are re-keyed at the end.
                customPropertiesDo.GetProperty(propertiesDs, target_DB_Results.Result, target_DB_Results.Result.Result_OIDColumn);
            }

            // This new column carries each result's dependent samples as XML into the clipboard
            // string.
            target_DB_Results.Result.Columns.Add("DependingSamples");
            Dictionary<Guid,Guid> resultOidMapping = new Dictionary<Guid, Guid>();
            foreach (ResultDS.ResultRow rs in target_DB_Results.Result)
            {
                // The old and new sample OIDs are paired by row index around CreateNewGuids, in
                // the same way as in CloneSampleFolder.
                var dependingSamples = BusinessLayer.Samples.GetSamplesByResult(rs);
                Guid[,] oidMapping = new Guid[dependingSamples.Sample.Count, 2];
                for (int i = 0; i < dependingSamples.Sample.Count; i++)
                {
                    oidMapping[i, 0] = dependingSamples.Sample[i].Sample_OID;
                }
                dependingSamples.CreateNewGuids();
                for (int i = 0; i < dependingSamples.Sample.Count; i++)
                {
                    oidMapping[i, 1] = dependingSamples.Sample[i].Sample_OID;
                }

                SharedBlobManager.LoadSharedBlobIfNeeded(dependingSamples.Sample);
                // The XML is written after the GUIDs are replaced, so the stored samples already
                // carry their new OIDs.
                rs["DependingSamples"] = dependingSamples.GetXml();
                // A result whose folder is not in the mapping keeps its Folder_OID.
                if (folderOidMapping.TryGetValue(rs.Folder_OID, out var newlyCreatedFolderOidGuid))
                {
                    rs.Folder_OID = newlyCreatedFolderOidGuid;
                }
                // A Result_OID seen before reuses its first new OID, so rows that shared an
                // original OID stay equal.
                if (resultOidMapping.TryGetValue(rs.Result_OID, out var alreadyMapped))
                {
                    rs.Result_OID = alreadyMapped;
                }
                else
                {
                    var newOidGuid = SequentialGuidCreator.NewGuid();
                    resultOidMapping.Add(rs.Result_OID, newOidGuid);
                    rs.Result_OID = newOidGuid;
                }
                // Each of the four sample references is replaced if it matches an old OID in the
                // pair table. A reference to a sample that GetSamplesByResult did not return keeps
                // its old value.
                for (int i = 0; i < dependingSamples.Sample.Count; i++)
                {
                    if (!rs.IsStandard_Sample_OIDNull() && oidMapping[i, 0] == rs.Standard_Sample_OID)
                    {
                        rs.Standard_Sample_OID = oidMapping[i, 1];
                    }
                    if (!rs.IsTarget_Sample_OIDNull() && oidMapping[i, 0] == rs.Target_Sample_OID)
                    {
                        rs.Target_Sample_OID = oidMapping[i, 1];
                    }
                    if (!rs.IsPredicted_Sample_OIDNull() && oidMapping[i, 0] == rs.Predicted_Sample_OID)
                    {
                        rs.Predicted_Sample_OID = oidMapping[i, 1];
                    }
                    if (!rs.IsPhysical_Sample_OIDNull() && oidMapping[i, 0] == rs.Physical_Sample_OID)
                    {
                        rs.Physical_Sample_OID = oidMapping[i, 1];
                    }
                }

            }

            foreach (PropertiesDS.PropertyRow propertyRow in propertiesDs.Property)
            {
                // The indexer throws if a property's Record_OID is not a loaded result. Execute
                // catches that exception and the clone yields an empty string.
                propertyRow.Record_OID = resultOidMapping[propertyRow.Record_OID];
                propertyRow.Property_OID = SequentialGuidCreator.NewGuid();
            }
            return target_DB_Results;
        }
    }
}
