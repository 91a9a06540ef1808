/*
 * Moves results, together with the samples and sample properties they depend on, into and out of
 * one portable serialized dataset, and stores them in the database. On export, AddResult gathers
 * result rows into resultBo and every sample a sequence refers to into the shared exportSamples
 * collector. CompressedXml or Xml then packs the samples and properties into two extra columns of
 * the first result row and serializes the whole set. On import, SetCompressedXml rebuilds resultBo
 * and propertiesBo, and Store or SampleBo unpack the sample blobs from those columns through
 * compressedSamplesList into sampleBo.
 */
using System;
using System.Collections.Generic;
using Selratia.Services.Compressors;
using System.IO;
using System.Xml;
using log4net;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessLayer;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message;

namespace Selratia.BusinessObject.Export
{
    /// <summary>
    /// Class ExportResult
    /// </summary>
    public class ExportResult : IExport
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(ExportResult));
        /// <summary>
        /// Stays null until Store or the SampleBo getter builds it, and once built the getter
        /// returns it unchanged.
        /// </summary>
        private SampleBO sampleBo;
        private readonly ExportSamples exportSamples = new ExportSamples();
        private ResultBO resultBo = new ResultBO();
        private PropertiesBO propertiesBo = new PropertiesBO();
        /// <summary>
        /// Holds sample blobs read from result rows until they are unpacked; nothing here clears
        /// it, so each extraction appends to what earlier calls left.
        /// </summary>
        private readonly IList<String> compressedSamplesList = new List<string>();

        /// <summary>
        /// Constructor
        /// </summary>
        public ExportResult()
        {
            // These two columns let the packed samples and properties travel inside the result
            // table, so one dataset serialization carries everything; SetCompressedXml adds them
            // again after replacing resultBo.
            resultBo.Result.Columns.Add("DependingSamples");
            resultBo.Result.Columns.Add("DependingSamplesProperties");
        }

        /// <summary>
        /// Agrega un IResult a la estructura de exportación.
        /// </summary>
        /// <param name="result">IResult a importar.</param>
        /// <param name="onlyLastResultSequence">Indica si sólo es la última secuencia de resultados (mas reciente) se incorpora a la estructura.</param>
        /// <returns>El número de IResult que se han exportado.</returns>
        public int AddResult(IResult result, Boolean onlyLastResultSequence)
        {
            // The count is of sequences, not results: a result with three sequences and
            // onlyLastResultSequence false returns 3, and with it true returns 1. A null result
            // returns 0 and changes nothing.
            int ret = 0;
            if (result == null)
                return ret;
            if (onlyLastResultSequence)
            {
                IResultSequence rs = result.LastResultSequence;
                AddResultSequence(rs);
                ret++;
            }
            else
            {
                foreach (IResultSequence rs in result.GetResultSequence(true, null))
                {
                    AddResultSequence(rs);
                    ret++;
                }
            }
            // The cast requires the concrete ResultImpl; the merge brings that result's rows into
            // the export dataset whichever sequences had their samples gathered.
            resultBo.Merge(((ResultImpl)result).ResultBO);
            return ret;
        }

        /// <summary>
        /// Registers every sample the sequence references: the physical sample only when present,
        /// the dependent standard always, and the predicted, search and target samples when their
        /// OID columns are not null, each looked up by OID through the factory.
        /// </summary>
        private void AddResultSequence(IResultSequence rs)
        {
            if (rs.HasPhysicalSample)
                exportSamples.AddSample(rs.PhysicalSample, true, null);
            exportSamples.AddSample(rs.DependentStandard, true, null);
            var row = ((ResultSequenceImpl)rs).ResultRow;
            if (!row.IsPredicted_Sample_OIDNull())
                exportSamples.AddSample(ColibriBusinessObjectFactory.GetSampleIfExists(row.Predicted_Sample_OID), true, null);
            if (!row.IsSearchSample_OIDNull())
                exportSamples.AddSample(ColibriBusinessObjectFactory.GetSampleIfExists(row.SearchSample_OID), true, null);
            if (!row.IsTarget_Sample_OIDNull())
                exportSamples.AddSample(ColibriBusinessObjectFactory.GetSampleIfExists(row.Target_Sample_OID), true, null);
        }

        /// <summary>
        /// Devuelve un diccionario con los resultados de un DataSet ordenados por OID.
        /// </summary>
        /// <param name="folder">Si se pasa un IFolder se incluyen en el diccionario resultado que pertenezcan a ese IFolder.</param>
        /// <param name="result">DataSet con los resultados.</param>
        /// <returns>Diccionario Guid - IResult</returns>
        private static IDictionary<Guid, IResult> GetResults(IFolder folder, ResultBO result)
        {
            // Several sequence rows share one Result_OID, so the dictionary keeps a single
            // ResultImpl per OID; rows for OIDs A, A, B give two entries. When a folder is given,
            // Folder_OID is overwritten on every row of the passed dataset itself.
            IDictionary<Guid, IResult> results = new Dictionary<Guid, IResult>();
            foreach (ResultDS.ResultRow row in result.Result)
            {
                if (folder != null)
                    row.Folder_OID = folder.OID;
                if (!results.ContainsKey(row.Result_OID))
                    results.Add(row.Result_OID, new ResultImpl(result, row.Result_OID));
            }
            return results;
        }

        /// <summary>
        /// Visits every sequence row of the result: a non-empty sample blob is queued for later
        /// unpacking, while a non-empty properties blob is decoded at once and merged into
        /// propertiesBo. Null or empty cells are skipped, which is how rows other than the one
        /// carrying the packed data pass through.
        /// </summary>
        private void ExtractCompressedSamples(IResult result)
        {
            foreach (IResultSequence resultSequence in result.GetResultSequence(true, null))
            {
                var resultRow = ((ResultSequenceImpl)resultSequence).ResultRow;
                if (!resultRow.IsNull("DependingSamples"))
                {
                    var compressedXmlSamples = (String)resultRow["DependingSamples"];
                    if (!String.IsNullOrEmpty(compressedXmlSamples))
                    {
                        compressedSamplesList.Add(compressedXmlSamples);
                    }
                }
                if (!resultRow.IsNull("DependingSamplesProperties"))
                {
                    var compressedXmlSampleProperties = (String)resultRow["DependingSamplesProperties"];
                    if (!String.IsNullOrEmpty(compressedXmlSampleProperties))
                    {
                        PropertiesBO dsProp = new PropertiesBO(compressedXmlSampleProperties);
                        propertiesBo.DataSet.Merge(dsProp.DataSet);
                    }
                }
            }
        }

        /// <summary>
        /// Each queued blob is loaded into the shared exportSamples, stored, and merged into
        /// sampleBo, so sampleBo ends up holding the union of all blobs.
        /// </summary>
        private void SaveCompressedSamples()
        {
            if (sampleBo == null)
                sampleBo = new SampleBO();
            foreach (string compressedXml in compressedSamplesList)
            {
                exportSamples.SetCompressedXml(compressedXml, null);
                exportSamples.Store(null, true);
                sampleBo.Merge(exportSamples.SampleBO);
            }
        }

        /// <summary>
        /// Asigna el XML comprimido con la exportación.
        /// </summary>
        /// <param name="compressedXml">XML comprimido con la exportación.</param>
        /// <seealso cref="CompressedXml" />
        public void SetCompressedXml(String compressedXml, String compressedPropertiesXml)
        {
            // Replaces both datasets, discarding anything added through AddResult, and adds the
            // packed columns before reading so the XML's values for them have columns to fill.
            // compressedXml must not be null; an empty string leaves the result table empty. DTD
            // processing is prohibited and no resolver is set on either reader.
            resultBo = new ResultBO();
            propertiesBo = new PropertiesBO();
            resultBo.Result.Columns.Add("DependingSamples");
            resultBo.Result.Columns.Add("DependingSamplesProperties");
            if (compressedXml.Length > 0)
            {
                resultBo.ReadXml(new XmlTextReader(new StringReader(StreamCompressor.DeCompress(compressedXml))) { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
                resultBo.InitNewFields();
            }

            if (!String.IsNullOrEmpty(compressedPropertiesXml))
                propertiesBo.DataSet.ReadXml(new XmlTextReader(new StringReader(StreamCompressor.DeCompress(compressedPropertiesXml))) { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
        }

        /// <summary>
        /// Salva en base de datos toda la información agregada a través de AddResult.
        /// </summary>
        /// <param name="silent">booleano indicando si lanzar yo o no preguntas.</param>
        /// <returns>el el número de IResult que fueron almacenados.</returns>
        public int Store(bool silent)
        {
            return Store(null, silent);
        }

        /// <summary>
        /// Salva en base de datos toda la información agregada a través de AddResult.
        /// </summary>
        /// <param name="folder">Si se pasa un IFolder en los IResult exportados que no existan en base de datos se añaden a este IFolder.</param>
        /// <param name="silent">booleano indicando si lanzar yo o no preguntas.</param>
        /// <returns>el número de IResult que fueron almacenados.</returns>
        public int Store(IFolder folder, bool silent = false)
        {
            // Each distinct result missing from the database is counted and its samples queued; an
            // existing one is deleted and replaced when silent is true or the user answers Yes,
            // otherwise its sequence rows are dropped from the dataset. Queued samples are stored
            // before the result dataset is saved.
            var ret = 0;
            try
            {
                // An empty result table returns 0 without asking, storing or saving anything.
                if (resultBo.Result.Count == 0)
                    return ret;
                var resultsDictionary = GetResults(folder, resultBo);
                foreach (var guid in resultsDictionary.Keys)
                {
                    var resultAlreadyExists = ColibriBusinessObjectFactory.GetResultIfExists(guid);
                    var newResultToExport = resultsDictionary[guid];
                    if (resultAlreadyExists == null)
                    {
                        ExtractCompressedSamples(newResultToExport);
                        ret++;
                    }
                    else
                    {
                        // With silent true the condition short-circuits, so no message box is
                        // created and every existing result is replaced.
                        if (silent ||
                            ServiceLocator.ObjectFactory.Create<IMessageBoxService>().YesNoQuestion(resultAlreadyExists.OID + " " + Literals.Instance.GetLiteral("ALREADY_EXIST_IN_DATABASE")
                                                                           + "\n\r" + Literals.Instance.GetLiteral("YOU_WANT_TO_UPDATE_IT")).Button == Ui.Message.MessageBoxEx.MessageBoxExResult.ButtonEnum.Yes)
                        {
                            // The stored copy is deleted before its samples are queued and the
                            // imported rows are saved in its place.
                            resultAlreadyExists.Delete();
                            ExtractCompressedSamples(newResultToExport);
                            ret++;
                        }
                        else
                        {
                            foreach (var resultSequence in newResultToExport.GetResultSequence(true, null))
                            {
                                ((ResultSequenceImpl)resultSequence).ResultRow.Delete();
                            }
                            // AcceptChanges removes the rows just marked Deleted, so the declined
                            // result is left out of the save below.
                            resultBo.AcceptChanges();
                        }
                    }
                }
                SaveCompressedSamples();
                SelratiaPersistenceManager.Instance.Save(resultBo);
            }
            catch (Exception exc)
            {
                // The error is logged and rethrown, so callers still see the failure and receive
                // no count.
                Log.Error(exc.Message, exc);
                throw;
            }
            return ret;
        }

        /// <summary>
        /// XML comprimido con la exportación.
        /// </summary>
        public string CompressedXml
        {
            get
            {
                // An empty result table yields an empty string and leaves exportSamples untouched.
                if (resultBo.Result.Count == 0)
                    return "";
                // Only the first result row carries the packed samples and properties for the
                // whole set; on import the other rows hold null there and are skipped by
                // ExtractCompressedSamples.
                resultBo.Result[0]["DependingSamples"] = exportSamples.CompressedXml;
                resultBo.Result[0]["DependingSamplesProperties"] = exportSamples.GetCompressedXmlProperties();
                return StreamCompressor.Compress(resultBo);
            }
        }

        /// <summary>
        /// XML de la exportación.
        /// </summary>
        public String Xml
        {
            get
            {
                if (resultBo.Result.Count == 0)
                    return "";
                // Like CompressedXml but uncompressed: the samples come from exportSamples and the
                // properties from propertiesBo.
                resultBo.Result[0]["DependingSamples"] = exportSamples.GetXml();
                resultBo.Result[0]["DependingSamplesProperties"] = propertiesBo.DataSet.GetXml();
                return resultBo.GetXml();
            }
        }

        public ResultBO ResultBo { get => resultBo; }

        /// <summary>
        /// Exposes the property rows read by SetCompressedXml or merged in during sample
        /// extraction.
        /// </summary>
        public PropertiesDS SampleCustomProperties { get => propertiesBo.DataSet; }

        public SampleBO SampleBo
        {
            get
            {
                // Once built the cached set is returned, so changes made to resultBo afterwards
                // are not reflected.
                if (sampleBo != null)
                    return sampleBo;

                // Unlike Store, this unpacks the samples without storing them or checking the
                // database, giving a view of what an import contains.
                var resultsDictionary = GetResults(null, resultBo);
                foreach (var guid in resultsDictionary.Keys)
                {
                    var newResultToExport = resultsDictionary[guid];
                    ExtractCompressedSamples(newResultToExport);
                }

                sampleBo = new SampleBO();
                foreach (var compressedXml in compressedSamplesList)
                {
                    exportSamples.SetCompressedXml(compressedXml, null);
                    sampleBo.Merge(exportSamples.SampleBO);
                }
                return sampleBo;
            }
        }
    }
}
