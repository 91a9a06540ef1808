/*
 * Business object over one FeasibilityDS row that links a sample, a result template, an optional
 * design and the calculated result with its pass state. The related objects are loaded lazily from
 * the row's OIDs through ColibriBusinessObjectFactory and then cached in fields. Recalculate and
 * RecalculateAsync run a RecipeCalc over the sample and template datasets, store the outcome
 * through the Result setter and the Passed code, and stamp the modifier. The Result setter
 * remembers the replaced and the newly assigned result, which Save then uses in a fixed order:
 * save the new result, save the current result, persist the feasibility dataset, and finally
 * delete the replaced result.
 */
using System;
using System.Data;
using System.Threading;
using log4net;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;

using Selratia.BusinessLayer;
using Selratia.Domain;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.SequentialGuids;



namespace Selratia.BusinessObject
{
    public class FeasibilityImpl : BOImpl, IFeasibility
    {
        private readonly FeasibilityDS.FeasibilityRow feasibilityRow;
        private ISample sample;
        private IResult template;
        /// <summary>
        /// result caches the current result; deletedResult keeps the first result that was
        /// replaced; newResult is the assigned result still waiting to be saved.
        /// </summary>
        private IResult result, deletedResult, newResult;
        private IDesign design;
        /// <summary>
        /// Held only in memory; it is never written to the row.
        /// </summary>
        private bool selected;

        // used by existing recipes-method to create new recipe
        internal FeasibilityImpl(FeasibilityDS.FeasibilityRow feasibilityRow)
        {
            // Sample, template and design stay null here and are loaded from the row's OIDs on
            // first access.
            this.feasibilityRow = feasibilityRow;
        }

        // used by existing recipes-method to create new recipe
        internal FeasibilityImpl(FeasibilityDS.FeasibilityRow feasibilityRow, IDesign design)
        {
            this.feasibilityRow = feasibilityRow;
            this.design = design;
        }

        public FeasibilityImpl(FeasibilityDS feasibilityDS, IDesign design, ISample sample, IResult template)
        {
            this.design = design; 
            this.sample = sample;
            this.template = template;
            if (feasibilityDS == null)
                feasibilityDS = new FeasibilityDS();
            // The same user and the same UtcNow stamp fill both the creator and the modifier
            // columns.
            String currentUser = ObjectFactory.Create<IUserState>().GetUserId();
            feasibilityRow = feasibilityDS.Feasibility.AddFeasibilityRow(SequentialGuidCreator.NewGuid(), sample.OID, 
                template.OID, template.LastResultSequence.Sequence, 
                 (design == null) ? Guid.Empty : design.OID, DateTime.UtcNow, currentUser, DateTime.UtcNow, currentUser, Guid.Empty, 0, 0);
            // Design_OID is written as Guid.Empty and then set to DBNull, so the Design getter,
            // which checks IsDesign_OIDNull, does not try to load a design.
            if (design == null)
                feasibilityRow.SetDesign_OIDNull();
            // Result, its sequence and the pass state start as DBNull, so Result and Passed return
            // null until a calculation fills them.
            feasibilityRow.SetResult_OIDNull();
            feasibilityRow.SetResultSequenceNull();

            feasibilityRow.SetPassedNull();
        }

       /// <summary>
        /// Design from which this Feasibility was created. If empty, this is a
        /// feasibility created from an existing recipe that has not been saved yet
        /// </summary>
        public Guid Design_OID
        {
            get { return feasibilityRow.Design_OID; }

            set { feasibilityRow.Design_OID = value;
            }
        }

        public ISample Sample
        {
            get
            {
                // A null from the factory is not cached, so every access repeats the lookup until
                // the sample exists.
                if (sample == null)
                {
                    sample = ColibriBusinessObjectFactory.GetSampleIfExists(feasibilityRow.Sample_OID);
                }
                return sample;
            }
        }

        public Guid SampleOID
        {
            get
            {
                return feasibilityRow.Sample_OID;
            }
        }

        public IResult Template
        {
            get 
            {
                if (template == null)
                {
                    template = ColibriBusinessObjectFactory.GetResultIfExists(feasibilityRow.ResultTemplate_OID);
                }
                return template;
            }
        }

