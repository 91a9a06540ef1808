/*
 * Wraps one report-settings row inside a ReportSettingsDS, together with that dataset's links from
 * folders to the settings. Constructors do one of three things: build a fresh row with a new
 * sequential GUID, pick an existing non-deleted row from a supplied dataset, or load the row from
 * storage through ReportSettingsDO by its OID. Edits to Name, ReportDesign and folder links change
 * only the in-memory dataset until Save writes the whole dataset back through ReportSettingsDO.
 * Clone copies name, type, design and shared blob into a new dataset under a new OID, without
 * folder links. The static helpers load settings by folder or by OID.
 */
using System;
using Selratia.Biz.Datasets;
using Selratia.DataLayer;
using System.Data;
using Selratia.Domain.Constants;
using Selratia.Framework;
using Selratia.Biz.Interfaces;

using Enumerable = System.Linq.Enumerable;
namespace Selratia.BusinessObject
{
	public class ReportSettingsImpl
	{
		/// <summary>
		/// Holds the row below plus its Folder_ReportSettings link rows; Save persists this whole
		/// dataset.
		/// </summary>
		public ReportSettingsDS ReportSettingsDs;
		/// <summary>
		/// May be null when a dataset constructor finds no matching row; Blob and Name check for
		/// that, while OID, ReportType and ReportDesign read it directly.
		/// </summary>
		public ReportSettingsDS.ReportSettingsRow ReportSettingsRow;

		// ------------------------------------------------------
		public ReportSettingsImpl(ReportTypeEnum reportType)
		{
			ReportSettingsDs = new ReportSettingsDS();
			// The new row gets a fresh sequential GUID, an empty name and the given type, and null
			// is passed for the last two values.
			ReportSettingsRow = ReportSettingsDs.ReportSettings.AddReportSettingsRow(Framework.SequentialGuids.SequentialGuidCreator.NewGuid(), "", (int)reportType, null, null);
		}
		// ------------------------------------------------------
		public ReportSettingsImpl(Guid folderOid, ReportTypeEnum reportType)
		{
			ReportSettingsDs = new ReportSettingsDS();
			ReportSettingsRow = ReportSettingsDs.ReportSettings.AddReportSettingsRow(Framework.SequentialGuids.SequentialGuidCreator.NewGuid(), "", (int)reportType, null, null);
            // Also links the new settings to the given folder through a separate link row that has
            // its own GUID.
            ReportSettingsDs.Folder_ReportSettings.AddFolder_ReportSettingsRow(Framework.SequentialGuids.SequentialGuidCreator.NewGuid(), folderOid, ReportSettingsRow);
		}

		// ------------------------------------------------------
		public ReportSettingsImpl(ReportSettingsDS reportSettingsDs)
		{
			ReportSettingsDs = reportSettingsDs;
			if (ReportSettingsDs.ReportSettings.Count > 0)
			{
				foreach (ReportSettingsDS.ReportSettingsRow row in reportSettingsDs.ReportSettings.Rows)
				{
					// Takes the first row that is not marked deleted; if every row is deleted,
					// ReportSettingsRow stays null.
					if(row.RowState != DataRowState.Deleted)
					{
						ReportSettingsRow = row;
						return;
					}
				}
			}
		}

		// ------------------------------------------------------
		public ReportSettingsImpl(ReportSettingsDS reportSettingsDs, ReportTypeEnum reportType)
		{
			ReportSettingsDs = reportSettingsDs;
			if (ReportSettingsDs.ReportSettings.Count > 0)
			{
				foreach (ReportSettingsDS.ReportSettingsRow row in reportSettingsDs.ReportSettings.Rows)
				{
					// Same search, but the row must also have the requested report type; a dataset
					// whose only live row has another type leaves ReportSettingsRow null.
					if(row.RowState != DataRowState.Deleted && row.ReportType == (int)reportType)
					{
						ReportSettingsRow = row;
						return;
					}
				}
			}
		}

		// ------------------------------------------------------
		public ReportSettingsImpl(ReportSettingsDS reportSettingsDs, ReportSettingsDS.ReportSettingsRow reportSettingsRow)
		{
			ReportSettingsDs = reportSettingsDs;
			ReportSettingsRow = reportSettingsRow;
		}
		// ------------------------------------------------------
		public ReportSettingsImpl(ReportSettingsDS.ReportSettingsRow reportSettingsRow)
		{
			ReportSettingsDs = new ReportSettingsDS();
			using(ReportSettingsDO reportSettingsDo = new ReportSettingsDO())
			{
				// Only the OID of the passed row is used: the row is reloaded from storage into a
				// new dataset, and FindByReportSettings_OID gives null if storage has no such OID.
				reportSettingsDo.GetReportSettingsByReportSettings(ReportSettingsDs, reportSettingsRow.ReportSettings_OID);
			}

			ReportSettingsRow = ReportSettingsDs.ReportSettings.FindByReportSettings_OID(reportSettingsRow.ReportSettings_OID);
		}

