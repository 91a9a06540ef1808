/*
 * Restores report settings copied by ReportTemplateCopy into a folder. Paste decompresses the
 * settings and images and loads the database copy of each incoming OID to learn which already
 * exist. It asks through callbacks whether to update existing items and how to rename clashing
 * names. Kept rows are relinked to the folder by MoveExistingReportSettings or
 * InsertReportSettings, while rejected rows go through RemoveFromSourceDs. Image data left without
 * a kept setting is dropped, everything is saved, and any exception goes to the fatal-error
 * callback with false returned.
 */
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.DataLayer;
using Selratia.DataLayer.SharedBlob;
using Selratia.Framework.SequentialGuids;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Services;
using Selratia.Services.Compressors;
using System;
using Constants = Selratia.Domain.Constants;

namespace Selratia.DataBrowser.DataBrowserCommands
{
	public class ReportTemplatePaste
	{
		public bool Paste(string dataXml, Guid folderOid, OverrideYesAllYesNoQuestionSaveAnswer overrideYesAllYesNoQuestionSaveAnswer, OverrideCancelAllRenameQuestionSaveAnswer overrideCancelAllRenameQuestion, OverrideFatalError overrideFatalError)
		{
			try
			{
				// The string is expected to be "key|settings" or "key|settings|images". Index 0 is
				// never read, and a string with no separator fails at res[1] and lands in the
				// catch.
				string[] res = dataXml.Split('|');

				ReportSettingsDS targetReportSettingsDs = new ReportSettingsDS();
				ReportSettingsDS sourceReportSettingsDs = StreamCompressor.DeCompressToDataSet<ReportSettingsDS>(res[1]);
				ImageDS imageDs = res.Length == 3
					? StreamCompressor.DeCompressToDataSet<ImageDS>(res[2])
					: new ImageDS();

				// Fills the target with the current database row for each incoming OID. An OID
				// that is not in the database adds nothing, so the lookup at 463 separates updates
				// from inserts.
				for (int i = sourceReportSettingsDs.ReportSettings.Count - 1; i >= 0; i--)
				{
					ReportSettingsDS tempDs = new ReportSettingsDS();
					using (ReportSettingsDO reportSettingsDo = new ReportSettingsDO())
					{
						reportSettingsDo.GetReportSettingsByReportSettings(tempDs, sourceReportSettingsDs.ReportSettings[i].ReportSettings_OID);
					}

					targetReportSettingsDs.Merge(tempDs);
				}

				// These flags hold saved answers across iterations. yesToAll skips the update
				// question, and cancelToAll drops later name clashes without asking.
				bool yesToAll = false;
				bool cancelToAll = false;
				// The loop runs backwards because RemoveFromSourceDs deletes rows, and a deleted
				// Added row leaves the collection. Going down keeps the indices not yet visited
				// valid.
				for (int i = sourceReportSettingsDs.ReportSettings.Count - 1; i >= 0; i--)
				{
					ReportSettingsImpl myReportSettingsBo = new ReportSettingsImpl(sourceReportSettingsDs, sourceReportSettingsDs.ReportSettings[i]);
					myReportSettingsBo.Reload();

					// This Yes default is what an existing item uses when its question is skipped.
					OverrideSaveAnswerTuple overrideYesAllYesNoQuestionSaveAnswerResult = new OverrideSaveAnswerTuple(ButtonAnswerEnum.Yes, yesToAll);
					string renameQuestion = string.Format(Literals.Instance.GetLiteral("RENAME_QUESTION"), sourceReportSettingsDs.ReportSettings[i].Name);
					if (targetReportSettingsDs.ReportSettings.FindByReportSettings_OID(sourceReportSettingsDs.ReportSettings[i].ReportSettings_OID) != null)
					{
						if (!yesToAll)
						{
							var messageBoxText = $"{sourceReportSettingsDs.ReportSettings[i].Name} {LiteralsResx.ALREADY_EXIST_IN_DATABASE}\n\r{LiteralsResx.YOU_WANT_TO_UPDATE_IT}";
							overrideYesAllYesNoQuestionSaveAnswerResult = overrideYesAllYesNoQuestionSaveAnswer(messageBoxText);
							// SaveAnswer is checked whatever button was pressed. Once it is set,
							// later existing items are not asked and proceed with the Yes default.
							if (overrideYesAllYesNoQuestionSaveAnswerResult.SaveAnswer)
							{
								yesToAll = true;
							}
						}

						// Any answer other than Yes drops the item and its folder links from the
						// paste.
						if (overrideYesAllYesNoQuestionSaveAnswerResult.Button != ButtonAnswerEnum.Yes)
						{
							RemoveFromSourceDs(sourceReportSettingsDs, i);
							continue;
						}

						// target exists

						myReportSettingsBo.AddToFolder(ColibriBusinessObjectFactory.GetFolderIfExists(folderOid));

						// A unique name relinks the item at once. Otherwise a cancel saved earlier
						// drops it without asking.
						if (myReportSettingsBo.IsNameUniqueInParentFolders())
						{
							MoveExistingReportSettings(sourceReportSettingsDs, i, targetReportSettingsDs, folderOid);
						}
						else if (cancelToAll)
						{
							RemoveFromSourceDs(sourceReportSettingsDs, i);
						}
						else // question to rename
						{
							bool isDone = false;
							// Asks until the user answers No or supplies a unique name. After a
							// clashing rename the question repeats with the original name, because
							// the row is renamed only on success.
							while (!isDone)
							{
								OverrideSaveAnswerRenameTuple cancelAllRenameQuestionResult = overrideCancelAllRenameQuestion(renameQuestion, sourceReportSettingsDs.ReportSettings[i].Name);

								if (cancelAllRenameQuestionResult.Button == ButtonAnswerEnum.No)
								{
									isDone = true;
									RemoveFromSourceDs(sourceReportSettingsDs, i);

									// A saved cancel makes every later clash in either branch drop
									// silently.
									if (cancelAllRenameQuestionResult.SaveAnswer)
									{
										cancelToAll = true;
									}
								}
								else
								{
									myReportSettingsBo.Name = cancelAllRenameQuestionResult.Renamed;
									if (myReportSettingsBo.IsNameUniqueInParentFolders())
									{
										MoveExistingReportSettings(sourceReportSettingsDs, i, targetReportSettingsDs, folderOid);
										// The row takes the new name after relinking, so the saved
										// row carries the rename.
										sourceReportSettingsDs.ReportSettings[i].Name = cancelAllRenameQuestionResult.Renamed;
										isDone = true;
									}
								}
							}// while (loop)
						}
					}
					else // target does not exists
					{
						// Follows the same flow as the existing-item branch. InsertReportSettings
						// is used here because there is no database row whose links must be
						// detached.
						myReportSettingsBo.AddToFolder(ColibriBusinessObjectFactory.GetFolderIfExists(folderOid));

						if (myReportSettingsBo.IsNameUniqueInParentFolders())
						{
							InsertReportSettings(sourceReportSettingsDs, i, folderOid);
						}
						else if ((cancelToAll))
						{
							RemoveFromSourceDs(sourceReportSettingsDs, i);
						}
						else // question to rename
						{
							bool isDone = false;
							while (!isDone)
							{
								var cancelAllRenameQuestionResult = overrideCancelAllRenameQuestion(renameQuestion, sourceReportSettingsDs.ReportSettings[i].Name);

								if (cancelAllRenameQuestionResult.Button == ButtonAnswerEnum.No) // cancelled
								{
									isDone = true;
									RemoveFromSourceDs(sourceReportSettingsDs, i);

									if (cancelAllRenameQuestionResult.SaveAnswer)
									{
										cancelToAll = true;
									}
								}
								else
								{
									myReportSettingsBo.Name = cancelAllRenameQuestionResult.Renamed;
									if (myReportSettingsBo.IsNameUniqueInParentFolders())
									{
										InsertReportSettings(sourceReportSettingsDs, i, folderOid);
										sourceReportSettingsDs.ReportSettings[i].Name = cancelAllRenameQuestionResult.Renamed;
										isDone = true;
									}
								}
							}// while (loop)
						}
					}
				}

				// Remove all ImageRelations that link to a non-exsisting report spec
				var imageRelationTableToRemoveFrom = imageDs.ImageRelation;
				// Relations whose key finds no source report settings row are deleted, so their
				// images can be recognised below as having no remaining relation.
				for (int i = imageRelationTableToRemoveFrom.Count - 1; i >= 0; i--) // removing must be done in reverse
				{
					if (sourceReportSettingsDs.ReportSettings.FindByReportSettings_OID(imageRelationTableToRemoveFrom[i].Foreign_Key_OID) == null)
					{
						imageRelationTableToRemoveFrom[i].Delete();
					}
				}

				//Remove all Image's that isn't or no longer connected
				var imageTableToRemoveFrom = imageDs.Image;
				for (int i = imageTableToRemoveFrom.Count - 1; i >= 0; i--) // removing must be done in reverse
				{
					// isConnected stays true only when no non-deleted relation refers to the
					// image, and such images are deleted. For example, an image whose only
					// relation was deleted at 573 is removed here.
					bool isConnected = true;
					foreach (var imageRelation in imageDs.ImageRelation)
					{
						if (imageRelation.RowState != System.Data.DataRowState.Deleted && imageRelation.Image_OID == imageDs.Image[i].Image_OID)
						{
							isConnected = false;
						}
					}

					if (isConnected)
					{
						imageTableToRemoveFrom[i].Delete();
					}
				}

				// Store
				using (ReportSettingsDO reportSettingDo = new ReportSettingsDO())
				{
					// The target, holding the deleted folder links of existing rows, is saved
					// before the source with its kept rows and new links.
					reportSettingDo.SaveReportSettings(targetReportSettingsDs);
					reportSettingDo.SaveReportSettings(sourceReportSettingsDs);
				}

				// Images are saved last, after both report settings datasets.
				var imageDo = new ImageDO();
				imageDo.SaveImages(imageDs);
				imageDo.Dispose();

				return true;
			}
			catch (Exception ex)
			{
				overrideFatalError.Invoke(ex);
			}

			return false;
		}

