/*
 * Holds the criteria and results of a recipe search in an ExtendedSearchDS and runs that search
 * against the data layer. ExtendedSearchBo owns four set wrappers, one per table (standard
 * properties, custom properties, reference color and search results), which Init builds and
 * LoadFromFile rebuilds after reading. The reference color keeps its sample as a SampleBO in
 * memory and as compressed data in its row, so it is compressed before saving and uncompressed
 * after loading. Search copies the criteria into a fresh dataset, queries ExtendedSearchDO outside
 * the lock, merges the results back, then fills delta values and preview colors. AsyncSearch runs
 * that on a single BackgroundWorker, and StartBackgroundAutoCorrection spreads the result rows
 * over one worker per processor through a shared queue, with most shared state passing through one
 * lockObject.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.ComponentModel;
using Selratia.DataLayer;
using log4net;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Computation.Colorimetry;
using Selratia.Colorimetry;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;

namespace Selratia.Biz.Sample
{
    public class ExtendedSearchBo : BaseBO<ExtendedSearchDS>
    {
        /// <summary>
        /// Search writes the whole dataset as XML here when debug logging is on, and failures from
        /// background work are logged here too.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(ExtendedSearchBo));
    
        /// <summary>
        /// Read only by the parameterless constructor into MaxRecords, so changing it affects
        /// objects created afterwards, not criteria rows that already exist.
        /// </summary>
        public static short SearchLimit = 100;
    
        /// <summary>
        /// Init replaces all four wrappers and Search replaces searchResultSet, so callers should
        /// read them through the properties each time rather than keep a reference.
        /// </summary>
        StandardPropertiesSet standardPropertiesSet;
        CustomPropertiesSet customPropertiesSet;
        ReferenceColorSet referenceColorSet;
        SearchResultSet searchResultSet;
    
        /// <summary>
        /// Guards the set wrappers, the dataset tables, the worker fields and the auto-correction
        /// queue; it is also passed into SearchResult.AutoCorrect.
        /// </summary>
        private readonly Object lockObject = new object();
        /// <summary>
        /// Non-null while an asynchronous search is pending; AsyncSearch refuses to start another
        /// until RunWorkerCompleted or CancelAsyncSearch sets it back to null.
        /// </summary>
        BackgroundWorker asyncSearchBackgroundWorker;
        /// <summary>
        /// Read only by AsyncSearch_RunWorkerCompleted, and only when the completing worker is
        /// still the current one.
        /// </summary>
        RunWorkerCompletedEventHandler asyncSearchCompletedCallback;
    
        //Background auto corrector
        IList<BackgroundWorker> bgAutoCorrectors;
        /// <summary>
        /// Filled by StartBackgroundAutoCorrection with every result row and drained by all
        /// auto-correction workers; null until the first start. The worker list above is null
        /// whenever no auto-correction is running.
        /// </summary>
        Queue<ExtendedSearchDS.SearchResultRow> searchResultRowsForAutoCorrection = null;
    
        /// <summary>
        /// Builds default criteria: one standard-properties row allowing up to SearchLimit records,
        /// master recipes only, with every other filter null, and one reference color at L 25, a 0,
        /// b 0 with DeltaEmax 5 that takes part in the search. The body reads standardPropertiesSet
        /// and referenceColorSet directly, so Init must have set those fields before it runs.
        /// </summary>
        public ExtendedSearchBo()
        {
            ExtendedSearchDS.StandardPropertiesRow standardPropertiesRow = standardPropertiesSet.DataTable.NewStandardPropertiesRow();
            standardPropertiesRow.PrimaryKey        = 0;
            standardPropertiesRow.SetRootFolder_OIDNull();
            standardPropertiesRow.SetResult_OIDNull();
            standardPropertiesRow.SetNameNull();
            standardPropertiesRow.SetIngredient_OIDNull();
            standardPropertiesRow.SetColorantSet_OIDNull();
            standardPropertiesRow.SetModified_AfterNull();
            standardPropertiesRow.SetModified_BeforeNull();
            standardPropertiesRow.MaxRecords                = SearchLimit;
            standardPropertiesRow.IncludeMasterRecipes      = true;
            standardPropertiesRow.IncludeDevelopmentRecipes = false;
            standardPropertiesRow.IncludeProducedRecipes    = false;
            standardPropertiesRow.IncludeInProductionRecipes = false;
            new StandardProperties(standardPropertiesRow, StandardPropertiesSet);

            ExtendedSearchDS.ReferenceColorRow        referenceColorRow = referenceColorSet.DataTable.NewReferenceColorRow();
            referenceColorRow.PrimaryKey            = 0;
            referenceColorRow.L                     = 25;
            referenceColorRow.a                     = 0;
            referenceColorRow.b                     = 0;
            referenceColorRow.DeltaEmax             = 5;
            referenceColorRow.IncludeInSearch       = true;
            // Unknown until a caller picks a mode; the row keeps the enum as its int value, which
            // ReferenceColor.CalculationMode casts back.
            referenceColorRow.CalculationMode       = (int) ReferenceColor.CalculationModeEnum.Unknown;
            new ReferenceColor(referenceColorRow, ReferenceColorSet);
        }
    
        /// <summary>
        /// Wraps an existing dataset, such as one read from a file, and restores the reference
        /// sample from the compressed data stored in its row.
        /// </summary>
        public ExtendedSearchBo(ExtendedSearchDS extendedSearchDs) : base(extendedSearchDs)
        {
            UncompressSample();
        }
    
        /// <summary>
        /// Rebuilds all four wrappers over the current tables; LoadFromFile calls it again after
        /// ReadXml so the wrappers see the rows just read.
        /// </summary>
        protected override void Init()
        {
            lock(lockObject)
            {
                standardPropertiesSet   = new StandardPropertiesSet(DataSet.StandardProperties, this);
                customPropertiesSet     = new CustomPropertiesSet(DataSet.CustomProperties, this);
                referenceColorSet       = new ReferenceColorSet(DataSet.ReferenceColor, this);
                searchResultSet         = new SearchResultSet(DataSet.SearchResult, this);
            }
        }

        /// <summary>
        /// Empties all four sets, the criteria included, not only the results; ClearSearchResults
        /// empties only the result table.
        /// </summary>
        public void Clear()
        {
            lock(lockObject)
            {
                standardPropertiesSet.Clear();
                customPropertiesSet.Clear();
                referenceColorSet.Clear();
                searchResultSet.Clear();
            }
        }

        public StandardPropertiesSet StandardPropertiesSet
        {
            get
            {
                return standardPropertiesSet;
            }
        }
    
        public CustomPropertiesSet CustomPropertiesSet
        {
            get
            {
                return customPropertiesSet;
            }
        }
    
        public ReferenceColorSet ReferenceColorSet
        {
            get
            {
                return referenceColorSet;
            }
        }
    
        public SearchResultSet SearchResultSet
        {
            get
            {
                return searchResultSet;
            }
        }
    
        /// <summary>
        /// The sample lives in memory in SampleBo, so it is compressed into the reference color row
        /// first; otherwise the file would hold whatever CompressedSample held before.
        /// </summary>
        public override void SaveToFile(String filePath)
        {
            ReferenceColorSet.ReferenceColor.CompressSample();
            base.SaveToFile(filePath);
        }
    
        /// <summary>
        /// Same order as the path overload: the sample goes into its row before the base class
        /// writes the dataset.
        /// </summary>
        public override void SaveToFile(SettingsFileType fileType)
        {
            ReferenceColorSet.ReferenceColor.CompressSample();
            base.SaveToFile(fileType);
        }
    
    
    
        /// <summary>
        /// Replaces all content with the file's. The SampleBo State is saved first because Init
        /// builds new wrappers and the State is set again on the SampleBo reached through them. Any
        /// results read from the file are dropped, and the sample is then restored from its
        /// compressed row.
        /// </summary>
        public void LoadFromFile(String filename)
        {
            Microsoft.ApplicationBlocks.UIProcess.State state = referenceColorSet.ReferenceColor.SampleBo.State;
            Clear();
            lock(lockObject)
            {
                // ReadXml adds the file's rows to what the dataset already holds, which is why
                // Clear runs first.
                DataSet.ReadXml(filename);
            }
            Init();
            referenceColorSet.ReferenceColor.SampleBo.State = state;
            searchResultSet.Clear();
            UncompressSample();
        }
    
        /// <summary>
        /// Builds a standalone object from a file; unlike LoadFromFile it starts from a fresh
        /// dataset, and CreateFromDataSet drops any stored results.
        /// </summary>
        public static ExtendedSearchBo CreateFromFile(String filename)
        {
            ExtendedSearchDS extendedSearchDs = new ExtendedSearchDS();
            extendedSearchDs.ReadXml(filename);
            return CreateFromDataSet(extendedSearchDs);
        }
    
        private static ExtendedSearchBo CreateFromDataSet(ExtendedSearchDS extendedSearchDs)
        {
            // Stored search results are removed so a loaded object starts with criteria only and
            // an empty result list.
            ExtendedSearchDS.SearchResultDataTable searchResultDataTable    = extendedSearchDs.SearchResult;
            searchResultDataTable.Clear();
            return new ExtendedSearchBo(extendedSearchDs);
        }
    
        /// <summary>
        /// Parse errors are logged at Debug level only and swallowed; the object is then built from
        /// whatever the dataset held when the read stopped, which may be nothing.
        /// </summary>
        public static ExtendedSearchBo CreateFromXmlString(String xmlString)
        {
            ExtendedSearchDS extendedSearchDs = new ExtendedSearchDS();
            try
            {
                extendedSearchDs.ReadXml(new StringReader(xmlString));
            }
            catch(Exception ex)
            {
                Log.Debug(ex);
            }
            return CreateFromDataSet(extendedSearchDs);
        }
    
        /// <summary>
        /// Called by the dataset constructor and LoadFromFile once the wrappers exist, so the
        /// reference color's SampleBo matches its CompressedSample column.
        /// </summary>
        private void UncompressSample()
        {
            referenceColorSet.ReferenceColor.UncompressSample();
        }

        /// <summary>
        /// Only one asynchronous search may run at a time. The callback travels as the worker
        /// argument and comes back through e.Result to RunWorkerCompleted; after a failed run,
        /// whose Result cannot be read, it is taken from asyncSearchCompletedCallback.
        /// </summary>
        public void AsyncSearch(RunWorkerCompletedEventHandler completedCallback)
        {
            lock(lockObject)
            {
                // Throws rather than queueing while a previous worker is still recorded;
                // CancelAsyncSearch clears the record at once.
                if(asyncSearchBackgroundWorker != null)
                {
                    throw new InvalidOperationException("Cannot perform a second asynchronous Search while a Search is pending!");
                }
                else
                {
                    asyncSearchBackgroundWorker = new BackgroundWorker();
                    asyncSearchBackgroundWorker.WorkerSupportsCancellation = true;
                    asyncSearchBackgroundWorker.DoWork += new DoWorkEventHandler(AsyncSearch_DoWork);
                    asyncSearchBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(AsyncSearch_RunWorkerCompleted);
                    asyncSearchCompletedCallback = completedCallback;
                    // The callback is the worker argument; AsyncSearch_DoWork copies it into
                    // e.Result so a successful completion finds it there.
                    asyncSearchBackgroundWorker.RunWorkerAsync(completedCallback);
                }
            }
        }
    
        /// <summary>
        /// Runs on a worker thread. Search returns early at its checkpoints when cancellation is
        /// pending, and the check after it turns that into e.Cancel so the completion handler skips
        /// the callback.
        /// </summary>
        protected void AsyncSearch_DoWork(object sender, DoWorkEventArgs e)
        {
            // A thread's name can be set only once and BackgroundWorker may reuse pool threads, so
            // the name is set only while still empty.
            if (System.Threading.Thread.CurrentThread.Name == null) System.Threading.Thread.CurrentThread.Name = "Background Extended Search";
            BackgroundWorker backgroundWorker = sender as BackgroundWorker;
            Search(backgroundWorker);
            if(backgroundWorker != null && backgroundWorker.CancellationPending)
            {
                e.Cancel = true;
            }
            e.Result = e.Argument;
        }
    
        /// <summary>
        /// Cancelled runs end here with no callback and leave the worker field as CancelAsyncSearch
        /// left it. Other runs, failed ones included, clear the field so a new search may start,
        /// and the callback gets the same sender and event args.
        /// </summary>
        protected void AsyncSearch_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if(e.Error != null)
            {
                Log.Error(e.Error.Message, e.Error);
                Log.Error(e);
            }
    
            if(!e.Cancelled)
            {
                RunWorkerCompletedEventHandler failedSearchCallback;
                lock(lockObject)
                {
                    // A completion from a worker that is no longer the current one gets no stored
                    // callback, so after a failure only the current caller is told.
                    failedSearchCallback = sender == asyncSearchBackgroundWorker ? asyncSearchCompletedCallback : null;
                    asyncSearchBackgroundWorker = null;
                }
                RunWorkerCompletedEventHandler completedCallback = e.Error == null ? e.Result as RunWorkerCompletedEventHandler : failedSearchCallback;
                if(completedCallback != null)
                {
                    completedCallback(sender, e);
                }
            }
        }
    
        /// <summary>
        /// Frees the slot at once so AsyncSearch can start again without waiting. The old worker
        /// stops at its next checkpoint; if it sees the request there, its completion is flagged
        /// Cancelled and calls nothing. Background auto-correction is stopped as well.
        /// </summary>
        public void CancelAsyncSearch()
        {
            lock(lockObject)
            {
                if(asyncSearchBackgroundWorker != null)
                {
                    asyncSearchBackgroundWorker.CancelAsync();
                    asyncSearchBackgroundWorker = null;
                }
            }
    
            StopBackgroundAutoCorrection();
        }

        /// <summary>
        /// Runs the whole search on the calling thread; with no worker every cancellation
        /// checkpoint is skipped.
        /// </summary>
        public void Search()
        {
            Search(null);
        }
    
        /// <summary>
        /// Stages run in this order: clear results, copy criteria, query, merge results, rebuild
        /// the result wrapper, compute deltas, compute previews. A pending cancellation returns
        /// between any two of them, which can leave the table empty, or filled but without deltas
        /// or previews. Only the query runs outside lockObject.
        /// </summary>
        public void Search(BackgroundWorker backgroundWorker)
        {
            if(Log.IsDebugEnabled)
            {
                Log.Debug("ExtendedSearchBO:");
                // Serializes the whole dataset, criteria and previous results, into memory, so
                // this runs only when debug logging is on.
                MemoryStream ms = new MemoryStream();
                DataSet.WriteXml(ms);
                Log.Debug(Encoding.UTF8.GetString(ms.ToArray()));
            }
            if(backgroundWorker != null && backgroundWorker.CancellationPending)
            {
                return;
            }

            lock(lockObject)
            {
                DataSet.SearchResult.Clear();
            }
    
            if(backgroundWorker != null && backgroundWorker.CancellationPending)
            {
                return;
            }
    
            // The data layer gets a private copy of the three criteria tables, so the query does
            // not touch the shared dataset and holds no lock.
            ExtendedSearchDS extendedSearchDataset = new ExtendedSearchDS();
            lock(lockObject)
            {
                extendedSearchDataset.StandardProperties.Merge(DataSet.StandardProperties);
                extendedSearchDataset.ReferenceColor.Merge(DataSet.ReferenceColor);
                extendedSearchDataset.CustomProperties.Merge(DataSet.CustomProperties);
            }
    
            if(backgroundWorker != null && backgroundWorker.CancellationPending)
            {
                return;
            }
    
            using(ExtendedSearchDO ESDO = new ExtendedSearchDO())
            {
                // The results are read afterwards from the copy's SearchResult table and merged
                // into the shared one.
                ESDO.SearchRecipe(extendedSearchDataset);
            }
    
            if(backgroundWorker != null && backgroundWorker.CancellationPending)
            {
                return;
            }
    
            lock(lockObject)
            {
                DataSet.SearchResult.Merge(extendedSearchDataset.SearchResult);
            }

            if(backgroundWorker != null && backgroundWorker.CancellationPending)
            {
                return;
            }
    
            lock(lockObject)
            {
                // A new wrapper is built over the table just merged into, so its instances match
                // the new rows; the previous searchResultSet object is dropped.
                searchResultSet = new SearchResultSet(dataSet.SearchResult, this);
            }
    
            if(backgroundWorker != null && backgroundWorker.CancellationPending)
            {
                return;
            }
    
            lock(lockObject)
            {
                // Deltas are computed only when the reference color takes part in the search;
                // otherwise each result's delta values are cleared.
                if(referenceColorSet.ReferenceColor.DataRow.IncludeInSearch)
                {
                    CalculateDeltaValues();
                }
                else
                {
                    ClearDeltaValues();
                }
            }

            if(backgroundWorker != null && backgroundWorker.CancellationPending)
            {
                return;
            }

            lock(lockObject)
            {
                CalculateColorPreview();
            }
        }

        /// <summary>
        /// For each result, render correction is applied with the reference sample's
        /// RenderCorrected flag, then deltas are set against the reference row's L, a and b. Search
        /// calls this while holding lockObject.
        /// </summary>
        private void CalculateDeltaValues()
        {
            // referenceColor
            double refL                     = referenceColorSet.ReferenceColor.DataRow.L;
            double refa                     = referenceColorSet.ReferenceColor.DataRow.a;
            double refb                     = referenceColorSet.ReferenceColor.DataRow.b;
            bool   refUseOriginalRendering  = referenceColorSet.ReferenceColor.SampleBo.RenderCorrected;
    
            // searchResult
            foreach(SearchResult searchResult in searchResultSet.ListOfInstances)
            {
                searchResult.ApplyRenderCorrection(null, refUseOriginalRendering);
                searchResult.SetDeltaValues(refL, refa, refb);
            }
        }
    
        /// <summary>
        /// Used when the reference color is left out of the search.
        /// </summary>
        private void ClearDeltaValues()
        {
            // searchResult
            foreach(SearchResult searchResult in searchResultSet.ListOfInstances)
            {
                searchResult.ClearDeltaValues();
            }
        }
    
        // retrieve search results and convert lab-values to colors for preview
        private void CalculateColorPreview()
        {
            // One Light serves every result, built from the global observer and illuminant; its 31
            // matches the length of the spectrum buffer below.
            Light light = (Light)LightFactory.GetInstance(31, (int)ColorimetryGlobals.OBSERVER,
                                                          ColorimetryGlobals.ILLUMINANT,
                                                          Selratia.Spectrometer.Abstractions.Constants.BandpassCorrectedState.Unknown);
            foreach(SearchResult searchResult in searchResultSet.ListOfInstances)
            {
                double L    = searchResult.DataRow.L;
                double a    = searchResult.DataRow.a;
                double b    = searchResult.DataRow.b;
    
                // A fresh buffer for each result, handed to ColorFromLab together with the light.
                double[] reflSpectrum = new double[31];
    
                // A new ArtificialSpectrumBo is taken from the service locator for each result and
                // turns the result's L, a, b into an RGB color.
                var colorCoordinate = ((IArtificialSpectrumBo)Selratia.Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create <ArtificialSpectrumBo>()).ColorFromLab(L, a, b, reflSpectrum, light, true);

                // FromArgb with three arguments sets alpha to 255, so the stored text is a signed
                // int: red 255, green 0, blue 0 gives 0xFFFF0000, stored as "-65536". The
                // invariant culture keeps that text the same in every locale.
                String colorPreview = Color.FromArgb(colorCoordinate.R, colorCoordinate.G, colorCoordinate.B).ToArgb().ToString(CultureInfo.InvariantCulture);
                searchResult.DataRow.ColorPreview = colorPreview;
            }
        }
    
        public void AutoCorrect(ExtendedSearchDS.SearchResultRow row)
        {
            AutoCorrect(row, null);
        }
    
        /// <summary>
        /// Looks up the result under the lock but runs the correction outside it, passing
        /// lockObject along to SearchResult.AutoCorrect. A row whose key has no instance is skipped
        /// without error.
        /// </summary>
        public void AutoCorrect(ExtendedSearchDS.SearchResultRow row, BackgroundWorker backgroundWorker)
        {
            if(backgroundWorker != null && backgroundWorker.CancellationPending)
            {
                return;
            }

            SearchResult searchResult;
            lock(lockObject)
            {
                searchResult = SearchResultSet.Instance(row.PrimaryKey);
            }
            if(searchResult != null)
            {
                if(backgroundWorker != null && backgroundWorker.CancellationPending)
                {
                    return;
                }
                searchResult.AutoCorrect(backgroundWorker, lockObject);
            }
        }

        /// <summary>
        /// Unlike AutoCorrect, these save methods take no lock and do not check for a missing
        /// instance, so the row's PrimaryKey must match an instance in the current searchResultSet.
        /// </summary>
        public ResultDS SaveCorrectedAsNewResult(ExtendedSearchDS.SearchResultRow row)
        {
            return SearchResultSet.Instance(row.PrimaryKey).SaveCorrectedAsNewResult();
        }
    
        public ResultDS SaveOriginalAsNewResultWithPhysicalAsStandard(ExtendedSearchDS.SearchResultRow row)
        {
            return SearchResultSet.Instance(row.PrimaryKey).SaveOriginalAsNewResultWithPhysicalAsStandard();
        }

        public ResultDS SaveOriginalAsNewResultAndReplaceStandard(ExtendedSearchDS.SearchResultRow row)
        {
            // Differs from SaveOriginalAsNewResult only in passing true instead of false.
            return SearchResultSet.Instance(row.PrimaryKey).SaveOriginalAsNewResult(true);
        }
    
        public ResultDS SaveOriginalAsNewResult(ExtendedSearchDS.SearchResultRow row)
        {
            return SearchResultSet.Instance(row.PrimaryKey).SaveOriginalAsNewResult(false);
        }
    
        public ResultDS SaveForDispensing(ExtendedSearchDS.SearchResultRow row, bool preferPredicted)
        {
            return SearchResultSet.Instance(row.PrimaryKey).SaveForDispensing(preferPredicted);
        }
    
        /// <summary>
        /// Requests cancellation of every auto-correction worker and forgets the list. Each worker
        /// stops before taking its next row, and its completion handler then finds the list null
        /// and changes nothing.
        /// </summary>
        public void StopBackgroundAutoCorrection()
        {
            lock(lockObject)
            {
                if(bgAutoCorrectors != null)
                {
                    foreach(BackgroundWorker bgAutoCorrector in bgAutoCorrectors)
                    {
                        bgAutoCorrector.CancelAsync();
                    }
                    bgAutoCorrectors = null;
                }
            }
        }
    
        /// <summary>
        /// Queues every current result row once and starts one worker per processor, for example
        /// four workers on a four-core machine, all draining the same queue. Rows go to whichever
        /// worker dequeues first, so the order in which they finish is not fixed.
        /// </summary>
        public void StartBackgroundAutoCorrection()
        {
            lock(lockObject)
            {
                // Capacity is one more than the row count; an empty result table still gives a
                // valid empty queue, and the workers exit at once.
                searchResultRowsForAutoCorrection = new Queue<ExtendedSearchDS.SearchResultRow>(dataSet.SearchResult.Count + 1);
                foreach(ExtendedSearchDS.SearchResultRow row in dataSet.SearchResult)
                {
                    searchResultRowsForAutoCorrection.Enqueue(row);
                }
                Int32 processorCounter  = Environment.ProcessorCount;
    
                bgAutoCorrectors        = new List<BackgroundWorker>(processorCounter);
    
                for(int i = 0; i < processorCounter; i++)
                {
                    BackgroundWorker backgroundWorker = new BackgroundWorker();
                    bgAutoCorrectors.Add(backgroundWorker);
                    backgroundWorker.WorkerSupportsCancellation = true;
                    backgroundWorker.DoWork += new DoWorkEventHandler(BGAutoCorrector_DoWork);
                    backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BGAutoCorrector_RunWorkerCompleted);
                    backgroundWorker.RunWorkerAsync();
                }
            }
        }
    
        /// <summary>
        /// Each worker runs at below-normal priority and loops until the shared queue is empty.
        /// Count is first read without the lock as a quick test, then checked again under the lock
        /// because another worker may have taken the last row in between. Getting no row, or seeing
        /// cancellation, ends the worker with Cancel set.
        /// </summary>
        private void BGAutoCorrector_DoWork(object sender, DoWorkEventArgs doWorkEventArgs)
        {
            System.Threading.Thread.CurrentThread.Priority  = System.Threading.ThreadPriority.BelowNormal;
            if (System.Threading.Thread.CurrentThread.Name == null) System.Threading.Thread.CurrentThread.Name      = "Background Auto Corrector";
    
            BackgroundWorker backgroundWorker = sender as BackgroundWorker;
    
            while(searchResultRowsForAutoCorrection.Count > 0)
            {
                ExtendedSearchDS.SearchResultRow row = null;
                lock(lockObject)
                {
                    if(searchResultRowsForAutoCorrection.Count > 0)
                    {
                        row = searchResultRowsForAutoCorrection.Dequeue();
                    }
                }
    
                if(backgroundWorker != null)
                {
                    if(backgroundWorker.CancellationPending || row == null)
                    {
                        doWorkEventArgs.Cancel = true;
                        return;
                    }
                }
                // A failure on one row is logged at Debug level and the worker goes on with the
                // next row.
                try
                {
                    AutoCorrect(row, backgroundWorker);
                }
                catch(Exception ex)
                {
                    Log.Debug(ex.Message, ex);
                }
            }
        }
    
        /// <summary>
        /// Removes the finished worker, and the list becomes null once the last one is gone. A
        /// worker from a list already dropped by StopBackgroundAutoCorrection is not found, so
        /// nothing changes.
        /// </summary>
        private void BGAutoCorrector_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            lock(lockObject)
            {
                if(bgAutoCorrectors != null && bgAutoCorrectors.Remove((BackgroundWorker) sender) && bgAutoCorrectors.Count == 0)
                {
                    bgAutoCorrectors = null;
                }
            }
        }

        /// <summary>
        /// Clears only the rows; searchResultSet is not rebuilt here as it is in Search.
        /// </summary>
        public void ClearSearchResults()
        {
            lock(lockObject)
            {
                SearchResultSet.DataTable.Clear();
            }
        }
    }
    
    public class StandardPropertiesSet : BaseSet<ExtendedSearchDS, ExtendedSearchDS.StandardPropertiesDataTable, ExtendedSearchDS.StandardPropertiesRow, StandardPropertiesSet, StandardProperties>
    {
        public StandardPropertiesSet(ExtendedSearchDS.StandardPropertiesDataTable standardPropertiesDataTable, ExtendedSearchBo parentBo) : base(standardPropertiesDataTable, parentBo)
        {
        }
    
        /// <summary>
        /// Returns the first instance only; the parameterless ExtendedSearchBo constructor creates
        /// a single row with key 0.
        /// </summary>
        public StandardProperties StandardProperties
        {
            get { return listOfInstances[0]; }
        }
    }
    
    public class CustomPropertiesSet : BaseSet<ExtendedSearchDS, ExtendedSearchDS.CustomPropertiesDataTable, ExtendedSearchDS.CustomPropertiesRow, CustomPropertiesSet, CustomProperties>
    {
        public CustomPropertiesSet(ExtendedSearchDS.CustomPropertiesDataTable customPropertiesDataTable, ExtendedSearchBo parentBo) : base(customPropertiesDataTable, parentBo)
        {
        }
    
        public CustomProperties GetCustomProperties(String propertyTypeId)
        {
            // Compares PropertyType_ID by ordinal string equality and returns the first match, or
            // null when none matches.
            return listOfInstances.Where(custProp => custProp.DataRow.PropertyType_ID == propertyTypeId).FirstOrDefault();
        }
    
        /// <summary>
        /// Dictionary.Add throws ArgumentException when two rows share a PropertyType_ID, so type
        /// IDs must be unique within the table.
        /// </summary>
        public IDictionary<String, String> GetValuesAsMap()
        {
            IDictionary<String, String> customPropertyDict = new Dictionary<String, String>();
            foreach(CustomProperties customProperties in listOfInstances)
            {
                String typeID   = customProperties.DataRow.PropertyType_ID;
                String value    = customProperties.DataRow.Value;
                customPropertyDict.Add(typeID, value);
            }
            return customPropertyDict;
        }
    }
    
    public class ReferenceColorSet : BaseSet<ExtendedSearchDS, ExtendedSearchDS.ReferenceColorDataTable, ExtendedSearchDS.ReferenceColorRow, ReferenceColorSet, ReferenceColor>
    {
        public ReferenceColorSet(ExtendedSearchDS.ReferenceColorDataTable referenceColorDataTable, ExtendedSearchBo parentBo) : base(referenceColorDataTable, parentBo)
        {
        }

        public ReferenceColor ReferenceColor
        {
            get { return listOfInstances[0]; }
        }
    }
    
    public class SearchResultSet : BaseSet<ExtendedSearchDS, ExtendedSearchDS.SearchResultDataTable, ExtendedSearchDS.SearchResultRow, SearchResultSet, SearchResult>
    {
        public SearchResultSet(ExtendedSearchDS.SearchResultDataTable searchResultDataTable, ExtendedSearchBo parentBo) : base(searchResultDataTable, parentBo)
        {
        }
    
        /// <summary>
        /// Keeps one result per Result_OID, going through the list in order. A later duplicate
        /// replaces the kept one when its ResultSequence is higher, or failing that when its
        /// SampleType is 5 and the kept one's is 6; otherwise the later one is dropped. Example for
        /// one OID: (seq 1, type 6) is kept, (seq 2, type 6) replaces it, then (seq 1, type 5)
        /// replaces that too, since the type rule applies even to a lower sequence.
        /// </summary>
        public void EliminateDoublets()
        {
            IDictionary<Guid, SearchResult> resultDict = new Dictionary<Guid, SearchResult>(listOfInstances.Count * 2);
            IList<SearchResult> eliminatedResultersiResult = new List<SearchResult>();
            foreach(SearchResult searchResult in listOfInstances)
            {
                Guid result_OID = searchResult.DataRow.Result_OID;
                if(resultDict.ContainsKey(result_OID))
                {
                    SearchResult previousSearchResult = resultDict[result_OID];
                    bool current = true;
                    if(searchResult.DataRow.ResultSequence > previousSearchResult.DataRow.ResultSequence)
                    {
                        current = false;
                    }
                    else if(searchResult.DataRow.SampleType == 5 && previousSearchResult.DataRow.SampleType == 6)
                    {
                        current = false;
                    }
                    if(current)
                    {
                        eliminatedResultersiResult.Add(searchResult);
                    }
                    else
                    {
                        eliminatedResultersiResult.Add(previousSearchResult);
                        resultDict[result_OID] = searchResult;
                    }
                }
                else
                {
                    resultDict[result_OID] = searchResult;
                }
            }
            foreach(SearchResult searchResult in eliminatedResultersiResult)
            {
                searchResult.delete();
            }
            // Deletions run only after the loop has finished. AcceptChanges then commits them,
            // which removes those rows from the table, and it also commits any other pending
            // changes in it.
            dataTable.AcceptChanges();
        }
    }
    
    /// <summary>
    /// Each include flag reads and writes the criteria row directly, so a change shows in the
    /// dataset at once and is used by the next Search.
    /// </summary>
    public class StandardProperties : Selratia.BusinessObject.Base<ExtendedSearchDS, ExtendedSearchDS.StandardPropertiesDataTable, ExtendedSearchDS.StandardPropertiesRow, StandardPropertiesSet, StandardProperties>
    {
        public StandardProperties(StandardPropertiesSet parentStandardPropertiesSet) : base(parentStandardPropertiesSet.DataTable.NewStandardPropertiesRow(), parentStandardPropertiesSet)
        {
        }
    
        public StandardProperties(ExtendedSearchDS.StandardPropertiesRow standardPropertiesRow, StandardPropertiesSet parentStandardPropertiesSet) : base(standardPropertiesRow, parentStandardPropertiesSet)
        {
        }
    
        public Boolean IncludeMasterRecipes
        {
            get { return DataRow.IncludeMasterRecipes; }
            set { DataRow.IncludeMasterRecipes = value; }
        }
    
        public Boolean IncludeDevelopmentRecipes
        {
            get { return DataRow.IncludeDevelopmentRecipes; }
            set { DataRow.IncludeDevelopmentRecipes = value; }
        }
    
        public Boolean IncludeProducedRecipes
        {
            get { return DataRow.IncludeProducedRecipes; }
            set { DataRow.IncludeProducedRecipes = value; }
        }
    
        public Boolean IncludeInProductionRecipes
        {
            get { return DataRow.IncludeInProductionRecipes; }
            set { DataRow.IncludeInProductionRecipes = value; }
        }
    }
    
    public class CustomProperties : Selratia.BusinessObject.Base<ExtendedSearchDS, ExtendedSearchDS.CustomPropertiesDataTable, ExtendedSearchDS.CustomPropertiesRow, CustomPropertiesSet, CustomProperties>
    {
        public CustomProperties(CustomPropertiesSet parentCustomPropertiesSet) : base(parentCustomPropertiesSet.DataTable.NewCustomPropertiesRow(), parentCustomPropertiesSet)
        {
        }
    
        public CustomProperties(ExtendedSearchDS.CustomPropertiesRow customPropertiesRow, CustomPropertiesSet parentCustomPropertiesSet)
            : base(customPropertiesRow, parentCustomPropertiesSet)
        {
        }
    }
    
    /// <summary>
    /// Pairs the reference color row with a SampleBO; the row holds the sample only as
    /// CompressedSample, written by CompressSample and read back by UncompressSample.
    /// </summary>
    public class ReferenceColor : Selratia.BusinessObject.Base<ExtendedSearchDS, ExtendedSearchDS.ReferenceColorDataTable, ExtendedSearchDS.ReferenceColorRow, ReferenceColorSet, ReferenceColor>
    {
        public enum CalculationModeEnum
        {
            Unknown = 0,
            Lab     = 1,
            Spectrum= 2
        }
    
        /// <summary>
        /// Both constructors create an empty SampleBO, and UncompressSample fills this same object
        /// in place rather than replacing it.
        /// </summary>
        private SampleBO sampleBo;

        public ReferenceColor(ReferenceColorSet parentReferenceColorSet) : base(parentReferenceColorSet.DataTable.NewReferenceColorRow(), parentReferenceColorSet)
        {
            sampleBo    = new SampleBO(null, "SearchController.SampleBO");
        }
    
        public ReferenceColor(ExtendedSearchDS.ReferenceColorRow referenceColorRow, ReferenceColorSet parentReferenceColorSet)
            : base(referenceColorRow, parentReferenceColorSet)
        {
            sampleBo    = new SampleBO(null, "SearchController.SampleBO");
        }
    
        /// <summary>
        /// Copies into the existing sampleBo through Set instead of assigning the new object, so
        /// anyone holding SampleBo keeps a reference to the current sample. A null or zero-length
        /// CompressedSample clears the sample.
        /// </summary>
        public void UncompressSample()
        {
            if(!dataRow.IsCompressedSampleNull() && dataRow.CompressedSample.Length > 0)
            {
                SampleBO localSampleBo  = new SampleBO(dataRow.CompressedSample);
                sampleBo.Set(localSampleBo);
            }
            else
            {
                sampleBo.Clear();
            }
        }
    
        /// <summary>
        /// A null sampleBo, which the setter allows, stores a database null in the row instead of
        /// data.
        /// </summary>
        public void CompressSample()
        {
            if(sampleBo != null)
            {
                dataRow.CompressedSample = sampleBo.GetCompressedData();
            }
            else
            {
                dataRow.SetCompressedSampleNull();
            }
        }
    
        public SampleBO SampleBo
        {
            get { return sampleBo; }
            set { sampleBo = value; }
        }

        /// <summary>
        /// The cast does no range check: a stored 7 reads back as (CalculationModeEnum)7, which
        /// matches no named value.
        /// </summary>
        public CalculationModeEnum CalculationMode
        {
            get
            {
                return (CalculationModeEnum) dataRow.CalculationMode;
            }
            set
            {
                dataRow.CalculationMode = (int) value;
            }
        }
    }
}
