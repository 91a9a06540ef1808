using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Temporary;
using Selratia.BusinessLayer;
using Selratia.DataLayer;
using Selratia.DataLayer.SharedBlob;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.QcJobBlob;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Framework.SequentialGuids;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Services.Compressors;
using Selratia.Ui.Message;

namespace Selratia.BusinessObject
{
    /// <summary>
    /// One result: all rows of a ResultDS that share a Result_OID, one row per sequence. A result
    /// built from a folder reads and writes the folder's ResultBO and BOPool, so the folder saves
    /// it; every other result holds its own ResultBO, loaded by OID on first use when none is
    /// given.
    /// </summary>
    public class ResultImpl : BOImpl, IResult
    {
        /// <summary>
        /// Column that copied and cloned results carry in the clipboard: the XML of the samples a
        /// result row depends on.
        /// </summary>
        private const string DependingSamplesColumn = "DependingSamples";

        private readonly Guid resultOid;

        /// <summary>
        /// The folder that owns the ResultBO; null for a result with its own ResultBO.
        /// </summary>
        private readonly FolderImpl owningFolder;

        /// <summary>
        /// Set only when the result was created from its OID, so Reload can load it again.
        /// </summary>
        private readonly bool loadedByOid;

        private ResultBO resultBo;
        private IFolder folder;
        private IBOPool boPool;
        private bool isNew;
        private IResultSequence swapped;
        private ReportSettingsBO reportSettingsBo;

        /// <summary>
        /// Sequence objects are kept per sequence number, so what is set on them (the fulltone
        /// sample, a queued sample deletion, the pass cache) lasts until they are saved.
        /// </summary>
        private readonly Dictionary<int, ResultSequenceImpl> sequences = new Dictionary<int, ResultSequenceImpl>();

        /// <summary>
        /// Sequences removed with Delete(int); their children are saved, and queued physical
        /// samples deleted, by the next SaveChildren.
        /// </summary>
        private readonly List<ResultSequenceImpl> deletedSequences = new List<ResultSequenceImpl>();

        protected IDependentStandard dependentStandard;

        #region Constructors

        /// <summary>
        /// The result is loaded from the database on first use.
        /// </summary>
        public ResultImpl(Guid resultOID)
        {
            resultOid = resultOID;
            loadedByOid = true;
        }

        public ResultImpl(ResultBO resultBO, Guid resultOID)
        {
            resultBo = resultBO;
            resultOid = resultOID;
        }

        /// <summary>
        /// Takes the OID of the first row in the dataset.
        /// </summary>
        public ResultImpl(ResultBO resultBO)
            : this(resultBO, resultBO.Result.Count > 0 ? resultBO.Result[0].Result_OID : Guid.Empty)
        {
        }

        public ResultImpl(FolderImpl folder, Guid resultOID)
        {
            owningFolder = folder;
            this.folder = folder;
            resultOid = resultOID;
        }

        public ResultImpl(FolderImpl folder, Guid resultOID, IDependentStandard dependentStandard)
            : this(folder, resultOID)
        {
            this.dependentStandard = dependentStandard;
        }

        #endregion

        #region Rows

        public ResultBO ResultBO
        {
            get
            {
                if (owningFolder != null)
                {
                    return owningFolder.ResultBO;
                }

                if (resultBo == null)
                {
                    resultBo = new ResultBO(SelratiaPersistenceManager.Instance.GetResultDS(resultOid));
                }

                return resultBo;
            }
        }

        /// <summary>
        /// The rows of this result that are not deleted, in ascending sequence order.
        /// </summary>
        public IList<ResultDS.ResultRow> ResultRows
        {
            get
            {
                var rows = new List<ResultDS.ResultRow>();
                foreach (ResultDS.ResultRow row in ResultBO.Result)
                {
                    if (row.RowState != DataRowState.Deleted && row.Result_OID == resultOid)
                    {
                        rows.Add(row);
                    }
                }

                rows.Sort((r1, r2) => r1.Sequence.CompareTo(r2.Sequence));
                return rows;
            }
        }

        public ResultDS.ResultRow FirstResultRow
        {
            get
            {
                var rows = ResultRows;
                return rows.Count > 0 ? rows[0] : null;
            }
        }