        public Guid TemplateOID
        {
            get
            {
                return feasibilityRow.ResultTemplate_OID;
            }
        }

        public IResult Result
        {
            get
            {
                // Only loads when Result_OID is set; a DBNull column returns null without a
                // lookup.
                if (result == null && ! feasibilityRow.IsResult_OIDNull())
                {
                    result = ColibriBusinessObjectFactory.GetResultIfExists(feasibilityRow.Result_OID);
                }
                return result;
            }

            internal set
            {
                // Only the first replacement is recorded: with R1 stored, setting R2 makes
                // deletedResult R1, and setting R3 afterwards keeps deletedResult at R1 while
                // newResult becomes R3. Reading this.Result may load R1 from the factory first.
                if (this.deletedResult == null && this.Result != null)
                    deletedResult = this.Result;

                if (value == null)
                {
                    // Clearing also drops newResult, so Save has no new result to write.
                    feasibilityRow.SetResult_OIDNull();
                    feasibilityRow.SetResultSequenceNull();
                    result = null;
                    newResult = null;
                }
                else
                {
                    newResult = value; // to be saved

                    result = value;
                    feasibilityRow.Result_OID = result.OID;
                    // The sequence is copied at assignment time from the result's current
                    // LastResultSequence.
                    feasibilityRow.ResultSequence = result.LastResultSequence.Sequence;
                }
            }
        }

        /// <summary>
        /// Get Design, if existing, from which this Feasibility was created
        /// </summary>
        public IDesign Design
        {
            get
            {
                if (design == null && !feasibilityRow.IsDesign_OIDNull())
                {
                    design = ColibriBusinessObjectFactory.GetDesign(feasibilityRow.Design_OID);
                }
                return design;
            }
        }

        public int Number
        {
            // One-based position of the row in its table, for example 3 for the third row; rows
            // marked deleted but not yet accepted still take a position.
            get { return feasibilityRow.Table.Rows.IndexOf(feasibilityRow) + 1;}
        }

        public DateTime? CreationDate
        {
            get { return feasibilityRow.CreationDate; }
            // A null value is ignored and the stored date stays as it was.
            set { if (value.HasValue) feasibilityRow.CreationDate = value.Value;}
        }

        public String Creator
        {
            get { return feasibilityRow.Creator; }
            set { feasibilityRow.Creator = value; }
        }

        public DateTime? ModificationDate
        {
            get {
                DateTime? dt = null;
                    if (!feasibilityRow.IsModificationDateNull())
                        dt = feasibilityRow.ModificationDate;
                return dt;
                }
             set
            {
                if (value.HasValue)
                    feasibilityRow.ModificationDate = value.Value;
                else
                    feasibilityRow.SetModificationDateNull();
            }
        }

        public String Modifier
        {
            get
            {
                return (!feasibilityRow.IsModifierNull()) ? feasibilityRow.Modifier : null;
            }
            set { feasibilityRow.Modifier = value; }
        }

        public IPassed Passed
        {
            get
            {
                // The stored code is mapped back through Passed.GetPassed; a DBNull column yields
                // null.
                return (!feasibilityRow.IsPassedNull()) ? Selratia.Domain.Constants.Passed.GetPassed(feasibilityRow.Passed) : null; 
            }
            set
            {
                if (value == null)
                {
                    feasibilityRow.SetPassedNull();
                }
                else
                {
                    feasibilityRow.Passed = value.Code;
                }
            }
        }

        public bool Selected
        {
            get { return selected;}
            set { selected = value; }
        }

        public DataSet DataSet
        {
            get { return feasibilityRow.Table.DataSet; }
        }

        public DataRow DataRow
        {
            get { return feasibilityRow; }
        }

        public FeasibilityDS FeasibilityDS
        {
            // The cast expects the row to belong to a FeasibilityDS.
            get { return (FeasibilityDS)DataSet; }
        }

        public override Guid OID
        {
            get { return feasibilityRow.Feasibility_OID; }
        }

        public void Delete()
        {
            // The result is deleted before the row, and the cached field is cleared; deletedResult
            // and newResult are left as they are.
            if (Result != null)
            {
                Result.Delete();
                result = null;
            }

            // ADO.NET marks an existing row Deleted, while a row still in the Added state is
            // removed from its table.
            DataRow.Delete();
        }

