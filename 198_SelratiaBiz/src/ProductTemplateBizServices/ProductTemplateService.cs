/*
 * Creates, edits, copies and validates product templates. A template holds a data block, a list of
 * standards collections (the code uses only the first) and an ordered list of sequential groups.
 * Each group has a parallel template collection, a folder collection that may be null, an exclude
 * list and search properties. Edits change the passed template in place and mostly end with
 * UpdateModificationDate, which stamps the current time and user. Entries that are already
 * persisted are removed through DeleteItem or DeleteAllItems, which RemoveDeletedEntities later
 * clears, while CreateNewGuidsInPlace re-keys a whole graph and marks it Added.
 */
using System.Security.Claims;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Collection;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;
using Selratia.Localization.Abstractions;
using LabRange = Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2.LabRange;
using Selratia.Framework.Architecture;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Biz.ProductTemplateBizServices
{
    /// <summary>
    /// Holds no template state of its own: every template is passed into the call that works on it
    /// and is changed in place.
    /// </summary>
    public class ProductTemplateService : IProductTemplateService
    {
        /// <summary>
        /// Used to report a group, item or folder that cannot be found before the method returns
        /// false, and to note a move that does nothing.
        /// </summary>
        private readonly IColibriLoggerSingleton _logger;

        /// <summary>
        /// Source of UtcNow for the creation and modification dates written here.
        /// </summary>
        private readonly IDateTimeAdapter _dateTimeAdapter;
        /// <summary>
        /// Used only by MakeExactCopySlow to round-trip a template through blob serialization.
        /// </summary>
        private readonly ISerializationService _serializationService;
        /// <summary>
        /// Fills a group's recipe filters and weightings from calculation parameters.
        /// </summary>
        private readonly IWeightingFactorsPocoService _weightingFactorsPocoService;
        /// <summary>
        /// Creates the claims principal provider that UpdateModificationDate hands to the entity's
        /// own UpdateModificationDate.
        /// </summary>
        private readonly IObjectFactory _objectFactory;
        /// <summary>
        /// Supplies the user id written to ColibriUser by SetDefaultValues and
        /// UpdateModificationDate.
        /// </summary>
        private readonly IColibriClaimsPrincipalProvider _colibriClaimsPrincipalProvider;

        public ProductTemplateService(
            IWeightingFactorsPocoService weightingFactorsPocoService,
            ISerializationService serializationService,
            IDateTimeAdapter dateTimeAdapter,
            IColibriLoggerSingleton logger,
            IObjectFactory objectFactory,
            IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
        {
            _weightingFactorsPocoService = weightingFactorsPocoService;
            _serializationService = serializationService;
            _dateTimeAdapter = dateTimeAdapter;
            _logger = logger;
            _objectFactory = objectFactory;
            _colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
        }

        /// <summary>
        /// Defaults are applied first, so a new template already has its data block, one empty
        /// standards collection and the default scan ranges. The two dates come from two separate
        /// UtcNow reads.
        /// </summary>
        public ProductTemplate Create()
        {
            var productTemplate = new ProductTemplate();
            SetDefaultValues(productTemplate);

            productTemplate.CreationDate = _dateTimeAdapter.UtcNow;
            productTemplate.ModificationDate = _dateTimeAdapter.UtcNow;

            return productTemplate;
        }

        /// <summary>
        /// The whole graph is rebuilt from serialized form, so no object is shared with the source.
        /// DeepCopy below instead reuses several references.
        /// </summary>
        public ProductTemplate MakeExactCopySlow(ProductTemplate productTemplate)
        {
            // it is not really a exact copy as foreign keys are serialized to, but in this use case, this should be no problem
            var productTemplateSerialized = _serializationService.Serialize(productTemplate, SerializationContext.BlobDeblob);
            return _serializationService.Deserialize<ProductTemplate>(productTemplateSerialized, SerializationContext.BlobDeblob);
        }

        /// <summary>
        /// Builds a new template with fresh creation and modification dates. Name, Id, user, folder
        /// and data block are assigned as they are. Groups and standards collections are rebuilt
        /// through the private DeepCopy overloads. The source's Oid and tracking state are not
        /// copied.
        /// </summary>
        public ProductTemplate DeepCopy(ProductTemplate productTemplate)
        {
            var ret = new ProductTemplate();

            var now = _dateTimeAdapter.UtcNow;

            ret.Name = productTemplate.Name;
            ret.Id = productTemplate.Id;
            ret.ColibriUser = productTemplate.ColibriUser;
            ret.CreationDate = now;
            ret.ModificationDate = now;

            ret.FolderOid = productTemplate.FolderOid;
            ret.Folder = productTemplate.Folder;

            // The data block is assigned as is, not rebuilt like the groups and collections below.
            ret.ProductTemplateData = productTemplate.ProductTemplateData;

            ret.Name = productTemplate.Name;

            // Each group is rebuilt by the SequentialGroup overload, which keeps its GroupOrder,
            // so the copy has the same ordering.
            foreach (var calculationGroup in productTemplate.SequentialGroups)
            {
                ret.AddSequentialGroup(DeepCopy(calculationGroup));
            }

            foreach (var poolGroupCollection in productTemplate.ColibriCollectionProductTemplate)
            {
                ret.AddColibriCollectionProductTemplate(DeepCopy(poolGroupCollection));
            }

            return ret;
        }

        /// <summary>
        /// The new group's order is one past the highest existing GroupOrder, not the group count.
        /// For example, groups with orders 0, 1 and 4 give 5, and an empty template gives 1. The
        /// scan type is passed because it decides the default metamerism limits.
        /// </summary>
        public SequentialGroup AddNewSequentialGroup(ProductTemplate productTemplate, SequentialGroupType sequentialGroupType)
        {
            var groupOrder = FindLastGroupOrder(productTemplate) + 1;
            var sequentialGroup = SequentialGroupDefaultValues(groupOrder, sequentialGroupType, productTemplate.ProductTemplateData.BatchRecipeScanType);
            productTemplate.AddSequentialGroup(sequentialGroup);
            UpdateModificationDate(productTemplate);
            return sequentialGroup;
        }

        /// <summary>
        /// Returns false, after TryGetSequentialGroup has logged, when no group has the given Oid.
        /// Otherwise it returns true.
        /// </summary>
        public bool RemoveSequentialGroup(ProductTemplate productTemplate, Guid sequentialGroupOid)
        {
            if (!TryGetSequentialGroup(productTemplate, sequentialGroupOid, out var sequentialGroup))
            {
                return false;
            }

            // A group still in the Added state was never stored, so dropping it from the list is
            // enough. Other groups need a tracked deletion so that the removal can be persisted.
            if (sequentialGroup.TrackingState == TrackingState.Added)
            {
                //always delete if the entity already has been created
                productTemplate.SequentialGroups.Remove(sequentialGroup);
            }
            else
            {
                // when removing a item to which a collection belongs, the collection needs to be marked as deleted also
                if (sequentialGroup.ParallelTemplateCollection != null)
                {
                    // Need to delete all children
                    sequentialGroup.ParallelTemplateCollection.ColibriCollectionItems.DeleteAllItems();
                    // Only the parallel template collection is cascaded here. The folder
                    // collection and exclude list of the removed group are left as they are.
                    sequentialGroup.ParallelTemplateCollection.TrackingState = TrackingState.Deleted;
                }

                //mark for db deletion
                productTemplate.SequentialGroups.DeleteItem(sequentialGroup);
            }

            // Reached only on success. A failed lookup leaves the modification date untouched.
            UpdateModificationDate(productTemplate);
            return true;
        }


        /// <summary>
        /// The template is matched by ItemOid, the id of the referenced template, not by the
        /// collection item's own Oid. If several items match, only the first is deleted.
        /// </summary>
        public bool RemoveColormatchTemplate(ProductTemplate productTemplate, Guid sequentialGroupOid, Guid colormatchTemplateOid)
        {
            if (!TryGetSequentialGroup(productTemplate, sequentialGroupOid, out var sequentialGroup))
            {
                return false;
            }

            var parallelItem = sequentialGroup.ParallelTemplateCollection.ColibriCollectionItems.FirstOrDefault(i => i.ItemOid == colormatchTemplateOid);
            if (parallelItem == null)
            {
                _logger.ErrorFormat("Could not find a parallel template ({0}) on sequential group '{1}' ({2}).", colormatchTemplateOid, sequentialGroup.Name, sequentialGroup.Oid);
                return false;
            }

            // DeleteItem is used whatever the item's tracking state, unlike RemoveSequentialGroup,
            // which removes Added groups outright.
            sequentialGroup.ParallelTemplateCollection.ColibriCollectionItems.DeleteItem(parallelItem);

            UpdateModificationDate(productTemplate);
            return true;
        }

        /// <summary>
        /// Works like RemoveColormatchTemplate but on the group's folder collection, matching the
        /// folder by ItemOid.
        /// </summary>
        public bool RemoveFolder(ProductTemplate productTemplate, Guid sequentialGroupOid, Guid folderOid)
        {
            if (!TryGetSequentialGroup(productTemplate, sequentialGroupOid, out var sequentialGroup))
            {
                return false;
            }

            var folderItem = sequentialGroup.FolderCollection.ColibriCollectionItems.FirstOrDefault(i => i.ItemOid == folderOid);
            if (folderItem == null)
            {
                _logger.ErrorFormat("Could not find a folder ({0}) on sequential group '{1}' ({2}).", folderOid, sequentialGroup.Name, sequentialGroup.Oid);
                return false;
            }

            sequentialGroup.FolderCollection.ColibriCollectionItems.DeleteItem(folderItem);

            UpdateModificationDate(productTemplate);
            return true;
        }

        /// <summary>
        /// The modification date is stamped before the template is added. Nothing checks whether
        /// the group already holds this template.
        /// </summary>
        public void AddColormatchTemplate(ProductTemplate productTemplate, Result template, SequentialGroup sequentialGroup)
        {
            UpdateModificationDate(productTemplate);
            sequentialGroup.AddParallelTemplate(template);
        }


        /// <summary>
        /// Standards always go into the first standards collection. Null samples, and samples whose
        /// Oid is already an ItemOid in that collection, are skipped. NumStandards is recounted
        /// after the add.
        /// </summary>
        public void AddStandardsToCollectionByList(ProductTemplate productTemplate, IList<Sample> samples)
        {
            var batchColibriCollection = productTemplate.ColibriCollectionProductTemplate[0].ColibriCollection;
            AddLoadedSamplesAsItems(samples, batchColibriCollection);
            productTemplate.UpdateNumStandards();
            UpdateModificationDate(productTemplate);
        }

        /// <summary>
        /// Deletes every standard as tracked deletions, then recounts so that NumStandards drops to
        /// match.
        /// </summary>
        public void RemoveAllStandards(ProductTemplate productTemplate)
        {
            productTemplate.GetColibriCollectionItems().DeleteAllItems();
            productTemplate.UpdateNumStandards();
            UpdateModificationDate(productTemplate);
        }

        /// <summary>
        /// Looks the standard up by ItemOid. A missing one is logged and returns false, leaving the
        /// count and modification date as they were.
        /// </summary>
        public bool RemoveStandard(ProductTemplate productTemplate, Guid itemOid)
        {
            var item = productTemplate.GetColibriCollectionItems().FirstOrDefault(i => i.ItemOid == itemOid);
            if (item == null)
            {
                _logger.ErrorFormat("Could not find ColibriCollectionItem ({0}) on ProductTemplate '{1}' ({2}).",
                    itemOid, productTemplate.Name, productTemplate.Oid);
                return false;
            }

            productTemplate.GetColibriCollectionItems().DeleteItem(item);

            productTemplate.UpdateNumStandards();
            UpdateModificationDate(productTemplate);
            return true;
        }

        /// <summary>
        /// Moves one group within the list, then renumbers all groups from 0. For example, A,B,C
        /// moved from 0 to 2 becomes B,C after RemoveAt and B,C,A after Insert, with orders 0, 1
        /// and 2. AddNewSequentialGroup numbers a first group 1, so orders may start at 0 or 1
        /// depending on which method ran last.
        /// </summary>
        public void MoveSequentialGroup(ProductTemplate productTemplate, int fromIndex, int toIndex)
        {
            var numGroups = productTemplate.SequentialGroups.Count;
            if (numGroups < fromIndex || numGroups < toIndex)
            {
                throw new Exception("Wrong indices: Number of groups: " + numGroups + ", fromIndex=" + fromIndex + ", toIndex=" + toIndex);
            }

            // Equal indices return early, so neither GroupOrder nor the modification date changes.
            if (fromIndex == toIndex)
            {
                _logger.Debug("Source Index == Destination Index => Nothing to be moved here.");
                return;
            }

            //get value at fromIndex
            var sequentialGroup = productTemplate.SequentialGroups[fromIndex];
            //remove value from collection
            productTemplate.SequentialGroups.RemoveAt(fromIndex);
            //insert value at toIndex
            productTemplate.SequentialGroups.Insert(toIndex, sequentialGroup);

            // Besides renumbering, this also stamps the modification date.
            RenewGroupOrder(productTemplate);
        }


        /// <summary>
        /// Moves a collection item, found by its own Oid, from one group's parallel template
        /// collection to another's. Each group is found by its ParallelTemplateCollectionOid; if
        /// several groups match, the last one wins. When source and destination are the same, the
        /// item is removed and re-added. The out parameters report both groups' Oids.
        /// </summary>
        public void MoveParallelTemplate(ProductTemplate productTemplate, Guid collectionItemOid, Guid sourceColibriCollectionOid, Guid destinationColibriCollectionOid,
            out Guid sourceSequentialGroupOid, out Guid destinationSequentialGroupOid)
        {
            SequentialGroup destinationSequentialGroup = null;
            SequentialGroup sourceSequentialGroup = null;
            foreach (var g in productTemplate.SequentialGroups)
            {
                if (g.ParallelTemplateCollectionOid == sourceColibriCollectionOid)
                {
                    sourceSequentialGroup = g;
                }

                if (g.ParallelTemplateCollectionOid == destinationColibriCollectionOid)
                {
                    destinationSequentialGroup = g;
                }
            }

            // Throws when either collection belongs to no group, before anything is changed.
            if (sourceSequentialGroup == null || destinationSequentialGroup == null)
            {
                throw new Exception("Could not find destination or source collection for parallel template move.");
            }

            var collectionItem = sourceSequentialGroup.ParallelTemplateCollection.ColibriCollectionItems.FirstOrDefault(c => c.Oid == collectionItemOid);
            // Remove rather than DeleteItem: the item is re-parented, not deleted, so no tracked
            // deletion is left in the source collection.
            sourceSequentialGroup.ParallelTemplateCollection.ColibriCollectionItems.Remove(collectionItem);
            destinationSequentialGroup.ParallelTemplateCollection.AddColibriCollectionItem(collectionItem);

            sourceSequentialGroupOid = sourceSequentialGroup.Oid;
            destinationSequentialGroupOid = destinationSequentialGroup.Oid;

            // Group positions do not change in a move; this call renumbers them anyway and stamps
            // the modification date.
            RenewGroupOrder(productTemplate);
        }

        /// <summary>
        /// Gives the template, its data block, each standards link, collection and item a new
        /// sequential GUID. Each one except the data block is marked Added. Each foreign key is set
        /// to the new parent Oid, so the graph can be stored as new rows instead of updating the
        /// source's.
        /// </summary>
        public void CreateNewGuidsInPlace(ProductTemplate productTemplate)
        {
            productTemplate.Oid = SequentialGuidCreator.NewGuid();
            productTemplate.TrackingState = TrackingState.Added;
            // The data block gets a new Oid, but its tracking state is not changed here.
            productTemplate.ProductTemplateData.Oid = SequentialGuidCreator.NewGuid();

            foreach (var colibriCollectionProductTemplate in productTemplate.ColibriCollectionProductTemplate)
            {
                colibriCollectionProductTemplate.Oid = SequentialGuidCreator.NewGuid();
                colibriCollectionProductTemplate.TrackingState = TrackingState.Added;
                colibriCollectionProductTemplate.ProductTemplateOid = productTemplate.Oid;

                // The collection's Oid is replaced before ColibriCollectionOid copies it, and the
                // items below copy it as well. In any other order, the keys would keep the old
                // value.
                colibriCollectionProductTemplate.ColibriCollection.Oid = SequentialGuidCreator.NewGuid();
                colibriCollectionProductTemplate.ColibriCollectionOid = colibriCollectionProductTemplate.ColibriCollection.Oid;
                colibriCollectionProductTemplate.ColibriCollection.TrackingState = TrackingState.Added;

                foreach (var colibriCollectionItem in colibriCollectionProductTemplate.ColibriCollection.ColibriCollectionItems)
                {
                    colibriCollectionItem.Oid = SequentialGuidCreator.NewGuid();
                    colibriCollectionItem.TrackingState = TrackingState.Added;
                    colibriCollectionItem.ColibriCollectionOid = colibriCollectionProductTemplate.ColibriCollection.Oid;
                }
            }

            // Exclude lists of the groups keep their old Oids and tracking state; the parallel
            // template and folder collections are renumbered.
            foreach (var sequentialGroup in productTemplate.SequentialGroups)
            {
                // Each group becomes a new Added row pointing at the template's new Oid.
                sequentialGroup.Oid = SequentialGuidCreator.NewGuid();
                sequentialGroup.TrackingState = TrackingState.Added;
                //mark for insert in db
                sequentialGroup.ProductTemplateOid = productTemplate.Oid;

                // The collection's Oids are renewed first, so the group's foreign key then reads
                // the new value.
                sequentialGroup.ParallelTemplateCollection.CreateNewGuids(setTrackingStateAdded: true);
                sequentialGroup.ParallelTemplateCollectionOid = sequentialGroup.ParallelTemplateCollection.Oid;

                // A group without a folder collection keeps its FolderCollectionOid as it was.
                if (sequentialGroup.FolderCollection != null)
                {
                    sequentialGroup.FolderCollection.CreateNewGuids(setTrackingStateAdded: true);
                    sequentialGroup.FolderCollectionOid = sequentialGroup.FolderCollection.Oid;
                }
            }
        }

        /// <summary>
        /// Drops the tracked deletions, e.g. after they were persisted, so they are not sent again.
        /// Only the first standards collection is cleared, along with group collections.
        /// </summary>
        public void RemoveDeletedEntities(ProductTemplate productTemplate)
        {
            productTemplate.ColibriCollectionProductTemplate[0].ColibriCollection.ColibriCollectionItems.GetDeletedEntities().Clear();
            productTemplate.SequentialGroups.GetDeletedEntities().Clear();

            // Only groups still in the list are visited. Child deletions of groups already removed
            // by RemoveSequentialGroup are not cleared here.
            foreach (var calculationGroup in productTemplate.SequentialGroups)
            {
                calculationGroup.ParallelTemplateCollection.ColibriCollectionItems.GetDeletedEntities().Clear();
                calculationGroup.FolderCollection?.ColibriCollectionItems.GetDeletedEntities().Clear();
            }
        }

        /// <summary>
        /// Builds a one-group template around a single colormatch template. Create supplies the
        /// defaults, and AddNewSequentialGroup adds a Calculate group with order 1. The template is
        /// then added, and the group's filters, weightings and exclude list are taken from the
        /// result. Check.ArgumentNullCheck rejects a null result before anything is built.
        /// </summary>
        public ProductTemplate CreateProductTemplateFromColormatchTemplate(Result colormatchTemplate)
        {
            Check.ArgumentNullCheck(colormatchTemplate, "colormatchTemplate", "CreateProductTemplateFromColormatchTemplate");

            var productTemplate = Create();
            var sequentialGroup = AddNewSequentialGroup(productTemplate, SequentialGroupType.Calculate);
            AddColormatchTemplate(productTemplate, colormatchTemplate, sequentialGroup);
            SetValuesOfResultForSequentialGroup(sequentialGroup, colormatchTemplate);
            return productTemplate;
        }

        /// <summary>
        /// Null is stored as given. UnselectConcFactorGroup writes Guid.Empty instead, so either
        /// value can mean that no group is selected.
        /// </summary>
        public void SetConcFactorGroup(ProductTemplate productTemplate, Guid? concFactorGroupOid)
        {
            productTemplate.ProductTemplateData.ConcFactorGroupOid = concFactorGroupOid;
            UpdateModificationDate(productTemplate);
        }

        public void SetIngredientPriceGroup(ProductTemplate productTemplate, Guid? ingredientPriceGroupOid)
        {
            productTemplate.ProductTemplateData.IngredientPriceGroupOid = ingredientPriceGroupOid;
            UpdateModificationDate(productTemplate);
        }

        public void SetIngredientVisibilityGroup(ProductTemplate productTemplate, Guid? ingredientVisibilityGroupOid)
        {
            productTemplate.ProductTemplateData.IngredientVisibilityGroupOid = ingredientVisibilityGroupOid;
            UpdateModificationDate(productTemplate);
        }

        /// <summary>
        /// Clears the selection with Guid.Empty rather than null.
        /// </summary>
        public void UnselectConcFactorGroup(ProductTemplate productTemplate)
        {
            productTemplate.ProductTemplateData.ConcFactorGroupOid = Guid.Empty;
            UpdateModificationDate(productTemplate);
        }

        /// <summary>
        /// Clears the selection with Guid.Empty rather than null.
        /// </summary>
        public void UnselectIngredientPriceGroup(ProductTemplate productTemplate)
        {
            productTemplate.ProductTemplateData.IngredientPriceGroupOid = Guid.Empty;
            UpdateModificationDate(productTemplate);
        }

        /// <summary>
        /// Collects the ItemOid of every parallel template in every group. The HashSet keeps one
        /// entry when the same template appears in several groups, and its order is not defined.
        /// </summary>
        public IEnumerable<Guid> GetResultOids(ProductTemplate productTemplate)
        {
            Check.ArgumentNullCheck(productTemplate, "productTemplate", "GetResultOids");
            var resultOids = new HashSet<Guid>();
            var resultItems = GetResultItems(productTemplate);
            foreach (var c in resultItems)
            {
                resultOids.Add(c.ItemOid);
            }

            return resultOids;
        }

        /// <summary>
        /// Checks rules in a fixed order, and only the first failure is reported. The order is: no
        /// groups, empty destination path, Standards scan type with no standards, a Calculate group
        /// without templates, a Search or SearchAndCorrect group without folders, such a group
        /// without DeltaELimit, and a SearchAndCorrect group without a candidate range. For
        /// example, an empty path together with zero standards reports only the path. A valid
        /// template returns (true, "").
        /// </summary>
        public Tuple<bool, string> CheckForErrors(ProductTemplate productTemplate)
        {
            string errorMsg;
            bool isValid;

            if (productTemplate.SequentialGroups.Count == 0)
            {
                errorMsg = LiteralsResx.PleaseAddAtLeastOneSequentialGroupBeforeStartingABatchCalculation;
                isValid = false;
            }
            else if (string.IsNullOrEmpty(productTemplate.ProductTemplateData.DestinationFolderPath))
            {
                errorMsg = LiteralsResx.PleaseSpecifyRecipeDestinationFolder;
                isValid = false;
            }
            else if (productTemplate.ProductTemplateData.BatchRecipeScanType == BatchRecipeScanType.Standards && productTemplate.NumStandards == 0)
            {
                errorMsg = LiteralsResx.PleaseAddAtLeastOneStandardOrChooseLabOrLChMode;
                isValid = false;
            }
            else if (productTemplate.SequentialGroups.Any(i => i.SequentialGroupType == SequentialGroupType.Calculate && i.ParallelTemplateCollection.ColibriCollectionItems.Count == 0))
            {
                // Repeats the Any predicate, so First finds the same group that triggered the
                // branch and its name goes into the message.
                var name = productTemplate.SequentialGroups.First(i => i.SequentialGroupType == SequentialGroupType.Calculate && i.ParallelTemplateCollection.ColibriCollectionItems.Count == 0).Name;
                errorMsg = string.Format(LiteralsResx.PleaseAddAtLeastOneParallelTemplateToCalculateGroupBeforeStartingABatchCalculation, name);
                isValid = false;
            }
            else if (productTemplate.SequentialGroups.Any(i => (i.SequentialGroupType == SequentialGroupType.Search || i.SequentialGroupType == SequentialGroupType.SearchAndCorrect) && (i.FolderCollection == null || i.FolderCollection?.ColibriCollectionItems.Count == 0)))
            {
                // A null folder collection and an empty one both count as a missing folder.
                var name = productTemplate.SequentialGroups.First(i => (i.SequentialGroupType == SequentialGroupType.Search || i.SequentialGroupType == SequentialGroupType.SearchAndCorrect) && (i.FolderCollection == null || i.FolderCollection?.ColibriCollectionItems.Count == 0)).Name;
                errorMsg = string.Format(LiteralsResx.FolderMissing, name);
                isValid = false;
            }
            else if (productTemplate.SequentialGroups.Any(i => (i.SequentialGroupType == SequentialGroupType.Search || i.SequentialGroupType == SequentialGroupType.SearchAndCorrect) && !i.DeltaELimit.HasValue))
            {
                // DeltaELimit is nullable. Groups built by SequentialGroupDefaultValues start at
                // 2, so this fires only for groups whose limit was cleared or came from elsewhere.
                var name = productTemplate.SequentialGroups.First(i => (i.SequentialGroupType == SequentialGroupType.Search || i.SequentialGroupType == SequentialGroupType.SearchAndCorrect) && !i.DeltaELimit.HasValue).Name;
                errorMsg = string.Format(LiteralsResx.DeltaELimitIsNotSpecified, name);
                isValid = false;
            }
            else if (productTemplate.SequentialGroups.Any(i => i.SequentialGroupType == SequentialGroupType.SearchAndCorrect && !i.DeltaECandidateRange.HasValue))
            {
                // Only SearchAndCorrect groups need a candidate range; plain Search groups pass
                // without one.
                var name = productTemplate.SequentialGroups.First(i => i.SequentialGroupType == SequentialGroupType.SearchAndCorrect && !i.DeltaECandidateRange.HasValue).Name;
                errorMsg = string.Format(LiteralsResx.DeltaECandidateRangeIsMissing, name);
                isValid = false;
            }
            else
            {
                errorMsg = "";
                isValid = true;
            }

            return new Tuple<bool, string>(isValid, errorMsg);
        }

        /// <summary>
        /// Only writes the Oid. There is no null check on ExcludeList and no update of the
        /// modification date.
        /// </summary>
        public void SetExcludeList(SequentialGroup sequentialGroup, Guid ingredientCombiList)
        {
            sequentialGroup.ExcludeList.IngredientCombiListOid = ingredientCombiList;
        }

        /// <summary>
        /// Null counts as nothing unsaved. Any group, exclude list or search property not in the
        /// Unchanged state returns true right away. Then the template and its data block decide.
        /// Collection items are not inspected, so an added or deleted standard alone is not
        /// reported here.
        /// </summary>
        public bool HasUnsavedChanges(ProductTemplate productTemplate)
        {
            if (productTemplate == null)
            {
                return false;
            }

            foreach (var calculationGroup in productTemplate.SequentialGroups)
            {
                if (calculationGroup.TrackingState != TrackingState.Unchanged)
                {
                    return true;
                }

                if (calculationGroup.ExcludeList.TrackingState != TrackingState.Unchanged)
                {
                    return true;
                }

                if (calculationGroup.SearchProperties.Any(i => i.TrackingState != TrackingState.Unchanged))
                {
                    return true;
                }
            }


            if (productTemplate.TrackingState == TrackingState.Unchanged
                && productTemplate.ProductTemplateData.TrackingState == TrackingState.Unchanged)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Stamps ModificationDate directly instead of calling UpdateModificationDate, so
        /// ColibriUser is left unchanged. NumStandards is recounted after the scan type changes.
        /// </summary>
        public void SetScanType(ProductTemplate productTemplate, BatchRecipeScanType batchRecipeScanType)
        {
            productTemplate.ProductTemplateData.BatchRecipeScanType = batchRecipeScanType;
            productTemplate.ModificationDate = _dateTimeAdapter.UtcNow;
            productTemplate.UpdateNumStandards();
        }

        /// <summary>
        /// Stamps the time and the current user on the template. It then calls the entity's own
        /// UpdateModificationDate with a provider created by the object factory, not the injected
        /// one. Most edits in this service end here.
        /// </summary>
        public void UpdateModificationDate(ProductTemplate productTemplate)
        {
            productTemplate.ModificationDate = null;
            productTemplate.ModificationDate = _dateTimeAdapter.UtcNow;
            productTemplate.ColibriUser = _colibriClaimsPrincipalProvider.ClaimsPrincipal.UserId();
            productTemplate.UpdateModificationDate(_objectFactory.Create<IColibriClaimsPrincipalProvider>());
        }

        /// <summary>
        /// The name is the GROUP literal followed by the order, for example order 3 gives GROUP +
        /// "3". Metamerism limits are 5 for the Standards scan type and 100 otherwise. Both
        /// collections start empty but not null. DeltaELimit 2 and DeltaECandidateRange 5 let a new
        /// Search or SearchAndCorrect group pass those two checks in CheckForErrors, though it
        /// still needs folders.
        /// </summary>
        public SequentialGroup SequentialGroupDefaultValues(int groupOrder, SequentialGroupType groupType, BatchRecipeScanType batchRecipeScanType)
        {
            var group = new SequentialGroup
            {
                GroupOrder = groupOrder,
                Name = LiteralsResx.GROUP + groupOrder,

                DeltaELimit = 2,
                Metamerism1Limit = batchRecipeScanType == BatchRecipeScanType.Standards ? 5 : 100,
                Metamerism2Limit = batchRecipeScanType == BatchRecipeScanType.Standards ? 5 : 100,
                ContrastLower = 0,
                ContrastUpper = 10,
                CostLimit = null,

                DeltaEWeighting = 10,
                MetamerismWeighting = 8,
                ContrastWeighting = 7,
                CostWeighting = 5,

                SortWeightMode = SORT_WEIGHT_MODE.ABSOLUTE,
            };

            group.SetParallelTemplateCollection(new ColibriCollection());
            group.ExcludeList = new ExcludeList();
            group.SearchProperties = new List<SearchProperty>();
            group.SequentialGroupType = groupType;
            group.SetFolderCollection(new ColibriCollection());
            group.DeltaECandidateRange = 5;

            group.IsContrastEnabled = false;
            return group;
        }

        /// <summary>
        /// The exclude list takes the combi list's ExcludeListOid, or Guid.Empty when the result
        /// has no IngredientCombiListData.
        /// </summary>
        public void SetValuesOfResultForSequentialGroup(SequentialGroup sequentialGroup, Result colormatchTemplate)
        {
            SetValuesOfCalculationParametersOnSequentialGroup(sequentialGroup, colormatchTemplate.CalculationParameters);
            sequentialGroup.ExcludeList.IngredientCombiListOid = colormatchTemplate.CombinatoricsParameters.IngredientCombiListData?.ExcludeListOid ?? Guid.Empty;
        }

        /// <summary>
        /// Filters are set before weightings, both by the injected weighting service.
        /// </summary>
        public void SetValuesOfCalculationParametersOnSequentialGroup(SequentialGroup sequentialGroup, CalculationParameters calculationParameters)
        {
            _weightingFactorsPocoService.SetRecipeFilters(sequentialGroup, calculationParameters);
            _weightingFactorsPocoService.SetRecipeWeighting(sequentialGroup, calculationParameters);
        }

        /// <summary>
        /// A fresh template has empty Name and Id, the current user, the Standards scan type and an
        /// empty destination path. It therefore fails CheckForErrors until groups and a path are
        /// set.
        /// </summary>
        private void SetDefaultValues(ProductTemplate productTemplate)
        {
            productTemplate.Name = "";
            productTemplate.Id = "";
            productTemplate.ColibriUser = _colibriClaimsPrincipalProvider.ClaimsPrincipal.UserId();

            productTemplate.ProductTemplateData = new ProductTemplateData
            {
                BatchRecipeScanType = BatchRecipeScanType.Standards,
                IsBatchCalculation = true,
                DestinationFolderPath = "",
                RecipeSavePathSchema = "<Date,yyyy-MM-dd>/<StandardFolder>/<Standard>"
            };

            // Ensures a first standards link with a collection exists, which the index-0 accesses
            // elsewhere rely on. Then it fills the scan ranges.
            InitColibriCollection(productTemplate);
            SetDefaultValuesForLabScanRange(productTemplate.ProductTemplateData);
            SetDefaultValuesForLchScanRange(productTemplate.ProductTemplateData);
        }

        /// <summary>
        /// Each range is set only when null, so ranges already present on the data block are kept.
        /// </summary>
        private void SetDefaultValuesForLabScanRange(ProductTemplateData productTemplateData)
        {
            if (productTemplateData.LabScanRangeL == null)
            {
                productTemplateData.LabScanRangeL = new LabRange(10, 90);
            }

            if (productTemplateData.LabScanRangeA == null)
            {
                productTemplateData.LabScanRangeA = new LabRange(-60, 60);
            }

            if (productTemplateData.LabScanRangeB == null)
            {
                productTemplateData.LabScanRangeB = new LabRange(-60, 60);
            }
        }

        /// <summary>
        /// Same null-only filling as the Lab ranges, for the three LCh ranges.
        /// </summary>
        private void SetDefaultValuesForLchScanRange(ProductTemplateData productTemplateData)
        {
            if (productTemplateData.LchScanRangeL == null)
            {
                productTemplateData.LchScanRangeL = new LabRange(10, 90);
            }

            if (productTemplateData.LchScanRangeC == null)
            {
                productTemplateData.LchScanRangeC = new LabRange(0, 80);
            }

            if (productTemplateData.LchScanRangeH == null)
            {
                productTemplateData.LchScanRangeH = new LabRange(0, 350);
            }
        }

        /// <summary>
        /// Reuses the first existing standards link or adds one. Either way, the link ends up with
        /// a non-null collection.
        /// </summary>
        private void InitColibriCollection(ProductTemplate productTemplate)
        {
            ColibriCollectionProductTemplate colibriCollectionProductTemplate;
            //for now there is only one collection per template
            if (productTemplate.ColibriCollectionProductTemplate.Count == 0)
            {
                colibriCollectionProductTemplate = new ColibriCollectionProductTemplate();
                productTemplate.AddColibriCollectionProductTemplate(colibriCollectionProductTemplate);
            }
            else
            {
                colibriCollectionProductTemplate = productTemplate.ColibriCollectionProductTemplate.First();
            }

            if (colibriCollectionProductTemplate.ColibriCollection == null)
            {
                colibriCollectionProductTemplate.SetColibriCollection(new ColibriCollection());
            }
        }

        /// <summary>
        /// Returns the highest GroupOrder, or 0 when there are no groups or none is above 0.
        /// </summary>
        private int FindLastGroupOrder(ProductTemplate productTemplate)
        {
            var lastGroupOrder = 0;
            foreach (var calculationGroupInfo2 in productTemplate.SequentialGroups)
            {
                if (calculationGroupInfo2.GroupOrder > lastGroupOrder)
                {
                    lastGroupOrder = calculationGroupInfo2.GroupOrder;
                }
            }

            return lastGroupOrder;
        }

        /// <summary>
        /// Matches on ItemOid, the id of the referenced entity, not on the collection item's own
        /// Oid.
        /// </summary>
        internal static bool CheckIfItemAlreadyContained(ColibriCollection colibriCollection, Guid itemOid)
        {
            return colibriCollection.ColibriCollectionItems.Any(i => i.ItemOid == itemOid);
        }

        /// <summary>
        /// Samples are gathered into a list and added in a single AddColibriCollectionItems call,
        /// each typed as a standard item.
        /// </summary>
        private void AddLoadedSamplesAsItems(IEnumerable<Sample> loadedSamples, ColibriCollection colibriCollection)
        {
            var itemsToAdd = new List<ColibriCollectionItem>();
            foreach (var item in loadedSamples)
            {
                if (item != null && !CheckIfItemAlreadyContained(colibriCollection, item.Oid))
                {
                    itemsToAdd.Add(new ColibriCollectionItem
                    {
                        ItemOid = item.Oid,
                        Name = item.Name,
                        ColorPreview = item.ColorPreview,
                        ItemType = SelratiaCollectionItemType.StandardItem.Type
                    });
                }
            }

            colibriCollection.AddColibriCollectionItems(itemsToAdd);
        }

        /// <summary>
        /// On a miss, logs the group Oid and the template's name and Oid, and leaves
        /// sequentialGroup null.
        /// </summary>
        private bool TryGetSequentialGroup(ProductTemplate productTemplate, Guid sequentialGroupOid, out SequentialGroup sequentialGroup)
        {
            sequentialGroup = productTemplate.SequentialGroups.FirstOrDefault(i => i.Oid == sequentialGroupOid);
            if (sequentialGroup != null)
            {
                return true;
            }

            _logger.ErrorFormat("Could not find sequential group ({0}) on product template '{1}' '({2})'.", sequentialGroupOid, productTemplate.Name, productTemplate.Oid);
            return false;
        }

        /// <summary>
        /// Sets each GroupOrder to the group's list position, for example three groups get 0, 1 and
        /// 2, then stamps the modification date.
        /// </summary>
        private void RenewGroupOrder(ProductTemplate productTemplate)
        {
            for (var i = 0; i < productTemplate.SequentialGroups.Count; i++)
            {
                productTemplate.SequentialGroups[i].GroupOrder = i;
            }

            UpdateModificationDate(productTemplate);
        }

        /// <summary>
        /// Copies every setting of the group, rebuilds its exclude list, search properties and both
        /// collections, and does not copy Oid or tracking state. The ProductTemplate reference and
        /// ProductTemplateOid are taken from the source group.
        /// </summary>
        private SequentialGroup DeepCopy(SequentialGroup sequentialGroup)
        {
            var ret = new SequentialGroup();
            ret.SearchProperties = new List<SearchProperty>();

            ret.Name = sequentialGroup.Name;
            ret.GroupOrder = sequentialGroup.GroupOrder;
            ret.DeltaELimit = sequentialGroup.DeltaELimit;

            ret.IsContrastEnabled = sequentialGroup.IsContrastEnabled;
            ret.ContrastLower = sequentialGroup.ContrastLower;
            ret.ContrastUpper = sequentialGroup.ContrastUpper;

            ret.Metamerism1Limit = sequentialGroup.Metamerism1Limit;
            ret.Metamerism2Limit = sequentialGroup.Metamerism2Limit;

            ret.CostLimit = sequentialGroup.CostLimit;

            ret.DeltaEWeighting = sequentialGroup.DeltaEWeighting;
            ret.MetamerismWeighting = sequentialGroup.MetamerismWeighting;
            ret.ContrastWeighting = sequentialGroup.ContrastWeighting;
            ret.CostWeighting = sequentialGroup.CostWeighting;
            ret.SortWeightMode = sequentialGroup.SortWeightMode;

            ret.UseOnlyWhiteList = sequentialGroup.UseOnlyWhiteList;
            ret.ExcludeList = DeepCopy(sequentialGroup.ExcludeList);

            // Each search property is rebuilt from its five values, so the copy shares no
            // SearchProperty instance with the source.
            foreach (var property in sequentialGroup.SearchProperties)
            {
                ret.SearchProperties.Add(new SearchProperty(property.IsChecked, property.DisplayLabel, property.PropertyTypeId, property.PropertyValue, property.DisplayValue));
            }

            ret.ProductTemplate = sequentialGroup.ProductTemplate;
            ret.ProductTemplateOid = sequentialGroup.ProductTemplateOid;

            ret.SetParallelTemplateCollection(new ColibriCollection());
            foreach (var item in sequentialGroup.ParallelTemplateCollection.ColibriCollectionItems)
            {
                ret.AddParallelTemplate(DeepCopy(item));
            }

            ret.SequentialGroupType = sequentialGroup.SequentialGroupType;

            // A folder collection is always created, so the copy has a non-null FolderCollection
            // even when the source had none.
            ret.SetFolderCollection(new ColibriCollection());
            if (sequentialGroup.FolderCollection != null)
            {
                foreach (var item in sequentialGroup.FolderCollection.ColibriCollectionItems)
                {
                    ret.AddFolderItem(DeepCopy(item));
                }
            }

            ret.DeltaECandidateRange = sequentialGroup.DeltaECandidateRange;

            return ret;
        }

        /// <summary>
        /// Wraps a copied collection in a new link whose template reference is the source link's
        /// template.
        /// </summary>
        private ColibriCollectionProductTemplate DeepCopy(ColibriCollectionProductTemplate colibriCollectionProductTemplate)
        {
            var ret = new ColibriCollectionProductTemplate();

            ret.SetColibriCollection(DeepCopy(colibriCollectionProductTemplate.ColibriCollection));
            ret.SetProductTemplate(colibriCollectionProductTemplate.ProductTemplate);

            return ret;
        }

        /// <summary>
        /// Copies the items only; the new collection gets none of the source collection's own
        /// fields.
        /// </summary>
        private ColibriCollection DeepCopy(ColibriCollection colibriCollection)
        {
            var ret = new ColibriCollection();
            foreach (var item in colibriCollection.ColibriCollectionItems)
            {
                ret.AddColibriCollectionItem(DeepCopy(item));
            }

            return ret;
        }

        /// <summary>
        /// Copies the item's display and reference fields but not its Oid. Its collection
        /// back-reference is set to the source item's collection.
        /// </summary>
        private ColibriCollectionItem DeepCopy(ColibriCollectionItem colibriCollectionItem)
        {
            var ret = new ColibriCollectionItem
            {
                ColorPreview = colibriCollectionItem.ColorPreview,
                Info = colibriCollectionItem.Info,
                ItemOid = colibriCollectionItem.ItemOid,
                ItemType = colibriCollectionItem.ItemType,
                Name = colibriCollectionItem.Name,
                Path = colibriCollectionItem.Path,
            };
            ret.SetColibriCollection(colibriCollectionItem.ColibriCollection);

            return ret;
        }

        /// <summary>
        /// Only the combi list Oid is carried over to the new exclude list.
        /// </summary>
        private ExcludeList DeepCopy(ExcludeList excludeList)
        {
            var ret = new ExcludeList()
            {
                IngredientCombiListOid = excludeList.IngredientCombiListOid,
            };

            return ret;
        }

        private SearchProperty DeepCopy(SearchProperty searchProperty)
        {
            var ret = new SearchProperty(searchProperty.IsChecked, searchProperty.DisplayLabel, searchProperty.PropertyTypeId, searchProperty.PropertyValue, searchProperty.DisplayValue);

            return ret;
        }

        /// <summary>
        /// Flattens the parallel template items of all groups, in group order and then item order.
        /// Unlike GetResultOids, duplicates are kept.
        /// </summary>
        internal static IEnumerable<ColibriCollectionItem> GetResultItems(ProductTemplate productTemplate)
        {
            Check.ArgumentNullCheck(productTemplate, "productTemplate", "GetResultItems");

            var items = new List<ColibriCollectionItem>();
            foreach (var sequentialGroup in productTemplate.SequentialGroups)
            {
                foreach (var item in sequentialGroup.ParallelTemplateCollection.ColibriCollectionItems)
                {
                    items.Add(item);
                }
            }

            return items;
        }
    }
}