        public ResultDS.ResultRow LastResultRow
        {
            get
            {
                var rows = ResultRows;
                return rows.Count > 0 ? rows[rows.Count - 1] : null;
            }
        }

        #endregion

        #region IBO

        public override Guid OID => resultOid;

        public override bool IsNew
        {
            get => isNew;
            set => isNew = value;
        }

        public override DataRowState RowState => LastResultRow?.RowState ?? DataRowState.Detached;

        /// <summary>
        /// A result of a folder is saved with its folder, which saves the samples of all its
        /// results first and then its ResultBO. Any other result saves its children and then its
        /// own rows.
        /// </summary>
        public override bool Save()
        {
            if (owningFolder != null)
            {
                owningFolder.Save();
            }
            else
            {
                SaveChildren();
                if (ResultBO.HasChanges())
                {
                    SelratiaPersistenceManager.Instance.Save(ResultBO);
                }
            }

            isNew = false;
            ColibriBusinessObjectFactory.RemoveFromCache(resultOid);
            return true;
        }

        /// <summary>
        /// Drops the cached sequences, standard, folder and report settings. A result created from
        /// its OID also drops its rows, so the next access loads them again.
        /// </summary>
        public override void Reload()
        {
            foreach (var resultSequence in sequences.Values)
            {
                resultSequence.Reload();
            }

            sequences.Clear();
            deletedSequences.Clear();
            dependentStandard = null;
            swapped = null;
            reportSettingsBo = null;
            if (owningFolder == null)
            {
                folder = null;
                if (loadedByOid)
                {
                    resultBo = null;
                }
            }
        }

        #endregion

        #region IResult

        public IBOPool BOPool
        {
            get
            {
                if (owningFolder != null)
                {
                    return owningFolder.BOPool;
                }

                return boPool ?? (boPool = new BOPoolImpl());
            }
        }

        /// <summary>
        /// The standard the result is measured against, taken from the Standard_Sample_OID of the
        /// last row and cached once found.
        /// </summary>
        public virtual IDependentStandard DependentStandard
        {
            get
            {
                if (dependentStandard == null)
                {
                    ResultDS.ResultRow row = LastResultRow;
                    if (row == null || row.IsStandard_Sample_OIDNull())
                    {
                        return null;
                    }

                    dependentStandard = (IDependentStandard)BOPool.GetSample(row.Standard_Sample_OID);
                }

                return dependentStandard;
            }
        }

        /// <summary>
        /// The limits of the dependent standard; null when there is no standard.
        /// </summary>
        public IEnumerator<ILimit> LimitEnum => DependentStandard?.LimitEnum;

        public IPassed GetPassed(ISlot slot, IResultStrategy resultStrategy, out int numberOfActiveSamples)
        {
            return GetPassed(slot, null, resultStrategy, out numberOfActiveSamples);
        }

        /// <summary>
        /// Rates the result with the strategy under each limit, or only under the limits of the
        /// given illuminant and observer, and combines the ratings with Passed.Max. The first
        /// FAILED ends the rating. Without limits the result is UNDEFINED and no sample is counted.
        /// </summary>
        public IPassed GetPassed(ISlot slot, IIlluminantObserver illuminant, IResultStrategy resultStrategy, out int numberOfActiveSamples)
        {
            IPassed passed = Passed.UNDEFINED;
            numberOfActiveSamples = 0;
            IReadOnlyQcJobBlob qcJobBlob = (Folder as IJob)?.BlobQCJobDS?.Blob?.FirstOrDefault();

            using (IEnumerator<ILimit> it = LimitEnum)
            {
                while (it != null && it.MoveNext())
                {
                    ILimit limit = it.Current;
                    if (limit == null || (illuminant != null && !limit.IlluminantObserver.Equals(illuminant)))
                    {
                        continue;
                    }

                    IPassed limitPassed = resultStrategy.Rate(slot, this, limit, qcJobBlob, out int activeSamples);
                    numberOfActiveSamples = Math.Max(numberOfActiveSamples, activeSamples);
                    passed = Passed.Max(passed, limitPassed);
                    // FAILED is a single shared instance, as ResultSequenceImpl relies on too.
                    if ((object)passed == (object)Passed.FAILED)
                    {
                        return passed;
                    }
                }
            }

            return passed;
        }