		/// <summary>
		/// Removes the incoming row's copied folder links. On the database row it deletes links to
		/// report template folders and to folders that no longer exist, keeping other links.
		/// Finally it adds one new link to folderOid under a fresh sequential GUID.
		/// </summary>
		private void MoveExistingReportSettings(ReportSettingsDS sourceReportSettingsDs, int reportSettingsIndex,
			ReportSettingsDS targetReportSettingsDs, Guid folderOid)
		{
			foreach (var folderReportSettings in sourceReportSettingsDs.ReportSettings[reportSettingsIndex].GetFolder_ReportSettingsRows())
			{
				IFolder folderBo = ColibriBusinessObjectFactory.GetFolderIfExists(folderReportSettings.Folder_OID);
				// AcceptChanges first makes the link Unchanged, so Delete marks it Deleted and a
				// save issues a delete. Without it, a link still in the Added state would only be
				// detached.
				if (folderBo != null && folderBo.FolderType == Constants.FolderType.ReportTemplate)
				{
					// This is a move
					folderReportSettings.AcceptChanges();
					folderReportSettings.Delete();
				}
				else
				{
					// This is also a move
					folderReportSettings.Delete();
				}
			}
			foreach (var folderReportSettings in targetReportSettingsDs.ReportSettings.FindByReportSettings_OID(sourceReportSettingsDs.ReportSettings[reportSettingsIndex].ReportSettings_OID).GetFolder_ReportSettingsRows())
			{
				IFolder folderBo = ColibriBusinessObjectFactory.GetFolderIfExists(folderReportSettings.Folder_OID);
				if (folderBo == null)
				{
					// A link to a folder that GetFolderIfExists no longer finds is deleted.
					folderReportSettings.Delete();
				}
				else if (folderBo.FolderType == Constants.FolderType.ReportTemplate) // move from the same (Direct) folder and save without new delete and insert structure
				{
					folderReportSettings.AcceptChanges();
					folderReportSettings.Delete();
				}
			}

			// The new link is added to the source dataset, so it is saved together with the source
			// row at 600.
			sourceReportSettingsDs.Folder_ReportSettings.AddFolder_ReportSettingsRow(
				SequentialGuidCreator.NewGuid(), folderOid, sourceReportSettingsDs.ReportSettings[reportSettingsIndex]);
		}

