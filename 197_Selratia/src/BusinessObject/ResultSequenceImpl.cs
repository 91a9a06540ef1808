/*
 * Wraps one sequence row of a result (found by the owning result's OID plus a sequence number) and
 * exposes its fields, its linked physical sample, its lazily loaded parameter blobs and its custom
 * properties. Pass/fail checks go through GetPassed: it builds a key, looks it up in a three-block
 * cache, and on a miss builds a colour difference between the dependent standard and the physical
 * sample and asks the limit to judge it. The physical sample is held in a field, but every access
 * re-checks it against the OID stored in the row. Samples removed with delete are queued and only
 * deleted when SaveChildren runs. Save stamps the row, saves the result, then drops the cached
 * objects so they load fresh next time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Temporary;
using Selratia.BusinessLayer;
using Selratia.Colorimetry;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.QcJobBlob;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;
using SampleRow = Selratia.Domain.DbEntities.SampleAggregate.SampleBlob.BlobSampleDS.BlobRow;
using QcJobRow = Selratia.Domain.DbEntities.JobAggregate.QcJobBlob.BlobQCJobDS.BlobRow;
using Selratia.DataLayer.SharedBlob;
using System.Linq;

namespace Selratia.BusinessObject
{
	/// <summary>
	/// The object has no identity of its own: OID is the owning result's OID, and the sequence
	/// number tells the sequences of one result apart.
	/// </summary>
	internal class ResultSequenceImpl : BOImpl, IResultSequence, ICustomPropertyContainer, IBO
	{
		/// <summary>
		/// Together with the result's OID this is the key for every ResultRow lookup, and it never
		/// changes after construction.
		/// </summary>
		private readonly int sequence;

		private readonly ResultImpl result;

		/// <summary>
		/// Can go stale; CheckPhysicalSampleIsUpToDate clears it when the row no longer links this
		/// sample's OID.
		/// </summary>
		private ISample physicalSample;
		/// <summary>
		/// Kept only in memory and handed to every colour difference built by GetColorDifference.
		/// </summary>
		private ISample fulltoneSample;

		private ICustomPropertyContainer properties;

		/// <summary>
		/// Filled by RemovePhysicalSample(true); SaveChildren deletes these samples and then resets
		/// the list to null.
		/// </summary>
		private List<ISample> deletedPhysicalSamples;

		private CalculationParametersBO calculationParameters;

		private FormulationParametersBO formulationParameters;

		private CombinatoricsParametersBO combinatoricsParameters;

		private ExpertSystemParametersBO expertSystemParameters;

		private IColorantSet colorantSet;

		/// <summary>
		/// Up to 3 × 100 entries are held. When the freshest block is full, the oldest block is
		/// reused and cleared, so entries drop out 100 at a time rather than one by one.
		/// </summary>
		private const int NrCacheBlocks = 3;
		private const int MaxSizePerBlock = 100;
		/// <summary>
		/// Index of the block that receives new entries; it moves backwards, e.g. 0 → 2 → 1 → 0.
		/// </summary>
		private int freshestBlockIndex = 0;

		private readonly Dictionary<string, IPassed>[] passedCache =
			new Dictionary<string, IPassed>[NrCacheBlocks] {
				new Dictionary<string, IPassed>(MaxSizePerBlock),
				new Dictionary<string, IPassed>(MaxSizePerBlock),
				new Dictionary<string, IPassed>(MaxSizePerBlock)
			};

		/// <summary>
		/// The row only supplies the sequence number; the row itself is not stored and is looked up
		/// again on each use.
		/// </summary>
		public ResultSequenceImpl(ResultImpl result, ResultDS.ResultRow resultRow)
		{
			if (result == null)
			{
				throw new ApplicationException("Cannot instantiate ResultSequence with null Result");
			}

			this.result = result;
			sequence = resultRow.Sequence;
		}

		/// <summary>
		/// When a sample is given, the row's Physical_Sample_OID is overwritten to match it, so the
		/// field and the row agree from the start.
		/// </summary>
		public ResultSequenceImpl(ResultImpl result, ResultDS.ResultRow resultRow, ISample physicalSample)
		{
			if (result == null)
			{
				throw new ApplicationException("Cannot instantiate ResultSequence with null Result");
			}

			this.result = result;
			sequence = resultRow.Sequence;

			this.physicalSample = physicalSample;
			if ((physicalSample != null))
			{
				if ((resultRow.Physical_Sample_OID != ((IBO)physicalSample).OID))
				{
					resultRow.Physical_Sample_OID = ((IBO)physicalSample).OID;
				}

				// Registering the sample lets a later BOPool.GetSample with the same OID resolve
				// to it.
				BOPool.PutSample(physicalSample);
			}
		}

		public IBOPool BOPool
		{
			get
			{
				return result.BOPool;
			}
		}

		public override bool IsNew
		{
			get { return result.IsNew; }
		}

		public override DataRowState RowState
		{
			get { return ResultRow.RowState; }
		}

		public IResultSequence Swapped
		{
			get { return result.Swapped; }
		}

		protected ResultBO ResultBO
		{
			get
			{
				return result.ResultBO;
			}
		}

		public PropertiesDS PropertiesDS
		{
			get { return Properties.PropertiesDS; }
		}

		public ICustomPropertyContainer Properties
		{
			get
			{
				// Created on first access and keyed by the result OID plus the sequence. Save and
				// Reload set it back to null, so the next access builds a new container.
				return properties ?? (properties = new CustomPropertyContainerImpl(CustomPropertiesType.RESULTSEQUENCE, OID, sequence));
			}
		}

		public void CopyProperties(Guid newGuid)
		{
			Properties.CopyProperties(newGuid);
		}

		public ICustomPropertyContainer CloneProperties(Guid newGuid)
		{
			return Properties.CloneProperties(newGuid);
		}

		public void SaveProperties()
		{
			Properties.SaveProperties();
		}

		public ResultDS.ResultRow ResultRow
		{
			// Looked up on every access, so it always reflects the current row in the result
			// dataset; it is null when no row with this OID and sequence exists.
			get { return ResultBO.Result.FindByResult_OIDSequence(result.OID, sequence); }
		}

		public IUser User
		{
			get
			{
				if ((ResultRow == null))
				{
					return null;
				}

				// The row stores a user name, which is resolved to an OID here; an empty Guid
				// means no match and gives null. A new UserImpl is built on each call.
				Guid userGuid = SelratiaPersistenceManager.Instance.GetSelratiaUserOIDByUserName(ResultRow.ColibriUser);
				if ((userGuid == Guid.Empty))
				{
					return null;
				}

				return new UserImpl(userGuid);
			}
		}

		public DateTime Date
		{
			get
			{
				if ((ResultRow == null) || ResultRow.IsModificationDateNull())
				{
					// A missing row or a null date both read as DateTime.MinValue.
					return DateTime.MinValue;
				}

				return ResultRow.ModificationDate;
			}
		}

		public string Memo
		{
			get
			{
				if ((ResultRow == null) || ResultRow.IsMemoNull())
				{
					return "";
				}

				return ResultRow.Memo;
			}
			set
			{
				// The getter turns a DB null into "", while the setter needs an existing row and
				// stores null as a DB null.
				if ((value == null))
				{
					ResultRow.SetMemoNull();
				}
				else
				{
					ResultRow.Memo = value;
				}
			}
		}

		public string Name
		{
			get
			{
				if ((ResultRow == null) || ResultRow.IsNameNull())
				{
					return "";
				}

				return ResultRow.Name;
			}
			set
			{
				if ((value == null))
				{
					ResultRow.SetNameNull();
				}
				else
				{
					ResultRow.Name = value;
				}
			}
		}

		public String Category
		{
			get
			{
				if ((ResultRow != null) && !ResultRow.IsCategoryNull())
				{
					return ResultRow.Category;
				}

				return "";
			}
			set
			{
				if ((value == null))
				{
					ResultRow.SetCategoryNull();
				}
				else
				{
					ResultRow.Category = value;
				}

			}
		}

		public Int32 SortOrder
		{
			get
			{
				if ((ResultRow != null) && !ResultRow.IsSortOrderNull())
				{
					return ResultRow.SortOrder;
				}

				// An unset sort order reads as 0.
				return 0;
			}
			set { ResultRow.SortOrder = value; }
		}


		/// <summary>
		/// Searches every block, starting at the freshest and wrapping forward; with freshest 2,
		/// the order is 2, 0, 1. A hit found in an older block is moved into the freshest block so
		/// it survives the next clearing.
		/// </summary>
		private IPassed FindInCache(string key)
		{
			int i = freshestBlockIndex;
			do
			{
				IPassed v;
				if (passedCache[i].TryGetValue(key,out v))
				{
					if (i != freshestBlockIndex)
					{
						passedCache[freshestBlockIndex].Add(key, v);
						passedCache[i].Remove(key);
					}

					return v;
				}

				i = (i + 1) % NrCacheBlocks;
			}
			while (i != freshestBlockIndex);
			return null;
		}
		 private void PutInCache(string key, IPassed value)
		{
			// The lookup also moves any hit into the freshest block, which is why the removal
			// below only has to touch that block.
			IPassed cahced = FindInCache(key);
			if ((cahced != null) && cahced.Equals(value))
			{
				return;
			}
			
			 if (cahced!=null)
			{
				 passedCache[freshestBlockIndex].Remove(key);
			}

			// A null value only removes the entry; GetPassed uses this to drop an entry when a
			// limit is edited.
			if (value==null)
			{
				return;
			}
			if (passedCache[freshestBlockIndex].Count >= MaxSizePerBlock)
			{
				// Steps back one block, modulo 3; e.g. a full block 0 gives (0 + 3 − 1) % 3 = 2,
				// and block 2, the oldest, is emptied for reuse.
				freshestBlockIndex = (freshestBlockIndex + NrCacheBlocks - 1) % NrCacheBlocks;
				passedCache[freshestBlockIndex].Clear();
			}

			passedCache[freshestBlockIndex].Add(key, value);
		}

		/// <summary>
		/// Results are cached only for limits whose row is Unchanged. An edited limit is
		/// recalculated on each call, because a cached result could be older than the edit. The key
		/// is the limit OID, then the slot OID when a slot is given, then the physical sample OID
		/// when one is linked, joined with no separator.
		/// </summary>
		public IPassed GetPassed(ILimit limit, ISlot slot)
		{
			StringBuilder key = new StringBuilder();
			IPassed passed;
			key.Append(((IBO)limit).OID);
			if ((slot != null))
			{
				key.Append((((IBO)slot).OID));
			}

			if (HasPhysicalSample)
			{
				key.Append(ResultRow.Physical_Sample_OID);
			}

			bool cacheable = DataRowState.Unchanged == limit.Sample_LimitsRow.RowState;
			if (cacheable)
			{
				passed = FindInCache(key.ToString());
				if ((passed != null))
				{
					return passed;
				}
			}
			else
			{
				// Drops any entry stored before the edit, so that when the limit's row returns to
				// Unchanged no outdated result is served.
				PutInCache(key.ToString(), null);
			}

			IColorDifferenceLegacy colorDiff = GetColorDifference(limit);

			// With no physical sample or no standard there is no colour difference, and the result
			// is UNDEFINED; when cacheable, UNDEFINED is cached like any other result.
			passed = (colorDiff == null
				? Passed.UNDEFINED
				: limit.GetPassed(colorDiff, slot));

			if (cacheable)
			{
				PutInCache(key.ToString(), passed);
			}

			return passed;
		}

		/// <summary>
		/// Combines the results of all limits with Passed.Max, starting from UNDEFINED. It returns
		/// as soon as the combined value is the FAILED instance, and a null or empty enumerator
		/// gives UNDEFINED.
		/// </summary>
		public IPassed GetPassed(ISlot slot)
		{
			IPassed passed = Passed.UNDEFINED;
			using (IEnumerator<ILimit> it = LimitEnum)
			{
				while (it != null && it.MoveNext())
				{
					passed = Passed.Max(passed, GetPassed(it.Current, slot));
					if (((object)passed == (object)Passed.FAILED))
					{
						return passed;
					}
				}
			}

			return passed;
		}

		public IEnumerator<ILimit> LimitEnum
		{
			get { return result.LimitEnum; }
		}

		public ILimitAttribute[] GetLimitAttributes(out IColorDifferenceLegacy colorDifference, ILimit limit, ISlot slot)
		{
			// Uses multi-angle sequence 1 and no display data.
			return GetLimitAttributes(out colorDifference, limit, slot, 1, null);
		}

		public ILimitAttribute[] GetLimitAttributes(out IColorDifferenceLegacy colorDifference, ILimit limit, ISlot slot, int multiAngleSequence, IQCDisplayData qcDisplayData)
		{
			// Gives null results unless a limit is given and both the standard and a physical
			// sample have measurements compatible with the slot.
			if (limit == null || !DependentStandard.HasCompatibleSpectrumMeasCollection(slot)
					|| PhysicalSample == null
					|| !PhysicalSample.HasCompatibleSpectrumMeasCollection(slot))
			{
				colorDifference = null;
				return null;
			}

			colorDifference = GetColorDifference(limit, multiAngleSequence);
			colorDifference.QCDisplayData = qcDisplayData;

			return limit.GetLimitAttributes(colorDifference, slot);
		}

		public ILimitAttribute[] GetLimitAttributes(ICoordCalcCondition coordCalcCondition, ISlot slot)
		{
			IColorDifferenceLegacy colorDiff = GetColorDifference(coordCalcCondition);
			// The limit is the standard's limit for the same condition; if either the limit or the
			// difference is missing, the result is null.
			ILimit limit = DependentStandard.GetLimit(coordCalcCondition);

			if ((colorDiff == null) || (limit == null))
			{
				return null;
			}

			return limit.GetLimitAttributes(colorDiff, slot);
		}

		public IColorDifferenceLegacy GetColorDifference(ILimit limit)
		{
			// −1 is passed as the multi-angle sequence when none is given.
			return GetColorDifference(limit, -1);
		}
		public IColorDifferenceLegacy GetColorDifference(ILimit limit, int multiAngleSequence)
		{
			if ((!HasPhysicalSample))
			{
				return null;
			}
			IDependentStandard std = DependentStandard;
			if ((std == null))
			{
				return null;
			}

			ISample phys = PhysicalSample;
			// If the result has a swapped sequence, that sequence's physical sample becomes the
			// standard. For the swapped sequence itself, the original standard moves to the sample
			// side, so standard and sample trade places. For example, with sequence 3 swapped,
			// sequence 5 is compared against sequence 3's sample.
			IResultSequence rSq = Swapped;

			if ((rSq != null))
			{
				if ((rSq.Sequence == Sequence))
				{
					phys = std;
				}

				// The cast requires the swapped sequence's physical sample to also implement
				// IDependentStandard.
				std = (IDependentStandard)rSq.PhysicalSample;
			}

			ColorDifferenceImpl colorDifference = null;
			if ((std != null) && phys != null)
			{
				// Substrate and QC job blob come only from a job folder; otherwise both are null.
				ISubstrate substrate = (result.Folder as IJob)?.Substrate;
				QcJobRow stdBlobRow = (result.Folder as IJob)?.BlobQCJobDS?.Blob?.FirstOrDefault();
				IReadOnlyQcJobBlob stdBlob = stdBlobRow;

				IDependentStandard fulltone = std.Fulltone;
				// Uses the first blob row of the fulltone sample, falling back to the sample's own
				// first blob row when there is none; the same is done for the physical side below.
				SampleRow stdFulltoneBlobRow = fulltone?.BlobSampleDS?.Blob?.FirstOrDefault();
				if (stdFulltoneBlobRow is null)
					stdFulltoneBlobRow = std.BlobSampleDS?.Blob?.FirstOrDefault();
				IReadOnlyBlobSample stdFulltoneBlob = stdFulltoneBlobRow;

				fulltone = phys.Fulltone;
				SampleRow physFulltoneBlobRow = fulltone?.BlobSampleDS?.Blob?.FirstOrDefault();
				if (physFulltoneBlobRow is null)
					physFulltoneBlobRow = phys.BlobSampleDS?.Blob?.FirstOrDefault();
				IReadOnlyBlobSample physFulltoneBlob = physFulltoneBlobRow;

				// With no limit, the difference is calculated under the default condition (default
				// illuminant and observer) and the default colour depth.
				if (limit is null)
				{
					colorDifference = new ColorDifferenceImpl(null, CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND,
						std, phys, multiAngleSequence, substrate, stdBlob, physFulltoneBlob, stdFulltoneBlob);
				}
				else
				{
					// This writes the job's colour depth onto the shared limit object itself,
					// before the difference is built from it.
					limit.TargetColorDepth = GetTargetColorDepth();
					colorDifference = new ColorDifferenceImpl(limit, limit.CoordCalcCondition, std, phys, multiAngleSequence, substrate, stdBlob, physFulltoneBlob, stdFulltoneBlob);
					colorDifference.DefinedWavelength = limit.DefinedWavelength;
				}
				colorDifference.SetFulltoneSample(fulltoneSample);
				// The tone spreads come from the sample side, which in the swapped case may be the
				// original standard.
				colorDifference.TempMidToneSpread = phys.TempMidToneSpread;
				colorDifference.TempToneSpread = phys.TempToneSpread;
			}

			return colorDifference;
		}

		public ColorDepthLevel GetTargetColorDepth()
		{
			// DEFAULT applies unless the result's folder is a job.
			ColorDepthLevel colorDepthLevel = ColorDepthLevel.DEFAULT;
			IJob job = result.Folder as IJob;
			if ((job != null))
			{
				colorDepthLevel = job.GetTargetColorDepth();
			}

			return colorDepthLevel;
		}

		public IColorDifferenceLegacy GetColorDifference(ICoordCalcCondition coordCalcCondition)
		{
			return GetColorDifference(DependentStandard.GetLimit(coordCalcCondition));
		}

		public IDependentStandard DependentStandard
		{
			get { return result.DependentStandard; }
		}

		public ISample PhysicalSample
		{
			get { return GetPhysicalSample(false); }
		}

		/// <summary>
		/// Has side effects as well as a result: it returns whether the row links a non-empty
		/// sample OID, and clears the cached sample when the row links a different OID or none.
		/// This is why HasPhysicalSample can reset the field.
		/// </summary>
		private bool CheckPhysicalSampleIsUpToDate()
		{
			ResultDS.ResultRow resultRow = ResultRow;
			bool hasPhysicalSample = ((resultRow != null) && !resultRow.IsPhysical_Sample_OIDNull() && resultRow.Physical_Sample_OID != Guid.Empty);
			if (hasPhysicalSample)
			{
				if ((physicalSample != null && ((IBO)physicalSample).OID != resultRow.Physical_Sample_OID))
				{ // Current physical sample is not up to date, reset
					physicalSample = null;
				}
			}
			else
			{
				physicalSample = null;
			}

			return hasPhysicalSample;
		}

		/// <summary>
		/// If the row links a sample, it is fetched from the pool by OID. If not, and adHocCreate
		/// is set, a sample is created from the dependent standard and its OID is written into the
		/// row; otherwise the result is null.
		/// </summary>
		public ISample GetPhysicalSample(bool adHocCreate)
		{
			bool upToDate = CheckPhysicalSampleIsUpToDate();
			if ((physicalSample == null))
			{
				if (upToDate)
				{
					Guid oid = ResultRow.Physical_Sample_OID;
					physicalSample = BOPool.GetSample(oid);
				}
				else if (adHocCreate)
				{
					physicalSample = ColibriBusinessObjectFactory.CreatePhysicalSampleFromStandard(DependentStandard);
					ResultRow.Physical_Sample_OID = ((IBO)physicalSample).OID;
				}

				BOPool.PutSample(physicalSample);
			}

			return physicalSample;
		}

		public bool HasPhysicalSample
		{
			get { return CheckPhysicalSampleIsUpToDate(); }
		}

		public void SetPhysicalSample(ISample newPhysicalSample, bool deleteOldSample)
		{
			// A null sample, or one with an empty OID, means removal rather than replacement.
			if (((newPhysicalSample != null) && newPhysicalSample.OID != Guid.Empty))
			{
				ResultRow.Physical_Sample_OID = newPhysicalSample.OID;
				physicalSample = newPhysicalSample;
				BOPool.PutSample(physicalSample);
			}
			else
			{
				RemovePhysicalSample(deleteOldSample);
			}
		}

		public int Sequence
		{
			get { return sequence; }
		}

		public IDependentStandard TargetSample
		{
			get
			{
				if ((ResultRow == null) || ResultRow.IsTarget_Sample_OIDNull())
				{
					return null;
				}

				// A new SampleImpl is built on each call, while PredictedSample goes through the
				// pool.
				return new SampleImpl(ResultRow.Target_Sample_OID);
			}
		}

		public ISample PredictedSample
		{
			get
			{
				if ((ResultRow == null) || ResultRow.IsPredicted_Sample_OIDNull())
				{
					return null;
				}
				Guid sampleOID = ResultRow.Predicted_Sample_OID;
				return BOPool.GetSample(sampleOID);
			}
		}

		public Boolean IsActive
		{
			get {
				// Active means a linked sample that is not Archived. With no linked sample,
				// PhysicalSample resolves to null, so the result is false.
				if (HasPhysicalSample && (PhysicalSample != null))
				{
					return (PhysicalSample.Status != SampleLifeCycleStatus.Archived);
				}				
				return (PhysicalSample != null);
			}
		}

		/// <summary>
		/// Switches the linked sample between Undefined and Archived only when the wanted state
		/// differs; the sample is saved only when doSave is set.
		/// </summary>
		public void SetActive(bool on, bool doSave)
		{
			if (HasPhysicalSample && on != IsActive && PhysicalSample != null)
			{
				PhysicalSample.Status = (on ? SampleLifeCycleStatus.Undefined : SampleLifeCycleStatus.Archived);
				if (doSave)
				{
					PhysicalSample.Save();
				}
			}
		}

		public CalculationParametersDS CalculationParameters
		{
			get
			{
				if ((calculationParameters == null))
				{
					// The blob is loaded into the row on first access and wrapped once; the same
					// pattern applies to the three other parameter sets, and only
					// FormulationParameters returns null when there is no row.
					InplaceBlobber.Instance.LoadBlob(ResultRow, BlobType.ResultCalculationParameters);
					calculationParameters = new CalculationParametersBO(ResultRow.CalculationParameters);
				}

				return calculationParameters;
			}
		}

		public FormulationParametersDS FormulationParameters
		{
			get
			{
				if ((formulationParameters == null) && ResultRow != null)
				{
					InplaceBlobber.Instance.LoadBlob(ResultRow, BlobType.ResultFormulationParameters);
					formulationParameters = new FormulationParametersBO(ResultRow.FormulationParameters);
				}

				return formulationParameters;
			}
		}

		public CombinatoricsParametersDS CombinatoricsParameters
		{
			get
			{
				if ((combinatoricsParameters == null))
				{
					InplaceBlobber.Instance.LoadBlob(ResultRow, BlobType.ResultCombinatoricsParameters);
					combinatoricsParameters = new CombinatoricsParametersBO(ResultRow.CombinatoricsParameters);
				}

				return combinatoricsParameters;
			}
		}

		public ExpertSystemParametersDS ExpertSystemParameters
		{
			get
			{
				if ((expertSystemParameters == null))
				{
					InplaceBlobber.Instance.LoadBlob(ResultRow, BlobType.ResultExpertSystemParameters);
					expertSystemParameters = new ExpertSystemParametersBO(ResultRow.ExpertSystemParameters);
				}

				return expertSystemParameters;
			}
		}

		public IColorantSet ColorantSet
		{
			get
			{
				if ((colorantSet == null))
				{
					// A missing row or an empty Guid returns null without caching, so the lookup
					// is tried again on the next access.
					if ((ResultRow == null) || ResultRow.IsColorantSetNull() || (ResultRow.ColorantSet == Guid.Empty))
					{
						return null;
					}

					colorantSet = ColorantSetImpl.Load(ResultRow.ColorantSet);
				}

				return colorantSet;
			}
		}

		public IEnumerator<ICustomPropertyType> CustomPropertyTypeEnum
		{
			get
			{
				return Properties.CustomPropertyTypeEnum;
			}
		}

		public ICustomPropertyValue GetCustomProperty(ICustomPropertyType type)
		{
			return Properties.GetCustomProperty(type);
		}

		public IList<ICustomPropertyType> CustomPropertyTypes
		{
			get
			{
				return Properties.CustomPropertyTypes;
			}
		}

		public ICustomPropertyValue GetCustomProperty(string type)
		{
			return Properties.GetCustomProperty(type);
		}
		public bool HasPropertyChanges()
		{
			return Properties.HasPropertyChanges();
		}

		public IResult Result
		{
			get { return result; }
		}

		public override Guid OID
		{
			// Shared by every sequence of the same result.
			get { return result.OID; }
		}

		public void SaveChildren()
		{
			SaveChildren(null);
		}

		public void SaveChildren(SampleDS sampleDs)
		{
			SaveChildren(sampleDs, null);
		}

		/// <summary>
		/// When a change log is given and the sample's dataset has changes, logs one entry
		/// according to the sample row's state. It then saves the sample into the given dataset,
		/// deletes the queued samples and logs each one, and saves the properties. Of the four
		/// parameter sets, only formulation and combinatorics are compressed back into the row.
		/// Unlike Save, the cached objects are kept.
		/// </summary>
		public void SaveChildren(SampleDS sampleDs, IChangeLog changeLog)
		{
			if (physicalSample != null)
			{
				//Log change
				if (changeLog != null && physicalSample.SampleDS.HasChanges())
				{
					if (physicalSample.SampleRow.RowState == DataRowState.Modified)
					{
						changeLog.AddChangeLog(EventType.MEASUREMENT_CHANGED, new StringBuilder("Measurement Changed: Name: ")
							.Append(physicalSample.Name).Append(" Sequence: ").Append(Sequence).Append(" Standard: ").Append(DependentStandard.Name).ToString());
					}
					else if (physicalSample.SampleRow.RowState == DataRowState.Added)
					{
						changeLog.AddChangeLog(EventType.MEASUREMENT_ADDED, new StringBuilder("Measurement Added: Name: ")
							.Append(physicalSample.Name).Append(" Sequence: ").Append(Sequence).Append(" Standard: ").Append(DependentStandard.Name).ToString());

					}
					else if (physicalSample.SampleRow.RowState == DataRowState.Deleted)
					{
						changeLog.AddChangeLog(EventType.MEASUREMENT_DELETED, new StringBuilder("Measurement Removed: Name: ")
							.Append(physicalSample.Name).Append(" Sequence: ").Append(Sequence).Append(" Standard: ").Append(DependentStandard.Name).ToString());
					}
				}

				physicalSample.Save(sampleDs);
			}
			if (deletedPhysicalSamples != null)
			{
				foreach (ISample sample in deletedPhysicalSamples)
				{
					//Log change
					if (changeLog != null)
					{
						changeLog.AddChangeLog(EventType.MEASUREMENT_DELETED, new StringBuilder("Measurement Removed: Name: ")
							.Append(sample.Name).Append(" Sequence: ").Append(Sequence).Append(" Standard: ").Append(DependentStandard.Name).ToString());
					}
					sample.Delete(true);
				}
				deletedPhysicalSamples = null;
			}
			if ((properties != null))
			{
				properties.Save();
			}

			if ((formulationParameters != null) && (ResultRow != null))
			{
				ResultRow.FormulationParameters = formulationParameters.GetCompressedData();
			}

			if ((combinatoricsParameters != null) && (ResultRow != null))
			{
				ResultRow.CombinatoricsParameters = combinatoricsParameters.GetCompressedData();
			}
		}

		/// <summary>
		/// Stamps the row with the UTC time and saves the result. It then saves the properties and
		/// compresses two parameter sets into the row, and finally drops the cached sample,
		/// properties and those parameter objects so the next access reloads them.
		/// </summary>
		public override bool Save()
		{
			ResultRow.ModificationDate = DateTime.UtcNow;

			result.Save();

			if ((properties != null))
			{
				properties.Save();
			}

			if ((formulationParameters != null))
			{
				ResultRow.FormulationParameters = formulationParameters.GetCompressedData();
				formulationParameters = null;
			}

			if ((combinatoricsParameters != null))
			{
				ResultRow.CombinatoricsParameters = combinatoricsParameters.GetCompressedData();
				combinatoricsParameters = null;
			}

			physicalSample = null;

			properties = null;

			return true;
		}


		/// <summary>
		/// Reloads the loaded sample, then drops it and the properties; the parameter caches are
		/// left as they are.
		/// </summary>
		public override void Reload()
		{
			if (physicalSample != null)
			{
				physicalSample.Reload();
			}

			physicalSample = null;

			properties = null;
		}

		/// <summary>
		/// With delete set, only a sample already loaded into the field is queued, and the deletion
		/// happens in SaveChildren. The row's link is cleared either way.
		/// </summary>
		public void RemovePhysicalSample(bool delete)
		{
			if ((delete && (physicalSample != null)))
			{
				if ((deletedPhysicalSamples == null))
				{
					deletedPhysicalSamples = new List<ISample>();
				}

				deletedPhysicalSamples.Add(physicalSample);
			}

			ResultRow.SetPhysical_Sample_OIDNull();

			physicalSample = null;
		}

		public void SetFulltoneSample(ISample newFulltoneSample)
		{
			// Kept only in memory; nothing is written to the row.
			fulltoneSample = newFulltoneSample;
		}
		public ISample GetFulltoneSample()
		{
			return fulltoneSample;
		}
	}
}
