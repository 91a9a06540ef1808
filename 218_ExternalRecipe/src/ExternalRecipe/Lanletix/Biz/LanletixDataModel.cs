/*
 * Loads Lanletix recipes on a background thread into one shared observable collection and reports
 * start and end through events. LanletixDataModel owns a single AllRecipeDataRetrieveWorker. Each
 * retrieve or search first stops a running worker, then starts a new thread whose parameter picks
 * the mode: the bare collection lists recipes with RIsFinished false, while a SearchParamObject
 * searches on the RAuftragsnummer custom property. The worker reads under the principal given to
 * the model and puts back the previous principal when it finishes, stops or fails. It turns each
 * result row into a LanletixRecipeDataObject and drops rows whose UniqueName was already added.
 * Finish and cancel both end in EndUpdate with a null Exception; a failure passes the caught
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Security.Claims;
using System.Threading;
using Selratia.Biz.Datasets;
using Selratia.Biz.Sample;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Collections;
using Selratia.Biz.Recipe;
using System.Globalization;
using ExternalRecipe.Lanletix.Adapter;

namespace ExternalRecipe.Lanletix.Biz
{
    /// <summary>
    /// EndUpdate is raised from the worker thread, since it is fired through the worker's events
    /// inside DoWork. Its handlers do not run on the thread that called RetrieveRecipesFromDb.
    /// </summary>
    public class LanletixDataModel
    {
        /// <summary>
        /// The same collection is used by every worker run. Each run clears it and refills it from
        /// the worker thread.
        /// </summary>
        internal ObservableCollectionSafe<LanletixRecipeDataObject> LanletixRecipes =
            new ObservableCollectionSafe<LanletixRecipeDataObject>();

        private readonly AllRecipeDataRetrieveWorker retrieveAllWorker;

        public event EventHandler StartUpdate;

        public event EventHandler<RecipeDataRetrieveWorkerEventArgs> EndUpdate;

        /// <summary>
        /// The principal given here is the one every worker run switches to for its reads.
        /// </summary>
        public LanletixDataModel(ClaimsPrincipal internalLanletixModulUserWithAllGroupAccess)
        {
            retrieveAllWorker = new AllRecipeDataRetrieveWorker(internalLanletixModulUserWithAllGroupAccess);
            retrieveAllWorker.WorkFinished += WorkerIsFinished;
            retrieveAllWorker.WorkFailed += WorkerFailed;
        }

        /// <summary>
        /// Stops any running worker and sleeps in 50 ms steps until IsRunning turns false. The wait
        /// has no timeout and blocks the calling thread.
        /// </summary>
        public void RetrieveRecipesFromDb()
        {
            if (retrieveAllWorker.IsRunning)
            {
                retrieveAllWorker.RequestStop();
                while (retrieveAllWorker.IsRunning)
                {
                    Thread.Sleep(50);
                }
            }
            if (retrieveAllWorker.IsRunning)
            {
                return;
            }
            Thread retrieveDataThread = new Thread(retrieveAllWorker.DoWork);
            // Passing the bare collection selects DoWork's listing branch.
            retrieveDataThread.Start(LanletixRecipes);
            OnStartUpdate();
        }

        /// <summary>
        /// Uses the same stop-and-wait as RetrieveRecipesFromDb. Wrapping the collection in a
        /// SearchParamObject selects DoWork's search branch.
        /// </summary>
        public void SearchRecipesFromDb(string searchPattern)
        {
            if (retrieveAllWorker.IsRunning)
            {
                retrieveAllWorker.RequestStop();
                while (retrieveAllWorker.IsRunning)
                {
                    Thread.Sleep(50);
                }
            }
            Thread retrieveDataThread = new Thread(retrieveAllWorker.DoWork);
            retrieveDataThread.Start(new SearchParamObject(LanletixRecipes, searchPattern));
            OnStartUpdate();
        }

        /// <summary>
        /// Finished and cancelled runs both arrive here, so EndUpdate carries a null Exception for
        /// either.
        /// </summary>
        private void WorkerIsFinished(object sender, EventArgs args)
        {
            OnEndUpdate(null);
        }

        private void WorkerFailed(object sender, RecipeDataRetrieveWorkerEventArgs e)
        {
            OnEndUpdate(e.Exception);
        }

        protected virtual void OnStartUpdate()
        {
            var handler = StartUpdate;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// A new args object is made for every end, with Exception left null on success.
        /// Subscribers must test Exception, not the args object.
        /// </summary>
        protected virtual void OnEndUpdate(Exception e)
        {
            var handler = EndUpdate;

            if (handler != null)
            {
                var eventArgs = new RecipeDataRetrieveWorkerEventArgs();
                if (e != null)
                {
                    eventArgs.Exception = e;
                }
                handler(this, eventArgs);
            }
        }

        /// <summary>
        /// Only sets the stop flag and returns at once. The worker sees it before its next row and
        /// then raises WorkFinished.
        /// </summary>
        public void CancelAllRunningOperations()
        {
            if (retrieveAllWorker.IsRunning)
            {
                retrieveAllWorker.RequestStop();
            }
        }
    }


    /// <summary>
    /// The volatile fields let the caller's thread read isRunning and the worker thread read
    /// shouldStop without locks.
    /// </summary>
    internal class AllRecipeDataRetrieveWorker
    {
        private volatile bool shouldStop;
        private volatile bool isRunning;
        private volatile System.Security.Principal.IPrincipal admin;

        #region events

        public event EventHandler WorkFinished;

        public event EventHandler<RecipeDataRetrieveWorkerEventArgs> WorkFailed;

        protected virtual void OnWorkFinished()
        {
            var handler = WorkFinished;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected virtual void OnWorkFailed(Exception e)
        {
            var handler = WorkFailed;

            if (handler != null)
            {
                var eventArgs = new RecipeDataRetrieveWorkerEventArgs {Exception = e};
                handler(this, eventArgs);
            }
        }

        #endregion
        
        public AllRecipeDataRetrieveWorker(System.Security.Principal.IPrincipal admin)
        {
            this.admin = admin;
        }
        
        /// <summary>
        /// Runs on its own thread. It marks itself running, saves IUserState's current principal
        /// and switches to the admin principal for all reads. Each return inside the try goes
        /// through Reset or ResetAfterError, which restore the saved principal and clear both
        /// flags.
        /// </summary>
        public void DoWork(Object param)
        {
            isRunning = true;
            IUserState globalState = ServiceLocator.ObjectFactory.Create<IUserState>();
            ClaimsPrincipal userPrincipal = globalState.Principal;
            globalState.SetPrincipal(admin);
            
            
            try
            {
                // The parameter's type picks the mode: the bare collection lists and a
                // SearchParamObject searches. Anything else matches neither branch and ends as a
                // normal finish.
                var lanletixRecipes = param as ObservableCollectionSafe<LanletixRecipeDataObject>;
                if (lanletixRecipes == null)
                {
                    var searchParam = param as SearchParamObject;
                    if (searchParam != null)
                    {
                        searchParam.LanletixRecipes.Clear();
                        // Keyed by UniqueName, this dictionary keeps only the first row per name
                        // across both loops of this run.
                        IDictionary<string, LanletixRecipeDataObject> searchRowCollection =
                            new Dictionary<string, LanletixRecipeDataObject>();


                        RecipeSearch recipeSearch = new RecipeSearch();
                        // A null or empty search string adds no RAuftragsnummer filter, so only
                        // the other custom-property filters apply.
                        if (!string.IsNullOrEmpty(searchParam.SearchString))
                        {
                            recipeSearch.AddCustomProperty("RAuftragsnummer",
                                                           searchParam.SearchString);
                        }

                        recipeSearch.AddCustomProperty("RIsFLogic",
                                                       "Lanletix");
                        recipeSearch.AddCustomProperty("RExtension",
                                                       "??*");
                        // Newest modifications come first. When two recipe rows share a
                        // UniqueName, the more recently modified one is kept.
                        recipeSearch.SortColumn = "ModificationDate DESC";
                        recipeSearch.Search();
                        // Samples are loaded once per run and reused for every row's availability
                        // check.
                        SampleDS availablesamples = GetAvailableSamples();

                        foreach (RecipeImpl recipeImpl in recipeSearch.SearchResult)
                        {
                            // Cancellation is checked before each row. Stopping restores the
                            // principal and reports a normal finish, leaving the collection partly
                            // filled.
                            if (shouldStop)
                            {
                                Reset(userPrincipal);
                                return;
                            }
                            AddRowToList(searchParam.LanletixRecipes, searchRowCollection,
                                         recipeImpl.LastRecipeSequence.ResultRow, availablesamples, false);
                        }
                        // check initial requests
                        foreach (ResultDS.ResultRow resultRow in Results.GetAllResultsByFolder(LanletixColibriFLogicAdapter.GetTemplateFolderForInitialRequests().OID).Result)
                        {
                            if (shouldStop)
                            {
                                Reset(userPrincipal);
                                return;
                            }
                            string auftragsnummer, rezeptnummer, ext, delta, mat, print;
                            LanletixColibriFLogicAdapter.ReadGeneralRecipeCustomProperties(resultRow, out rezeptnummer, out auftragsnummer,
                                                                         out ext,
                                                                         out delta, out mat, out print);

                            // Only initial requests whose rezeptnummer contains the search string
                            // are added, with no sample lookup. They come after the recipe rows,
                            // so one whose UniqueName was already added is skipped.
                            if (rezeptnummer.Contains(searchParam.SearchString))
                            {
                                AddRowToList(searchParam.LanletixRecipes, searchRowCollection, resultRow, null, true);
                            }
                        }
                    }
                }
                else
                {
                    // The listing branch has no search text. It asks for Lanletix recipes with
                    // RIsFinished false, then adds every row from the initial-request template
                    // folder.
                    lanletixRecipes.Clear();
                    IDictionary<string, LanletixRecipeDataObject> searchRowCollection =
                        new Dictionary<string, LanletixRecipeDataObject>();


                    RecipeSearch recipeSearch = new RecipeSearch();
                    recipeSearch.AddCustomProperty("RIsFLogic",
                                                   "Lanletix");

                    recipeSearch.AddCustomProperty("RIsFinished", false.ToString());
                    recipeSearch.SortColumn = "ModificationDate DESC";
                    recipeSearch.Search();
                    SampleDS availablesamples = GetAvailableSamples();

                    foreach (RecipeImpl recipeImpl in recipeSearch.SearchResult)
                    {
                        if (shouldStop)
                        {
                            Reset(userPrincipal);
                            return;
                        }
                        AddRowToList(lanletixRecipes, searchRowCollection, recipeImpl.LastRecipeSequence.ResultRow, availablesamples, false);
                    }
                    // check initial requests
                    foreach (ResultDS.ResultRow resultRow in Results.GetAllResultsByFolder(LanletixColibriFLogicAdapter.GetTemplateFolderForInitialRequests().OID).Result)
                    {
                        if (shouldStop)
                        {
                            Reset(userPrincipal);
                            return;
                        }
                        // Initial requests go in with no samples and flagged as initial, which on
                        // its own makes SomethingToDo true.
                        AddRowToList(lanletixRecipes, searchRowCollection, resultRow, null, true);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception in either branch restores the principal and raises WorkFailed with
                // it. Rows added before the failure stay in the collection.
                ResetAfterError(userPrincipal, e);
                return;
            }
        
            
            // Reached when a branch runs to its end, or when the parameter matched neither type.
            Reset(userPrincipal);
        }

        private SampleDS GetAvailableSamples()
        {
            return Samples.GetSamplesByFoldersAndSubfolders(LanletixColibriFLogicAdapter.GetStandardParentFolderForCorrectionRequests().OID, FolderType.Standard);
        }

        private void ResetAfterError(System.Security.Claims.ClaimsPrincipal oldPrincipal, Exception e)
        {
            ResetBasic(oldPrincipal);
            OnWorkFailed(e);
        }
        
        private void Reset(System.Security.Claims.ClaimsPrincipal oldPrincipal)
        {
            ResetBasic(oldPrincipal);
            OnWorkFinished();
        }

        /// <summary>
        /// Restores the principal saved at the start of DoWork and clears both flags before the
        /// event fires. A handler that starts a new run therefore already sees IsRunning false.
        /// </summary>
        private void ResetBasic(System.Security.Claims.ClaimsPrincipal oldPrincipal)
        {
            ServiceLocator.ObjectFactory.Create<IUserState>().SetPrincipal(oldPrincipal);
            isRunning = false;
            shouldStop = false;
        }

        /// <summary>
        /// Turns one result row into a LanletixRecipeDataObject and appends it. When addedRecipes
        /// is given, a row whose UniqueName is already present is skipped, so the first row per
        /// name wins; with null every row is added.
        /// </summary>
        void AddRowToList(ObservableCollectionSafe<LanletixRecipeDataObject> lanletixRecipes,
                          IDictionary<string, LanletixRecipeDataObject> addedRecipes, ResultDS.ResultRow resultRow,
                          SampleDS availableSamples, bool isInitialRequest)
        {
            string rezeptnummer, extension, auftragsnummer, delta, ist, soll;
            LanletixColibriFLogicAdapter.ReadGeneralRecipeCustomProperties(resultRow, out auftragsnummer, out rezeptnummer, out extension,
                                                         out delta, out ist, out soll);
            string folientyp, betriebsmittel, druckdessin, folienfarbe, praegung, veredelung, materialname;
            LanletixColibriFLogicAdapter.ReadAdditionalRecipeCustomProperties(resultRow, out folientyp, out betriebsmittel,
                                                                 out druckdessin, out veredelung, out folienfarbe, out praegung,
                                                                 out materialname);
            // Rows whose material name is not "Lanletix" are dropped before anything else is
            // computed.
            if (materialname != "Lanletix") return;
            bool isSampleAvailable = IsSampleAvailable(auftragsnummer, rezeptnummer, extension, availableSamples);

            bool isAlreadyLatest = false;
            int intExtension;
            // The extension's first character is skipped and the rest is parsed as a number. For
            // "X2" that gives 2, so a row with Sequence 3 counts as already latest and one with
            // Sequence 2 does not. A one-character or non-numeric remainder leaves the flag false.
            if (extension.Length > 1 &&
                int.TryParse(extension.Substring(1), NumberStyles.Any, CultureInfo.InvariantCulture, out intExtension))
            {
                isAlreadyLatest = resultRow.Sequence > intExtension;
            }


            string deltaString = "-";
            // NaN means no delta and shows as "-". Otherwise the value is rounded to two places in
            // the current culture: 1.2367 becomes "1.24", or "1,24" under a German culture.
            double deltaE = GetDeltaE(resultRow);
            if (!double.IsNaN(deltaE))
            {
                deltaString = Math.Round(deltaE, 2).ToString(System.Globalization.CultureInfo.CurrentCulture);

            }

            string statusString = "-";
            // A null lifecycle status shows as "-". Reading the typed column while it is null
            // would throw.
            if (!resultRow.IsLifecycleStatusNull())
            {
                statusString = resultRow.LifecycleStatus.ToString(CultureInfo.InvariantCulture);
            }

            // SomethingToDo is true if any of three things holds: a matching sample exists, the
            // row is an initial request, or its sequence has passed the extension number. The
            // modification date is converted to local time.
            var a = new LanletixRecipeDataObject(resultRow.Result_OID, isInitialRequest, resultRow.ModificationDate.ToLocalTime())
                        {
                            Auftragsnummer = auftragsnummer, 
                            RezeptnummerWithoutExtension = rezeptnummer, 
                            Extension = extension,
                            Betriebsmittel = betriebsmittel, 
                            DeltaE = deltaString, 
                            DruckDessin = druckdessin, 
                            Folienfarbe = folienfarbe,
                            Folientyp = folientyp, 
                            Sequence = resultRow.Sequence, 
                            Praegung = praegung, 
                            Status = statusString, 
                            Veredelung = veredelung,
                            SollGesamtMenge = soll, 
                            IstGesamtMenge = ist, 
                            SomethingToDo = isSampleAvailable || isInitialRequest || isAlreadyLatest
                        };
            if (addedRecipes == null)
            {
                lanletixRecipes.Add(a);
            }
            else
            {
                if (!addedRecipes.ContainsKey(a.UniqueName))
                {
                    addedRecipes.Add(a.UniqueName, a);
                    lanletixRecipes.Add(a);
                }
            }
        }

        /// <summary>
        /// Returns NaN unless both sample OIDs are set and each loads to a SampleBO holding exactly
        /// one sample row. Only then is Delta_E taken from DeltaColorimetryImpl over those two
        /// rows.
        /// </summary>
        private double GetDeltaE(ResultDS.ResultRow resultRow)
        {
            if (resultRow.IsTarget_Sample_OIDNull() || resultRow.IsPredicted_Sample_OIDNull()) return double.NaN;
            SampleBO targetSample = Samples.GetSample(resultRow.Predicted_Sample_OID);
            SampleBO actualSample = Samples.GetSample(resultRow.Target_Sample_OID);
            if (targetSample == null || targetSample.Sample.Count != 1 || actualSample == null ||
                actualSample.Sample.Count != 1) return double.NaN;

            var dd = new DeltaColorimetryImpl(actualSample.Sample[0], targetSample.Sample[0]);
            return dd.Delta_E;
        }

        bool IsSampleAvailable(string auftragsnummer, string rezeptnummer, string extension, SampleDS availableSamples)
        {
            // No samples, including the null passed for initial requests, means no sample is
            // available.
            if (availableSamples == null || availableSamples.Sample.Count == 0) return false;

            string uniqueName = RecipeNamingHelper.GetUniqueLanletixName(auftragsnummer, rezeptnummer, extension) ?? string.Empty;
            // The name goes into a DataTable.Select filter, and doubling each single quote keeps
            // it a valid string literal. No wildcard is added, so Like acts as an exact name match
            // unless the name itself holds * or %.
            var foundSamples = availableSamples.Sample.Select(@"Name Like '" + uniqueName.Replace("'", "''") + "'");

            return foundSamples.Length >= 1;
        }

        public void RequestStop()
        {
            shouldStop = true;
        }

        public bool IsRunning
        {
            get { return isRunning; }
        }
    }


    /// <summary>
    /// One display row, built for a recipe or for an initial request. Its full and unique names
    /// come from Auftragsnummer, RezeptnummerWithoutExtension and Extension through
    /// RecipeNamingHelper.
    /// </summary>
    internal class LanletixRecipeDataObject
    {
        public char Identifikation { get; set; }
        public string Auftragsnummer { get; set; }
        public string RezeptnummerWithoutExtension { get; set; }
        public string Extension { get; set; }
        public string Korrekturschritt
        {
            get { return Sequence.ToString(CultureInfo.InvariantCulture); }
        }
        public string Status { get; set; }
        public string DeltaE { get; set; }
        public string Folientyp { get; set; }
        public string Betriebsmittel { get; set; }
        public string DruckDessin { get; set; }
        public string Veredelung { get; set; }
        public string Folienfarbe { get; set; }
        public string Praegung { get; set; }
        public string DosierAndKorrekturMenge { get; set; }
        public string SollGesamtMenge { get; set; }
        public string IstGesamtMenge { get; set; }
        public Guid RecipeOid { get; private set; }
        public bool IsInitialRequest { get; private set; }
        public bool SomethingToDo { get; set; }
        /// <summary>
        /// Can be set but not read from outside. It is shown through Korrekturschritt as an
        /// invariant-culture string and drives RecipeHasToBeSentFirst.
        /// </summary>
        internal int Sequence { private get; set; }

        public string RezeptnummerWithExtension
        {
            get { return RecipeNamingHelper.GetFullRecipeNumber(RezeptnummerWithoutExtension, Extension); }
        }

        /// <summary>
        /// AddRowToList uses this as the key that drops duplicate rows.
        /// </summary>
        public string UniqueName
        {
            get { return RecipeNamingHelper.GetUniqueLanletixName(Auftragsnummer, RezeptnummerWithExtension); }
        }

        /// <summary>
        /// Uses the same test as the already-latest flag in AddRowToList: for Extension "X2" it is
        /// true once Sequence exceeds 2. An extension of zero or one character gives false.
        /// </summary>
        public bool RecipeHasToBeSentFirst
        {
            get
            {
                if (Extension.Length <= 1) return false;
                double intExtension;
                if (double.TryParse(Extension.Substring(1), NumberStyles.Any,
                                 CultureInfo.InvariantCulture, out intExtension)
                    && Sequence > intExtension)
                {
                    return true;
                }
                return false;
            }
        }

        public double DosierAndKorrekturMengeAsDouble
        {
            get
            {
                double doubleValue;
                // A null or unparsable amount gives 0, so callers cannot tell an empty field from
                // a real zero.
                if (double.TryParse(DosierAndKorrekturMenge, NumberStyles.Any,
                                 CultureInfo.InvariantCulture, out doubleValue)) return doubleValue;
                return 0;
            }
        }

        public string InitialRequestFullName
        {
            get
            {
                // Keeps the first extension character and puts 0 after it, so "X2" becomes "X0" in
                // the name built here. An empty Extension falls back to UniqueName.
                if (Extension.Length >= 1)
                {
                    return RecipeNamingHelper.GetUniqueLanletixName(Auftragsnummer, RezeptnummerWithoutExtension, Extension.Substring(0, 1) + "0");
                }
                return UniqueName;
            }
        }

        /// <summary>
        /// Only the list reference is fixed; callers fill or clear it in place.
        /// </summary>
        private readonly List<LanletixIngredient> ingredients = new List<LanletixIngredient>();
        
        public List<LanletixIngredient> Ingredients
        {
            get { return ingredients; }
        }
        public DateTime Date { get; private set; }

        public LanletixRecipeDataObject(Guid recipeOid, bool isInitialRequest, DateTime date)
        {

            IsInitialRequest = isInitialRequest;
            RecipeOid = recipeOid;
            Date = date;
        }
    }

    [Serializable()]
    public class LanletixIngredient
    {
        public int RohmaterialZahler { get; set; }

        public string RohmaterialNummer { get; set; }

        public double SollMenge { get; set; }

        public double IstMenge { get; set; }

        /// <summary>
        /// Instances come only from InitFromLanletixFormatString or CreateNew.
        /// </summary>
        private LanletixIngredient() { }

        /// <summary>
        /// Parses a '#'-separated line that must have exactly 17 fields with "C" first, for example
        /// a line with 16 '#' signs; otherwise it returns null. Only fields 1, 4, 6 and 7 are read,
        /// trimmed and parsed with invariant culture. A bad number in field 1, 6 or 7 throws
        /// instead of returning null.
        /// </summary>
        public static LanletixIngredient InitFromLanletixFormatString(string lanletixFormatString)
        {
            string[] splitteln = lanletixFormatString.Split('#');
            if (splitteln.Length != 17 || splitteln[0] != "C")
            {
                return null;
            }
            LanletixIngredient result = new LanletixIngredient
                                           {
                                               RohmaterialZahler = int.Parse(splitteln[1].Trim(), CultureInfo.InvariantCulture),
                                               RohmaterialNummer = splitteln[4].Trim(),
                                               SollMenge = double.Parse(splitteln[6].Trim(), CultureInfo.InvariantCulture),
                                               IstMenge = double.Parse(splitteln[7].Trim(), CultureInfo.InvariantCulture)
                                           };
            return result;
        }

        public static LanletixIngredient CreateNew()
        {
            return new LanletixIngredient();
        }
    }

    /// <summary>
    /// Carries the target collection and the search text into DoWork through the single object
    /// parameter that Thread.Start passes.
    /// </summary>
    class SearchParamObject
    {
        public SearchParamObject(ObservableCollectionSafe<LanletixRecipeDataObject> lanletixRecipes,
                                 string searchString)
        {
            SearchString = searchString;
            LanletixRecipes = lanletixRecipes;
        }

        public string SearchString { get; private set; }

        public ObservableCollectionSafe<LanletixRecipeDataObject> LanletixRecipes { get; private set; }
    }

    /// <summary>
    /// Exception stays null for a finished or cancelled run and holds the caught exception on
    /// failure.
    /// </summary>
    public class RecipeDataRetrieveWorkerEventArgs : EventArgs
    {

        public Exception Exception { get; set; }
    }
}