		/// <summary>
		/// Performs the source-side half of MoveExistingReportSettings: it deletes the copied
		/// folder links and adds one new link to folderOid. It does not touch the target.
		/// </summary>
		private void InsertReportSettings(ReportSettingsDS sourceReportSettingsDs, int index, Guid folderOid)
		{
			foreach (var folder_ReportSettingsRow in sourceReportSettingsDs.ReportSettings[index].GetFolder_ReportSettingsRows())
			{
				IFolder myBo = ColibriBusinessObjectFactory.GetFolderIfExists(folder_ReportSettingsRow.Folder_OID);
				if (myBo != null && myBo.FolderType == Constants.FolderType.ReportTemplate)
				{
					// This is a move, use new data from the new target
					folder_ReportSettingsRow.AcceptChanges();
					folder_ReportSettingsRow.Delete();
				}
				else
				{
					// This is also a move, overwrites data in target
					folder_ReportSettingsRow.Delete();
				}
			}

			sourceReportSettingsDs.Folder_ReportSettings.AddFolder_ReportSettingsRow(
				SequentialGuidCreator.NewGuid(), folderOid, sourceReportSettingsDs.ReportSettings[index]);
		}
		/**
		 * Removes a row in the dataset taking care of the connecting FolderReportSettings
		 */

		private void RemoveFromSourceDs(ReportSettingsDS sourceReportSettingsDs, int index)
		{
			// Deletes the row's folder links before the row itself, so a dropped item leaves no
			// link behind to be saved.
			foreach (var folder_ReportSettingsRow in sourceReportSettingsDs.ReportSettings[index].GetFolder_ReportSettingsRows())
			{
				folder_ReportSettingsRow.Delete();
			}
			sourceReportSettingsDs.ReportSettings[index].Delete();
		}
	}
}