		// ------------------------------------------------------
		public ReportSettingsImpl(Guid reportSettingsOid)
		{
			ReportSettingsDs = new ReportSettingsDS();
			using(ReportSettingsDO reportSettingsDo = new ReportSettingsDO())
			{
				reportSettingsDo.GetReportSettingsByReportSettings(ReportSettingsDs, reportSettingsOid);
			}

			ReportSettingsRow = ReportSettingsDs.ReportSettings.FindByReportSettings_OID(reportSettingsOid);
		}

		// ------------------------------------------------------
		protected ReportSettingsImpl(ReportSettingsImpl reportSettingsImpl)
		{
			// Shares the same dataset and row objects, so changes made through either wrapper are
			// visible to both.
			ReportSettingsDs = reportSettingsImpl.ReportSettingsDs;
			ReportSettingsRow = reportSettingsImpl.ReportSettingsRow;
		}
		// ------------------------------------------------------
		protected ReportSettingsImpl()
		{
		}

		// ------------------------------------------------------
		public ReportSettingsImpl(string compressedString, ReportTypeEnum reportType)
		{
			ReportSettingsDs = new ReportSettingsDS();
			// Same as the type-only constructor, except that compressedString is passed into the
			// new row instead of null.
			ReportSettingsRow = ReportSettingsDs.ReportSettings.AddReportSettingsRow(Framework.SequentialGuids.SequentialGuidCreator.NewGuid(), "", (int)reportType, compressedString, null);
		}

		// ------------------------------------------------------
		public virtual void Save()
		{
			using(ReportSettingsDO rsDo = new ReportSettingsDO())
			{
				// Writes the whole dataset, including folder link rows that were added or deleted
				// in memory.
				rsDo.SaveReportSettings(ReportSettingsDs);
			}
		}
		// ------------------------------------------------------
		public string Blob
		{
			get
			{
				// A missing row and a DBNull column both read as null, so callers need only one
				// null check.
				if (ReportSettingsRow == null) return null;
				if (ReportSettingsRow.IsReportSettingsSharedBlobNull()) return null;
				return ReportSettingsRow.ReportSettingsSharedBlob;
			}
		}
		// ------------------------------------------------------
		public string Name
		{
			get
			{
				// The getter returns an empty name when there is no row; the setter has no such
				// check.
				return ReportSettingsRow != null ? ReportSettingsRow.Name : "";
			}
			set
			{
				ReportSettingsRow.Name = value;
			}
		}
		// ------------------------------------------------------
		public Guid OID
		{
			get
			{
				return ReportSettingsRow.ReportSettings_OID;
			}
		}
		// ------------------------------------------------------
		public ReportTypeEnum ReportType
		{
			get
			{
				return (ReportTypeEnum)ReportSettingsRow.ReportType;
			}
		}
		// ------------------------------------------------------
		public byte[] ReportDesign
		{
			get
			{
				// Typed-row property getters throw on DBNull, so the null test must come first.
				if (ReportSettingsRow.IsReportDesignNull()) return null;
				return ReportSettingsRow.ReportDesign;
			}
			set
			{
				ReportSettingsRow.ReportDesign = value;
			}
		}

		public Func<DateTime?, string> CustomDateTimeToDisplayFunction { get; set; }

		// -------------------------------------------------------------------------------
		public bool IsInJobOrFolder()
		{
			foreach(ReportSettingsDS.Folder_ReportSettingsRow folderReportSettingsRow in ReportSettingsDs.Folder_ReportSettings.Rows)
			{
				// Any live link to this settings OID counts, whatever the folder type, whereas
				// RemoveFromAllFolders looks only at report-template folders.
				if(folderReportSettingsRow.ReportSettings_OID == ReportSettingsRow.ReportSettings_OID && folderReportSettingsRow.RowState != DataRowState.Deleted)
				{
					return true;
				}
			}

			return false;
		}
		// -------------------------------------------------------------------------------
		public void RemoveFromAllFolders()
		{
			foreach(ReportSettingsDS.Folder_ReportSettingsRow folderReportSettingsRow in ReportSettingsDs.Folder_ReportSettings.Rows)
			{
				if(folderReportSettingsRow.RowState != DataRowState.Deleted)
				{
					// Only links to folders that still exist and are report-template folders are
					// deleted; links to other folder types or to missing folders stay. The
					// deletion reaches storage only when Save runs.
					var folder = ColibriBusinessObjectFactory.GetFolderIfExists(folderReportSettingsRow.Folder_OID);
					if(folder != null && folder.FolderType == FolderType.ReportTemplate) folderReportSettingsRow.Delete();
				}
			}
		}
		// -------------------------------------------------------------------------------
		public void AddToFolder(IFolder folder)
		{
			foreach(ReportSettingsDS.Folder_ReportSettingsRow folderReportSettingsRow in ReportSettingsDs.Folder_ReportSettings)
			{
				// Returns without adding when a live link for this folder and these settings
				// already exists, so repeated calls leave a single link.
				if(folderReportSettingsRow.RowState != DataRowState.Deleted && folderReportSettingsRow.Folder_OID == folder.OID && folderReportSettingsRow.ReportSettings_OID == OID)
				{
					return;
				}
			}

            ReportSettingsDs.Folder_ReportSettings.AddFolder_ReportSettingsRow(Framework.SequentialGuids.SequentialGuidCreator.NewGuid(), folder.OID, ReportSettingsRow);
		}

