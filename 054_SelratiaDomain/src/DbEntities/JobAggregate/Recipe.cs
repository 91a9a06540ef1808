/*
 * Groups one or more Result entities into a recipe whose identity, name and folder are read from
 * those results rather than stored on the recipe. Results are kept sorted by Sequence in a lazily
 * created tracking collection, and LastSequenceResult, the last one not marked deleted, supplies
 * RecipeOid, Name and the color preview. Writes such as Name, FolderOid, deletion, id renewal and
 * export uncoupling are passed on to the results. GroupResultsByRecipe turns a flat result list
 * into recipes by grouping on result Oid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.SequentialGuids;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;

// GENERATOR-USING-APPENDED-POINT
namespace Selratia.Domain.DbEntities.JobAggregate
{
    /// <para>Root of aggregate: No </para>
    /// <para>Has custom mapping: No </para>
    // GENERATOR-CLASS-HELPER-POINT
    public class Recipe : ModelBase, IClipboardPasteable, IPreviewRecipe
    {
        private ManualTrackingCollection<Result> resultCollection;

        /// <summary>
        /// Oid stays Guid.Empty until results are added and the Oid is copied from RecipeOid.
        /// </summary>
        public Recipe()
        {
            Oid = Guid.Empty;
        }
        public Recipe(Result result) : this(new List<Result> { result })
        {
            Check.ArgumentNullCheck(result, nameof(result));
        }
        public Recipe(IList<Result> results)
            : this()
        {
            // Ascending sort puts the highest Sequence last, which LastSequenceResult relies on;
            // sequences 3, 1, 2 are stored as 1, 2, 3, so the result with 3 is last unless it is
            // deleted.
            ResultCollection.AddRange(results.OrderBy(x => x.Sequence).ToList());
            Oid = this.RecipeOid; //nur wegen der DB-Anzeige, eigentlich der Träger der Info
        }

        /// <summary>
        /// Guid.Empty when there are no results or every result is deleted.
        /// </summary>
        [Transient(PropertyAlias = "ReOi")]
        public Guid RecipeOid => LastSequenceResult?.Oid ?? Guid.Empty;

        [Transient(PropertyAlias = "FoOi")]
        public Guid? FolderOid
        {
            get
            {
                // An empty collection returns null; otherwise the first non-deleted result
                // supplies the folder id, and null also comes back when every result is deleted.
                if (ResultCollection?.Count < 1)
                    return null;
                var result = ResultCollection?.FirstOrDefault(f => f.TrackingState != TrackingState.Deleted);
                return result?.FolderOid;
            }
            set
            {
                // Every result, deleted ones included, gets the new id and has its Folder object
                // cleared so a stale object cannot contradict FolderOid.
                foreach (var result in ResultCollection)
                {
                    result.Folder = null;
                    result.FolderOid = value;
                }
            }
        }

        [Transient(PropertyAlias = "Na")]
        public String Name
        {
            get
            {
                return LastSequenceResult?.Name;
            }
            set
            {
                // Null entries are skipped; every other result, deleted or not, receives the name,
                // while the getter reads only the last non-deleted result.
                if (Results == null)
                    return;
                foreach (var item in Results)
                {
                    if (item == null)
                        continue;

                    item.Name = value;
                }
            }
        }

        [Transient(PropertyAlias = "TiSt")]
        public Byte[] TimeStamp    // needed for application UI behavior
        {
            // Always returns a fresh empty array and discards any assigned value.
            get { return new Byte[0]; }
            set { }
        }

        public void ChangeFolder(Guid newFolderOid)
        {
            FolderOid = newFolderOid;
        }

        [Transient(PropertyAlias ="LaSeRe")]
        public Result LastSequenceResult => ResultCollection.LastOrDefault(f => f.TrackingState != TrackingState.Deleted);

        [Transient(PropertyAlias = "Re")]
        public IList<Result> Results => ResultCollection;
        // GENERATOR-CLASS-BODY-POINT
        private ManualTrackingCollection<Result> ResultCollection => resultCollection ?? (resultCollection = new ManualTrackingCollection<Result>());
        public void CreateNewGuids(bool setTrackingStateAdded)
        {
            // One new id is created for the whole recipe and handed to SetResultOids, which
            // assigns it to each result before that result renews its own ids.
            var newResultOid = SequentialGuidCreator.NewGuid();
            if (setTrackingStateAdded)
                TrackingState = TrackingState.Added;

            SetResultOids(setTrackingStateAdded, newResultOid, true);
            Oid = this.RecipeOid; //nur wegen der DB-Anzeige, eigentlich der Träger der Info
        }

        public IPreviewResult GetLastResult()
        {
            return LastSequenceResult;
        }

        public void UpdateModificationDate(IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
        {
            foreach (var result in ResultCollection)
            {
                result.UpdateModificationDate(colibriClaimsPrincipalProvider);
            }
        }


        public void UncoupleItemsForExport()
        {
            foreach (var result in ResultCollection)
            {
                // The parameterless overload always uncouples deeply.
                result.UncoupleItemsForExport(true);
            }
        }

        public void UncoupleItemsForExport(bool deepUncouple)
        {
            foreach (var result in ResultCollection)
            {
                result.UncoupleItemsForExport(deepUncouple);
            }
        }

        public void SetResultOids(bool setTrackingStateAdded, Guid newResultOid, bool deepCreateOids)
        {
            foreach (Result result in ResultCollection)
            {
                //Workaround: replace with shared resultoid to make upadte easier...(anyway, it uses only the lastsquenceresult...)
                result.Oid = newResultOid;

                result.CreateNewGuids(setTrackingStateAdded, deepCreateOids);
            }

            Oid = this.RecipeOid; //nur wegen der DB-Anzeige, eigentlich der Träger der Info
        }
        /// <summary>
        /// group by other recipes
        /// </summary>
        public static IList<Recipe> GroupResultsByRecipe(IList<Result> results)
        {
            Dictionary<Guid, List<Result>> resultDictionary =
                new Dictionary<Guid, List<Result>>();

            IList<Recipe> newResults = new List<Recipe>();

            // Results with an empty Oid are ignored; the rest are bucketed by Oid.
            foreach (var result in results.Where(res => res.Oid != Guid.Empty))
            {
                if (!resultDictionary.ContainsKey(result.Oid))
                    resultDictionary.Add(result.Oid, new List<Result>());

                //Aufsplitten und nachfolgend zusammenfügen, dann müssen Änderungen auf Formelebene sichtbar sein 
                var findRecipe = resultDictionary[result.Oid].SingleOrDefault(r => r.ResultOidRep == result.ResultOidRep);

                if (findRecipe == null)
                    resultDictionary[result.Oid].Add(result);
            }

            foreach (var recipeList in resultDictionary.Values)
            {
                // The Recipe constructor re-sorts each bucket by Sequence and sets the recipe's
                // Oid.
                var recipe = new Recipe(recipeList);
                newResults.Add(recipe);
            }

            return newResults;
        }

        public void SetTrackingStateToDeleted()
        {
            // Marks the recipe first, then each result through its own deletion method.
            base.TrackingState = TrackingState.Deleted;
            //nur showcase und uicolor in db löschen (oder updaten?)

            //new methods in folder for deleting...
            foreach (var result in ResultCollection)
            {
                result.SetTrackingStateToDeleted();
            }
        }

        public string GetColorPreview()
        {
            // Returns an empty string, never null, when no non-deleted result exists or its
            // preview is null.
            return LastSequenceResult?.ColorPreview ?? "";
        }
    }
}
