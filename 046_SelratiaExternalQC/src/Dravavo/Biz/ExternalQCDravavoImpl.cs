/*
 * Holds screen state for an external QC lookup: a loading flag and an error message that raise
 * change notifications, plus observable job and standard collections. GetDBJobs searches jobs by
 * their JobDocumentKey custom property, then keeps only non-template jobs that depend on a given
 * standard. Identity, saving and row state throw NotSupportedException, so this object is never
 * persisted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Domain;
using Selratia.ExternalQC.Dravavo.Adapter;
using Selratia.Framework.Collections;

namespace Selratia.ExternalQC.Dravavo.Biz
{
	public class ExternalQCDravavoImpl : BOImpl
	{
		#region fields

		private bool loading;
		private string errorMessage;
		ObservableCollectionSafe<JobImpl> jobs = new ObservableCollectionSafe<JobImpl>();
		ObservableCollectionSafe<AvailableStandard> standards = new ObservableCollectionSafe<AvailableStandard>();

		#endregion

		#region constructors

		public ExternalQCDravavoImpl() { }

		#endregion

		#region properties

		public bool Loading
		{
			get { return loading; }
			set
			{
				// Notifies only on a real change, so setting the same value twice raises Changed
				// once.
				if (loading != value)
				{
					loading = value;
					Changed("Loading");
				}
			}
		}

		public string ErrorMessage
		{
			get { return errorMessage; }
			set
			{
				// Unlike Loading, this always notifies, even when the value is unchanged.
				errorMessage = value;
				Changed("ErrorMessage");
			}
		}

		public ObservableCollectionSafe<JobImpl> Jobs { get => jobs; }
		public ObservableCollectionSafe<AvailableStandard> Standards { get => standards; }

		#endregion

		#region methods

		#region Lesen der DB-Jobs

		public List<IJob> GetDBJobs(string documentKey, Guid referencedStandardOID)
		{
			var filter = ColibriBusinessObjectFactory.CreateJobSearchItemList();

			// Wir erstellen das Filter gleich mit der MDE DocumentKey
			var cpenum = ColibriBusinessObjectFactory.GetCustomPropertyTypeEnumForJob();
			// Numbers the added filter rows from 0; each custom property type whose ID is
			// JobDocumentKey adds one row carrying documentKey.
			short id = 0;
			while (cpenum.MoveNext())
			{
				var current = cpenum.Current;
				if (current.ID == "JobDocumentKey")
				{
					filter.GetJobSearchDS().CustomProperties.AddCustomPropertiesRow(id, current.ID, documentKey);
					id++;
				}
			}

			// filtern mit allen Bedingungen
			filter.Search(false, false, false, true);

			var jobs = new List<IJob>();
			foreach (Selratia.Biz.Datasets.JobSearchDS.SearchResultRow row in filter.GetJobSearchDS().SearchResult)
			{
				var job = ColibriBusinessObjectFactory.GetJobIfExists(row.Folder_OID);
				// Missing jobs and templates are skipped; the break below keeps a job from being
				// added twice when it lists the standard more than once.
				if (job != null && !job.IsTemplate)
				{
					foreach (var standard in job.DependentStandardList)
					{
						if (referencedStandardOID == standard.OID)
						{
							jobs.Add(job);
							break;
						}
					}
				}
			}
			return jobs;
		}

		#endregion

		#region definitionen von unimplemented members

		/// <summary>
		/// Callers must not read OID, RowState or call Save on this object.
		/// </summary>
		public override System.Guid OID
		{
			get
			{
				throw new NotSupportedException();
			}
		}

		public override bool Save()
		{
			throw new NotSupportedException();
		}

		public override DataRowState RowState
		{
			get
			{
				throw new NotSupportedException();
			}
		}

		#endregion

		#endregion
	}
}
