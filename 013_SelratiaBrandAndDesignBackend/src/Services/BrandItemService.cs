/*
 * Manages brand items and the data attached to them: images, linked standards, CQ job templates,
 * and per-image standard points that hold measurement points. Most operations load the brand item
 * or brand from a repository and throw a not-found exception when it is absent. They then change
 * the domain object and register it with a repository. Next they bump the modification date of the
 * owning top-level brand through UpdateBrandModificationDate and commit with unitOfWork.Complete.
 * Read paths combine the item with property data from PropertyFacade, standards and CQ templates
 * from their repositories, and a root brand oid from GetRootBrandOid. CheckForDuplicateNames
 * requires item names to be unique across a top-level brand and all its sub brands on create,
 * update and clone.
 */
using Selratia.Framework.Architecture;
using Selratia.BrandAndDesign.Abstractions.Dtos.Request;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;
using Selratia.BrandAndDesign.Backend.Adapters;
using Selratia.BrandAndDesign.Backend.Adapters.BrandMappers;
using Selratia.BrandAndDesign.Backend.Adapters.Facades;
using Selratia.BrandAndDesign.Backend.Domain;
using Selratia.BrandAndDesign.Backend.Domain.Shared;
using Selratia.BrandAndDesign.Abstractions.Exceptions;
using Selratia.BrandAndDesign.Backend.Infrastructure.Repositories.Interfaces;
using Selratia.BrandAndDesign.Backend.Resources.Request;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.BrandAndDesign.Backend.Services
{
    /// <summary>
    /// Keeps no state beyond its injected collaborators. Changes registered on several repositories
    /// within one method are committed through the shared unitOfWork, usually by one Complete at
    /// the end, though clone and find-or-create paths commit in stages.
    /// </summary>
    public class BrandItemService
    {
        /// <summary>
        /// Resolves an oid to either a Brand or a SubBrand, so callers can accept either kind of
        /// brand and branch on the concrete type.
        /// </summary>
        private readonly IAbstractBrandRepository abstractBrandRepository;
        /// <summary>
        /// Used for top-level brands only, mainly to stamp their modification date.
        /// </summary>
        private readonly IBrandRepository brandRepository;
        /// <summary>
        /// Looked up to find a sub brand's parent, both for the root brand oid and for the set of
        /// sibling sub brands in the duplicate-name check.
        /// </summary>
        private readonly ISubBrandRepository subBrandRepository;
        private readonly IBrandItemRepository brandItemRepository;
        private readonly IBrandItemImageRepository brandItemImageRepository;
        /// <summary>
        /// Stores StandardPoints records, each keyed by an image oid and a standard oid and holding
        /// a set of MeasurePoint entries.
        /// </summary>
        private readonly IStandardPointsRepository standardPointsRepository;
        /// <summary>
        /// Commits all repository changes registered since the previous Complete call.
        /// </summary>
        private readonly IUnitOfWork unitOfWork;
        /// <summary>
        /// Read here only, to fetch standards by oid and to map recipe oids to standard oids.
        /// </summary>
        private readonly IFromColibriStandardRepository standardRepository;
        /// <summary>
        /// Read here only, to fetch CQ job templates by oid for responses.
        /// </summary>
        private readonly IFromColibriColorQualityTemplateRepository colorQualityRepository;
        private readonly PropertyFacade propertyFacade;
        /// <summary>
        /// Used only to report a sub brand that has no parent when a modification date is stamped.
        /// </summary>
        private readonly ILogger<BrandItemService> logger;
        /// <summary>
        /// Used here only as a source of fresh numeric ids for new and cloned brand items.
        /// </summary>
        private readonly IUniversalSearchRepository universalSearchRepository;
        /// <summary>
        /// Checks uploaded image data against resolution constraints and builds the BrandItemImage
        /// entity that gets persisted.
        /// </summary>
        private readonly BrandItemImageValidatorService brandItemImageValidatorService;

        /// <summary>
        /// Parameter order differs from field order, so a new dependency needs both a parameter and
        /// a matching assignment below.
        /// </summary>
        public BrandItemService(IBrandItemRepository brandItemRepository, IBrandItemImageRepository brandItemImageRepository, IAbstractBrandRepository abstractBrandRepository, IStandardPointsRepository standardPointsRepository, IUnitOfWork unitOfWork, IFromColibriColorQualityTemplateRepository colorQualityRepository, IFromColibriStandardRepository standardRepository, IBrandRepository brandRepository, PropertyFacade propertyFacade, ILogger<BrandItemService> logger, ISubBrandRepository subBrandRepository, IUniversalSearchRepository universalSearchRepository, BrandItemImageValidatorService brandItemImageValidatorService)
        {
            this.brandItemRepository = brandItemRepository;
            this.brandItemImageRepository = brandItemImageRepository;
            this.abstractBrandRepository = abstractBrandRepository;
            this.unitOfWork = unitOfWork;
            this.colorQualityRepository = colorQualityRepository;
            this.standardRepository = standardRepository;
            this.brandRepository = brandRepository;
            this.propertyFacade = propertyFacade;
            this.logger = logger;
            this.subBrandRepository = subBrandRepository;
            this.universalSearchRepository = universalSearchRepository;
            this.brandItemImageValidatorService = brandItemImageValidatorService;
            this.standardPointsRepository = standardPointsRepository;
        }

        /// <summary>
        /// Creates an item under a brand or sub brand, commits it, and returns its summary together
        /// with its custom properties and root brand oid.
        /// </summary>
        public async Task<BrandItemResponseDpo> CreateBrandItemAsync(Guid brandOid, CreateBrandItemRequestDto body, CancellationToken ct = default)
        {
            // The brand may be a Brand or a SubBrand, because both are looked up through the
            // abstract repository.
            var brand = abstractBrandRepository.GetByOid(brandOid) ?? throw new BrandNotFoundException(brandOid);

            // Runs before anything is created, so a duplicate name leaves no partial state behind.
            CheckForDuplicateNames(brand, body.Name);

            var id = body.Id;

            // A caller-supplied id is kept as given. Null, empty or whitespace ids are replaced by
            // a number from the universal search repository, so a returned 42 becomes "42".
            if (string.IsNullOrWhiteSpace(id))
            {
                int newId = await universalSearchRepository.GetNewIdAsync(ct);
                id = newId.ToString();
            }

            // A null PropertyData is replaced by an empty collection, so the domain factory always
            // receives a non-null set of properties.
            var brandItem = brand.CreateBrandItem(new(id), new(body.Name), body.Description, StatusExtensions.Parse(body.Status), body.PropertyData ?? []);
            brandItemRepository.Create(brandItem);
            // Runs before Complete so the brand date change is committed in the same unit of work
            // as the new item.
            UpdateBrandModificationDate(brandOid);
            unitOfWork.Complete();

            // Properties are fetched only after the commit. The result is keyed by item oid, and
            // the indexer below throws KeyNotFoundException if the facade omits this item.
            var properties = await propertyFacade.GetBrandItemPropertiesAsync([brandItem]);
            var rootBrandOid = GetRootBrandOid(brandItem);

            return new BrandItemResponseDpo(brandItem.Oid, brandItem.Id, brandItem.Name, brandItem.Description, brandItem.Status, brandItem.BrandOid, brandItem.CreatedAt, brandItem.CqJobTemplateOids, brandItem.StandardOids, rootBrandOid, properties[brandItem.Oid]);
        }

        /// <summary>
        /// Finds the top-level brand for an item. If the item's BrandOid names a sub brand that has
        /// a parent, the parent oid is returned. Otherwise the item's own BrandOid is returned. For
        /// example, an item in sub brand S with parent P yields P, and an item directly in brand B
        /// yields B.
        /// </summary>
        public Guid GetRootBrandOid(BrandItem brandItem)
        {
            var subBrand = subBrandRepository.GetByOid(brandItem.BrandOid);

            var rootBrandOid = Guid.Empty;

            if (subBrand != null)
            {
                // A sub brand without a parent falls back to Guid.Empty here, which the next check
                // turns into the item's own BrandOid.
                rootBrandOid = subBrand.ParentBrandOid ?? Guid.Empty;
            }

            if (rootBrandOid == Guid.Empty)
            {
                rootBrandOid = brandItem.BrandOid;
            }

            return rootBrandOid;
        }

        /// <summary>
        /// Replaces the name, description, status, property values and owning brand of an existing
        /// item, then returns the full details read back after commit.
        /// </summary>
        public async Task<BrandItemDetailsResponseDpo> UpdateBrandItemAsync(BrandItemChangeRequestDto body, CancellationToken ct)
        {
            Check.ArgumentNullCheck(body, nameof(body));
            // Missing oids become Guid.Empty. A missing target brand oid then fails the brand
            // lookup below with BrandNotFoundException rather than an argument error.
            var brandItemOid = body.BrandItemOid ?? Guid.Empty;
            var newName = body.NewName;
            var newDescription = body.NewDescription;
            var newStatus = body.NewStatus;
            var newBrandOid = body.NewBrandOid ?? Guid.Empty;
            var newPropertyData = body.NewPropertyData;

            Check.ArgumentNullCheck(brandItemOid, nameof(brandItemOid));
            Check.ArgumentNullCheck(newName, nameof(newName));
            Check.ArgumentNullCheck(newDescription, nameof(newDescription));
            Check.ArgumentNullCheck(newStatus, nameof(newStatus));
            Check.ArgumentNullCheck(newPropertyData, nameof(newPropertyData));

            // Duplicate names are checked against the target brand's family, so moving an item
            // into another brand checks the names there.
            var newBrand = abstractBrandRepository.GetByOid(newBrandOid) ?? throw new BrandNotFoundException(newBrandOid);

            var brandItem = brandItemRepository.GetByOid(brandItemOid) ?? throw new BrandItemNotFoundException(brandItemOid);

            // This overload skips the item's own current name, so saving an item without renaming
            // it does not count as a duplicate.
            CheckForDuplicateNames(newBrand, newName, brandItemOid);

            brandItem.ChangeName(newName);
            brandItem.ChangeDescription(newDescription);
            // The status string is parsed and turned back into a string, which normalises it and
            // rejects values StatusExtensions.Parse cannot read.
            brandItem.ChangeStatus(StatusExtensions.Parse(newStatus).ToString());
            // Property values are applied one key at a time. Keys absent from the request are not
            // removed by this loop.
            foreach (var (key, value) in newPropertyData)
            {
                var propertyName = key;
                var propertyValue = value;
                brandItem.ChangePropertyData(propertyName, propertyValue);
            }
            brandItem.ChangeBrandOid(newBrandOid);

            brandItemRepository.Update(brandItem);
            unitOfWork.Complete();

            // Resolved after ChangeBrandOid, so the date is stamped on the root of the new brand,
            // not the brand the item moved out of.
            var rootBrandOid = GetRootBrandOid(brandItem);

            brandRepository.UpdateModificationDate(rootBrandOid);

            // Details are reloaded from the repository instead of built from the in-memory item,
            // so the response shows the committed state plus images, standards and templates.
            var brandItemDetails = await GetBrandItemDetailsAsync(brandItemOid, ct);

            return brandItemDetails;
        }

        /// <summary>
        /// Clones an existing item into a destination brand under a new name. The copy takes the
        /// original's description, status, property data, standard links, CQ template links and
        /// images, and always gets a freshly generated id.
        /// </summary>
        public async Task<BrandItemDetailsResponseDpo> CloneBrandItemAsync(Guid destinationBrandOid, Guid originalBrandItemOid, CloneBrandItemRequestDto body, CancellationToken ct)
        {
            var brandItemToClone = brandItemRepository.GetByOid(originalBrandItemOid) ?? throw new BrandItemNotFoundException(originalBrandItemOid);

            int id = await universalSearchRepository.GetNewIdAsync(ct);

            var clonedBrandItem = await CloneBrandItemAsync(destinationBrandOid, id.ToString(), body.Name, brandItemToClone.Description, brandItemToClone.Status, brandItemToClone.PropertyData, brandItemToClone.StandardOids, brandItemToClone.CqJobTemplateOids, brandItemToClone.ImageOids, ct);

            return clonedBrandItem;
        }

        /// <summary>
        /// Builds the clone in stages. It creates the item with copied links and commits it. Then
        /// it copies each image and that image's standard points, committing after each, and
        /// finally returns full details for the new item.
        /// </summary>
        public async Task<BrandItemDetailsResponseDpo> CloneBrandItemAsync(Guid destinationBrandOid, string newBrandItemId, string newBrandItemName, string newBrandItemDescription, string newBrandItemStatus, Dictionary<string, string> newBrandItemPropertyData, IEnumerable<Guid> standardOids, IEnumerable<Guid> cqJobTemplateOids, IEnumerable<Guid> imageOids, CancellationToken ct)
        {
            var brand = abstractBrandRepository.GetByOid(destinationBrandOid) ?? throw new BrandNotFoundException(destinationBrandOid);

            var clonedBrandItem = brand.CreateBrandItem(new(newBrandItemId), new(newBrandItemName), newBrandItemDescription, StatusExtensions.Parse(newBrandItemStatus), newBrandItemPropertyData);

            CheckForDuplicateNames(brand, newBrandItemName);

            // The original's standard and CQ template oids are added to the new item's own
            // collections, so the clone shares references to the same standards and templates.
            foreach (var standardOid in standardOids)
            {
                clonedBrandItem.StandardOids.Add(standardOid);
            }

            foreach (var cqJobTemplateOid in cqJobTemplateOids)
            {
                clonedBrandItem.CqJobTemplateOids.Add(cqJobTemplateOid);
            }

            brandItemRepository.Create(clonedBrandItem);

            // This first commit persists the cloned item before its images are attached to it.
            unitOfWork.Complete();

            // Each image is copied as a new BrandItemImage under the clone, and then that image's
            // standard points are copied to point at the new image and item oids. ToList forces
            // the lazy Select to run now, before the Complete below.
            var images = imageOids
                .Select(imageOid =>
                {
                    var clonedImage = CloneImageToBrandItem(clonedBrandItem, imageOid);
                    CloneStandardPoints(imageOid, clonedImage.Oid, clonedBrandItem.Oid);
                    return clonedImage;
                })
                .ToList();

            unitOfWork.Complete();

            // Details are built from the in-memory clone, so the image list is exactly the images
            // copied above.
            var standards = await standardRepository.GetStandardsAsync(clonedBrandItem.StandardOids);
            var colorQualities = await colorQualityRepository.GetColorQualityJobTemplatesAsync(clonedBrandItem.CqJobTemplateOids);
            var properties = await propertyFacade.GetBrandItemPropertiesAsync([clonedBrandItem]);
            var rootBrandOid = GetRootBrandOid(clonedBrandItem);

            var response = new BrandItemDetailsResponseDpo(
                clonedBrandItem.Oid, clonedBrandItem.Id, clonedBrandItem.Name, clonedBrandItem.Description,
                clonedBrandItem.Status, clonedBrandItem.BrandOid, clonedBrandItem.CreatedAt, clonedBrandItem.CqJobTemplateOids,
                clonedBrandItem.StandardOids, properties[clonedBrandItem.Oid], rootBrandOid, colorQualities, standards,
                images.Select(i => new ImageResponseDpo(i.Oid, i.BrandItemOid, i.Name)).ToList());
            return response;
        }

        /// <summary>
        /// Removes an item and everything that hangs off its images. Standard points go before each
        /// image, and the item goes last. The brand date stamp is committed in the same single
        /// Complete.
        /// </summary>
        public void DeleteBrandItem(Guid brandItemOid)
        {
            var brandItem = brandItemRepository.GetByOid(brandItemOid) ?? throw new BrandItemNotFoundException(brandItemOid);

            // Standard points are keyed by image oid, so they are deleted image by image before
            // the image records themselves.
            foreach (var imageOid in brandItem.ImageOids)
            {
                standardPointsRepository.DeleteStandardPointsByImageOid(imageOid);
                brandItemImageRepository.Delete(imageOid);
            }

            brandItemRepository.Delete(brandItem);

            // Uses the BrandOid read before deletion, because the item object is still in memory
            // here.
            UpdateBrandModificationDate(brandItem.BrandOid);

            unitOfWork.Complete();
        }

        /// <summary>
        /// Deletes items one at a time through DeleteBrandItem, so each item is committed
        /// separately. An exception partway through leaves the earlier items already deleted.
        /// </summary>
        public void DeleteBrandItems(IEnumerable<BrandItem> brandItems)
        {
            foreach (var brandItem in brandItems)
            {
                DeleteBrandItem(brandItem.Oid);
            }
        }

        /// <summary>
        /// Links CQ job templates to an item, commits, and returns the details of only the
        /// templates passed in, not of every template on the item.
        /// </summary>
        public Task<CqJobsDetailsDpo> AssociateCqJobTemplateToBrandItemAsync(Guid brandItemOid, IList<Guid> cqJobTemplateOids, CancellationToken ct)
        {
            var brandItem = brandItemRepository.GetByOid(brandItemOid) ?? throw new BrandItemNotFoundException(brandItemOid);

            brandItemRepository.Update(brandItem.AssociateWithCqJobTemplate(cqJobTemplateOids));

            UpdateBrandModificationDate(brandItem.BrandOid);

            unitOfWork.Complete();

            return GetCqJobsDetailsDpoAsync(cqJobTemplateOids);
        }

        /// <summary>
        /// Entry point for an uploaded form file. The stream opened from the file goes through the
        /// validator, which produces the image entity that the private overload attaches to the
        /// item.
        /// </summary>
        public BrandItemImage AddImageToBrandItem(Guid brandItemOid, AddImageToBrandItemRequestDto body)
        {
            var imageBlob = body.Image ?? throw new NullReferenceException("FormFile was null");

            var brandItemImage = brandItemImageValidatorService.EnsureImageFitResolutionConstraints(
                brandItemOid, imageBlob.ContentType, imageBlob.FileName, imageBlob.OpenReadStream());

            return AddImageToBrandItem(brandItemOid, brandItemImage);
        }

        /// <summary>
        /// Entry point for image data sent as raw bytes. Content type, file name and bytes must all
        /// be present, and the bytes are wrapped in a MemoryStream so the same validator can read
        /// them.
        /// </summary>
        public BrandItemImage AddImageToBrandItem(Guid brandItemOid, AddSelratiaImageToBrandItemRequestDto body)
        {
            var contentType = body.ContentType ?? throw new ArgumentNullException(nameof(body.ContentType));
            var fileName = body.FileName ?? throw new ArgumentNullException(nameof(body.FileName));
            var imageBlob = body.ImageBlob ?? throw new ArgumentNullException(nameof(body.ImageBlob));

            var brandItemImage = brandItemImageValidatorService.EnsureImageFitResolutionConstraints(
                brandItemOid, contentType, fileName,
                new System.IO.MemoryStream(imageBlob));

            return AddImageToBrandItem(brandItemOid, brandItemImage);
        }

        /// <summary>
        /// Shared tail of both upload paths. It attaches the validated image to the item, persists
        /// the item update and the new image record, stamps the brand date, and commits once.
        /// </summary>
        private BrandItemImage AddImageToBrandItem(Guid brandItemOid, BrandItemImage brandItemImage)
        {
            var brandItem = brandItemRepository.GetByOid(brandItemOid) ?? throw new BrandItemNotFoundException(brandItemOid);

            brandItem.AddImage(brandItemImage);

            brandItemRepository.Update(brandItem);

            brandItemImageRepository.Create(brandItemImage);

            UpdateBrandModificationDate(brandItem.BrandOid);

            unitOfWork.Complete();

            return brandItemImage;
        }

        /// <summary>
        /// Copies one existing image to a new owner item. The new image oid is added to the item's
        /// ImageOids and committed immediately, so the standard points cloned afterwards refer to a
        /// stored image.
        /// </summary>
        private BrandItemImage CloneImageToBrandItem(BrandItem brandItem, Guid imageOid)
        {
            var originalImage = FindImage(imageOid);
            var clonedImage = new BrandItemImage(originalImage, brandItem.Oid);

            brandItem.ImageOids.Add(clonedImage.Oid);

            brandItemRepository.Update(brandItem);

            brandItemImageRepository.Create(clonedImage);

            unitOfWork.Complete();

            return clonedImage;
        }

        /// <summary>
        /// Returns the summary response for one item, with properties and root brand oid resolved
        /// through the batch helper.
        /// </summary>
        public Task<BrandItemResponseDpo> FindBrandItemAsync(Guid brandItemOid, CancellationToken ct)
        {
            var brandItem = brandItemRepository.GetByOid(brandItemOid) ?? throw new BrandItemNotFoundException(brandItemOid);

            return GetBrandItemResponseDpoAsync(brandItem, ct);
        }

        /// <summary>
        /// Builds the CQ view of an item: its summary, plus every image with its blob, size, mapped
        /// type and the measurement data of all standard points on that image.
        /// </summary>
        public async Task<IBrandItemDetailsResponseForCqDto> FindBrandItemForCqAsync(Guid brandItemOid, CancellationToken ct)
        {
            var brandItem = brandItemRepository.GetByOid(brandItemOid) ?? throw new BrandItemNotFoundException(brandItemOid);

            var brandItemResponseDpo = await GetBrandItemResponseDpoAsync(brandItem, ct);

            // Only images whose oids are in the item's ImageOids are loaded. Their standard points
            // are collected into a map first, so the projection below can look them up by image
            // oid.
            var image = brandItemImageRepository.GetByOids(brandItem.ImageOids).ToList();

            Dictionary<Guid, IEnumerable<StandardPoints>> imageOidToStandardPoints = [];

            foreach (var img in image)
            {
                var standardPoints = standardPointsRepository.GetByImageOid(img.Oid);

                // Dictionary.Add throws if the same image oid appears twice in the loaded list.
                imageOidToStandardPoints.Add(img.Oid, standardPoints);
            }

            var imageResponseQc = image.Select(i => new BrandItemImageDetailsForCqDpo(i.ImageBlob, i.Width, i.Height, BrandItemImageTypeMapper.Map(i.Type), imageOidToStandardPoints[i.Oid].Select(sp => StandardPointMapper.Map(sp)).ToList<IStandardPointsDetailsResponseDto>()));

            return new BrandItemDetailsForCqDpo(brandItemResponseDpo, imageResponseQc.ToList<IBrandItemImageDetailsForCqDto>());
        }

        public async Task<BrandItemDetailsResponseDpo> GetBrandItemDetailsAsync(Guid brandItemOid, CancellationToken ct)
        {
            var brandItem = brandItemRepository.GetByOid(brandItemOid) ?? throw new BrandItemNotFoundException(brandItemOid);

            var standards = await standardRepository.GetStandardsAsync(brandItem.StandardOids, ct);
            var colorQualities = await colorQualityRepository.GetColorQualityJobTemplatesAsync(brandItem.CqJobTemplateOids);
            var imageOids = new HashSet<Guid>(brandItem.ImageOids);
            var images = brandItemImageRepository.Filter(i => imageOids.Contains(i.Oid)).ToList();
            var properties = await propertyFacade.GetBrandItemPropertiesAsync([brandItem]);
            var rootBrandOid = GetRootBrandOid(brandItem);

            var response = new BrandItemDetailsResponseDpo(
                brandItem.Oid, brandItem.Id, brandItem.Name, brandItem.Description,
                brandItem.Status, brandItem.BrandOid, brandItem.CreatedAt, brandItem.CqJobTemplateOids,
                brandItem.StandardOids, properties[brandItem.Oid], rootBrandOid, colorQualities, standards,
                images.Select(i => new ImageResponseDpo(i.Oid, i.BrandItemOid, i.Name)).ToList());
            return response;
        }

        /// <summary>
        /// Maps each of the item's image oids to that image's standard points. An image with no
        /// points still gets an entry, holding whatever empty result the repository returns. A
        /// repeated image oid in ImageOids would make Add throw.
        /// </summary>
        public Dictionary<Guid, IEnumerable<StandardPoints>> GetStandardPoints(BrandItem brandItem)
        {
            var imageOidToStandardPoints = new Dictionary<Guid, IEnumerable<StandardPoints>>();

            foreach (var imageOid in brandItem.ImageOids)
            {
                var standardPoints = standardPointsRepository.GetByImageOid(imageOid);
                imageOidToStandardPoints.Add(imageOid, standardPoints);
            }

            return imageOidToStandardPoints;
        }

        /// <summary>
        /// Returns one image's identity and name together with the mapped points of every standard
        /// point record for that image.
        /// </summary>
        public ImageDetailsResponseDpo GetImageDetails(Guid imageOid, CancellationToken ct)
        {
            var image = brandItemImageRepository.GetByOid(imageOid) ?? throw new ImageNotFoundException(imageOid);

            var standardPoints = GetStandardPointsForImage(imageOid).ToList();

            var measurementPoints = standardPoints
                .Select(StandardPointMapper.Map).ToList().AsReadOnly();

            var imageResponseDpo = new ImageDetailsResponseDpo(image.Oid, image.BrandItemOid, image.Name, measurementPoints);

            return imageResponseDpo;
        }

        /// <summary>
        /// Shared image lookup that throws ImageNotFoundException instead of returning null. The
        /// clone path relies on it to fail when a listed image oid no longer exists.
        /// </summary>
        public BrandItemImage FindImage(Guid imageOid)
        {
            return brandItemImageRepository.GetByOid(imageOid) ?? throw new ImageNotFoundException(imageOid);
        }

        /// <summary>
        /// Detaches an image from its item, deletes the image's standard points and the image
        /// record, stamps the brand date, and commits everything in one Complete.
        /// </summary>
        public void DeleteImage(Guid brandItemOid, Guid imageOid)
        {
            var brandItem = brandItemRepository.GetByOid(brandItemOid) ?? throw new BrandItemNotFoundException(brandItemOid);

            var brandItemImage = brandItemImageRepository.GetByOid(imageOid) ?? throw new ImageNotFoundException(imageOid);

            brandItem.DeleteImage(brandItemImage);

            standardPointsRepository.DeleteStandardPointsByImageOid(imageOid);

            brandItemImageRepository.Delete(brandItemImage);

            brandItemRepository.Update(brandItem);

            UpdateBrandModificationDate(brandItem.BrandOid);

            unitOfWork.Complete();
        }

        /// <summary>
        /// Pages through items whose BrandOid equals the given oid exactly. Items in sub brands of
        /// that brand are not included unless the sub brand oid is passed.
        /// </summary>
        public Task<List<BrandItemResponseDpo>> FindBrandItemsByBrandOidAsync(PaginationFilter paginationFilter, Guid brandOid, CancellationToken ct)
        {
            var brandItems = brandItemRepository
                .FilterPaged(paginationFilter.PageSize, paginationFilter.PageNumber, (BrandItem brandItem) => brandItem.BrandOid == brandOid)
                .ToArray();

            return GetBrandItemResponseDpoAsync(brandItems, ct);
        }

        /// <summary>
        /// Upserts measurement points for one image and standard. A request point whose Oid matches
        /// an existing point updates that point in place. Any other point is added as a new
        /// MeasurePoint built from its coordinates, label, comment and sort order.
        /// </summary>
        public StandardPoints AddOrUpdateMeasurementPointToStandardPoint(Guid brandItemOid, Guid imageOid, Guid standardOid, IEnumerable<PointRequestDto> points)
        {
            var brandItem = brandItemRepository.GetByOid(brandItemOid) ?? throw new BrandItemNotFoundException(brandItemOid);

            var standardPoint = standardPointsRepository.GetByImageOidAndStandardOid(imageOid, standardOid).FirstOrDefault();
            // When no record exists for this image and standard, an empty one is created and
            // committed right away so the later Update works on a stored record.
            if (standardPoint == null)
            {
                standardPoint = new StandardPoints(standardOid, imageOid, brandItemOid, false, new HashSet<MeasurePoint>());
                standardPointsRepository.Create(standardPoint);
                unitOfWork.Complete();
            }

            foreach (var point in points)
            {
                // Matching is by measurement point Oid only. A request that carries an unknown Oid
                // therefore adds a new point instead of failing.
                var oldMeasurementPoint = standardPoint.Points.FirstOrDefault(mp => mp.Oid == point.Oid);

                if (oldMeasurementPoint != null)
                {
                    oldMeasurementPoint.UpdatePoint(point.X, point.Y, point.Label, point.Comment, point.SortOrder);
                    continue;
                }

                MeasurePoint newMeasurementPoint = new(point.X, point.Y, point.Label, point.Comment, point.SortOrder);

                standardPoint.AddMeasurementPoint(newMeasurementPoint);
            }

            standardPointsRepository.Update(standardPoint);

            UpdateBrandModificationDate(brandItem.BrandOid);

            unitOfWork.Complete();

            return standardPoint;
        }

        /// <summary>
        /// Applies new coordinates, labels, comments and sort orders to existing measurement points
        /// across every standard point record of the image. Request points that match no existing
        /// point are ignored, and no points are created or removed.
        /// </summary>
        public IEnumerable<StandardPoints> ReorderMeasurementPoints(
            Guid brandItemOid,
            Guid imageOid,
            IList<PointRequestDto> points)
        {
            var brandItem = brandItemRepository.GetByOid(brandItemOid) ?? throw new BrandItemNotFoundException(brandItemOid);

            // The records are copied into a list so the same instances can be changed, passed to
            // UpdateAll and returned.
            IList<StandardPoints> standardPointsList = [.. standardPointsRepository.GetByImageOid(imageOid)];

            foreach (var standardPoint in standardPointsList)
            {
                foreach (var point in points)
                {
                    var oldMeasurementPoint = standardPoint.Points.FirstOrDefault(mp => mp.Oid == point.Oid);

                    oldMeasurementPoint?.UpdatePoint(point.X, point.Y, point.Label, point.Comment, point.SortOrder);
                }
            }

            standardPointsRepository.UpdateAll(standardPointsList);

            UpdateBrandModificationDate(brandItem.BrandOid);

            unitOfWork.Complete();

            return standardPointsList;
        }

        /// <summary>
        /// Replaces the average flag and the whole point set of one image and standard record,
        /// creating an empty record first if none exists. A missing StandardOid or Points in the
        /// request throws.
        /// </summary>
        public StandardPoints UpdateStandardPoint(Guid brandItemOid, Guid imageOid, AddStandardsToImageRequestDto body)
        {
            var brandItem = brandItemRepository.GetByOid(brandItemOid) ?? throw new BrandItemNotFoundException(brandItemOid);

            var standardPoint = standardPointsRepository.GetByImageOidAndStandardOid(imageOid, body.StandardOid ?? throw new Exception("StandardOid is null")).FirstOrDefault();
            if (standardPoint == null)
            {
                // StandardOid was already checked above, so the Guid.Empty fallback here is never
                // reached.
                standardPoint = new StandardPoints(body.StandardOid ?? Guid.Empty, imageOid, brandItemOid, false, new HashSet<MeasurePoint>());
                standardPointsRepository.Create(standardPoint);
                unitOfWork.Complete();
            }

            // Incoming points are turned into new MeasurePoint objects and collected into a set,
            // which replaces the existing points instead of merging with them.
            standardPoint.UpdateStandardPoint(body.UseAverage, (body.Points ?? throw new Exception()).Select(x => new MeasurePoint(x.X, x.Y, x.Label, x.Comment, x.SortOrder)).ToHashSet());

            standardPointsRepository.Update(standardPoint);

            UpdateBrandModificationDate(brandItem.BrandOid);

            unitOfWork.Complete();
            return standardPoint;
        }

        /// <summary>
        /// Copies every standard point record of the original image to the cloned image and item.
        /// The MeasureAverage flag is kept, and each MeasurePoint is rebuilt as a new object so the
        /// two records share no point instances.
        /// </summary>
        private void CloneStandardPoints(Guid originalImageOid, Guid clonedImageOid, Guid clonedBrandItemOid)
        {
            var clonedStandardPoints = GetStandardPointsForImage(originalImageOid)
                .Select(standardPoint => new StandardPoints(standardPoint.StandardOid, clonedImageOid, clonedBrandItemOid,
                        standardPoint.MeasureAverage, new HashSet<MeasurePoint>(standardPoint.Points.Select(
                            (MeasurePoint point) => new MeasurePoint(point.X, point.Y, point.Label, point.Comment, point.SortOrder)))))
                .ToList();

            standardPointsRepository.CreateAll(clonedStandardPoints);

            unitOfWork.Complete();
        }

        /// <summary>
        /// Links standards to an item, commits, and returns details of only the standards passed
        /// in. Each standard in the response is tagged with this item's oid.
        /// </summary>
        public async Task<StandardDetailsDpo> AddStandardsAsync(Guid brandItemOid, IList<Guid> standardOids, CancellationToken ct)
        {
            var brandItem = brandItemRepository.GetByOid(brandItemOid) ?? throw new BrandItemNotFoundException(brandItemOid);

            brandItem.AddStandards(standardOids);

            brandItemRepository.Update(brandItem);

            UpdateBrandModificationDate(brandItem.BrandOid);

            unitOfWork.Complete();

            var response = await GetStandardsDetailsDpoAsync(brandItemOid, standardOids);

            return response;
        }

        /// <summary>
        /// Passes straight through to the standard repository, which maps each recipe oid to a
        /// standard oid.
        /// </summary>
        public async Task<IDictionary<Guid, Guid>> ResolveRecipesToStandardsAsync(IList<Guid> recipeOids, CancellationToken ct)
        {
            var recipeOidToStandardOid = await standardRepository.ResolveRecipesToStandardsAsync(recipeOids, ct);

            return recipeOidToStandardOid;
        }

        /// <summary>
        /// Deletes one standard point record by its own oid. The owning item is loaded only to find
        /// which brand's modification date to stamp.
        /// </summary>
        public void DeleteStandardPoint(Guid standardPointOid)
        {
            var standardPoint = standardPointsRepository.GetByOid(standardPointOid) ?? throw new StandardNotFoundException(standardPointOid);

            var brandItem = brandItemRepository.GetByOid(standardPoint.BrandItemOid) ?? throw new BrandItemNotFoundException(standardPoint.BrandItemOid);

            standardPointsRepository.Delete(standardPointOid);

            UpdateBrandModificationDate(brandItem.BrandOid);

            unitOfWork.Complete();
        }

        /// <summary>
        /// Returns all standard point records for an image, whatever their standard. Callers
        /// enumerate or copy the result.
        /// </summary>
        public IEnumerable<StandardPoints> GetStandardPointsForImage(Guid imageOid)
        {
            return standardPointsRepository.Filter(x => x.ImageOid == imageOid);
        }

        /// <summary>
        /// Removes a single measurement point from the first record that matches the image and
        /// standard. It throws when no record matches or when the record's owning item is missing.
        /// </summary>
        public StandardPoints DeleteMeasurementPoint(Guid imageOid, Guid standardOid, Guid measurementPointOid)
        {
            var standardPoint = standardPointsRepository.GetByImageOidAndStandardOid(imageOid, standardOid).FirstOrDefault() ?? throw new Exception($"No Standard Point Exists for standardOid {standardOid} and imageOid {imageOid}");

            var brandItem = brandItemRepository.GetByOid(standardPoint.BrandItemOid) ?? throw new BrandItemNotFoundException(standardPoint.BrandItemOid);

            standardPoint.RemoveMeasurementPoints([measurementPointOid]);

            standardPointsRepository.Update(standardPoint);

            UpdateBrandModificationDate(brandItem.BrandOid);

            unitOfWork.Complete();

            return standardPoint;
        }

        /// <summary>
        /// Clears every measurement point from the matching record but keeps the record itself, so
        /// the image stays linked to the standard.
        /// </summary>
        public StandardPoints DeleteAllMeasurementPoints(Guid imageOid, Guid standardOid)
        {
            var standardPoint = standardPointsRepository.GetByImageOidAndStandardOid(imageOid, standardOid).FirstOrDefault() ?? throw new Exception($"No Standard Point Exists for standardOid {standardOid} and imageOid {imageOid}");

            var brandItem = brandItemRepository.GetByOid(standardPoint.BrandItemOid) ?? throw new BrandItemNotFoundException(standardPoint.BrandItemOid);

            standardPoint.ResetMeasurementPoints();

            standardPointsRepository.Update(standardPoint);

            UpdateBrandModificationDate(brandItem.BrandOid);

            unitOfWork.Complete();

            return standardPoint;
        }

        /// <summary>
        /// Unlinks standards from an item and deletes the item's standard point records for those
        /// standards on all of its images. Both changes and the date stamp are committed together.
        /// </summary>
        public async Task<BrandItemResponseDpo> RemoveStandardAsync(Guid brandItemOid, HashSet<Guid> standardOids, CancellationToken ct)
        {
            var brandItem = brandItemRepository.GetByOid(brandItemOid) ?? throw new BrandItemNotFoundException(brandItemOid);

            brandItem.RemoveStandards(standardOids);

            brandItemRepository.Update(brandItem);

            // Filtering on BrandItemOid limits the deletion to this item, so other items that use
            // the same standards keep their points.
            var standardPoints = standardPointsRepository.Filter(i => i.BrandItemOid == brandItemOid && standardOids.Contains(i.StandardOid));

            standardPointsRepository.RemoveRange(standardPoints.ToList());

            UpdateBrandModificationDate(brandItem.BrandOid);

            unitOfWork.Complete();

            var response = await GetBrandItemResponseDpoAsync(brandItem);

            return response;
        }

        /// <summary>
        /// Unlinks one CQ job template from an item, commits, and returns the updated summary.
        /// </summary>
        public async Task<BrandItemResponseDpo> RemoveCqJobTemplateAsync(Guid brandItemOid, Guid cqJobTemplateOid, CancellationToken ct)
        {
            var brandItem = brandItemRepository.GetByOid(brandItemOid) ?? throw new BrandItemNotFoundException(brandItemOid);

            brandItem.RemoveCqJobTemplates([cqJobTemplateOid]);

            brandItemRepository.Update(brandItem);

            UpdateBrandModificationDate(brandItem.BrandOid);

            unitOfWork.Complete();

            var response = await GetBrandItemResponseDpoAsync(brandItem);

            return response;
        }

        /// <summary>
        /// Stamps the modification date on the top-level brand. A Brand is stamped directly, and a
        /// SubBrand stamps its parent. A sub brand without a parent is only logged and skipped, and
        /// any other brand type throws BrandNotFoundException.
        /// </summary>
        private void UpdateBrandModificationDate(Guid brandOid)
        {
            var brand = abstractBrandRepository.GetByOid(brandOid) ?? throw new BrandNotFoundException(brandOid);

            // For example, an item in sub brand S whose parent is P stamps P, and an item directly
            // in brand B stamps B.
            if (brand is Brand)
            {
                brandRepository.UpdateModificationDate(brand.Oid);

                return;
            }

            if (brand is not SubBrand subBrand)
            {
                throw new BrandNotFoundException(brand.Oid);
            }

            if (!subBrand.ParentBrandOid.HasValue)
            {
                logger.LogError("Could not find parent brand for SubBrand '{oid}'", subBrand.Oid);

                return;
            }

            var parentBrand = brandRepository.GetByOid(subBrand.ParentBrandOid.Value) ?? throw new BrandNotFoundException(subBrand.ParentBrandOid.Value);

            brandRepository.UpdateModificationDate(parentBrand.Oid);
        }

        /// <summary>
        /// Fetches the given standards and tags each one with the brand item oid for the response.
        /// </summary>
        private async Task<StandardDetailsDpo> GetStandardsDetailsDpoAsync(Guid brandItemOid, IEnumerable<Guid> standardOids, CancellationToken ct = default)
        {
            var standards = await standardRepository.GetStandardsAsync(standardOids, ct);
            var standardsWithBrandItemOid = standards.Select(standard => StandardDpo.ToStandardWithBrandItemOidDpo(standard, brandItemOid)).ToList();
            return new StandardDetailsDpo(standardsWithBrandItemOid);
        }

        /// <summary>
        /// Wraps the template lookup in the response object returned after associating templates.
        /// </summary>
        private async Task<CqJobsDetailsDpo> GetCqJobsDetailsDpoAsync(IEnumerable<Guid> cqJobOids)
        {
            var colorQualityJobTemplateDpos = await colorQualityRepository.GetColorQualityJobTemplatesAsync(cqJobOids);
            return new CqJobsDetailsDpo(colorQualityJobTemplateDpos);
        }


        /// <summary>
        /// Single-item form of the batch helper. Single throws if the batch result does not contain
        /// exactly one element.
        /// </summary>
        public async Task<BrandItemResponseDpo> GetBrandItemResponseDpoAsync(BrandItem brandItem, CancellationToken ct = default)
        {
            var response = await GetBrandItemResponseDpoAsync([brandItem], ct);

            return response.Single();
        }

        /// <summary>
        /// The properties dictionary is indexed by item oid, so an item missing from it raises
        /// KeyNotFoundException.
        /// </summary>
        private static BrandItemResponseDpo GetBrandItemResponseDpo(BrandItem brandItem, Guid rootBrandOid, Dictionary<Guid, IReadOnlyCollection<ICustomPropertyResponseDto>> brandItemProperties)
        {
            return new BrandItemResponseDpo(
                brandItem.Oid, brandItem.Id, brandItem.Name, brandItem.Description, brandItem.Status, brandItem.BrandOid, brandItem.CreatedAt,
                brandItem.CqJobTemplateOids, brandItem.StandardOids, rootBrandOid, brandItemProperties[brandItem.Oid]);
        }

        /// <summary>
        /// Loads properties for all items in one facade call and resolves each item's root brand
        /// separately, so one sub brand lookup is made per item.
        /// </summary>
        private async Task<List<BrandItemResponseDpo>> GetBrandItemResponseDpoAsync(IReadOnlyCollection<BrandItem> brandItems, CancellationToken ct)
        {
            var brandItemProperties = await propertyFacade.GetBrandItemPropertiesAsync(brandItems, ct);

            return brandItems.Select(i => GetBrandItemResponseDpo(i,
                                                                GetRootBrandOid(i),
                                                                brandItemProperties))
                                                            .ToList();
        }

        /// <summary>
        /// Collects the whole brand family and rejects the name if any item in it already has that
        /// name. For a Brand the family is the brand plus all its sub brands. For a SubBrand it is
        /// the parent plus all the parent's sub brands. For example, creating in sub brand S under
        /// P with sub brands S and T checks the items of P, S and T.
        /// </summary>
        private void CheckForDuplicateNames(AbstractBrand brand, string name)
        {
            Guid? brandOid = brand switch
            {
                Brand tmpBrand => tmpBrand.Oid,
                SubBrand subBrand => subBrand.ParentBrandOid,
                _ => null
            };

            List<Guid> oids = [];

            // A sub brand without a parent, or an unknown brand type, leaves the oid list empty,
            // so names are checked only against whatever the repository returns for no oids.
            if (brandOid.HasValue)
            {
                oids = subBrandRepository.GetSubBrandsByParentOid(brandOid.Value).Select(s => s.Oid).ToList();

                oids.Add(brandOid.Value);
            }

            ISet<string?> brandItemsNames = brandItemRepository.GetBrandItemsByBrandOrSubBrandOids(oids).Select(s => s.Name).ToHashSet();

            //null check needed because brandItemsNames categories is not nullable
            if (name != null && brandItemsNames.Contains(name))
            {
                throw new BrandItemDuplicatedNameException(name);
            }
        }

        /// <summary>
        /// Same family-wide check as the overload above, but it leaves out the item being updated,
        /// so keeping an unchanged name passes. A missing parent is represented by Guid.Empty here
        /// instead of null.
        /// </summary>
        private void CheckForDuplicateNames(AbstractBrand brand, string name, Guid brandItemOid)
        {
            var brandOid = brand switch
            {
                Brand tmpBrand => tmpBrand.Oid,
                SubBrand subBrand => subBrand.ParentBrandOid ?? Guid.Empty,
                _ => Guid.Empty
            };

            List<Guid> oids = [];

            if (brandOid != Guid.Empty)
            {
                oids = subBrandRepository.GetSubBrandsByParentOid(brandOid).Select(s => s.Oid).ToList();

                oids.Add(brandOid);
            }

            ISet<string?> brandItemsNames = brandItemRepository.GetBrandItemsByBrandOrSubBrandOids(oids).Where(s => s.Oid != brandItemOid).Select(s => s.Name).ToHashSet();

            //null check needed because brandItemsNames categories is not nullable
            if (name != null && brandItemsNames.Contains(name))
            {
                throw new BrandItemDuplicatedNameException(name);
            }
        }
    }
}
