/*
 * Exposes the sample that a recipe result's latest row targets, finds a slot holding spectrum
 * measurements for that sample, and builds either a standard or a full copy of the result from its
 * latest result sequence. The dependent standard and the slot are looked up on first read and kept
 * in fields. Slot relies on DependentStandard. GenerateStandard and Clone both start from
 * LastResultSequence and return null when there is none.
 */
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.DataLayer.SharedBlob;
using System;
using System.Data;
using static Selratia.Domain.Constants.CustomPropertiesType;

namespace Selratia.BusinessObject
{
    public class RecipeResultImpl : ResultImpl, IRecipeResult
    {
        /// <summary>
        /// Cached slot; null means none found yet, so a search that finds nothing is repeated on
        /// the next read.
        /// </summary>
        private ISlot slot;

        public RecipeResultImpl(Guid resultOID) : base(resultOID){}

        public RecipeResultImpl(ResultBO resultBO, Guid resultOID) : base(resultBO,resultOID){}

        public override IDependentStandard DependentStandard
        {
            get
            {
                if (dependentStandard == null)
                {
                    ResultDS.ResultRow row = LastResultRow;
                    // A missing row or a null target OID returns null without caching, so later
                    // reads try the lookup again.
                    if (row == null || row.IsTarget_Sample_OIDNull()) return null;
                    dependentStandard = (IDependentStandard)BOPool.GetSample(row.Target_Sample_OID);
                }
                return dependentStandard;
            }
        }
        public ISlot Slot
        {
            get
            {
                if (slot != null) return slot;
                IDependentStandard dependentStandard = DependentStandard;
                if (dependentStandard == null) return null;          
                // Slots are checked in the order the factory returns them, and the first one with
                // spectrum measurements for the standard is kept.
                foreach(ISlot rcpSlot in ColibriBusinessObjectFactory.GetAllSlots())
                {
                    if (((ISample)dependentStandard).GetHasSpectrumMeasCollection(rcpSlot))
                    {
                        slot = rcpSlot;
                        break;
                    }
                }
                return slot;
            }
        }

        public IStandard GenerateStandard()
        {
            IResultSequence seq = LastResultSequence;
            if(seq != null)
            {
                IStandard standard = (IStandard)seq.GetPhysicalSample(false);
                if (standard != null)
                {
                    // The copy is renamed after the sequence and, when the target sample has a
                    // substrate, gets its own clone of that substrate.
                    standard = (IStandard)((ISample)standard).Clone(false, true, false, false, false);
                    ((ISample)standard).Name = seq.Name;
                    IDependentStandard dependent = seq.TargetSample;
                    if(dependent != null && ((ISample)dependent).Substrate != null)                   
                        ((ISample)standard).Substrate = (ISubstrate)(((ISample)((ISample)dependent).Substrate).Clone(true, true, false, false, false));
                }
                return standard;
            }else return null;
        }

        public IRecipeResult Clone()
        {
            IResultSequence seq = LastResultSequence;
            if (seq != null)
            {
                ResultBO resultBO = new ResultBO(new ResultDS());
                ResultDS.ResultRow row = resultBO.CloneResultSequence(seq.ResultRow);
                // Blobs are loaded into the copied row before it is wrapped in a new result keyed
                // by that row's OID.
                InplaceBlobber.Instance.LoadAllBlobs((DataRow)row);
                return new RecipeResultImpl(resultBO, row.Result_OID);
            }
            else return null;
        }

        /// <summary>
        /// A new container is created on each read, keyed by the RESULT property type and this
        /// result's OID.
        /// </summary>
        public ICustomPropertyContainer Properties { get { return new CustomPropertyContainerImpl(RESULT, OID); } }
    }
}
