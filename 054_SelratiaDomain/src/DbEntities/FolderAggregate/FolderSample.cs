/*
 * Links one sample to one folder by storing both foreign Oids alongside navigation references.
 * SetSample and SetFolder reject null, then assign the navigation first and copy its Oid, so the
 * key and the reference stay in step. Cloning gives the link a new Oid and drops the Folder
 * reference while keeping both Oids. UpdateModificationDate passes straight through to the linked
 * sample.
 */
using System;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.DbEntities.FolderAggregate;

namespace Selratia.Domain.DbEntities.FolderAggregate
{
	public class FolderSample:ModelBase, ICloneableDetailEntity, IDeletable
	{
		#region Fields

		private Guid sampleOid;
		
		private Selratia.Domain.DbEntities.SampleAggregate.AbstractSample sample;

		private Guid folderOid;

		private AbstractFolder folder;

		#endregion

		#region Properties

		/// <summary>
		/// Both Oid properties are written through SetValuePersistent, while the navigation
		/// references are written through SetValue.
		/// </summary>
		[ModelPropertyAttribute (PropertyAlias = "SaOi")]
		public Guid SampleOid {
			get { return sampleOid; }
			set { SetValuePersistent(ref sampleOid, value); }
		}

		#region Navigationproperties

		/// <summary>
		/// Gets and Sets the reference for the Sample.
		/// </summary>
		[ReverseNavigationProperty (PropertyAlias = "Sa")]
		public virtual Selratia.Domain.DbEntities.SampleAggregate.AbstractSample Sample {
			get { return sample; }
			set { SetValue(ref sample, value); }
		}
		#endregion

		[ModelPropertyAttribute(PropertyAlias = "FoOi")]
		public Guid FolderOid
	    {
		    get { return folderOid; }
		    set { SetValuePersistent(ref folderOid, value); }
	    }

		#region Navigationproperties
        /// <summary>
        /// Gets and Sets the reference for the Folder.
        /// </summary>
        [System.Obsolete("Never access the folder through FolderSamples!")]
        [ModelProperty(PropertyAlias = "Fo")]
        public AbstractFolder Folder
        {
            get { return folder; }
            set { SetValue(ref folder, value); }
        }
		#endregion

        #endregion


        /// <summary>
        /// Throws ArgumentException, not ArgumentNullException, for null; on success SampleOid
        /// equals the new sample's Oid.
        /// </summary>
        public void SetSample(Selratia.Domain.DbEntities.SampleAggregate.AbstractSample newAbstractSample)
		{
			if (newAbstractSample == null) 
			{
				throw new ArgumentException("newAbstractSample == null");
			}
			Sample = newAbstractSample;
			SampleOid = newAbstractSample.Oid;
		}

		public void SetFolder(AbstractFolder newAbstractFolder)
		{
			if (newAbstractFolder == null) 
			{
				throw new ArgumentException("newAbstractFolder==null");
			}
            Folder = newAbstractFolder;
			FolderOid = newAbstractFolder.Oid;
		}

		#region Remove

		public void SetTrackingStateToDeleted()
		{
			TrackingState = TrackingState.Deleted;
		}

		/// <summary>
		/// Reads the sample field directly, so Sample must be assigned first (for example via
		/// SetSample); the folder side is not touched.
		/// </summary>
		public void UpdateModificationDate(Selratia.Domain.Interfaces.Biz.AppState.IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider) 
		{
			this.sample.UpdateModificationDate(colibriClaimsPrincipalProvider);
		}

		#endregion

		#region ICloneableEntity

		/// <summary>
		/// FolderOid and SampleOid are kept, so the copy still names the original folder and sample
		/// by key even though the Folder reference is cleared; the Sample reference is kept as
		/// well.
		/// </summary>
		public void CreateNewGuids(bool setTrackingStateAdded)
		{
			Oid = Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid();
			if (setTrackingStateAdded)
				TrackingState = TrackingState.Added;
			Folder = null;
		}

        public void UncoupleItemsForExport()
		{
			// Clear navigation
			Folder = null;
		}

        #endregion
    }
}
