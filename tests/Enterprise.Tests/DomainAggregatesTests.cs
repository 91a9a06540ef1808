/*
 * Tests of domain aggregate methods on entities built in memory, without a database. They cover
 * deletion and new ids reaching child rows, duplicate sample links in a design, the character
 * colour of a CMYK patch, the folder type of a preview folder and the read-only view of an export
 * slot. Only the patch test binds services, because Patch resolves its helpers from the service
 * locator.
 */
using System;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using Selratia.Computation;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.BrandAggregate;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.PatchesChartAggregate;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.ImportExport.Dispensing;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Logging;
using Selratia.Framework.MicrosoftDependencyInjection.BindingExtensions;
using Selratia.Library.Backend.Abstractions.Dto;
using Selratia.Library.Backend.Abstractions.Enums;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// Classes in the ServiceLocator collection are not run in parallel by xUnit, so the locator
    /// that the patch test sets up cannot be replaced by another class while this one runs.
    /// </summary>
    [Collection("ServiceLocator")]
    public class DomainAggregatesTests
    {
        [Fact]
        public void AnArtworkWithoutAnImageCanBeDeletedCopiedAndExported()
        {
            var artwork = new Artwork();
            // New ids are made first so that the export uncoupling step below runs on an artwork
            // with keys but no image.
            artwork.CreateNewGuids(true);
            artwork.UncoupleItemsForExport();
            // An artwork with no image must pass through UncoupleItemsForExport and keep a null
            // ImageOid.
            Assert.Null(artwork.ImageOid);

            var artworkSample = new Artwork_Sample();
            artwork.ArtworkSample.Add(artworkSample);
            // Deleting the artwork must cascade: the artwork and the sample link added to it both
            // end up Deleted.
            artwork.SetTrackingStateToDeleted();
            Assert.Equal(TrackingState.Deleted, artwork.TrackingState);
            Assert.Equal(TrackingState.Deleted, artworkSample.TrackingState);
        }

        [Fact]
        public void TwoStoredLinksToOneSampleLeaveTheSampleInTheDesignOnce()
        {
            var sampleOid = Guid.NewGuid();
            var design = new Design();
            design.Design_Sample.Add(new Design_Sample { SampleOid = sampleOid, TrackingState = TrackingState.Unchanged });
            design.Design_Sample.Add(new Design_Sample { SampleOid = sampleOid, TrackingState = TrackingState.Unchanged });

            // The two links share one SampleOid and both start Unchanged.
            design.RemoveDuplicateDesignSamples();

            // The predicate only counts links that are not Deleted, so the duplicate may stay in
            // the collection as long as it is marked Deleted.
            Assert.Single(design.Design_Sample, s => s.TrackingState != TrackingState.Deleted);
        }

        [Fact]
        public void NewIdsGiveEachImageOfAJobTargetItsOwnKey()
        {
            var target = new JobTarget();
            target.AddImages(new JobTargetImage(), new JobTargetImage());

            // Two images give a case where a shared or reused key would show up.
            target.CreateNewGuids(true);

            var imageOids = target.Images.Select(i => i.Oid).ToList();
            // Both images get distinct oids, neither equals the target's oid, and each image's
            // JobTargetOid follows the target's new oid.
            Assert.Equal(2, imageOids.Distinct().Count());
            Assert.DoesNotContain(target.Oid, imageOids);
            Assert.All(target.Images, i => Assert.Equal(target.Oid, i.JobTargetOid));
        }

        [Fact]
        public void NewIdsOfAnElementIngredientKeepTheCompositionsOfTheComposedIngredient()
        {
            var composed = new Ingredient();
            var element = new Ingredient();
            var composition = new IngredientComposition();
            // The composition is linked from both sides, as the parent (IngredientCompositions)
            // and as the element (IngredientCompositions1), so that new ids on the element reach
            // it.
            composition.SetIngredient(composed);
            composition.SetElementIngredient(element);
            composed.IngredientCompositions.Add(composition);
            element.IngredientCompositions1.Add(composition);

            element.CreateNewGuids(true);

            // After new ids on the element, the composition still points at the composed
            // ingredient and takes the element's new oid.
            Assert.Equal(composed.Oid, composition.IngredientOid);
            Assert.Equal(element.Oid, composition.ElementIngredientOid);
        }

        [Fact]
        public void ALightSingleInkPatchReportsItsInkAsCharacterColor()
        {
            // Patch takes its logger and calculators from the service locator when first used.
            var services = new ServiceCollection();
            // Without ComputationBindings in the locator, Patch could not resolve its calculators
            // on first use.
            services.UseSelratiaBindings(new DummyLogger(), LifeStyle.Scoped, useAsServiceLocator: true).Add<ComputationBindings>();
            services.AddSingleton<IColibriLogger>(new DummyLogger());
            // The encoded recipe has 3 for cyan and 0 for the other three inks, so only one light
            // ink is present.
            var patch = new Patch { RecipeString = Patch.EncodeCmykRecipe(3, 0, 0, 0) };

            Assert.Equal(PATCH_CHARACTER_ENUM.CYAN, Patch.GetPatchCharacterColor(patch.PatchCharacterizationCode()));
        }

        [Fact]
        public void APreviewFolderFromAFolderNodeCarriesItsFolderType()
        {
            // The DTO's BrandId folder type must map to the domain's BrandId member.
            var preview = new LibraryPreviewFolder(new FolderNodeDto { Oid = Guid.NewGuid(), FolderType = FolderTypeDtoEnum.BrandId });

            Assert.Equal(FolderType.FolderTypeEnum.BrandId, preview.FolderType);
        }

        [Fact]
        public void AReadOnlySlotGivesTheOidOfItsSpectrumCondition()
        {
            var conditionOid = Guid.NewGuid();
            // Only the eighth argument, the condition oid, is set; the other arguments are null
            // and the last one is default.
            var condition = new ExportSpectrumCondition(null, null, null, null, null, null, null, conditionOid, null, null, default);
            var slot = new ExportSlot(Guid.NewGuid(), condition);

            Assert.Equal(conditionOid, slot.GetReadonlySlot().GetSpectrumConditionOid());
        }
    }
}
