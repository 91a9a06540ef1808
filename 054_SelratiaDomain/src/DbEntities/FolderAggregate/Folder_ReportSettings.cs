/*
 * Links a folder to a report settings record by storing both Oids and their navigation references.
 * The setters copy the reference and then its Oid without a null check, so they expect a non-null
 * argument. Cloning gives the link a new Oid and clears the folder reference. It keeps FolderOid,
 * ReportSettingsOid and the ReportSettings reference. Export uncoupling clears only the folder
 * reference.
 */
using System;
using Selratia.Domain.DbEntities.Reporting;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.FolderAggregate
{
	public class Folder_ReportSettings : ModelBase, ICloneableDetailEntity
	{
		#region Fields

		private Guid folderOid;
        private Guid reportSettingsOid;

        private AbstractFolder abstractFolder;
		private ReportSettings reportSettings;
		#endregion
		#region Properties
		[ModelPropertyAttribute(PropertyAlias = "FoOi")]
		public Guid FolderOid {
			get { return folderOid; }
			set { SetValuePersistent(ref folderOid, value); }
		}
		[ModelPropertyAttribute(PropertyAlias = "ReSeOi")]
		public Guid ReportSettingsOid {
			get { return reportSettingsOid; }
			set { SetValuePersistent(ref reportSettingsOid, value); }
		}

		#region Navigationproperties
		/// <summary>
		/// Gets and Sets the reference for the Folder.
		/// </summary>
        [ReverseNavigationProperty(PropertyAlias = "Fo")]
        public virtual AbstractFolder AbstractFolder {
			get { return abstractFolder; }
			set { SetValue(ref abstractFolder, value); }
		}

		/// <summary>
		/// Gets and Sets the reference for the report settings.
		/// </summary>
		[ReverseNavigationProperty(PropertyAlias = "ReSe")]
		public virtual ReportSettings ReportSettings {
			get { return reportSettings; }
			set { SetValue(ref reportSettings, value); }
		}
		#endregion
		#endregion

		#region Methods
		/// <summary>
		/// Expects a non-null argument: the reference is assigned first, so passing null would
		/// clear ReportSettings and then throw when Oid is read.
		/// </summary>
		public void SetReportSettings(ReportSettings newReportSettings)
		{
            ReportSettings = newReportSettings;
			ReportSettingsOid = newReportSettings.Oid;
		}

		public void SetFolder(AbstractFolder newAbstractFolder)
		{
			AbstractFolder = newAbstractFolder;
			FolderOid = newAbstractFolder.Oid;
		}

		#region ICloneableEntity
		/// <summary>
		/// The folder reference is cleared before the tracking state changes; FolderOid still names
		/// the original folder.
		/// </summary>
		public void CreateNewGuids(bool setTrackingStateAdded)
		{
			Oid = Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid();
            this.AbstractFolder = null;
            if (setTrackingStateAdded)
				this.TrackingState = TrackingState.Added;
		}
        public void UncoupleItemsForExport()
		{
			// Clear navigation
			this.AbstractFolder = null;
		}
		# endregion
		#endregion
	}
}
