/*
 * Wraps the typed result dataset with operations that create, copy and query its result rows,
 * where rows are keyed by a result OID plus a sequence number. A result can carry several
 * sequences under one OID: AddResultSequence and AddNewRow append the next sequence, while
 * CloneResultSequence starts a new OID at sequence 1. InitColorPreview fills Lab, Ch and preview
 * values from sample records, but only on instances built with a connection string. Set replaces
 * the whole content and then notifies the State object given at construction under its key. The
 * Select methods return AcceptChanges-ed copies of rows in a fresh ResultDS, while
 * GetResultsByFolderOID returns the live rows.
 */
using Selratia.Biz.Datasets;
using Selratia.DataLayer;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework;
using Selratia.Localization.Abstractions;
using Microsoft.ApplicationBlocks.UIProcess;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;

namespace Selratia.BusinessObject
{
    /// <summary>
    /// Extends the generated ResultDS, so every table, row accessor and Merge/AcceptChanges call
    /// here works on the inherited Result table.
    /// </summary>
    [Serializable]
	public class ResultBO : Selratia.Biz.Datasets.ResultDS
    {
        /// <summary>
        /// Opening text of the dataset's serialized XML root element, kept as a public static
        /// string.
        /// </summary>
        public static string XML_TAG_START_RESULT = "<ResultDS";
        /// <summary>
        /// Set only by the string constructor; InitColorPreview does nothing while this is null.
        /// </summary>
        private readonly string _connectionString;
        /// <summary>
        /// State and key are set together by the (State, key) constructor and read only by
        /// FireChangedEvent.
        /// </summary>
        private readonly State _state;
        private readonly string _key;

