/*
 * Builds Entity Framework Core queries over samples. Each search method takes the sample query by
 * ref and, when its argument is present, swaps in a narrower query, so a caller chains calls and
 * the filters combine with AND. Nothing reaches the database until the final query is enumerated.
 * Order swaps in a sorted query. The two compiled async queries at the end map the samples linked
 * to one folder into result rows.
 */
using System.Linq;
using Selratia.Library.Backend.Abstractions.Enums;
using Selratia.Library.Backend.Adapters.Entities.Parameters;
using Selratia.Library.Backend.Adapters.Entities.Results;
using Selratia.Library.Backend.Infrastructure.Persister.Contexts;
using Selratia.Library.Backend.Infrastructure.Persister.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using Selratia.Framework.Architecture;
using Selratia.Framework.SearchUtils;

namespace Selratia.Library.Backend.Infrastructure.Persister.Queries
{
    public static class SampleQueries
    {
        /// <summary>
        /// Holds the integer value of every member of LifeCycleStatusEnum, computed once when the
        /// class is first used.
        /// </summary>
        private static readonly int[] AllowedSampleLifeCycleStatusValues = System.Enum.GetValues<LifeCycleStatusEnum>().Select(i => (int)i).ToArray();

        #region Sample search

        /// <summary>
        /// Keeps samples whose ModificationDate is at or after the given date. A null date leaves
        /// the query unchanged.
        /// </summary>
        public static void SearchOlderThanModificationDate(ref IQueryable<Models.Sample> samples, DateTime? date)
        {
            if (!date.HasValue)
            {
                return;
            }

            samples = samples.Where(s => s.ModificationDate >= date);
        }

        /// <summary>
        /// Keeps samples whose ModificationDate is at or before the date. Combined with the method
        /// above, it gives an inclusive range: passing the same value to both keeps only samples
        /// modified at exactly that instant.
        /// </summary>
        public static void SearchYoungerThanModificationDate(ref IQueryable<Models.Sample> samples, DateTime? date)
        {
            if (!date.HasValue)
            {
                return;
            }

            samples = samples.Where(s => s.ModificationDate <= date);
        }

        /// <summary>
        /// Same inclusive lower bound as the modification filter, applied to CreationDate.
        /// </summary>
        public static void SearchOlderThanCreationDate(ref IQueryable<Models.Sample> samples, DateTime? date)
        {
            if (!date.HasValue)
            {
                return;
            }

            samples = samples.Where(s => s.CreationDate >= date);
        }

        public static void SearchYoungerThanCreationDate(ref IQueryable<Models.Sample> samples, DateTime? date)
        {
            if (!date.HasValue)
            {
                return;
            }

            samples = samples.Where(s => s.CreationDate <= date);
        }

        /// <summary>
        /// A null, empty or whitespace-only name adds no filter. Otherwise the prepared string is
        /// used as the SQL LIKE pattern against Name.
        /// </summary>
        public static void SearchByName(ref IQueryable<Models.Sample> samples, string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                return;
            }

            var preparedName = Preparation.PrepareSearchString(name);

            samples = samples.Where(sample => EF.Functions.Like(sample.Name, preparedName));
        }

        /// <summary>
        /// Same pattern as SearchByName, matched against the Id column rather than the Name column.
        /// </summary>
        public static void SearchById(ref IQueryable<Models.Sample> samples, string id)
        {
            if (string.IsNullOrWhiteSpace(id))
            {
                return;
            }

            var preparedId = Preparation.PrepareSearchString(id);

            samples = samples.Where(sample => EF.Functions.Like(sample.Id, preparedId));
        }

        public static void SearchByStatus(ref IQueryable<Models.Sample> samples, int? status)
        {
            if (!status.HasValue)
            {
                return;
            }

            // Compares the stored status as a plain integer, so any int can be passed, not only
            // enum members.
            samples = samples.Where(o => o.Status == status.Value);
        }

