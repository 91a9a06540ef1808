/*
 * Reads product template data from the search context for two purposes. It builds a detail view
 * whose substrate is found by walking from the template's sequential groups through collection
 * items and results to a backing sample. It also narrows a caller's template query to folders
 * linked to the given user groups. Both members only read from the context and do not save
 * changes.
 */
using Selratia.Framework.Architecture;
using Selratia.Library.Backend.Abstractions.Enums;
using Selratia.Library.Backend.Adapters.Entities.Results;
using Selratia.Library.Backend.Infrastructure.Persister.Contexts;
using Selratia.Library.Backend.Infrastructure.Persister.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Library.Backend.Infrastructure.Persister.Queries
{
    public class ProductTemplateQueries
    {
        // 🌿 Results
        public static ProductTemplateDetail? LoadProductTemplateDetails(
        DbSearchContext dbSearchContext,
        Guid oid)
        {
            //💬 Query sample info
            var sequentialGroups = dbSearchContext.SequentialGroup;
            // These are DbSet handles, so no database work happens until the FirstOrDefault calls
            // below.
            var colorCollectionItems = dbSearchContext.SelratiaCollectionItem;
            var results = dbSearchContext.Result;
            var samples = dbSearchContext.Sample;

            //💬 Substrate
            var sample = samples
                .FirstOrDefault(r => (Guid?)r.SampleOid == sequentialGroups
                    .Where(sg => sg.ProductTemplateOid == oid)
                    .Join(colorCollectionItems,
                        sg => sg.ParallelTemplateCollectionOid,
                        cci => cci.ColibriCollectionOid,
                        (sg, cci) => cci.ItemOid)
                    .Join(results,
                        cci => cci,
                        rr => rr.ResultOid,
                        (cci, rr) => rr.TargetSampleOid)
                    .Join(samples,
                        sa => sa,
                        su => (Guid?)su.SampleOid,
                        (sa, su) => su.BackingSampleOid)
                    .FirstOrDefault());

            //💬 Base
            var productTemplate = dbSearchContext.ProductTemplate
                .FirstOrDefault(pt => pt.Oid == oid);

            // A new object is returned even when no template row matches, so the method never
            // actually returns null. In that case Name and the dates are null and Oid echoes the
            // argument. ThicknessDefinitionName and every field after it are fixed literals, not
            // values read from the data.
            return new ProductTemplateDetail
            {
                Oid = oid,
                Name = productTemplate?.Name,
                CreationDate = productTemplate?.CreationDate,
                ModificationDate = productTemplate?.ModificationDate,
                Substrate = MapSubstrate(sample),
                ThicknessDefinitionName = "CalSet (100%)",
                FilmWeight = 1.7,
                ThicknessUnit = ThicknessUnitEnum.microns,
                Weight = 5,
                Viscosity = 20,
                ViscosityUnit = ViscosityUnitEnum.mPas,
                PrintProcess = PrintProcessEnum.UvCured
            };
        }

        /// <summary>
        /// The join chain finds no backing sample whenever any link is missing, and then the
        /// substrate is left null.
        /// </summary>
        private static SubstrateDetail? MapSubstrate(
            Sample? sample)
        {
            if (sample == null)
            {
                return null;
            }

            // A null Status becomes enum value 0. Any other stored number is cast directly, even
            // one the enum does not define.
            return new SubstrateDetail
            {
                Oid = sample.SampleOid,
                Name = sample.Name,
                Id = sample.Id,
                ColorPreview = sample.ColorPreview,
                CieL = sample.L,
                CieA = sample.A,
                CieB=  sample.B,
                CieC = sample.C,
                CieH = sample.H,
                StatusEnum = (Abstractions.Enums.LifeCycleStatusEnum)(sample.Status ?? 0),
                CreationDate = sample.CreationDate,
                ModificationDate = sample.ModificationDate,
            };
        }

        /// <summary>
        /// Narrows the caller's query to templates in allowed folders, keeping any filters already
        /// applied to the passed-in query.
        /// </summary>
        public static void SearchByGroupAccess(
            DbSearchContext dbSearchContext,
            ref IQueryable<ProductTemplate> productTemplates,
            ISet<Guid> selratiaUserGroupOids)
        {
            // This rejects a null set before any query runs. An empty set gives no allowed
            // folders, so every template is filtered out.
            Check.ArgumentNullCheck(selratiaUserGroupOids, nameof(selratiaUserGroupOids), nameof(SearchByGroupAccess));

            // Only rows whose Discriminator is exactly "Folder" count, and one matching
            // UserGroupFolder link is enough to allow a folder. ToList runs this query
            // immediately, so the ids become a fixed in-memory list.
            var allowedFoldersOids = dbSearchContext.Folder
                .Where(folder => folder.Discriminator == nameof(Folder)
                    && folder.UserGroupFolder
                        .Any(ugf => selratiaUserGroupOids.Contains(ugf.ColibriUserGroupOid)))
                .Select(f => f.FolderOid).ToList();

            // Reassigning the ref parameter stacks this Where onto whatever filters the caller
            // already applied. The combined query still runs only when the caller enumerates it.
            productTemplates = productTemplates
                .Where(pt => allowedFoldersOids.Contains((Guid)pt.FolderOid!));
        }
    }
}