        public void PreSave()
        {
            // used by FeasibilityBO, "save" method. A new or changed Result of a recipe is saved
            // so that it exists when the DataRow.Result_OID refers to it.

            if (newResult != null)
            {
                // Saves the new result only when it has never been saved or its latest sequence
                // row has pending changes, so the result exists before the row's Result_OID refers
                // to it.
                if (newResult.IsNew || newResult.LastResultSequence.ResultRow.RowState != DataRowState.Unchanged)
                {
                    newResult.Save();
                }
            }
        }

        public override Boolean Save()
        {
            // Save order: new result first, then the current result, then the feasibility row,
            // then deletion of the replaced result.
            if (newResult != null && newResult.IsNew)
                newResult.Save();

            if (result != null)
                result.Save();

            // The whole FeasibilityDS is handed to the persistence manager, but only when this row
            // has pending changes.
            if (this.RowState != DataRowState.Unchanged)
                SelratiaPersistenceManager.Instance.Save(FeasibilityDS);

            // Runs after the row, which now refers to the new result or to none, has been saved.
            if (deletedResult != null)
                deletedResult.Delete();

            // Returns true on every path; failures surface only as exceptions from the calls
            // above.
            return true;
        }

        public override bool IsNew
        {
            // New only while the row is in the Added state.
            get { return RowState == DataRowState.Added; }
        }

        public override DataRowState RowState
        {
            get { return feasibilityRow.RowState; }
        }

        private void UpdateModifier()
        {
            // need to set modifier for better bug tracking and
            // to overwrite when "making copy"

            String userId = ObjectFactory.Create<IUserState>().GetUserId();

            feasibilityRow.Modifier = userId;
            // UTC, like the creation and modification stamps written by the constructor.
            feasibilityRow.ModificationDate = DateTime.UtcNow;
        }

        public void Recalculate()
        {
            // Sample must be a SampleImpl and Template a ResultImpl; the calculation gets a
            // dataset for this one sample and one for the template at its latest sequence.
            SampleBO sampleBO = ((SampleImpl) Sample).SampleBO.GetSingleSampleDS(SampleOID);
            RecipeCalc recipe = new RecipeCalc(TemplateOID, sampleBO, ((ResultImpl) Template).ResultBO.GetSingleResultDS(Template.OID, Template.LastResultSequence.Sequence));
            
            // Blocks the calling thread, polling every 500 ms, with no time limit.
            while(! recipe.IsCalculationFinished)
            {
                Thread.Sleep(500);
            }
            // Both branches store the pass code; without a recipe the result is cleared, which
            // still records any old result in deletedResult for deletion on Save.
            if (recipe.HasRecipe)
            {
                Result = recipe.CalculatedResult;
                feasibilityRow.Passed = recipe.Passed.Code;
            }
            else
            {
                Result = null;
                feasibilityRow.Passed = recipe.Passed.Code;
            }
            // Disposed only after its result and pass code have been read.
            recipe.Dispose();

            UpdateModifier();
        }

        public void RecalculateAsync()
        {
            // Passed reads null from here until RecalculateAsyncFinished stores the new code.
            Passed = null;
            SampleBO sampleBO = ((SampleImpl)Sample).SampleBO.GetSingleSampleDS(SampleOID);
            // The RecipeCalc is not kept in a field; RecalculateAsyncFinished gets it back as the
            // sender.
            new RecipeCalc(TemplateOID, sampleBO, ((ResultImpl)Template).ResultBO.GetSingleResultDS(Template.OID, Template.LastResultSequence.Sequence),
                            RecalculateAsyncFinished);
        }

        public void RecalculateAsyncFinished(Object sender, EventArgs eventArgs)
        {
            // sender must be the RecipeCalc started by RecalculateAsync; the handling matches the
            // synchronous Recalculate.
            RecipeCalc recipe = (RecipeCalc)sender;

            if (recipe.HasRecipe)
            {
                Result = recipe.CalculatedResult;
                feasibilityRow.Passed = recipe.Passed.Code;
            }
            else
            {
                Result = null;
                feasibilityRow.Passed = recipe.Passed.Code;
            }
            recipe.Dispose();

            UpdateModifier();
        }
    }
}