        public static void DiscardIfWithoutSpectrum(ref IQueryable<Models.Sample> samples)
        {
            // Keeps only samples with at least one SampleSpectrum link. This becomes a subquery
            // filter and loads no spectra itself.
            samples = samples.Where(s => s.SampleSpectrum.Count > 0);
        }

        public static void IncludeSpectrum(ref IQueryable<Models.Sample> samples)
        {
            // Eager-loads the sample-to-spectrum links, each spectrum and its conditions, so they
            // arrive with the samples. It changes what is loaded, not which samples match.
            samples = samples
                .Include(s => s.SampleSpectrum)
                .ThenInclude(s => s.Spectrum)
                .ThenInclude(s => s.SpectrumConditions);
        }

        /// <summary>
        /// Keeps the samples whose discriminator is one of the given kinds.
        /// </summary>
        public static void SearchByDiscriminators(ref IQueryable<Models.Sample> samples, string[] discriminators)
        {
            // An empty array matches no sample, because Contains over an empty array is false for
            // every row.
            samples = samples.Where(s => Enumerable.Contains(discriminators, s.Discriminator));
        }

        public static void SearchByProperties(ref IQueryable<Models.Sample> samples,
            IList<PropertySearchParameter> customProperties)
        {
            // A null or empty list adds no filter.
            if (customProperties is null || customProperties.Count == 0)
            {
                return;
            }

            // Each parameter adds its own Where, so a sample must satisfy all of them. For two
            // parameters, it needs a matching property row for each.
            foreach (var property in customProperties)
            {
                // The foreach variable is fresh on every iteration, so each Where captures its own
                // parameter and pattern rather than the last one.
                var preparedPropertyValue = Preparation.PrepareSearchString(property.PropertyValue);

                // Type and value must hold on the same property row. A sample with the right type
                // on one row and a matching value on another does not pass.
                samples = samples.Where(
                    s => s.Properties.Any(p =>
                        p.PropertyTypeId == property.PropertyTypeId &&
                        EF.Functions.Like(p.PropertyValue, preparedPropertyValue))
                );
            }
        }

        public static void SearchByLabBoundaries(ref IQueryable<Models.Sample> samples,
            CieLabBoundingBox labBoundaries)
        {
            if (labBoundaries is null)
            {
                return;
            }

            // The box is inclusive on all three axes. With MinL 50 and MaxL 60, a sample with L 50
            // or L 60 passes.
            samples = samples.Where(o =>
                o.L >= labBoundaries.MinL && o.L <= labBoundaries.MaxL
                                          && o.A >= labBoundaries.MinA && o.A <= labBoundaries.MaxA
                                          && o.B >= labBoundaries.MinB && o.B <= labBoundaries.MaxB);
        }

        public static void SearchBySubstrate(ref IQueryable<Models.Sample> samples, Guid? substrateOid)
        {
            if (!substrateOid.HasValue)
            {
                return;
            }

            // Keeps samples whose BackingSampleOid equals the given id, meaning samples backed by
            // that substrate.
            samples = samples.Where(s => s.BackingSampleOid == substrateOid.Value);
        }

        public static void SearchByFolder(ref IQueryable<Models.Sample> samples, Guid? folderOid)
        {
            if (!folderOid.HasValue)
            {
                return;
            }

            // Membership is tested through the FolderSample join rows, so a sample linked to
            // several folders matches if any of them is the given one.
            samples = samples.Where(s => s.FolderSample.Any(fs => fs.FolderOid == folderOid));
        }