        public IEnumerator<IResultSequence> GetResultSequenceEnum()
        {
            return Sequences.GetEnumerator();
        }

        public IEnumerator<IResultSequence> GetResultSequenceEnum(bool inactiveSamples, ResultSequenceListFilter filter)
        {
            return GetResultSequence(inactiveSamples, filter).GetEnumerator();
        }

        /// <summary>
        /// Without inactiveSamples only active sequences are listed; the filter, when given, is
        /// applied last.
        /// </summary>
        public IReadOnlyCollection<IResultSequence> GetResultSequence(bool inactiveSamples, ResultSequenceListFilter filter)
        {
            IList<IResultSequence> list = new List<IResultSequence>();
            foreach (var resultSequence in Sequences)
            {
                if (inactiveSamples || resultSequence.IsActive)
                {
                    list.Add(resultSequence);
                }
            }

            if (filter != null)
            {
                list = filter(list);
            }

            return new ReadOnlyCollection<IResultSequence>(list);
        }

        public IResultSequence FirstResultSequence
        {
            get
            {
                var list = Sequences;
                return list.Count > 0 ? list[0] : null;
            }
        }

        public IResultSequence LastResultSequence
        {
            get
            {
                var list = Sequences;
                return list.Count > 0 ? list[list.Count - 1] : null;
            }
        }

        public IResultSequence CreateNewSequence()
        {
            return CreateNewSequence(-1);
        }

        /// <summary>
        /// The new row copies the last row of the result. A negative sequence takes the next free
        /// number.
        /// </summary>
        public IResultSequence CreateNewSequence(int sequence)
        {
            ResultDS.ResultRow newRow = ResultBO.AddResultSequence(LastResultRow, sequence);
            var resultSequence = new ResultSequenceImpl(this, newRow);
            sequences[newRow.Sequence] = resultSequence;
            return resultSequence;
        }

        public IResultSequence CreateNewSequence(ISample physicalSample)
        {
            ResultDS.ResultRow newRow = ResultBO.AddResultSequence(LastResultRow);
            var resultSequence = new ResultSequenceImpl(this, newRow, physicalSample);
            sequences[newRow.Sequence] = resultSequence;
            return resultSequence;
        }

        public IResultSequence AddMeasurement(SpectrumDS spectrum)
        {
            return AddMeasurement(spectrum, false);
        }

        /// <summary>
        /// Adds a sequence whose new physical sample, made from the standard, holds the spectrum.
        /// Unless savePhysicalSample is set, the sample is saved with the result's children.
        /// </summary>
        public IResultSequence AddMeasurement(SpectrumDS spectrum, bool savePhysicalSample)
        {
            IResultSequence resultSequence = CreateNewSequence();
            ISample physicalSample = resultSequence.GetPhysicalSample(true);
            physicalSample.SpectrumMeasCollection.AddMeasurement(spectrum);
            if (savePhysicalSample)
            {
                physicalSample.Save();
            }

            return resultSequence;
        }

        /// <summary>
        /// A result of a folder is removed through its folder, which deletes it when the folder is
        /// saved. Any other result has its stored physical samples and its rows deleted at once.
        /// </summary>
        public void Delete()
        {
            if (owningFolder != null)
            {
                owningFolder.RemoveResult(this, false);
                return;
            }

            foreach (var resultSequence in Sequences.Cast<ResultSequenceImpl>())
            {
                RemoveSequence(resultSequence);
            }

            SaveChildren();
            if (ResultBO.HasChanges())
            {
                SelratiaPersistenceManager.Instance.Save(ResultBO);
            }

            ColibriBusinessObjectFactory.RemoveFromCache(resultOid);
        }

        /// <summary>
        /// Removes one sequence. A stored physical sample is deleted with the next SaveChildren; the
        /// row is deleted in the dataset and stored with the next save.
        /// </summary>
        public void Delete(int sequence)
        {
            foreach (var resultSequence in Sequences.Cast<ResultSequenceImpl>())
            {
                if (resultSequence.Sequence == sequence)
                {
                    RemoveSequence(resultSequence);
                    return;
                }
            }
        }

        public IResultSequence Swapped
        {
            get => swapped;
            set => swapped = value;
        }

