/*
 * Collects samples into one SampleBO dataset and their custom properties into a PropertiesBO, then
 * writes them to storage and settles name clashes with existing samples by asking the user or by
 * renaming to "Name (n)". AddSample recurses through AddDependentSamples with a shared dictionary,
 * so each sample and each white base, substrate, fulltone, master standard and breakdown it
 * reaches is merged once, with constraints off while merging. Store walks the Samples list and
 * decides for each sample whether to save it, skip it or rename it. It then drops the skipped rows
 * and saves samples and properties in one transaction. SetCompressedXml replaces both datasets
 * with deserialized content whose rows are marked Added.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessLayer;
using Selratia.DataLayer;
using Selratia.DataLayer.SharedBlob;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Framework.SequentialGuids;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Ui.Message;
using log4net;

namespace Selratia.BusinessObject.Export
{
	/// <summary>
	/// One instance builds up state across calls, so Store saves everything added since
	/// construction or since the last SetCompressedXml.
	/// </summary>
	public class ExportSamples : IExport
	{
		private static readonly ILog Log = LogManager.GetLogger(typeof(ExportSamples));
		/// <summary>
		/// When false, AddSample clears every Folder_Sample row after each merge, so the
		/// accumulated samples carry no folder links.
		/// </summary>
		private bool holdFolderInfo;
		private SampleBO sampleBo = new SampleBO();
		private PropertiesBO propertiesBo = new PropertiesBO();

		/// <summary>
		/// Created on the first AddSampleToIgnore call; Store marks these samples' rows and their
		/// annotation rows as deleted instead of saving them.
		/// </summary>
		private ISet<Guid> samplesToIgnore;

		#region IExport Members

		[DefaultValue(false)]
		public bool HoldFolderInfo { [DebuggerStepThrough] get { return this.holdFolderInfo; } [DebuggerStepThrough] set { this.holdFolderInfo = value; } }

		public void AddSampleToIgnore(Guid sampleOid)
		{
			if (this.samplesToIgnore == null)
			{
				this.samplesToIgnore = new HashSet<Guid>();
			}

			this.samplesToIgnore.Add(sampleOid);
		}

		/// <summary>
		/// AddSample and AddSamples call this to turn constraints off while merging, then restore
		/// the value they read beforehand.
		/// </summary>
		public void SetEnforceConstraints(bool value)
		{
			if (value)
			{
				// just touch it to make it generate an so it has a value
				_ = this.sampleBo.EnforceConstraints;
			}

			this.sampleBo.EnforceConstraints = value;
		}

		/// <summary>
		/// Returns how many samples were merged, dependents included, and 0 for null or for a
		/// sample already visited or already in the dataset. For example, a sample whose white base
		/// and substrate are new and have no dependents of their own returns 3.
		/// </summary>
		public int AddSample(ISample sample, bool withBreakdowns = true, IDictionary<Guid, ISample> addedLater = null)
		{
			int count = 0;

			if (sample == null)
			{
				return 0;
			}

			//if sample is already added later just skip
			if ((addedLater != null && addedLater.ContainsKey(sample.OID)) || (this.sampleBo.Sample.FindBySample_OID(sample.OID) != null))
			{
				return 0;
			}

			// Each nested call saves and restores its own value, so the outermost call returns the
			// caller's setting.
			bool oldValue = this.sampleBo.EnforceConstraints;

			// if samples arrive out of order child samples reference may point to samples not arrived yet and the relations would break, we do not want that
			this.SetEnforceConstraints(false);

			SampleDS tempBo = ((SampleImpl)sample).SampleBO;

			// backings are couples, so load all samples if bk
			if (tempBo.Sample.Count > 1)
			{
				tempBo = ((SampleImpl)sample).SingleSampleDS;
			}

			SharedBlobManager.LoadSharedBlobIfNeeded(tempBo.Sample);

			if (addedLater == null)
			{
				addedLater = new Dictionary<Guid, ISample>();
			}

			// Registering before recursing makes any reference that leads back to this sample hit
			// the check above and return 0.
			addedLater.Add(sample.OID, sample);

			// Dependents are merged before this sample's own rows, so the rows it refers to are
			// already in the dataset.
			count += this.AddDependentSamples(sample, withBreakdowns, addedLater);

			this.sampleBo.Merge(tempBo);

			// Clear affects the whole accumulated table, including folder links merged by earlier
			// calls.
			if (!this.holdFolderInfo)
			{
				this.sampleBo.Folder_Sample.Clear();
			}

			count++;

			// restore old EnforceConstraints value
			this.SetEnforceConstraints(oldValue);

			// The casts assume the concrete SampleImpl and CustomPropertyContainerImpl types; any
			// other ISample implementation throws InvalidCastException here.
			DataSet propertyDs = ((CustomPropertyContainerImpl)sample.Properties).PropertiesBo.DataSet;

			this.propertiesBo.DataSet.Merge(propertyDs);

			return count;
		}

		/// <summary>
		/// Recurses into the white base, substrate and fulltone. For an IDependentStandard it also
		/// recurses into the master standard and, when withBreakdowns is set, each breakdown level.
		/// Breakdowns are always added with withBreakdowns true.
		/// </summary>
		private int AddDependentSamples(ISample sample, bool withBreakdowns, IDictionary<Guid, ISample> addedLater)
		{
			var count = 0;

			//do not change the order, backing should be firsts added
			count += this.AddSample(sample.WhiteBase, withBreakdowns, addedLater);
			count += this.AddSample(sample.Substrate, withBreakdowns, addedLater);
			count += this.AddSample(sample.Fulltone, withBreakdowns, addedLater);

			var ds = sample as IDependentStandard;

			if (ds == null)
			{
				return count;
			}

			count += this.AddSample(ds.MasterStandard, withBreakdowns, addedLater);

			if (!withBreakdowns)
			{
				return count;
			}

			var breakdowns = ds.BreakdownLevelEnum;
			while (breakdowns.MoveNext())
			{
				count += this.AddSample(breakdowns.Current, true, addedLater);
			}

			return count;
		}

		/// <summary>
		/// Each OID gets a fresh SampleImpl and a fresh visited dictionary, so a repeated OID is
		/// skipped only by the dataset row lookup in AddSample.
		/// </summary>
		public int AddSamples(IEnumerable<Guid> sampleOiDs)
		{
			int count = 0;

			bool oldValue = this.sampleBo.EnforceConstraints;

			this.SetEnforceConstraints(false);

			foreach (Guid sampleOID in sampleOiDs)
			{
				count += this.AddSample(new SampleImpl(sampleOID));
			}

			// restore old EnforceConstraints value
			this.SetEnforceConstraints(oldValue);
			return count;
		}

		/// <summary>
		/// Builds new wrappers over the current rows on each access, all bound to this.sampleBo.
		/// Rows in Deleted state, such as ignored samples already handled by Store, are left out.
		/// </summary>
		public IList<ISample> Samples
		{
			get
			{
				IList<ISample> list = new List<ISample>(this.sampleBo.Sample.Count);

				var enumerator = this.sampleBo.Sample.GetEnumerator();
				while (enumerator != null && enumerator.MoveNext())
				{
					SampleDS.SampleRow curSampleRw = (SampleDS.SampleRow)enumerator.Current;
					if (curSampleRw == null || curSampleRw.RowState != DataRowState.Deleted)
					{
						list.Add(new SampleImpl(this.sampleBo, curSampleRw));
					}
				}

				return list;
			}
		}

		public int Store(bool silent)
		{
			return this.Store(null, silent);
		}

		/// <summary>
		/// Owns the transaction: it commits one if the inner Store opened it, and on an exception
		/// it logs, rolls back and rethrows.
		/// </summary>
		public int Store(IFolder destinationFolder, bool silent = false)
		{
			IClassicTransaction tran = null;
			try
			{
				int result = this.Store(destinationFolder, silent, ref tran);

				if (tran != null)
				{
					tran.Commit();
				}

				return result;
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				if (tran != null)
				{
					tran.Rollback();
				}

				throw;
			}
		}

		/// <summary>
		/// The prompt delegates resolve IMessageBoxService through ServiceLocator each time they
		/// are invoked, not when Store starts.
		/// </summary>
		public int Store(IFolder destinationFolder, bool silent, ref IClassicTransaction tran)
		{
			return this.Store(destinationFolder, silent, ref tran, new OverrideYesAllYesNoQuestionSaveAnswer(prompt => ServiceLocator.ObjectFactory.Create<IMessageBoxService>().YesAllYesNoQuestion(prompt).ToSaveAnswerTranslator()), new OverrideCancelAllRenameQuestionSaveAnswer(
							(prompt, renamed) => ServiceLocator.ObjectFactory.Create<IMessageBoxService>().CancelAllCancelRenameAllRenameQuestion(prompt, renamed).ToSaveAnswerRenameTranslator()), 
						new OverrideFatalError(ex =>
							{
								var messageBox = ServiceLocator.ObjectFactory.Create<IMessageBoxService>();
								messageBox.FatalError(ex);
							}));
		}

		/// <summary>
		/// Once the saveAnswer flags are true they act as an "all" answer: saveAnswerForImport
		/// renames automatically and saveAnswerForSamples skips or keeps without asking. Silent
		/// mode sets both from the start. Returns how many samples were counted as placed or
		/// renamed for saving.
		/// </summary>
		public int Store(IFolder destinationFolder, bool silent, ref IClassicTransaction tran, OverrideYesAllYesNoQuestionSaveAnswer overrideYesAllYesNoQuestionSaveAnswer, OverrideCancelAllRenameQuestionSaveAnswer overrideCancelAllRenameQuestionSaveAnswer, OverrideFatalError overrideFatalError)
		{
			Log.Debug("ExportSamples Store");
			var countMergeOperationsDueToExistingSamples = 0;
			var saveSample = false;
			var saveAnswerForSamples = silent;
			var saveAnswerForImport = silent;
			// Remembers the button from the first prompt answered with an "all" choice, so later
			// existing samples reuse it without being asked.
			var buttonAnswerEnum = default(ButtonAnswerEnum);

			if (this.sampleBo == null)
			{
				Log.Warn("ExportSamples Store sampleBo is null");
				return 0;
			}

			try
			{
				// the samples that should not be saved for some reason
				IList<Guid> unsavedSampleOids = new List<Guid>();

				// save samples
				var samples = this.Samples;
				Log.Debug($"ExportSamples Store samples.Count {samples.Count}");
				foreach (ISample sample in samples)
				{
					Log.Debug($"ExportSamples Store sample.OID: {sample.OID}");
					InplaceBlobber.Instance.SaveBlob(this.sampleBo.Sample);

					// The ignored sample stays in the samples list being iterated; only its rows
					// are marked deleted before the loop moves on.
					if (this.samplesToIgnore != null && this.samplesToIgnore.Contains(sample.OID))
					{
						Log.Debug($"ExportSamples Store samplesToIgnore: {sample.OID}");
						var sampleRow = this.sampleBo.Sample.FindBySample_OID(sample.OID);
						if (sampleRow != null)
						{
							foreach (var sampleSpectrumRow in sampleRow.GetSample_SpectrumRows())
							{
								foreach (var sampleSpectrumAnnotationRow in sampleSpectrumRow.GetSpectrumRows())
								{
									foreach (var sampleAnnotationRow in sampleSpectrumAnnotationRow.GetSpectrumRows())
									{
										sampleAnnotationRow.Delete();
									}
								}
							}

							sampleRow.Delete();
						}

						continue;
					}

					ISample existingSample = ColibriBusinessObjectFactory.GetSampleIfExists(sample.OID);

					if (existingSample != null)
					{
						Log.Debug($"ExportSamples Store existingSample: {existingSample.OID}");
						// we want to import into database without white base and without to import white backings once again
						bool nonExportable = existingSample.Fulltone == null && // only import samples without white base
							(!existingSample.IsSubstrate || (existingSample.IsSubstrate && destinationFolder != null && 
							(destinationFolder.FolderType == FolderType.Backing || destinationFolder.FolderType == FolderType.CalibrationBacking)));
						if (nonExportable)
						{
							// overrideYesAllYesNoQuestionSaveAnswer can be injected or a live call to message box service 
							OverrideSaveAnswerTuple overrideButtonAnswerAndSaveAnswer = new OverrideSaveAnswerTuple(buttonAnswerEnum, saveAnswerForImport);
							// The user is asked only until an answer with SaveAnswer set; after
							// that, saveAnswerForImport and the remembered button apply to every
							// later existing sample.
							if (!saveAnswerForImport)
							{
								string question = existingSample.Name + " " + LiteralsResx.ALREADY_EXIST_IN_DATABASE + "\n\r" + LiteralsResx.YOU_WANT_TO_UPDATE_IT;
								overrideButtonAnswerAndSaveAnswer = overrideYesAllYesNoQuestionSaveAnswer(question);
								if (overrideButtonAnswerAndSaveAnswer.SaveAnswer)
								{
									saveAnswerForImport = true;
									buttonAnswerEnum = overrideButtonAnswerAndSaveAnswer.Button;
								}
							}

							if (overrideButtonAnswerAndSaveAnswer.Button == ButtonAnswerEnum.Yes)
							{
								// replace existing sample(s)

								IFolder destinationFolderToUse = destinationFolder;

								// With no destination given, the existing sample's first folder is
								// used; if it has no folders, the sample is not moved.
								if (destinationFolderToUse == null)
								{
									var folders = existingSample.Folders;
									if (folders.Count > 0)
									{
										destinationFolderToUse = folders[0];
									}
								}

								// move sample into the destination folder before deleting it
								if (destinationFolderToUse != null)
								{
									sample.MoveToFolder(destinationFolderToUse, false);
								}

								// The existing sample has the same OID as this one, and its
								// deletion is saved in the same transaction before the dataset's
								// rows are saved at the end of Store.
								if (sample.IsNameUniqueInParentFolders)
								{
									// remove existing
									Log.Debug($"ExportSamples Store existingSample Delete count: {existingSample?.SampleDS?.Sample?.Count}");
									existingSample.SampleDS.Delete();
									Log.Debug($"ExportSamples Store existingSample SaveSamples count: {existingSample?.SampleDS?.Sample?.Count} - possibly 0 due to row state");

									// save the Delete
									Selratia.BusinessLayer.Samples.SaveSamples(existingSample.SampleDS, ref tran);
									saveSample = true;
								}
								else
								{
									// On a name clash: skip if an earlier answer chose skip-all,
									// rename automatically if an earlier answer chose rename-all,
									// and otherwise ask.
									if (saveAnswerForSamples)
									{
										// ignore sample*
										unsavedSampleOids.Add(sample.OID);
									}
									else if (saveAnswerForImport)
									{
										// the system should rename the sample and export
										string renamed;
										// Tries "Name (1)", "Name (2)", and so on until the name
										// is free. If "Red (1)" already exists in the folder, the
										// result is "Red (2)". With a null destinationFolder the
										// check returns true at once, so "Name (1)" is taken.
										var i = 1;

										do
										{
											renamed = sample.Name + " (" + i + ")";
											i++;
										}
										while (!this.IsSampleNameUniqueInFolder(renamed, destinationFolder));

										sample.Name = renamed;
										countMergeOperationsDueToExistingSamples++;
										saveSample = true;
									}
									else
									{
										string renamed;
										var i = 1;
										do
										{
											renamed = string.Format("{0} ({1})", sample.Name, i);
											i++;
										}
										while (!this.IsSampleNameUniqueInFolder(renamed, destinationFolder));

										// ask the user
										bool again = true;
										// The prompt offers the computed free name and repeats
										// while the name the user picks is still not unique.
										// Cancel skips the sample, and Cancel with SaveAnswer
										// makes later clashes skip without asking.
										while (again)
										{
											OverrideSaveAnswerRenameTuple overrideResult = MessageBoxResultRename(overrideCancelAllRenameQuestionSaveAnswer, sample.Name, renamed);
											if (overrideResult.Button == ButtonAnswerEnum.Cancel)
											{
												again = false;

												// ignore sample
												unsavedSampleOids.Add(sample.OID);

												if (overrideResult.SaveAnswer)
												{
													saveAnswerForSamples = true;
												}
											}
											else
											{
												if (overrideResult.SaveAnswer)
												{
													saveAnswerForImport = true;
												}

												// overrideResult.Button is ButtonAnswerEnum.Yes (rename)
												sample.Name = overrideResult.Renamed;
												if (sample.IsNameUniqueInParentFolders)
												{
													existingSample.Delete(true);
													saveSample = true;
													again = false;
												}
											}
										}
									}
								}
							}
							else
							{
								// ignore for save
								unsavedSampleOids.Add(sample.OID);
							}
						}
					}
					else
					{
						Log.Debug($"ExportSamples Store NOT-existingSample: {sample.OID} -> create a new sample or backing");
						// A new substrate outside a Backing folder goes to the backing import
						// folder fetched within the same transaction.
						if (sample.IsSubstrate)
						{
							// only important if the sample is going to be genuinely new ( in case there is an existing sample it has a different logic)
							if (destinationFolder == null || destinationFolder.FolderType != FolderType.Backing)
							{
								// import bk's into default backing folder
								sample.MoveToFolder(ColibriBusinessObjectFactory.GetBackingImportFolder(tran), false);

								if (sample.IsNameUniqueInParentFolders)
								{
									countMergeOperationsDueToExistingSamples++;
									saveSample = true;
									continue;
								}

								// base sample should be exported, but we cant, the system should rename it and export
								string renamed;
								int i;

								if (saveAnswerForImport)
								{
									// the system should rename the existing bk and export
									i = 1;

									do
									{
										renamed = sample.Name + " (" + i + ")";
										i++;
									}
									while (!this.IsSampleNameUniqueInFolder(renamed, destinationFolder));

									sample.Name = renamed;
									countMergeOperationsDueToExistingSamples++;
									saveSample = true;
									continue;
								}

								// Unlike other samples, a clashing substrate under a skip-all
								// answer is kept and counted, not added to unsavedSampleOids.
								if (saveAnswerForSamples)
								{
									countMergeOperationsDueToExistingSamples++;
									saveSample = true;
									continue;
								}

								i = 1;
								do
								{
									renamed = sample.Name + " (" + i + ")";
									i++;
								}
								while (!this.IsSampleNameUniqueInFolder(renamed, destinationFolder));

								// ask the user
								bool again = true;
								while (again)
								{
									OverrideSaveAnswerRenameTuple overrideResult = MessageBoxResultRename(overrideCancelAllRenameQuestionSaveAnswer, sample.Name, renamed);
									if (overrideResult.Button == ButtonAnswerEnum.Cancel)
									{
										again = false;

										// ignore sample
										unsavedSampleOids.Add(sample.OID);

										if (overrideResult.SaveAnswer)
										{
											saveAnswerForSamples = true;
										}
									}
									else
									{
										if (overrideResult.SaveAnswer)
										{
											saveAnswerForImport = true;
										}

										// overrideResult.Button is ButtonAnswerEnum.Yes (rename)
										sample.Name = overrideResult.Renamed;
										if (sample.IsNameUniqueInParentFolders)
										{
											again = false;
											countMergeOperationsDueToExistingSamples++;
											saveSample = true;
										}
									}
								}

								continue;
							}
						}

						// A new sample that refers to a fulltone is flagged for saving but is
						// neither moved nor counted.
						if (!sample.SampleRow.IsFulltone_Sample_OIDNull())
						{
							// white base should only be saved if the system already created it somewhere else
							saveSample = true;
							continue;
						}

						sample.MoveToFolder(destinationFolder, false);

						if (sample.IsNameUniqueInParentFolders)
						{
							countMergeOperationsDueToExistingSamples++;
							saveSample = true;
						}
						else
						{
							if (saveAnswerForSamples)
							{
								// ignore sample*
								unsavedSampleOids.Add(sample.OID);
							}
							else if (saveAnswerForImport)
							{
								// the system should rename the existing bk and export
								string n;
								var i = 1;

								do
								{
									n = sample.Name + " (" + i + ")";
									i++;
								}
								while (!this.IsSampleNameUniqueInFolder(n, destinationFolder));

								sample.Name = n;
								countMergeOperationsDueToExistingSamples++;
								saveSample = true;
							}
							else
							{
								string n;
								var i = 1;
								do
								{
									n = sample.Name + " (" + i + ")";
									i++;
								}
								while (!this.IsSampleNameUniqueInFolder(n, destinationFolder));

								// ask the user
								bool again = true;
								while (again)
								{
									OverrideSaveAnswerRenameTuple overrideResult = MessageBoxResultRename(overrideCancelAllRenameQuestionSaveAnswer, sample.Name, n);
									if (overrideResult.Button == ButtonAnswerEnum.Cancel)
									{
										again = false;

										// ignore sample
										unsavedSampleOids.Add(sample.OID);

										if (overrideResult.SaveAnswer)
										{
											saveAnswerForSamples = true;
										}
									}
									else
									{
										if (overrideResult.SaveAnswer)
										{
											saveAnswerForImport = true;
										}

										// overrideResult.Button is ButtonAnswerEnum.Yes (rename)
										sample.Name = overrideResult.Renamed;
										if (sample.IsNameUniqueInParentFolders)
										{
											again = false;
											countMergeOperationsDueToExistingSamples++;
											saveSample = true;
										}
									}
								}
							}
						}
					}
				}

				Log.Debug($"ExportSamples Store saveSample {saveSample}");

				// If no sample set saveSample, nothing is written, including the deletions of
				// ignored rows.
				if (saveSample)
				{
					if (unsavedSampleOids.Count > 0)
					{
						// Runs backwards because RemoveSampleRow shrinks the table, which leaves
						// indices below i unchanged. Annotation rows are marked deleted before
						// their sample row is removed.
						for (var i = this.sampleBo.Sample.Count - 1; i >= 0; i--)
						{
							var sampleToRemove = this.sampleBo.Sample[i];
							if (unsavedSampleOids.Contains(sampleToRemove.Sample_OID))
							{
								foreach (var sampleSpectrumRow in this.sampleBo.Sample[i].GetSample_SpectrumRows())
								{
									foreach (var sampleSpectrumAnnotationRow in sampleSpectrumRow.GetSpectrumRows())
									{
										foreach (var sampleAnnotationRow in sampleSpectrumAnnotationRow.GetSpectrumRows())
										{
											sampleAnnotationRow.Delete();
										}
									}
								}
								
								Log.Debug($"ExportSamples Store saveSample RemoveSampleRow {sampleToRemove.Sample_OID}");
								this.sampleBo.Sample.RemoveSampleRow(sampleToRemove);
							}
						}
					}

					// if we remove previously samples, the blobs that doesn't belong anymore to any sample  should be removed
					InplaceBlobber.Instance.RemoveMissingBlobs(this.sampleBo.Sample);
					Log.Debug($"ExportSamples Store saveSample SaveSamples {this.sampleBo?.Sample?.Count}");
					Selratia.BusinessLayer.Samples.SaveSamples(this.sampleBo, ref tran);

					using (CustomPropertiesDO cpDo = new CustomPropertiesDO())
					{
						Log.Debug($"ExportSamples Store saveSample SavePropertyForDefinedRecords {this.propertiesBo.DataSet?.Property?.Count}");
						// Properties are saved with the remaining Sample table and its Sample_OID
						// column, in the same transaction as the samples.
						cpDo.SavePropertyForDefinedRecords(this.propertiesBo.DataSet, this.sampleBo.Sample, this.sampleBo.Sample.Sample_OIDColumn, CustomPropertiesType.STANDARD, ref tran);
					}
				}
			}
			catch (Exception ex)
			{
				// The exception is not rethrown, so the count reached so far is returned and the
				// two-argument Store goes on to commit any transaction that was opened.
				if (!silent)
				{
					Log.Error(ex.Message, ex);
					overrideFatalError(ex);
				}
				else
				{
					Log.Error(ex.Message, ex);
				}
			}

			return countMergeOperationsDueToExistingSamples;
		}

		/// <summary>
		/// Formats RENAME_QUESTION with the current name and passes the suggested name to the
		/// delegate. The returned tuple carries the button, the SaveAnswer flag and the chosen
		/// name.
		/// </summary>
		private static OverrideSaveAnswerRenameTuple MessageBoxResultRename(OverrideCancelAllRenameQuestionSaveAnswer overrideCancelAllRenameQuestionSaveAnswer, string name, string renamedSampleName)
		{
			string question = string.Format(LiteralsResx.RENAME_QUESTION, name);
			return overrideCancelAllRenameQuestionSaveAnswer(question, renamedSampleName);
		}

		/// <summary>
		/// Returns true when either argument is null, because no lookup is possible. Otherwise it
		/// loads the samples with the trimmed name in the folder through SampleDO into a throwaway
		/// SampleBO, and any hit means the name is taken.
		/// </summary>
		private bool IsSampleNameUniqueInFolder(string sampleName, IFolder folder)
		{
			if (folder == null || sampleName == null)
			{
				// we cant evaluate
				return true;
			}

			using (SampleDO sampleDo = new SampleDO())
			{
				SampleBO sampleBO = new SampleBO();
				sampleDo.GetSamplesByNameAndFolder(sampleBO, sampleName.Trim(), folder.OID);
				if (sampleBO.Sample.Count > 0)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Serializes only the sample dataset; properties go through GetCompressedXmlProperties,
		/// and SetCompressedXml reverses both.
		/// </summary>
		public string CompressedXml => this.sampleBo.GetCompressedData();

		public string GetCompressedXmlProperties()
		{
			return this.propertiesBo.GetCompressedXML();
		}

		public string GetXml()
		{
			return this.sampleBo.GetXml();
		}

		/// <summary>
		/// Relations are fixed and the bandpass state filled in before all rows are set to Added,
		/// so a later Store treats every row as new. A null or empty properties string gives an
		/// empty PropertiesBO. HoldFolderInfo and the ignore set are kept.
		/// </summary>
		public void SetCompressedXml(string compressedXml, string compressedPropertiesXml)
		{
			this.sampleBo = new SampleBO(compressedXml);
			this.sampleBo.FixRelations();
			this.sampleBo.GuessBandpassCorrectionStateIfUndefined();

			DataSetHelper.SetAllRowsToAdded(this.sampleBo);

			if (string.IsNullOrEmpty(compressedPropertiesXml))
			{
				this.propertiesBo = new PropertiesBO();
			}
			else
			{
				this.propertiesBo = new PropertiesBO(compressedPropertiesXml);
				DataSetHelper.SetAllRowsToAdded(this.propertiesBo.DataSet);
			}
		}

		/// <summary>
		/// Returns the live dataset that AddSample and Store work on.
		/// </summary>
		public SampleBO SampleBO => this.sampleBo;

		#endregion
	}
}
