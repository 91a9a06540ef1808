/*
 * Caches can configuration datasets loaded through TintingDO. These are all cans, one selected
 * can, and the local can defaults kept as an XML file in the configuration folder. The all-cans
 * cache reloads when the static LastDispenserConfigChangeDateTime is later than its last load. The
 * local defaults can be copied or merged into a can row, either the label settings, the display
 * settings or both. SaveCanConfig writes the cached datasets back and keeps Folder_CanData in line
 * with each changed can's DefaultFolder_OID. SaveCanDataBinders merges a binder list into the
 * repository's CanData entity instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Selratia.Biz.Datasets;
using Selratia.DataLayer;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.ColibriPaths;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.WinForms.Interfaces.Services;
using log4net;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Data.Tinting
{
	public class Cans : IDisposable
	{
		private static readonly ILog Log = LogManager.GetLogger(typeof(Cans));

		protected readonly TintingDO TintDo = new TintingDO();

		/// <summary>
		/// Time of the last AllCans load. It starts at DateTime.MinValue, but the null dataset
		/// forces the first load anyway.
		/// </summary>
		private DateTime lastConsideredUpdate;
		private TintingDS tintDsWithAllCans;
		private TintingDS tintDsWithTheCan;
		private TintingDS tintDsWithTheLocalCanDefaults;
		private readonly ICanDataRepository canDataRepository;

		public static readonly string LocalCanDefaultsFileName = ColibriPathProvider.Paths.ConfigurationPath + "\\LocalCanDefaultsData.config";
		/// <summary>
		/// Static and shared by every instance. Setting it later than an instance's last load makes
		/// that instance's next AllCans read reload.
		/// </summary>
		private static DateTime lastConfigChangeDateTime = DateTime.Now;

		/// <summary>
		/// Static event raised with null sender and null arguments after each dataset saved by
		/// SaveCanConfig.
		/// </summary>
		public static event EventHandler CanConfigChangedHandler;

		public Cans()
		{
			canDataRepository = ServiceLocator.ObjectFactory.Create<ICanDataRepository>();
		}

		#region IDisposable Members

		public void Dispose()
		{
			if (TintDo != null)
			{
				TintDo.Dispose();
			}
		}

		#endregion

		public static DateTime LastDispenserConfigChangeDateTime
		{
			get => lastConfigChangeDateTime;
			set
			{
				if (!value.Equals(lastConfigChangeDateTime))
				{
					lastConfigChangeDateTime = value;
				}
			}
		}


		public TintingDS.CanDataDataTable AllCans
		{
			get
			{
				// Example: loaded at 10:00, then the change time is set to 10:05. The next read
				// replaces the cached dataset, and rows from the earlier read, with any unsaved
				// edits, are no longer returned.
				if ((tintDsWithAllCans == null) || (lastConsideredUpdate.Ticks < LastDispenserConfigChangeDateTime.Ticks))
				{
					tintDsWithAllCans = new TintingDS();
					TintDo.GetAllCanData(tintDsWithAllCans);
					lastConsideredUpdate = DateTime.Now;
				}
				return tintDsWithAllCans.CanData;
			}
		}


		public TintingDS.CanDataRow TheCan
		{
			get
			{
				// Null until SetTheCan has loaded a row.
				if (tintDsWithTheCan == null || tintDsWithTheCan.CanData.Count < 1)
				{
					return null;
				}
				return tintDsWithTheCan.CanData[0];
			}
		}

		/// <summary>
		/// Replaces the cached can on every call. It returns true only when exactly one row was
		/// found; with none, TheCan becomes null.
		/// </summary>
		public bool SetTheCan(Guid canDataOid)
		{
			tintDsWithTheCan = new TintingDS();
			TintDo.GetCanDataByOid(tintDsWithTheCan, canDataOid);
			return tintDsWithTheCan.CanData.Count == 1;
		}


		/// <summary>
		/// Appends a row with a new sequential id and fixed values to the given table and returns
		/// it. Result and binder references are set to null afterwards.
		/// </summary>
		public TintingDS.CanDataRow AddFixDefaultDataCan(TintingDS.CanDataDataTable canTableToBeExtended)
		{
			// Add Logical DefaultCan
			Guid id = SequentialGuidCreator.NewGuid();
			var canRow = canTableToBeExtended.AddCanDataRow(id, 1,
				string.Empty, 0, 10, 10, Guid.Empty, "", Guid.Empty, Guid.Empty, "",
				string.Empty, 0, 0, 0, true, 3,
				2, 1/*metric_g*/, 0, true, true, true,
				3, 0, 3,
				3, 3,
				0, Guid.Empty, "", true, true, false, Guid.Empty);
			canRow.SetResult_OIDNull();
			canRow.SetBinder_OIDNull();
			return canRow;
		}


		public TintingDS.CanDataRow LocalCanDefaults
		{
			get
			{
				// When no row is cached, the defaults are read from the file. If the file gives no
				// row, the fixed default row is added in memory only and reaches the disk only
				// through SaveLocalCanDefaults.
				if (tintDsWithTheLocalCanDefaults == null || tintDsWithTheLocalCanDefaults.CanData.Count < 1)
				{
					LoadLocalCanDefaults();

					if (tintDsWithTheLocalCanDefaults == null || tintDsWithTheLocalCanDefaults.CanData.Count < 1)
					{
						var ret = AddFixDefaultDataCan(tintDsWithTheLocalCanDefaults.CanData);
						// The added row must be the first row, because later reads return
						// CanData[0].
						if (ret != tintDsWithTheLocalCanDefaults.CanData[0])
						{
							Log.Error("LocalCanDefaults AddDefaultDataCan didn't work as expected!");
							throw new ApplicationException("LocalCanDefaults AddDefaultDataCan didn't work as expected!");
						}
						return ret;
					}
				}
				return tintDsWithTheLocalCanDefaults.CanData[0];
			}
		}

		/// <summary>
		/// Always replaces the cached dataset. A missing file leaves it empty and logs a warning.
		/// </summary>
		private void LoadLocalCanDefaults()
		{
			Log.Info(">LoadLocalCanDefaults");
			tintDsWithTheLocalCanDefaults = new TintingDS();

			if (File.Exists(LocalCanDefaultsFileName))
			{
				tintDsWithTheLocalCanDefaults.ReadXml(LocalCanDefaultsFileName);
			}
			else
			{
				Log.Warn("LoadLocalCanDefaults file doesn't exist! " + LocalCanDefaultsFileName + "\nNo default data yet");
			}

			Log.Debug("<LoadLocalCanDefaults");
		}


		/// <summary>
		/// Needs the defaults dataset to exist, as after reading LocalCanDefaults. The folder is
		/// created before writing, and file permissions are set after the file exists.
		/// </summary>
		public void SaveLocalCanDefaults()
		{
			Log.Info(">SaveLocalCanDefaults");
			IFileService fileIoService = ServiceLocator.ObjectFactory.Create<IFileService>();

			fileIoService.CreateDirectoryWithFullPermissionToEverybody(ColibriPathProvider.Paths.ConfigurationPath);

			tintDsWithTheLocalCanDefaults.WriteXml(LocalCanDefaultsFileName);

			fileIoService.GiveFullPermissionToEverybody(LocalCanDefaultsFileName);
			Log.Debug("<SaveLocalCanDefaults");
		}


		/// <summary>
		/// Depends on the file existing, not on the cache. It copies the label count, additional
		/// label count and auto-print flag, and returns false without touching the row when there
		/// is no file.
		/// </summary>
		public bool CopyLocalCanLabelDefaultsIntoCan(TintingDS.CanDataRow canToBeUpdated)
		{
			if (File.Exists(LocalCanDefaultsFileName))
			{
				TintingDS.CanDataRow defaultCan = LocalCanDefaults;

				canToBeUpdated.NumberOfLabelsPerCan = defaultCan.NumberOfLabelsPerCan;
				canToBeUpdated.NumberOfAdditionalLabels = defaultCan.NumberOfAdditionalLabels;
				canToBeUpdated.LabelAutoPrint = defaultCan.LabelAutoPrint;
				return true;
			}
			Log.Warn("CopyLocalCanDefaultsIntoCan we don't have any defaults on the disk yet!");
			return false;
		}


		/// <summary>
		/// Copies the decimal places and show-amount and show-percentage settings, and returns
		/// false when there is no file.
		/// </summary>
		public bool CopyLocalCanDisplayDefaultsIntoCan(TintingDS.CanDataRow canToBeUpdated)
		{
			if (File.Exists(LocalCanDefaultsFileName))
			{
				TintingDS.CanDataRow defaultCan = LocalCanDefaults;
				canToBeUpdated.NumberOfDecimals = defaultCan.NumberOfDecimals;
				canToBeUpdated.NumberOfDecimalsPercent = defaultCan.NumberOfDecimalsPercent;

				canToBeUpdated.ShowTotalAmountEnum = defaultCan.ShowTotalAmountEnum;
				canToBeUpdated.ShowDispenseAmountEnum = defaultCan.ShowDispenseAmountEnum;
				canToBeUpdated.ShowPrefilledAmountEnum = defaultCan.ShowPrefilledAmountEnum;

				canToBeUpdated.ShowTotalPercentageEnum = defaultCan.ShowTotalPercentageEnum;
				canToBeUpdated.ShowPrefilledPercentageEnum = defaultCan.ShowPrefilledPercentageEnum;
				return true;
			}
			Log.Warn("CopyLocalCanDefaultsIntoCan we don't have any defaults on the disk yet!");
			return false;
		}

		public bool CopyLocalCanDefaultsIntoCan(TintingDS.CanDataRow canToBeUpdated)
		{
			if (File.Exists(LocalCanDefaultsFileName))
			{
				// Loads the defaults first. Each helper checks the file again and then copies its
				// part.
				var temp = LocalCanDefaults;

				CopyLocalCanLabelDefaultsIntoCan(canToBeUpdated);
				CopyLocalCanDisplayDefaultsIntoCan(canToBeUpdated);
				return true;
			}
			Log.Warn("CopyLocalCanDefaultsIntoCan we don't have any defaults on the disk yet!");
			return false;
		}


		public bool MergeLocalCanDefaultsIntoCan(TintingDS.CanDataRow canToBeUpdated)
		{
			if (File.Exists(LocalCanDefaultsFileName))
			{
				// Invoke LocalCanDefaults to have the needed local defaults in memory
				var temp = LocalCanDefaults;

				// Only the parts whose Use flags are set on the target are copied. True is
				// returned whenever the file exists, even if neither flag is set.
				if (canToBeUpdated.UseLocalLabelDefaults)
				{
					CopyLocalCanLabelDefaultsIntoCan(canToBeUpdated);
				}

				if (canToBeUpdated.UseLocalDisplayDefaults)
				{
					CopyLocalCanDisplayDefaultsIntoCan(canToBeUpdated);
				}

				return true;
			}
			Log.Warn("CopyLocalCanDefaultsIntoCan we don't have any defaults on the disk yet!");
			return false;
		}


		/// <summary>
		/// Saves each cached dataset that has been loaded; when both are loaded, the event is
		/// raised twice. The local defaults are not saved here.
		/// </summary>
		public void SaveCanConfig()
		{
			if (tintDsWithAllCans != null)
			{
				SaveCanData(tintDsWithAllCans);
				if (CanConfigChangedHandler != null)
				{
					CanConfigChangedHandler(null, null);
				}
			}
			if (tintDsWithTheCan != null)
			{
				SaveCanData(tintDsWithTheCan);
				if (CanConfigChangedHandler != null)
				{
					CanConfigChangedHandler(null, null);
				}
			}
		}


		/// <summary>
		/// Before persisting, every added or modified can row gets its folder link matched to
		/// DefaultFolder_OID. A null folder deletes the existing link, a missing link is added with
		/// a new id, and otherwise the link's folder is updated.
		/// </summary>
		public void SaveCanData(TintingDS tintingDs)
		{
			//set defaultCanFolder tables (where CanRow has been changed it must know the defaultFolder)

			foreach (TintingDS.CanDataRow cRow in tintingDs.CanData)
			{
				// only if local copy data was changed
				if (cRow.RowState == System.Data.DataRowState.Modified || cRow.RowState == System.Data.DataRowState.Added)
				{
					// find the one to be updated
					TintingDS.Folder_CanDataRow defaultCanFolderRowToBeChanged = null;
					foreach (TintingDS.Folder_CanDataRow scRow in tintingDs.Folder_CanData)
					{
						// Deleted rows are skipped, because reading their columns throws
						// DeletedRowInaccessibleException.
						if (scRow.RowState == System.Data.DataRowState.Deleted)
						{
							continue;
						}

						if (scRow.CanData_OID == cRow.CanData_OID)
						{
							defaultCanFolderRowToBeChanged = scRow;
							break;
						}
					}

					if (cRow.IsDefaultFolder_OIDNull())
					{
						if (defaultCanFolderRowToBeChanged != null)
						{
							defaultCanFolderRowToBeChanged.Delete();
						}
					}
					else if (defaultCanFolderRowToBeChanged == null)
					{
						tintingDs.Folder_CanData.AddFolder_CanDataRow(SequentialGuidCreator.NewGuid(), cRow.DefaultFolder_OID, cRow);
					}
					else
					{
						defaultCanFolderRowToBeChanged.Folder_OID = cRow.DefaultFolder_OID;
					}
				}
			}

			TintDo.SaveCanData(tintingDs);
		}
		
		public void SaveCanDataBinders(Guid canDataOid, List<CanData_Binder> canDataBinders)
		{
			// An unknown id leaves everything unchanged.
			CanData canData  = canDataRepository.GetSingle(canDataOid, CancellationToken.None);

			if (canData != null)
			{
				for (int i = canData.CanDataBinder.Count-1; i >= 0; i--)
				{
					CanData_Binder dataDataBinder = canData.CanDataBinder[i];
					
					// Existing binders are matched by Oid. A match copies binder, amounts and
					// capacity, and a binder absent from the list is marked Deleted.
					// SingleOrDefault throws if the list holds the same Oid twice.
					CanData_Binder binderWithHighestToningValue = canDataBinders.SingleOrDefault(cdb => cdb.Oid == dataDataBinder.Oid);
						
					if (binderWithHighestToningValue != null)
					{
						dataDataBinder.BinderOid = binderWithHighestToningValue.BinderOid;
						dataDataBinder.CanDataOid = canDataOid;
						dataDataBinder.PrefilledAmount = binderWithHighestToningValue.PrefilledAmount;
						dataDataBinder.NominalAmount = binderWithHighestToningValue.NominalAmount;
						dataDataBinder.Capacity = binderWithHighestToningValue.Capacity;
					}
					else
					{
						dataDataBinder.TrackingState = TrackingState.Deleted;
						dataDataBinder.Binder = null;
					}
					
				}

				foreach (CanData_Binder newCanDataBinder in canDataBinders)
				{
					CanData_Binder localBinderData = canData.CanDataBinder.SingleOrDefault(cdb => cdb.Oid == newCanDataBinder.Oid);

					// Incoming binders not yet on the entity are added with navigation properties
					// cleared, the can's id set and the state Added, then the whole entity is
					// saved.
					if(localBinderData == null)
					{
						newCanDataBinder.CanData = null;
						newCanDataBinder.Binder = null;
						newCanDataBinder.CanDataOid = canDataOid;
						newCanDataBinder.TrackingState = TrackingState.Added;
						canData.AddCanDataBinder(newCanDataBinder);
					}
				}
				canDataRepository.Save(canData, CancellationToken.None);
			}
		}
	}
}