        /// <summary>
        /// Deserialization constructor required by the ISerializable pattern of the base DataSet;
        /// it only forwards to the base.
        /// </summary>
        [Obsolete("Obsolete")]
        public ResultBO(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public ResultBO()
        {
        }

        /// <summary>
        /// Only this constructor enables InitColorPreview, because that method checks that the
        /// connection string is non-null.
        /// </summary>
        public ResultBO(string connectionString)
        {
            this._connectionString = connectionString;
        }

        /// <summary>
        /// Merge copies the given rows in, and AcceptChanges marks them Unchanged so they do not
        /// count as pending inserts.
        /// </summary>
        public ResultBO(Biz.Datasets.ResultDS result)
        {
            this.Merge(result);
            this.AcceptChanges();
        }

        /// <summary>
        /// Enables change notification and seeds the table with one row whose OID is Guid.Empty and
        /// whose sequence is 1.
        /// </summary>
        public ResultBO(State state, string key)
        {
            this._state = state;
            this._key = key;
            this.Result.AddResultRow(Guid.Empty, 1, 1, "", "", Guid.Empty, Guid.Empty, Guid.Empty, Guid.Empty,
                "", Guid.Empty, Guid.Empty, Guid.Empty, Guid.Empty, 0, "", "", "", "",
                "", "", System.DateTime.UtcNow, System.DateTime.UtcNow, "", 0, 0, 0, 0, 0, 0,
                "", false, false, false, 0, 0, "", "", "", 0, 0, "", 0,
                Guid.Empty, 0, "", "", 0, 0, 0, 0, 0, "", 0, true, 0);
        }

        /// <summary>
        /// Shorthand for InitColorPreview(false, false): physical or standard sample only, and no
        /// recalculation of rows that already have a preview.
        /// </summary>
        public void InitColorPreview()
        {
            this.InitColorPreview(false);
        }

        public void InitColorPreview(bool preferPredicted)
        {
            this.InitColorPreview(preferPredicted, false);
        }

        /// <summary>
        /// For each row, picks a sample in the order physical, then predicted (only when
        /// preferPredicted is set), then standard, and records it as the row's search sample. It
        /// reloads that sample and copies its Lab, Ch, preview and sample type only when the
        /// preview is missing or empty, or when forceRecalculation is set.
        /// </summary>
        public void InitColorPreview(bool preferPredicted, bool forceRecalculation)
        {
            if (_connectionString != null)
            {
                // One SampleBO is reused for every row and is cleared before each load, so values
                // from a previous row's sample cannot leak into the next one.
                SampleDO sampleDO = new SampleDO();
                SampleBO sampleBO = new SampleBO();
                for (int i = 0; i < this.Result.Count; i++)
                {
                    ResultDS.ResultRow resultRow = this.Result[i];
                    Guid sample_OID = Guid.Empty;
                    if (!resultRow.IsPhysical_Sample_OIDNull())
                    {
                        sample_OID = this.Result[i].Physical_Sample_OID;
                    }
                    else if (preferPredicted && !resultRow.IsPredicted_Sample_OIDNull())
                    {
                        sample_OID = resultRow.Predicted_Sample_OID;
                    }
                    else if (!resultRow.IsStandard_Sample_OIDNull())
                    {
                        sample_OID = resultRow.Standard_Sample_OID;
                    }
                    // SearchSampleType is reset to 0 for every row; it only receives the sample's
                    // real type when the sample is actually loaded below.
                    resultRow.SearchSampleType = 0;
                    resultRow.SearchSample_OID = sample_OID;
                    // A row with no usable sample OID keeps Guid.Empty as its search sample and is
                    // never loaded, even when forceRecalculation is set.
                    if (((resultRow.IsColorPreviewNull() || resultRow.ColorPreview.Length == 0) || forceRecalculation) && sample_OID != Guid.Empty)
                    {
                        sampleBO.Clear();
                        sampleDO.GetSample(sampleBO, sample_OID);
                        // force: true makes the sample recompute its Lab values and preview rather
                        // than keep stored ones, so the copies below are current.
                        sampleBO.CalculateLabAndColorPreview(force: true);
                        // Each value is copied only when the sample has it, so a null on the
                        // sample leaves the row's existing value in place.
                        if (!sampleBO.Sample[0].IsLNull())
                        {
                            resultRow.L = sampleBO.Sample[0].L;
                        }
                        if (!sampleBO.Sample[0].IsaNull())
                        {
                            resultRow.a = sampleBO.Sample[0].a;
                        }
                        if (!sampleBO.Sample[0].IsbNull())
                        {
                            resultRow.b = sampleBO.Sample[0].b;
                        }
                        if (!sampleBO.Sample[0].IsCNull())
                        {
                            resultRow.C = sampleBO.Sample[0].C;
                        }
                        if (!sampleBO.Sample[0].IshNull())
                        {
                            resultRow.h = sampleBO.Sample[0].h;
                        }
                        if (!sampleBO.Sample[0].IsColorPreviewNull())
                        {
                            resultRow.ColorPreview = sampleBO.Sample[0].ColorPreview;
                        }
                        resultRow.SearchSampleType = sampleBO.Sample[0].SampleType;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the whole content: Clear removes the old rows, Merge adds the new ones, and
        /// AcceptChanges marks them Unchanged before listeners are told.
        /// </summary>
        public void Set(Biz.Datasets.ResultDS result)
        {
            this.Clear();
            this.Merge(result);
            this.AcceptChanges();
            this.FireChangedEvent();
        }

        /// <summary>
        /// Expects an n×2 array whose rows hold {Guid OID, int sequence}; each pair is looked up
        /// through the table's composite key and copied into a new dataset.
        /// </summary>
        public Biz.Datasets.ResultDS SelectResults_ByResult_OID_Sequence(object[,] result_oid_sequence)
        {
            var resultDS = new Biz.Datasets.ResultDS();
            // Length counts every cell, so halving it gives the pair count; for example, a 3×2
            // array has Length 6, which gives 3 lookups.
            for (int i = 0; i < result_oid_sequence.Length / 2; i++)
            {
                ResultDS.ResultRow resultRow = this.Result.FindByResult_OIDSequence((Guid)result_oid_sequence[i, 0],
                    (int)result_oid_sequence[i, 1]);
                resultDS.Result.ImportRow(resultRow);
            }
            resultDS.AcceptChanges();
            return resultDS;
        }

        /// <summary>
        /// Copies exactly one row, found by its composite (OID, sequence) key, into a new ResultDS
        /// with no pending changes.
        /// </summary>
        public Biz.Datasets.ResultDS GetSingleResultDS(Guid resultOID, int resultSequence)
        {
            var resultDS = new Biz.Datasets.ResultDS();
            ResultDS.ResultRow resultRow =
                this.Result.FindByResult_OIDSequence(resultOID, resultSequence);
            resultDS.Result.ImportRow(resultRow);
            resultDS.AcceptChanges();
            return resultDS;
        }

        /// <summary>
        /// index is a position in the Result table, in the same sense as the value returned by
        /// GetIndexOfHighestSequence.
        /// </summary>
        public Biz.Datasets.ResultDS SelectResult_ByIndex(int index)
        {
            var resultDS = new Biz.Datasets.ResultDS();
            resultDS.Result.ImportRow(this.Result[index]);
            resultDS.AcceptChanges();
            return resultDS;
        }

        /// <summary>
        /// Converts the array to a HashSet so the overload below checks each row with a
        /// constant-time lookup; duplicate OIDs in the array collapse to one entry.
        /// </summary>
        public Biz.Datasets.ResultDS SelectResults_ByResult(Guid[] result_OID)
        {
            ISet<Guid> set = new System.Collections.Generic.HashSet<Guid>(result_OID);
            return this.SelectResults_ByResult(set);
        }

        /// <summary>
        /// Copies every sequence of each listed OID, because the match uses the OID alone, in table
        /// order.
        /// </summary>
        public Biz.Datasets.ResultDS SelectResults_ByResult(ISet<Guid> resultOIDs)
        {
            var resultDS = new Biz.Datasets.ResultDS();
            for (int i = 0; i < this.Result.Count; i++)
            {
                if (resultOIDs.Contains(this.Result[i].Result_OID))
                {
                    resultDS.Result.ImportRow(this.Result[i]);
                }
            }
            resultDS.AcceptChanges();
            return resultDS;
        }

        /// <summary>
        /// Returns references to the live rows rather than copies, so an edit to a returned row
        /// changes this dataset.
        /// </summary>
        public IList<ResultDS.ResultRow> GetResultsByFolderOID(Guid folderOID)
        {
            IList<ResultDS.ResultRow> result = new System.Collections.Generic.List<ResultDS.ResultRow>();
            foreach (ResultDS.ResultRow row in this.Result)
            {
                if (folderOID == row.Folder_OID)
                {
                    result.Add(row);
                }
            }
            return result;
        }

        /// <summary>
        /// Adds sequence 1 of a brand-new result owned by the current user and returns that row.
        /// </summary>
        public ResultDS.ResultRow CreateResultRow(RESULT_TYPE resultType)
        {
            // A sequential GUID gives each new result a unique OID; sequence 1 marks it as the
            // first entry under that OID.
            var result_oid = Framework.SequentialGuids.SequentialGuidCreator.NewGuid();
            var utcNow = System.DateTime.UtcNow;
            var userState = ObjectFactory.Create<IUserState>();
            // The last 12 characters of the GUID string go into the result-code slot; for example,
            // an OID ending in "-0a1b2c3d4e5f" gives the code "0A1B2C3D4E5F".
            Result.AddResultRow(result_oid, 1, (int)resultType, "", "",
                Guid.Empty, Guid.Empty, Guid.Empty, Guid.Empty, "",
                Guid.Empty, Guid.Empty, Guid.Empty, Guid.Empty, 0, "", "", "", "",
                "", "", utcNow, utcNow, userState.GetUserId(), 0, 0, 0, 0, 0, 0,
                "", false, false, false, 0, 0, "", "", "", 0, 0, "", 0,
                Guid.Empty, 0, "", result_oid.ToString().Substring(24, 12).ToUpper(), 0, 0, 0, 0, 0, "", 0, true, 0);
            // AddResultRow's return value is not kept here, so the new row is fetched again
            // through its (OID, 1) key.
            var resultRow = this.Result.FindByResult_OIDSequence(result_oid, 1);
            // AddResultRow only takes plain Guid values, so these link columns start as Guid.Empty
            // and are reset to DBNull here to mean "not set".
            resultRow.SetFolder_OIDNull();
            resultRow.SetIndustry_OIDNull();
            resultRow.SetSubIndustry_OIDNull();
            resultRow.SetColorantSetNull();
            resultRow.SetStandard_Sample_OIDNull();
            resultRow.SetTarget_Sample_OIDNull();
            resultRow.SetPredicted_Sample_OIDNull();
            resultRow.SetPhysical_Sample_OIDNull();
            return resultRow;
        }

        /// <summary>
        /// Passing -1 makes the overload below compute the next free sequence itself.
        /// </summary>
        public ResultDS.ResultRow AddResultSequence(ResultDS.ResultRow resultRow)
        {
            return AddResultSequence(resultRow, -1);
        }

        /// <summary>
        /// Appends a sequence under the same OID as resultRow, copying its naming, classification,
        /// sample links and preview, while timestamps, the user and most computed fields are
        /// freshly initialised.
        /// </summary>
        public ResultDS.ResultRow AddResultSequence(ResultDS.ResultRow resultRow, int sequenceNumber)
        {
            Guid resultOID = resultRow.Result_OID;
            // Starts at 0 and becomes one more than the highest live sequence of this OID; for
            // example, existing sequences 1, 2 and 3 give 4.
            int sequence = 0;
            IEnumerator enumerator = this.Result.GetEnumerator();
            while (enumerator.MoveNext())
            {
                ResultDS.ResultRow row = ((Selratia.Biz.Datasets.ResultDS.ResultRow)enumerator.Current);
                // Deleted rows are skipped because reading their values throws
                // DeletedRowInaccessibleException, and their sequence numbers can then be reused.
                if (row.RowState != DataRowState.Deleted && (row.Result_OID == resultOID && sequence <= (Int32)row.Sequence))
                {
                    sequence = row.Sequence + 1;
                }
            }
            // If sequenceNumber is set, use that instead of automatically calculating it.
            if (sequenceNumber >= 0)
            {
                sequence = sequenceNumber;
            }
            var utcNow = System.DateTime.UtcNow;
            var userState = ObjectFactory.Create<IUserState>();
            // Null source values go in as Guid.Empty or "", and a null Light becomes the default
            // ColorimetryGlobals.ILLUMINANT, because AddResultRow does not accept null for these
            // columns.
            ResultDS.ResultRow newRow = this.Result.AddResultRow(resultOID, (Int32)sequence, resultRow.ResultType,
                resultRow.IsNameNull() ? "" : resultRow.Name, resultRow.IsMemoNull() ? "" : resultRow.Memo,
                resultRow.IsFolder_OIDNull() ? Guid.Empty : resultRow.Folder_OID,
                resultRow.IsIndustry_OIDNull() ? Guid.Empty : resultRow.Industry_OID,
                resultRow.IsSubIndustry_OIDNull() ? Guid.Empty : resultRow.SubIndustry_OID,
                resultRow.IsColorantSetNull() ? Guid.Empty : resultRow.ColorantSet,
                resultRow.IsLightNull() ? ColorimetryGlobals.ILLUMINANT : resultRow.Light,
                resultRow.IsStandard_Sample_OIDNull() ? Guid.Empty : resultRow.Standard_Sample_OID,
                resultRow.IsTarget_Sample_OIDNull() ? Guid.Empty : resultRow.Target_Sample_OID,
                resultRow.IsPredicted_Sample_OIDNull() ? Guid.Empty : resultRow.Predicted_Sample_OID,
                Guid.Empty,
                0,
                "", "", "", "", "",
                "",
                utcNow, utcNow,
                userState.GetUserId(), 0, 0, 0, 0, 0, 0,
                resultRow.IsColorPreviewNull() ? "" : resultRow.ColorPreview,
                false, false, false, 0, 0,
                "", "", "",
                0, 0,
                resultRow.IsFolderNameNull() ? "" : resultRow.FolderName,
                resultRow.IsSearchSampleTypeNull() ? (int)SampleBO.IMPORT_TYPE.UNKNOWN : resultRow.SearchSampleType,
                Guid.Empty,
                0,
                resultRow.IsColorantsetNameNull() ? "" : resultRow.ColorantsetName,
                resultRow.IsResultCodeNull() ? "" : resultRow.ResultCode,
                0, 0, 0, 0, 0,
                "", 0, true, resultRow.RecipeType
                );
            // These checks restore DBNull wherever the source was null, so the copy keeps the
            // source's null state instead of holding Guid.Empty or the default illuminant.
            if (resultRow.IsFolder_OIDNull())
            {
                newRow.SetFolder_OIDNull();
            }
            if (resultRow.IsIndustry_OIDNull())
            {
                newRow.SetIndustry_OIDNull();
            }
            if (resultRow.IsSubIndustry_OIDNull())
            {
                newRow.SetSubIndustry_OIDNull();
            }
            if (resultRow.IsColorantSetNull())
            {
                newRow.SetColorantSetNull();
            }
            if (resultRow.IsLightNull())
            {
                newRow.SetLightNull();
            }
            if (resultRow.IsStandard_Sample_OIDNull())
            {
                newRow.SetStandard_Sample_OIDNull();
            }
            if (resultRow.IsTarget_Sample_OIDNull())
            {
                newRow.SetTarget_Sample_OIDNull();
            }
            if (resultRow.IsPredicted_Sample_OIDNull())
            {
                newRow.SetPredicted_Sample_OIDNull();
            }
            // Clears SearchSample_OID on the row that was passed in, not on the newly added row.
            resultRow.SetSearchSample_OIDNull();
            return newRow;
        }

        /// <summary>
        /// Copies resultRow into a separate result under a new OID at sequence 1. Parameter XML,
        /// parameter OIDs, colors and preview are carried over; the folder is left unset and the
        /// Lab and delta values start as NaN.
        /// </summary>
        public ResultDS.ResultRow CloneResultSequence(ResultDS.ResultRow resultRow)
        {
            var utcNow = System.DateTime.UtcNow;
            Guid result_oid = Framework.SequentialGuids.SequentialGuidCreator.NewGuid();
            int sequence = 1;
            var userState = ObjectFactory.Create<IUserState>();
            // Light falls back to the default illuminant when it is null or empty; only a null
            // source is reset to DBNull further down, so an empty Light stays as the default.
            ResultDS.ResultRow resultRow2 = this.Result.AddResultRow(result_oid, (Int32)sequence, resultRow.ResultType,
                resultRow.IsNameNull() ? "" : resultRow.Name, resultRow.IsMemoNull() ? "" : resultRow.Memo,
                Guid.Empty,
                resultRow.IsIndustry_OIDNull() ? Guid.Empty : resultRow.Industry_OID,
                resultRow.IsSubIndustry_OIDNull() ? Guid.Empty : resultRow.SubIndustry_OID,
                resultRow.IsColorantSetNull() ? Guid.Empty : resultRow.ColorantSet,
                (resultRow.IsLightNull() || resultRow.Light.Length == 0) ? ColorimetryGlobals.ILLUMINANT : resultRow.Light,
                resultRow.IsStandard_Sample_OIDNull() ? Guid.Empty : resultRow.Standard_Sample_OID,
                resultRow.IsTarget_Sample_OIDNull() ? Guid.Empty : resultRow.Target_Sample_OID,
                resultRow.IsPredicted_Sample_OIDNull() ? Guid.Empty : resultRow.Predicted_Sample_OID,
                resultRow.IsPhysical_Sample_OIDNull() ? Guid.Empty : resultRow.Physical_Sample_OID,
                0, //LifecycleStatus
                resultRow.IsTemplateDataNull() ? "" : resultRow.TemplateData, //TemplateData: XML-Data of TemplateBO
                resultRow.IsCombinatoricsParametersNull() ? "" : resultRow.CombinatoricsParameters, //CombinatoricsParameters: XML-Data of CombinatoricsParametersBO
                resultRow.IsFormulationParametersNull() ? "" : resultRow.FormulationParameters, //FormulationParameters: XML-Data of FormulationParametersBO
                resultRow.IsCalculationParametersNull() ? "" : resultRow.CalculationParameters, //CalculationParameters: XML-Data of CalculationParametersBO
                resultRow.IsExpertSystemParametersNull() ? "" : resultRow.ExpertSystemParameters, //ExpertSystemParameters: XML-Data of ExpertSystemParametersBO
                resultRow.IsReportSettingsNull() ? "" : resultRow.ReportSettings, //ReportSettings
                utcNow, utcNow, userState.GetUserId(),
                double.NaN, double.NaN,
                double.NaN, double.NaN, double.NaN, double.NaN,
                (resultRow.IsColorPreviewNull()) ? "" : resultRow.ColorPreview,
                false, false, false, double.NaN, double.NaN,
                (resultRow.IsTargetColorNull()) ? "" : resultRow.TargetColor, (resultRow.IsPhysicalSampleColorNull()) ? "" : resultRow.PhysicalSampleColor, (resultRow.IsPredictedColorNull()) ? "" : resultRow.PredictedColor,
                double.NaN, double.NaN, "",
                resultRow.IsSearchSampleTypeNull() ? (int)SampleBO.IMPORT_TYPE.UNKNOWN : resultRow.SearchSampleType,
                Guid.Empty,
                double.NaN,
                (resultRow.IsColorantsetNameNull() ? "" : resultRow.ColorantsetName),
                (resultRow.IsResultCodeNull() ? "" : resultRow.ResultCode),
               double.NaN, double.NaN, double.NaN, double.NaN, double.NaN,
                "", 0, true, resultRow.RecipeType,
                resultRow.IsTemplateDataOidNull()?Guid.Empty: resultRow.TemplateDataOid,
                resultRow.IsCombinatoricsParametersOidNull()?Guid.Empty : resultRow.CombinatoricsParametersOid,
                resultRow.IsFormulationParametersOidNull()?Guid.Empty : resultRow.FormulationParametersOid,
                resultRow.IsCalculationParametersOidNull()?Guid.Empty : resultRow.CalculationParametersOid,
                resultRow.IsExpertSystemParametersOidNull()?Guid.Empty : resultRow.ExpertSystemParametersOid
                );
            // Restores DBNull for every link and parameter-OID column that was null on the source,
            // which keeps the copy's nulls the same as the source's.
            if (resultRow.IsIndustry_OIDNull())
            {
                resultRow2.SetIndustry_OIDNull();
            }
            if (resultRow.IsSubIndustry_OIDNull())
            {
                resultRow2.SetSubIndustry_OIDNull();
            }
            if (resultRow.IsColorantSetNull())
            {
                resultRow2.SetColorantSetNull();
            }
            if (resultRow.IsLightNull())
            {
                resultRow2.SetLightNull();
            }
            if (resultRow.IsStandard_Sample_OIDNull())
            {
                resultRow2.SetStandard_Sample_OIDNull();
            }
            if (resultRow.IsTarget_Sample_OIDNull())
            {
                resultRow2.SetTarget_Sample_OIDNull();
            }
            if (resultRow.IsPredicted_Sample_OIDNull())
            {
                resultRow2.SetPredicted_Sample_OIDNull();
            }
            if (resultRow.IsTemplateDataOidNull())
            {
                resultRow2.SetTemplateDataOidNull();
            }
            if (resultRow.IsCombinatoricsParametersOidNull())
            {
                resultRow2.SetCombinatoricsParametersOidNull();
            }
            if (resultRow.IsFormulationParametersOidNull())
            {
                resultRow2.SetFormulationParametersOidNull();
            }
            if (resultRow.IsCalculationParametersOidNull())
            {
                resultRow2.SetCalculationParametersOidNull();
            }
            if (resultRow.IsExpertSystemParametersOidNull())
            {
                resultRow2.SetExpertSystemParametersOidNull();
            }
            // The clone always starts outside any folder, whatever folder the source row had.
            resultRow2.SetFolder_OIDNull();
            resultRow.SetSearchSample_OIDNull();
            resultRow.OverwriteNanWithNullForLabCh();
            resultRow.OverwriteNanWithNullForDeltaLabCh();
            resultRow.OverwriteNanWithNullForDeltaEValues();

            return resultRow2;
        }

        /// <summary>
        /// Appends the next sequence after the table's highest one, using that row as the template
        /// and giving the new row its own saved copy of the target sample. Returns null when the
        /// table has no rows.
        /// </summary>
        public ResultDS.ResultRow AddNewRow()
        {

            if (this.Result.Count == 0)
            {
                return null;
            }
            else
            {
                Guid result_oid = Guid.Empty;
                int sequence = -1;
                int resultType = (int)RESULT_TYPE.COLORMATCH;
                string name = "";
                string memo = "";
                Guid folder_oid = Guid.Empty;
                Guid industry_oid = Guid.Empty;
                Guid subIndustry_oid = Guid.Empty;
                Guid colorantSet = Guid.Empty;
                string light = "";
                Guid standard_OID = Guid.Empty;
                Guid target_OID = Guid.Empty;
                double deltaE = 0;
                string colorPreview = "";
                string targetColor = "";
                string folderName = "";
                int searchSampleType = 0;
                Guid searchSampleOID = Guid.Empty;
                string templateData = "";
                string combParameters = "";
                string formulationParameters = "";
                string calculationParameters = "";
                string expertSystemParameters = "";
                string reportSettings = "";
                string colorantsetName = "";
                string resultCode = "";

                // The highest sequence is taken over all rows regardless of OID, and the new row
                // inherits the OID of whichever row holds it.
                int index = this.GetIndexOfHighestSequence();
                ResultDS.ResultRow row = this.Result[index];

                result_oid = row.Result_OID;
                // For example, a template row at sequence 3 produces a new row at sequence 4 under
                // the same OID.
                sequence = row.Sequence + 1;
                resultType = row.ResultType;
                name = row.Name;
                memo = row.Memo;
                folder_oid = row.Folder_OID;
                industry_oid = row.Industry_OID;
                subIndustry_oid = row.SubIndustry_OID;
                colorantSet = row.ColorantSet;
                light = row.Light;
                standard_OID = row.Standard_Sample_OID;
                // A null DeltaE is carried over as NaN, which OverwriteNanWithNullForDeltaEValues
                // turns back into null further down.
                deltaE = row.IsDeltaENull() ? double.NaN : row.DeltaE;
                colorPreview = row.IsColorPreviewNull() ? "" : row.ColorPreview;
                targetColor = row.IsTargetColorNull() ? "" : row.TargetColor;
                // A missing folder name is replaced by the localized "UNKNOWN" literal rather than
                // left empty.
                folderName = row.IsFolderNameNull() ? Selratia.Localization.Abstractions.Literals.Instance.GetLiteral("UNKNOWN") : row.FolderName;
                colorantsetName = row.IsColorantsetNameNull() ? "" : row.ColorantsetName;
                resultCode = row.IsResultCodeNull() ? "" : row.ResultCode;
                combParameters = row.CombinatoricsParameters;
                templateData = row.TemplateData;
                formulationParameters = row.FormulationParameters;
                calculationParameters = row.CalculationParameters;
                expertSystemParameters = row.ExpertSystemParameters;
                reportSettings = row.ReportSettings;
                var recipeType = row.RecipeType;

                // Loads the template's target sample so the new sequence gets a copy of it instead
                // of sharing the same sample record.
                SampleBO sampleBO = new SampleBO(Selratia.BusinessLayer.Samples.GetSample(row.Target_Sample_OID));
                sampleBO.CreateNewGuids(); //A new sample needs to be generated.
                Selratia.BusinessLayer.Samples.SaveSamples(new SampleBO[] { sampleBO }); //The Sample needs to be saved to PersistentStore so that it can be retrieved by the ResultBO.
                target_OID = sampleBO.Sample[0].Sample_OID;

                var utcNow = System.DateTime.UtcNow;
                var userState = ObjectFactory.Create<IUserState>();
                // The parameter columns stay null when they were null on the template, the
                // computed Lab, Ch and delta fields start as NaN, and the parameter OIDs are
                // passed by name.
                ResultDS.ResultRow newRow = this.Result.AddResultRow(result_oid, sequence, resultType,
                    name, memo, folder_oid, industry_oid, subIndustry_oid, colorantSet, light, standard_OID, target_OID, Guid.Empty, Guid.Empty,
                    row.LifecycleStatus, row.IsTemplateDataNull() ? null : templateData, row.IsCombinatoricsParametersNull() ? null : combParameters,
                    row.IsFormulationParametersNull() ? null : formulationParameters,
                    row.IsCalculationParametersNull() ? null : calculationParameters, row.IsExpertSystemParametersNull() ? null : expertSystemParameters,
                    row.IsReportSettingsNull() ? null : reportSettings,
                    utcNow, utcNow,
                    userState.GetUserId(),
                    double.NaN, double.NaN, double.NaN, double.NaN, double.NaN, deltaE, colorPreview, false, false, true, double.NaN, double.NaN, targetColor, "", "", double.NaN, double.NaN, folderName,
                    searchSampleType, Guid.Empty, double.NaN, colorantsetName, resultCode, double.NaN, double.NaN, double.NaN, double.NaN, double.NaN, "", 0, true, recipeType,
                    templateDataOid: row.TemplateDataOid, combinatoricsParaOid: row.CombinatoricsParametersOid,
                    formulationParaOid: row.FormulationParametersOid,
                    calculationParaOid: row.CalculationParametersOid, expertSystemParaOid: row.ExpertSystemParametersOid);

                // The new sequence starts with no predicted or physical sample; only the standard
                // sample and the new target copy are linked.
                newRow.SetPredicted_Sample_OIDNull();
                newRow.SetPhysical_Sample_OIDNull();
                // Turns the NaN placeholders passed to AddResultRow into DBNull, so unset computed
                // values read as null rather than NaN.
                newRow.OverwriteNanWithNullForLabCh();
                newRow.OverwriteNanWithNullForDeltaLabCh();
                newRow.OverwriteNanWithNullForDeltaEValues();

                return newRow;
            }
        }

        /// <summary>
        /// Returns the table position of the live row with the highest sequence, or -1 when the
        /// table is empty or every row is deleted.
        /// </summary>
        public int GetIndexOfHighestSequence()
        {
            int sequence = -1;
            int counter = -1;
            for (int i = 0; i < this.Result.Count; i++)
            {
                ResultDS.ResultRow row = this.Result[i];
                // The strict comparison keeps the first row among ties; for example, sequences [1,
                // 3, 3, 2] give index 1.
                if (row.RowState != DataRowState.Deleted && sequence < (Int32)row.Sequence)
                {
                    sequence = row.Sequence;
                    counter = i;
                }
            }
            return counter;
        }

        /// <summary>
        /// Notifies listeners through the State object under this instance's key; it does nothing
        /// unless the (State, key) constructor supplied both values.
        /// </summary>
        internal void FireChangedEvent()
        {
            if (_state != null && _key != null)
                _state.FireChangedEvent(_key);
        }

        /// <summary>
        /// Gives every row whose RecipeType is null the value RECIPE_TYPE.UNKNOWN, so later reads
        /// of RecipeType see a defined value.
        /// </summary>
        public void InitNewFields()
        {
            foreach (ResultDS.ResultRow row in this.Result)
            {
                if (row.IsRecipeTypeNull()) row.RecipeType = (int)RECIPE_TYPE.UNKNOWN;
            }
        }

        /// <summary>
        /// Set recipe type for all rows where recipe type is yet undefined. Use to ensure that recipe type is defined when migrating Result DS from previous versions without recipe type.
        /// </summary>
        public void SetAllEmptyRecipeTypesTo(RECIPE_TYPE recipeType)
        {
            foreach (ResultDS.ResultRow row in this.Result)
            {
                // Both a null value and UNKNOWN count as undefined, so rows prepared by
                // InitNewFields are overwritten here as well.
                if (row.IsRecipeTypeNull() || row.RecipeType == (int)RECIPE_TYPE.UNKNOWN)
                    row.RecipeType = (int)recipeType;
            }
        }

        /// <summary>
        /// Set recipe type of all undefined recipes. This is useful if a result is saved to clipboard which is not yet defined in case of product, or color. This assignment is necessary to allow cross-paste functions as e.g. replicating a single color result to a product result.
        /// </summary>
        public void SetRecipeTypeWhereUndefined(RECIPE_TYPE recipeType)
        {
            foreach (var row in this.Result)
            {
                // Deleted rows are skipped because their values cannot be read or written; only
                // live rows with a null or UNKNOWN type are changed.
                if (row.RowState != DataRowState.Deleted &&
                    (row.IsRecipeTypeNull() || row.RecipeType == (int)RECIPE_TYPE.UNKNOWN))
                {
                    row.RecipeType = (int)recipeType;
                }
            }
        }
	}
}