		// -------------------------------------------------------------------------------
        public bool IsNameUniqueInParentFolders()
        {
            foreach (ReportSettingsDS.Folder_ReportSettingsRow folderReportSettingsRow in ReportSettingsDs.Folder_ReportSettings)
            {
                Selratia.Biz.Interfaces.IFolder folder = Selratia.BusinessObject.ColibriBusinessObjectFactory.GetFolderIfExists(folderReportSettingsRow.Folder_OID);
                // Only report-template folders are checked. For each one, all settings in that
                // folder are loaded fresh from storage, and any other OID with the same Name makes
                // the result false. Names are compared with ==, so case matters.
                if (folder != null && folder.FolderType == FolderType.ReportTemplate)
                {
                    ReportSettingsDO reportDataDo = new ReportSettingsDO();
                    ReportSettingsDS ds = new ReportSettingsDS();
                    reportDataDo.GetReportSettingsByFolder(ds, folder.OID);
                    foreach(ReportSettingsDS.ReportSettingsRow row in ds.ReportSettings)
                    {
                        if(row.ReportSettings_OID != OID && row.Name == Name)
                        {
                            return false;
                        }
                    }
                    reportDataDo.Dispose();
                }
            }

            return true;
        }

        // -------------------------------------------------------------------------------
        public void Reload()
        {
            if(ReportSettingsDs != null)
            {
                // Drops the factory's cached copy of this OID before a fresh dataset is read from
                // storage.
                ColibriBusinessObjectFactory.RemoveFromCache(OID);
                ReportSettingsDs = new ReportSettingsDS();
                using(ReportSettingsDO reportSettingsDo = new ReportSettingsDO())
                {
                    reportSettingsDo.GetReportSettingsByReportSettings(ReportSettingsDs, OID);
                }
            }
        }
		// -------------------------------------------------------------------------------
		public virtual ReportSettingsImpl Clone()
		{
			ReportSettingsDS reportSettingsDs = new ReportSettingsDS();

			Guid guid = Framework.SequentialGuids.SequentialGuidCreator.NewGuid();

			// The copy gets a new sequential GUID and no folder links. Design and shared blob are
			// copied below only when they are non-null, because the typed getters would throw on
			// DBNull.
			reportSettingsDs.ReportSettings.AddReportSettingsRow(guid, ReportSettingsRow.Name, ReportSettingsRow.ReportType, null, null);

			ReportSettingsDS.ReportSettingsRow row = reportSettingsDs.ReportSettings.FindByReportSettings_OID(guid);

			if (!ReportSettingsRow.IsReportDesignNull())
			{
				row.ReportDesign = ReportSettingsRow.ReportDesign;
			}

			if (!ReportSettingsRow.IsReportSettingsSharedBlobNull())
			{
				row.ReportSettingsSharedBlob = ReportSettingsRow.ReportSettingsSharedBlob;
			}

			// The single-dataset constructor picks the first live row, which here is the only one,
			// the copy.
			return new ReportSettingsImpl(reportSettingsDs);
		}

		// -------------------------------------------------------------------------------
		public static ReportSettingsDS GetReportSettingsByFolder(Guid folderOid)
		{
			ReportSettingsDS ds = new ReportSettingsDS();
			using(ReportSettingsDO reportSettingsDo = new ReportSettingsDO())
			{
				reportSettingsDo.GetReportSettingsByFolder(ds, folderOid);
			}

			return ds;
		}
		// -------------------------------------------------------------------------------
		public static ReportSettingsImpl GetReportSettings(Guid reportSettingsOid)
		{
			ReportSettingsImpl reportSettings = null;
			// Guid.Empty returns null without a database call, and an OID with no stored row also
			// returns null.
			if (reportSettingsOid != Guid.Empty)
			{
				ReportSettingsBO reportSettingsBo = new ReportSettingsBO();
				using(ReportSettingsDO reportDataDo = new ReportSettingsDO())
				{
					reportDataDo.GetReportSettingsByReportSettings(reportSettingsBo, reportSettingsOid);
				}

				ReportSettingsDS.ReportSettingsRow row = reportSettingsBo.ReportSettings.FindByReportSettings_OID(reportSettingsOid);
				if (row != null)
				{
					// The found row goes to the row constructor, which loads its OID from storage
					// again into a new dataset.
					reportSettings = new ReportSettingsImpl(row);
				}
			}
			return reportSettings;
		}
	}
}