        public static void SearchByGroupAccess(DbSearchContext searchContext, ref IQueryable<Models.Sample> samples,
            ISet<Guid> selratiaUserGroupOids)
        {
            Check.ArgumentNullCheck(selratiaUserGroupOids, nameof(selratiaUserGroupOids), nameof(SearchByGroupAccess));

            // A sample passes if any folder holding it grants one of the given groups access, or
            // if its master sample (found through searchContext within the same query) sits in
            // such a folder. An empty group set lets no sample through.
            samples = samples.Where(s => s.FolderSample
                                  .Any(fs => fs.FolderO.UserGroupFolder
                                      .Any(ugf => selratiaUserGroupOids.Contains(ugf.ColibriUserGroupOid)))
                              || searchContext.Sample.Any(masterSample => masterSample.SampleOid == s.MasterSampleOid &&
                                                                          masterSample.FolderSample.Any(fs =>
                                                                              fs.FolderO.UserGroupFolder.Any(ugf =>
                                                                                  selratiaUserGroupOids.Contains(
                                                                                      ugf.ColibriUserGroupOid)))));
        }

        public static void Order(ref IQueryable<Models.Sample> samples, string sortingKey, bool? sortDescending)
        {
            // A null key leaves the query unsorted. A null or false sortDescending sorts
            // ascending.
            if (sortingKey is null)
            {
                return;
            }

            switch (sortingKey)
            {
                // Keys are matched against member names. For example, "Status" with sortDescending
                // true sorts by status, highest first.
                case nameof(StandardLibraryResult.CreationDate):
                    var creationOrderedSamples =
                        sortDescending is true
                            ? samples.OrderByDescending(s => s.CreationDate)
                            : samples.OrderBy(s => s.CreationDate);

                    samples = creationOrderedSamples;
                    break;
                case nameof(StandardLibraryResult.ModificationDate):
                    var modificationOrderedSamples =
                        sortDescending is true
                            ? samples.OrderByDescending(s => s.ModificationDate)
                            : samples.OrderBy(s => s.ModificationDate);

                    samples = modificationOrderedSamples;
                    break;
                case nameof(Models.Sample.Status):
                    var statusOrderedSamples =
                        sortDescending is true
                            ? samples.OrderByDescending(s => s.Status)
                            : samples.OrderBy(s => s.Status);

                    samples = statusOrderedSamples;
                    break;
                // Any other non-null key, including an unknown one, sorts by Name.
                default:
                    var nameOrderedSamples =
                        sortDescending is true
                            ? samples.OrderByDescending(s => s.Name)
                            : samples.OrderBy(s => s.Name);

                    samples = nameOrderedSamples;
                    break;
            }
        }

        #endregion


        /// <summary>
        /// Compiled once and reused for every call. It yields every sample linked to the folder,
        /// with its id, name, dates and Id.
        /// </summary>
        internal static readonly Func<DbSearchContext, Guid, IAsyncEnumerable<StandardLibraryResult>>
            GetStandardsByFolderQuery = EF.CompileAsyncQuery((DbSearchContext context, Guid folderOid) =>
                context.Sample.Where(standard => standard.FolderSample.Any(sf => sf.FolderOid == folderOid))
                    .Select(s => new StandardLibraryResult
                    {
                        Oid = s.SampleOid,
                        Name = s.Name,
                        CreationDate = s.CreationDate,
                        ModificationDate = s.ModificationDate,
                        Id = s.Id
                    }));

        /// <summary>
        /// SelectMany yields one row per sample backed by a substrate in the folder. Oid and Name
        /// come from the substrate, while the dates come from the backed sample. A substrate
        /// backing three samples gives three rows with the same Oid, and one backing none gives no
        /// row.
        /// </summary>
        internal static readonly Func<DbSearchContext, Guid, IAsyncEnumerable<SubstrateLibraryResult>>
            GetSubstratesByFolderQuery = EF.CompileAsyncQuery((DbSearchContext context, Guid folderOid) =>
                context.Sample.Where(substrate => substrate.FolderSample.Any(sf => sf.FolderOid == folderOid))
                    .SelectMany(substrate => substrate.InverseBackingSampleO,
                        (substrate, sample) => new SubstrateLibraryResult
                        {
                            Oid = substrate.SampleOid,
                            Name = substrate.Name,
                            CreationDate = sample.CreationDate,
                            ModificationDate = sample.ModificationDate
                        }));
    }
}
