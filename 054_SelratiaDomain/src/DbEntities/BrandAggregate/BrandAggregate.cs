/*
 * Models an artwork that belongs to a design and may carry one image, plus link rows to result
 * templates (Artwork_Result) and to samples (Artwork_Sample). The Set* helpers assign a navigation
 * object and its Oid key together so the two stay in step. Three graph walks share the same shape:
 * SetTrackingStateToDeleted marks the owned objects as Deleted, CreateNewGuids gives the artwork
 * and its owned objects fresh Oids and rewrites their foreign keys, and UncoupleItemsForExport
 * prepares the same objects for export. In both CreateNewGuids and UncoupleItemsForExport, results
 * are handled per recipe through Recipe.GroupResultsByRecipe. Artwork_Result records the
 * template's Oid and sequence next to its artwork key.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Framework.SequentialGuids;
using System;
using System.Linq;

namespace Selratia.Domain.DbEntities.BrandAggregate
{
    /// <summary>
    /// Scalar properties go through SetValuePersistent, while the Design and Image navigation
    /// properties go through SetValue.
    /// </summary>
    public class Artwork : ModelBase, ICloneableDetailEntity, INameable, IHasReadableName, IDeletable
    {
        /// <summary>
        /// Non-nullable, unlike imageOid, so SetDesign(null) clears the Design navigation but
        /// leaves the previous key here.
        /// </summary>
        private Guid designOid;
        private Guid? imageOid;
        private string name;
        private int? thumbnailWidth;
        private int? thumbnailHeight;

        private DateTime creationDate;
        private string creator;
        private DateTime modificationDate;
        private string modifier;

        /// <summary>
        /// Both link collections stay null until their getter first runs.
        /// </summary>
        private ManualTrackingCollection<Artwork_Result> artworkResult;
        private ManualTrackingCollection<Artwork_Sample> artworkSample;

        private Design design;
        private Image image;

        [ModelPropertyAttribute(PropertyAlias = "DeOi")]
        public Guid DesignOid
        {
            get { return this.designOid; }
            set { SetValuePersistent(ref designOid, value, "DesignOid"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "ImOi")]
        public Guid? ImageOid
        {
            get { return this.imageOid; }
            set { SetValuePersistent(ref imageOid, value, "ImageOid"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "Na")]
        public string Name
        {
            get { return this.name; }
            set { SetValuePersistent(ref name, value, "Name"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "ThWi")]
        public int? ThumbnailWidth
        {
            get { return this.thumbnailWidth; }
            set { SetValuePersistent(ref thumbnailWidth, value, "ThumbnailWidth"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "ThHe")]
        public int? ThumbnailHeight
        {
            get { return this.thumbnailHeight; }
            set { SetValuePersistent(ref thumbnailHeight, value, "ThumbnailHeight"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "CrDa")]
        public DateTime CreationDate
        {
            get { return this.creationDate; }
            set { SetValuePersistent(ref creationDate, value, "CreationDate"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "Cr")]
        public string Creator
        {
            get { return this.creator; }
            set { SetValuePersistent(ref creator, value, "Creator"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "MoDa")]
        public DateTime ModificationDate
        {
            get { return this.modificationDate; }
            set { SetValuePersistent(ref modificationDate, value, "ModificationDate"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "Mo")]
        public string Modifier
        {
            get { return this.modifier; }
            set { SetValuePersistent(ref modifier, value, "Modifier"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "ArRe")]
        public virtual ManualTrackingCollection<Artwork_Result> ArtworkResult
        {
            // Created lazily on first read, so callers never get null here even when nothing was
            // loaded.
            get { return this.artworkResult ?? (this.artworkResult = new ManualTrackingCollection<Artwork_Result>()); }
        }

        [ModelPropertyAttribute(PropertyAlias = "ArSa")]
        public virtual ManualTrackingCollection<Artwork_Sample> ArtworkSample
        {
            get { return this.artworkSample ?? (this.artworkSample = new ManualTrackingCollection<Artwork_Sample>()); }
        }

        [ReverseNavigationPropertyAttribute(PropertyAlias = "De")]
        public virtual Design Design
        {
            get { return this.design; }
            set { SetValue(ref design, value, "Design"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "Im")]
        public virtual Image Image
        {
            get { return this.image; }
            set { SetValue(ref image, value, "Image"); }
        }

        /// <summary>
        /// Sets the navigation first, then copies its Oid. A null argument only clears Design;
        /// DesignOid keeps its old value.
        /// </summary>
        public void SetDesign(Design newDesign)
        {
            Design = newDesign;
            if (newDesign != null)
            {
                DesignOid = newDesign.Oid;
            }
        }

        /// <summary>
        /// Unlike SetDesign, this keeps key and navigation matched in both directions: a null image
        /// also resets ImageOid to null.
        /// </summary>
        public void SetImage(Image newImage)
        {
            Image = newImage;
            if (newImage != null)
            {
                ImageOid = newImage.Oid;
            }
            else
            {
                ImageOid = null;
            }
        }

        /// <summary>
        /// The new link takes this artwork's current Oid through SetArtwork. If CreateNewGuids runs
        /// later, its sample loop rewrites that key.
        /// </summary>
        public void AddSample(Standard newStandard)
        {
            Artwork_Sample artworkSample = new Artwork_Sample();
            artworkSample.SetArtwork(this);
            artworkSample.SetSample(newStandard);
            ArtworkSample.Add(artworkSample);
        }

        /// <summary>
        /// Marks the artwork and everything it owns for deletion: the image and its relations when
        /// there is an image, the result links, the sample links and their measurement points.
        /// </summary>
        public void SetTrackingStateToDeleted()
        {
            // Only the image, its relations and the link rows are marked below. The Design and the
            // Result objects behind the result links keep their state.
            TrackingState = TrackingState.Deleted;
            if (Image != null)
            {
                Image.TrackingState = TrackingState.Deleted;
                foreach (ImageRelation imageRelation in Image.ImageRelations)
                {
                    imageRelation.TrackingState = TrackingState.Deleted;
                }
            }
            foreach (Artwork_Result artworkResult in ArtworkResult)
            {
                artworkResult.TrackingState = TrackingState.Deleted;
            }
            foreach (Artwork_Sample artworkSample in ArtworkSample)
            {
                artworkSample.TrackingState = TrackingState.Deleted;
                foreach (Measurement_Point measurementPoint in artworkSample.MeasurementPoint)
                {
                    measurementPoint.TrackingState = TrackingState.Deleted;
                }
            }

        }

        /// <summary>
        /// The artwork's own Oid is renewed first because the result and sample loops copy it into
        /// ArtworkOid. Example: the artwork goes from Oid P to Q; every link processed below ends
        /// with ArtworkOid = Q and a new Oid of its own.
        /// </summary>
        public void CreateNewGuids(bool setTrackingStateAdded)
        {
            Oid = SequentialGuidCreator.NewGuid();
            if (setTrackingStateAdded)
            {
                TrackingState = TrackingState.Added;
            }
            if (Image != null)
            {
                // The image renews its Oid before ImageOid reads it, so the key ends up holding
                // the new value.
                Image.CreateNewGuids(setTrackingStateAdded);
                ImageOid = Image.Oid;
            }

            // The Results are taken from the link rows (a link without a Result contributes null)
            // and grouped into recipes. Each recipe's Oid is saved before CreateNewGuids replaces
            // it, because the inner filter searches for links by that old value.
            foreach (Recipe recipe in Recipe.GroupResultsByRecipe(ArtworkResult.Select(awr => awr.Result).ToList()))
            {
                Guid oldResultOid = recipe.RecipeOid;
                recipe.CreateNewGuids(setTrackingStateAdded);
                // Apply to result template of artworks with this result template

                // Do not use ArtworkResult.Where(r => r.ResultOid == oldResultOid). It will break DataManager when using Oracle database.
                // Oracle has a limit of 1000 values in one where query. There may be more than 1000 artworks.
                foreach (Artwork_Result artworkResult in ArtworkResult.Where(r => r.Result != null && r.Result.Oid == oldResultOid).ToList())
                {
                    // Example: links A and B both point to a Result whose Oid equals old recipe
                    // Oid X. The recipe is renewed to Y, and A and B each get a new Oid,
                    // ResultTemplateOid = Y and ArtworkOid = this artwork's new Oid. Links with a
                    // null Result never match, so they keep their old Oid and keys.
                    // ResultTemplateSequence is not touched.
                    artworkResult.CreateNewGuids(setTrackingStateAdded);
                    artworkResult.ResultTemplateOid = recipe.RecipeOid;
                    artworkResult.ArtworkOid = Oid;
                }
            }

            // Artwork samples and artwork results are specific for this artwork, so we must assign a new OID for this artwork before we create new OIDs for them.
            foreach (Artwork_Sample artworkSample in ArtworkSample)
            {
                // Every sample link gets a new Oid and is pointed at the artwork's already renewed
                // Oid. The measurement points under each link are not renewed here.
                artworkSample.CreateNewGuids(setTrackingStateAdded);
                artworkSample.ArtworkOid = Oid;
            }
        }

        /// <summary>
        /// Prepares the image (if any), the results grouped per recipe with their links, and the
        /// sample links for export.
        /// </summary>
        public void UncoupleItemsForExport()
        {
            // The null-conditional call skips the image step when the artwork has no image.
            Image?.UncoupleItemsForExport();
            // Artwork results are artwork specific, so we do not need to uncouple results from the database for all artworks at this point.
            // But we make sure data can be exported properly with the foreach loops.
            foreach (Recipe recipe in Recipe.GroupResultsByRecipe(ArtworkResult.Select(awr => awr.Result).ToList()))
            {
                // The saved Oid selects this recipe's links through their Result.Oid, the same way
                // as in CreateNewGuids.
                Guid oldResultOid = recipe.RecipeOid;
                recipe.UncoupleItemsForExport();
                // Apply to result template of artworks with this result template
                // Do not use ArtworkResult.Where(r => r.ResultOid == oldResultOid). It will break DataManager when using Oracle database.
                // Oracle has a limit of 1000 values in one where query. There may be more than 1000 artworks.
                foreach (Artwork_Result artworkResult in ArtworkResult.Where(r => r.Result != null && r.Result.Oid == oldResultOid).ToList())
                {
                    artworkResult.UncoupleItemsForExport();
                }
            }
            // Sample links are prepared one by one and are not grouped, unlike the result links.
            foreach (Artwork_Sample artworkSample in ArtworkSample)
            {
                artworkSample.UncoupleItemsForExport();
            }
        }
    }

    /// <summary>
    /// Link row between one Artwork and one Result used as a result template. It keeps both the
    /// navigation objects and their key values.
    /// </summary>
    public class Artwork_Result : ModelBase, ICloneableDetailEntity
    {

        /// <summary>
        /// Both keys are non-nullable, so passing null to either Set* helper changes only the
        /// navigation and leaves the old key in place.
        /// </summary>
        private Guid artworkOid;
        private Guid resultTemplateOid;
        /// <summary>
        /// Copied from Result.Sequence when SetResultTemplate runs; later changes to that Result
        /// are not reflected here.
        /// </summary>
        private int resultTemplateSequence;

        private Artwork artwork;
        private Result result;

        [ModelPropertyAttribute(PropertyAlias = "ArOi")]
        public Guid ArtworkOid
        {
            get { return this.artworkOid; }
            set { SetValuePersistent(ref artworkOid, value, "ArtworkOid"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "ReTeOi")]
        public Guid ResultTemplateOid
        {
            get { return this.resultTemplateOid; }
            set { SetValuePersistent(ref resultTemplateOid, value, "ResultTemplateOid"); }
        }

        [ModelPropertyAttribute(PropertyAlias = "ReTeSe")]
        public int ResultTemplateSequence
        {
            get { return this.resultTemplateSequence; }
            set { SetValuePersistent(ref resultTemplateSequence, value, "ResultTemplateSequence"); }
        }

        [ReverseNavigationPropertyAttribute(PropertyAlias = "Ar")]
        public virtual Artwork Artwork
        {
            get { return this.artwork; }
            set { SetValue(ref artwork, value, "Artwork"); }
        }

        [ReverseNavigationPropertyAttribute(PropertyAlias = "Re")]
        public virtual Result Result
        {
            get { return this.result; }
            set { SetValue(ref result, value, "Result"); }
        }

        public void SetArtwork(Artwork newArtwork)
        {
            Artwork = newArtwork;
            if (newArtwork != null)
            {
                ArtworkOid = newArtwork.Oid;
            }
        }

        /// <summary>
        /// With a non-null argument, the template's Oid and Sequence are both copied. With null,
        /// only the Result navigation is cleared.
        /// </summary>
        public void SetResultTemplate(Result newResultTemplate)
        {
            Result = newResultTemplate;
            if (newResultTemplate != null)
            {
                ResultTemplateOid = newResultTemplate.Oid;
                ResultTemplateSequence = newResultTemplate.Sequence;
            }
        }

        /// <summary>
        /// Renews only this row's Oid. Artwork.CreateNewGuids sets ArtworkOid and ResultTemplateOid
        /// afterwards, because this method does not touch them.
        /// </summary>
        public void CreateNewGuids(bool setTrackingStateAdded)
        {
            Oid = SequentialGuidCreator.NewGuid();
            if (setTrackingStateAdded)
            {
                TrackingState = TrackingState.Added;
            }
        }

        public void UncoupleItemsForExport()
        {
        }
    }
}