        /// <summary>
        /// Results are ordered by the sort order of their first sequence, so that is where it is
        /// read; it is written to every sequence.
        /// </summary>
        public int SortOrder
        {
            get
            {
                ResultDS.ResultRow row = FirstResultRow;
                return (row == null || row.IsSortOrderNull()) ? 0 : row.SortOrder;
            }
            set
            {
                foreach (var row in ResultRows)
                {
                    row.SortOrder = value;
                }
            }
        }

        /// <summary>
        /// Setting the folder moves every sequence into it.
        /// </summary>
        public IFolder Folder
        {
            get
            {
                if (folder == null)
                {
                    ResultDS.ResultRow row = FirstResultRow;
                    if (row != null && !row.IsFolder_OIDNull())
                    {
                        folder = ColibriBusinessObjectFactory.GetFolder(row.Folder_OID, CustomPropertiesType.NONE);
                    }
                }

                return folder;
            }
            set
            {
                folder = value;
                foreach (var row in ResultRows)
                {
                    if (value == null)
                    {
                        row.SetFolder_OIDNull();
                    }
                    else
                    {
                        row.Folder_OID = value.OID;
                    }
                }
            }
        }

        /// <summary>
        /// Read from the first sequence and written to all of them, as every sequence carries the
        /// name of the result.
        /// </summary>
        public string Name
        {
            get
            {
                ResultDS.ResultRow row = FirstResultRow;
                return (row == null || row.IsNameNull()) ? "" : row.Name;
            }
            set
            {
                foreach (var row in ResultRows)
                {
                    if (value == null)
                    {
                        row.SetNameNull();
                    }
                    else
                    {
                        row.Name = value;
                    }
                }
            }
        }

        /// <summary>
        /// The colorant set name stored with the last sequence, or else the name of its colorant
        /// set; empty without a colorant set.
        /// </summary>
        public string ColorantSetName
        {
            get
            {
                ResultDS.ResultRow row = LastResultRow;
                if (row == null)
                {
                    return "";
                }

                if (!row.IsColorantsetNameNull() && row.ColorantsetName.Length > 0)
                {
                    return row.ColorantsetName;
                }

                if (row.IsColorantSetNull() || row.ColorantSet == Guid.Empty)
                {
                    return "";
                }

                return ColorantSetImpl.Load(row.ColorantSet)?.Name ?? "";
            }
        }

        public void SaveChildren()
        {
            SaveChildren(null, null);
        }

        /// <summary>
        /// Saves the children of every sequence in use, the removed ones included, into sampleDs
        /// when given; changes are logged to changeLog when given.
        /// </summary>
        public void SaveChildren(SampleDS sampleDs, IChangeLog changeLog)
        {
            foreach (var resultSequence in deletedSequences)
            {
                resultSequence.SaveChildren(sampleDs, changeLog);
            }

            deletedSequences.Clear();

            // Sequences whose rows were removed by others, e.g. by the folder, are left out.
            foreach (var resultSequence in sequences.Values.Where(s => s.ResultRow != null).ToList())
            {
                resultSequence.SaveChildren(sampleDs, changeLog);
            }
        }

        /// <summary>
        /// Gives each sequence the physical sample measured in the same sequence for the fulltone of
        /// its standard, taken from the fulltone's result in the same job. Sequences without such a
        /// measurement get none.
        /// </summary>
        public void AssignFulltoneSamples()
        {
            // Only a job's results have fulltones measured alongside; the folder is not loaded for
            // this.
            if (!(folder is IJob job))
            {
                return;
            }

            IDependentStandard fulltone = DependentStandard?.Fulltone;
            if (fulltone == null)
            {
                return;
            }

            IResult fulltoneResult = job.GetResult(fulltone);
            if (fulltoneResult == null)
            {
                return;
            }

            var fulltoneSamples = new Dictionary<int, ISample>();
            using (var it = fulltoneResult.GetResultSequenceEnum())
            {
                while (it.MoveNext())
                {
                    IResultSequence fulltoneSequence = it.Current;
                    if (fulltoneSequence != null && fulltoneSequence.HasPhysicalSample)
                    {
                        fulltoneSamples[fulltoneSequence.Sequence] = fulltoneSequence.PhysicalSample;
                    }
                }
            }

            foreach (var resultSequence in Sequences.Cast<ResultSequenceImpl>())
            {
                fulltoneSamples.TryGetValue(resultSequence.Sequence, out ISample fulltoneSample);
                resultSequence.SetFulltoneSample(fulltoneSample);
            }
        }

        #endregion

        #region Names, report settings

        /// <summary>
        /// False when another result in the same folder has the same name.
        /// </summary>
        public bool IsNameUniqueInParentFolder()
        {
            ResultDS.ResultRow row = FirstResultRow;
            if (row == null || row.IsFolder_OIDNull())
            {
                return true;
            }

            string name = Name;
            ResultDS siblings = SelratiaPersistenceManager.Instance.GetResultDSByFolder(row.Folder_OID);
            foreach (ResultDS.ResultRow sibling in siblings.Result)
            {
                if (sibling.Result_OID != resultOid && !sibling.IsNameNull() && sibling.Name == name)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The report settings stored for this result.
        /// </summary>
        public ReportSettingsBO ReportSettingsBO
        {
            get
            {
                if (reportSettingsBo == null)
                {
                    reportSettingsBo = ReportSettingsBO.GetReportSettingsByForeignKey(OID);
                }

                return reportSettingsBo;
            }
            set => reportSettingsBo = value;
        }

        public bool HasReportSettings(ReportTypeEnum reportType)
        {
            if (ReportSettingsBO != null)
            {
                var reportSetting = new ReportSettingsImpl(ReportSettingsBO, reportType);
                if (reportSetting.ReportSettingsRow != null)
                {
                    return reportSetting.ReportSettingsRow.ReportType == (int)reportType;
                }
            }

            return false;
        }

        /// <summary>
        /// The result's own report settings; without them those of the default colour-match
        /// template, and without those a new recipe report setting.
        /// </summary>
        public ReportSettingsImpl ReportSettingsImpl
        {
            get
            {
                if (ReportSettingsBO != null && ReportSettingsBO.ReportSettings.Count > 0)
                {
                    return new ReportSettingsImpl(ReportSettingsBO);
                }

                if (OID != DEFAULT_ITEMS.DEFAULT_COLORMATCH_TEMPLATE_OID)
                {
                    return new ResultImpl(DEFAULT_ITEMS.DEFAULT_COLORMATCH_TEMPLATE_OID).ReportSettingsImpl;
                }

                return new RecipeReportSettingsImpl();
            }
        }

        /// <summary>
        /// The recipe report settings of this result, with the same fallbacks as ReportSettingsImpl.
        /// </summary>
        public RecipeReportSettingsImpl RecipeReportSettingsImpl
        {
            get
            {
                if (ReportSettingsBO != null)
                {
                    var recipeReportSettings = new RecipeReportSettingsImpl(ReportSettingsBO);
                    if (recipeReportSettings.ReportSettingsRow != null)
                    {
                        return recipeReportSettings;
                    }
                }

                if (OID != DEFAULT_ITEMS.DEFAULT_COLORMATCH_TEMPLATE_OID)
                {
                    return new ResultImpl(DEFAULT_ITEMS.DEFAULT_COLORMATCH_TEMPLATE_OID).RecipeReportSettingsImpl;
                }

                return new RecipeReportSettingsImpl();
            }
        }

        #endregion

        #region Copy

        /// <summary>
        /// Stores a copy of this recipe as a new result in the given folder and returns it. With
        /// onlyLastSequence only the last sequence is copied, as sequence 1; otherwise every
        /// sequence is, renumbered from 1. Each copied row gets the new name and recipe type and the
        /// amount in its formulation parameters. Its target, physical and predicted samples are
        /// stored again under new OIDs; in the predicted sample, which holds the recipe, the
        /// colorant concentrations are multiplied by pigmentFactor. The standard stays shared.
        /// </summary>
        public ResultImpl CreateCopyAndSave(Guid folderOid, string name, bool onlyLastSequence, RECIPE_TYPE recipeType, double pigmentFactor, double amount)
        {
            IList<ResultDS.ResultRow> sourceRows = ResultRows;
            if (onlyLastSequence && sourceRows.Count > 1)
            {
                sourceRows = new List<ResultDS.ResultRow> { sourceRows[sourceRows.Count - 1] };
            }

            var newResultBo = new ResultBO();
            Guid newResultOid = SequentialGuidCreator.NewGuid();
            // A sample linked from several sequences is copied once.
            var copiedSamples = new Dictionary<Guid, Guid>();
            int sequence = 0;

            foreach (ResultDS.ResultRow sourceRow in sourceRows)
            {
                // The parameter blobs are loaded so the copy carries their data.
                InplaceBlobber.Instance.LoadAllBlobs(sourceRow);
                ResultDS.ResultRow newRow = newResultBo.CloneResultSequence(sourceRow);
                newRow.Result_OID = newResultOid;
                newRow.Sequence = ++sequence;
                newRow.Folder_OID = folderOid;
                newRow.Name = name;
                newRow.RecipeType = (int)recipeType;

                if (!newRow.IsTarget_Sample_OIDNull())
                {
                    newRow.Target_Sample_OID = CopySample(newRow.Target_Sample_OID, 1, copiedSamples);
                }

                if (!newRow.IsPhysical_Sample_OIDNull())
                {
                    newRow.Physical_Sample_OID = CopySample(newRow.Physical_Sample_OID, 1, copiedSamples);
                }

                if (!newRow.IsPredicted_Sample_OIDNull())
                {
                    newRow.Predicted_Sample_OID = CopySample(newRow.Predicted_Sample_OID, pigmentFactor, copiedSamples);
                }

                if (!newRow.IsFormulationParametersNull() && newRow.FormulationParameters.Length > 0)
                {
                    var formulationParameters = new FormulationParametersBO(newRow.FormulationParameters);
                    if (formulationParameters.FormulationParameter.Count > 0)
                    {
                        SetAmount(formulationParameters.FormulationParameter[0], amount);
                        newRow.FormulationParameters = formulationParameters.GetCompressedData();
                    }
                }
            }

            SelratiaPersistenceManager.Instance.Save(newResultBo);
            return new ResultImpl(newResultBo, newResultOid);
        }

        /// <summary>
        /// Stores a copy of the sample under new OIDs, with the colorant concentrations of its recipe
        /// multiplied by concentrationFactor, and returns the copy's OID.
        /// </summary>
        private static Guid CopySample(Guid sampleOid, double concentrationFactor, IDictionary<Guid, Guid> copiedSamples)
        {
            if (copiedSamples.TryGetValue(sampleOid, out Guid copyOid))
            {
                return copyOid;
            }

            var sampleBo = new SampleBO(Samples.GetSample(sampleOid));
            foreach (SampleDS.SolidRecipeRow solidRecipeRow in sampleBo.SolidRecipe)
            {
                // Ingredient type 2 is a colorant; binders and other ingredients keep their
                // concentration.
                if (solidRecipeRow.Ingredient_Type == 2 && !solidRecipeRow.IsConcentrationNull())
                {
                    solidRecipeRow.Concentration *= concentrationFactor;
                }
            }

            copyOid = Samples.SaveNewSample(sampleBo);
            copiedSamples.Add(sampleOid, copyOid);
            return copyOid;
        }

        /// <summary>
        /// Masterbatch and concentrate recipes keep their amount as the production amount; all
        /// others as both weight and volume.
        /// </summary>
        private static void SetAmount(Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob.FormulationParametersDS.FormulationParameterRow formulationParameterRow, double amount)
        {
            switch (formulationParameterRow.GetFormulationTypeOrDefault())
            {
                case FORMULATION_TYPE.Masterbatch:
                case FORMULATION_TYPE.Concentrate:
                    formulationParameterRow.MasterBatch_Production = amount;
                    break;
                default:
                    formulationParameterRow.Weight = amount;
                    formulationParameterRow.Volume = amount;
                    break;
            }
        }

        #endregion

        #region Paste

        public static bool Paste(string resultXmlData, Guid folderOid)
        {
            return Paste(resultXmlData, folderOid, false);
        }

        /// <summary>
        /// Questions and errors go to the message box service.
        /// </summary>
        public static bool Paste(string resultXmlData, Guid? folderOid, bool silentMode)
        {
            return Paste(resultXmlData, folderOid, silentMode,
                question => ServiceLocator.ObjectFactory.Create<IMessageBoxService>().YesAllYesNoQuestion(question).ToSaveAnswerTranslator(),
                exception => ServiceLocator.ObjectFactory.Create<IMessageBoxService>().FatalError(exception));
        }

        /// <summary>
        /// Stores the results of a clipboard string made by copying or cloning results
        /// ("key|results|properties|database info", the last two optional) in one transaction.
        /// The results go into folderOid, or stay in their own folder when it is null. A result
        /// that already exists is replaced when the user answers Yes and otherwise left out; in
        /// silent mode it is replaced without asking. The samples the results depend on are stored
        /// where the database does not hold them yet. Returns false after a rollback; errors are
        /// reported only when not silent.
        /// </summary>
        public static bool Paste(string resultXmlData, Guid? folderOid, bool silentMode,
            OverrideYesAllYesNoQuestionSaveAnswer overrideYesAllYesNoQuestionSaveAnswer,
            OverrideFatalError overrideFatalError)
        {
            IClassicTransaction tran = null;
            try
            {
                string[] dataRow = resultXmlData.Split('|');

                var pastedResults = new ResultBO();
                pastedResults.Result.Columns.Add(DependingSamplesColumn);
                StreamCompressor.DeCompress(pastedResults, dataRow[1]);
                pastedResults.InitNewFields();

                PropertiesDS pastedProperties = null;
                if (dataRow.Length > 2 && !string.IsNullOrEmpty(dataRow[2]))
                {
                    pastedProperties = new PropertiesDS();
                    StreamCompressor.DeCompress(pastedProperties, dataRow[2]);
                }

                var resultOids = new List<Guid>();
                foreach (ResultDS.ResultRow row in pastedResults.Result)
                {
                    if (!resultOids.Contains(row.Result_OID))
                    {
                        resultOids.Add(row.Result_OID);
                    }
                }

                // Silent mode answers every question with Yes.
                bool answerSaved = silentMode;
                ButtonAnswerEnum savedButton = ButtonAnswerEnum.Yes;
                var replacedResults = new ResultDS();
                var keptResultOids = new HashSet<Guid>();

                foreach (Guid resultOid in resultOids)
                {
                    var rows = pastedResults.Result.Where(r => r.RowState != DataRowState.Deleted && r.Result_OID == resultOid).ToList();
                    ResultDS existing = SelratiaPersistenceManager.Instance.GetResultDS(resultOid);
                    if (existing.Result.Count > 0)
                    {
                        ButtonAnswerEnum button = savedButton;
                        if (!answerSaved)
                        {
                            string question = (rows[0].IsNameNull() ? "" : rows[0].Name) + " " + LiteralsResx.ALREADY_EXIST_IN_DATABASE + "\n\r" + LiteralsResx.YOU_WANT_TO_UPDATE_IT;
                            OverrideSaveAnswerTuple answer = overrideYesAllYesNoQuestionSaveAnswer(question);
                            button = answer.Button;
                            if (answer.SaveAnswer)
                            {
                                answerSaved = true;
                                savedButton = button;
                            }
                        }

                        if (button != ButtonAnswerEnum.Yes)
                        {
                            // The pasted rows are new in the dataset, so Delete removes them.
                            foreach (var row in rows)
                            {
                                row.Delete();
                            }

                            continue;
                        }

                        replacedResults.Merge(existing);
                    }

                    if (folderOid.HasValue)
                    {
                        foreach (var row in rows)
                        {
                            row.Folder_OID = folderOid.Value;
                        }
                    }

                    keptResultOids.Add(resultOid);
                }

                // The stored properties and rows of a replaced result are deleted before the
                // pasted ones, which may carry the same OIDs, are inserted.
                if (replacedResults.Result.Count > 0)
                {
                    if (pastedProperties != null)
                    {
                        var replacedProperties = new PropertiesDS();
                        using (var customPropertiesDo = new CustomPropertiesDO())
                        {
                            customPropertiesDo.GetProperty(replacedProperties, replacedResults.Result, replacedResults.Result.Result_OIDColumn);
                        }

                        replacedProperties.AcceptChanges();
                        foreach (DataRow propertyRow in replacedProperties.Property.Rows)
                        {
                            propertyRow.Delete();
                        }

                        using (var customPropertiesDo = new CustomPropertiesDO())
                        {
                            customPropertiesDo.SaveProperty(replacedProperties, ref tran);
                        }
                    }

                    replacedResults.AcceptChanges();
                    foreach (ResultDS.ResultRow row in replacedResults.Result)
                    {
                        row.Delete();
                    }

                    Results.SaveResults(replacedResults, ref tran);
                }

                // Samples of the pasted results that the database lacks.
                var newSamples = new SampleBO();
                var seenSampleOids = new HashSet<Guid>();
                foreach (ResultDS.ResultRow row in pastedResults.Result)
                {
                    if (row.RowState == DataRowState.Deleted || row.IsNull(DependingSamplesColumn))
                    {
                        continue;
                    }

                    var dependingSamplesXml = (string)row[DependingSamplesColumn];
                    if (dependingSamplesXml.Length == 0)
                    {
                        continue;
                    }

                    var dependingSamples = new SampleBO();
                    dependingSamples.ReadXml(new XmlTextReader(new StringReader(dependingSamplesXml)) { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
                    foreach (SampleDS.SampleRow sampleRow in dependingSamples.Sample)
                    {
                        if (seenSampleOids.Add(sampleRow.Sample_OID) && Samples.GetSample(sampleRow.Sample_OID).Sample.Count == 0)
                        {
                            newSamples.Merge(dependingSamples.GetSingleSampleDS(sampleRow.Sample_OID));
                        }
                    }
                }

                if (newSamples.Sample.Count > 0)
                {
                    InplaceBlobber.Instance.SaveBlob(newSamples.Sample);
                    Samples.SaveSamples(newSamples, ref tran);
                }

                Results.SaveResults(pastedResults, ref tran);

                if (pastedProperties != null)
                {
                    foreach (DataRow propertyRow in pastedProperties.Property.Select())
                    {
                        if (!keptResultOids.Contains(((PropertiesDS.PropertyRow)propertyRow).Record_OID))
                        {
                            propertyRow.Delete();
                        }
                    }

                    using (var customPropertiesDo = new CustomPropertiesDO())
                    {
                        customPropertiesDo.SaveProperty(pastedProperties, ref tran);
                    }
                }

                tran?.Commit();

                foreach (Guid resultOid in keptResultOids)
                {
                    ColibriBusinessObjectFactory.RemoveFromCache(resultOid);
                }

                return true;
            }
            catch (Exception ex)
            {
                tran?.Rollback();
                if (!silentMode)
                {
                    overrideFatalError(ex);
                }
            }

            return false;
        }

        #endregion

        #region Sequences

        /// <summary>
        /// The sequences of the result in ascending order. Sequence objects already handed out are
        /// reused, so their state is kept; rows added to the dataset by others get new ones.
        /// </summary>
        private IList<IResultSequence> Sequences
        {
            get
            {
                var list = new List<IResultSequence>();
                var present = new HashSet<int>();
                foreach (var row in ResultRows)
                {
                    present.Add(row.Sequence);
                    if (!sequences.TryGetValue(row.Sequence, out ResultSequenceImpl resultSequence))
                    {
                        resultSequence = new ResultSequenceImpl(this, row);
                        sequences.Add(row.Sequence, resultSequence);
                    }

                    list.Add(resultSequence);
                }

                foreach (int sequence in sequences.Keys.Where(s => !present.Contains(s)).ToList())
                {
                    sequences.Remove(sequence);
                }

                return list;
            }
        }

        /// <summary>
        /// Detaches the sequence's physical sample, queueing a stored one for deletion, and deletes
        /// its row.
        /// </summary>
        private void RemoveSequence(ResultSequenceImpl resultSequence)
        {
            if (resultSequence.HasPhysicalSample && resultSequence.PhysicalSample != null)
            {
                resultSequence.SetPhysicalSample(null, !resultSequence.PhysicalSample.IsNew);
            }

            resultSequence.ResultRow.Delete();
            sequences.Remove(resultSequence.Sequence);
            deletedSequences.Add(resultSequence);

            if (swapped != null && swapped.Sequence == resultSequence.Sequence)
            {
                swapped = null;
            }
        }

        #endregion
    }
}
