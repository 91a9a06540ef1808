/*
 * Wraps the substrate repository with queries built on SampleFilterSet. These cover folder
 * contents limited by sample lifecycle status, lookup by primary keys, and lightweight previews.
 * Preview queries load substrates in navigation mode and copy only Oid, Name and FolderOid into a
 * private IPreviewSubstrate implementation. Folder queries log unexpected failures before
 * rethrowing them, while cancellation passes through untouched.
 */
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.Architecture;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.RepositoryExtensions
{
    public static class SubstrateRepositoryExtension
    {
        public static async Task<IList<Substrate>> GetByFolderAsync(this ISubstrateRepository substrateRepository,
            Guid folderOid,
            bool excludeCustomProperties,
            bool excludePrivateCustomProperties,
            bool forNavigation = true,
            CancellationToken cancellationToken = default)
        {
            try
            {
                // The filter combines one folder key, the two custom-property exclusion flags, the
                // navigation mode and a lifecycle-status restriction.
                var cs = new SampleFilterSet();
                cs.AddFolderPks(folderOid);
                cs.ExcludeCustomProperties = excludeCustomProperties;
                cs.ExcludePrivateCustomProperties = excludePrivateCustomProperties;
                cs.ForNavigation = forNavigation;

                // The default exclude list of lifecycle statuses is passed through
                // GetIncludeStatusList, and its result becomes the status filter, so the query is
                // restricted by lifecycle status.
                var statusList = StandardRepositoryExtension.GetIncludeStatusList(
                    Constants.SampleLifeCycleStatus.DefaultExcludeSampleLifeCycleStatusList());
                cs.AddStatus(statusList);

                var result = await substrateRepository.GetByFilterAsync(cs, cancellationToken).ConfigureAwait(false);
                return result;
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown before the general handler, so cancelled requests are
                // not logged as errors.
                throw;
            }
            catch (Exception ex)
            {
                var logger = ServiceLocator.ObjectFactory.CreateLogger(typeof(ResultRepositoryExtension));
                logger.Error($"Error while retrieving folder content for folder with OID={folderOid}", ex);

                // A bare throw keeps the original stack trace after the folder key has been
                // logged.
                throw;
            }
        }

        public static async Task<IList<Substrate>> GetByOidsAsync(this ISubstrateRepository substrateRepository,
            ICollection<Guid> primaryKeys, CancellationToken cancellationToken = default)
        {
            // An empty key collection returns an empty list without a repository call.
            if (primaryKeys.Count == 0)
            {
                return new List<Substrate>();
            }

            var cs = new SampleFilterSet(primaryKeys);

            var result = await substrateRepository.GetByFilterAsync(cs, cancellationToken).ConfigureAwait(false);

            return result;
        }

        /// <summary>
        ///     Get one preview substrate.
        /// </summary>
        public static async Task<IPreviewSubstrate> GetPreviewAsync(this ISubstrateRepository substrateRepository,
            Guid primaryKey, CancellationToken cancellationToken = default)
        {
            // Wraps the single key in a collection. If no substrate matches, FirstOrDefault
            // returns null.
            IReadOnlyCollection<IPreviewSubstrate> previews = await GetPreviewsAsync(substrateRepository, [primaryKey], cancellationToken);

            return previews.FirstOrDefault();
        }

        /// <summary>
        ///     Get multiple preview substrates.
        /// </summary>
        public static async Task<IReadOnlyCollection<IPreviewSubstrate>> GetPreviewsAsync(
            this ISubstrateRepository substrateRepository, IEnumerable<Guid> primaryKeys,
            CancellationToken cancellationToken = default)
        {
            var cs = new SampleFilterSet(primaryKeys);

            // Emptiness is judged on the filter's key collection after construction, so the
            // incoming enumerable is read only by the filter set.
            if (cs.PrimaryKeys.Count == 0)
            {
                return new List<InternalPreviewSubstrate>();
            }

            // Navigation mode is always set for previews, since only three fields are copied from
            // each loaded substrate.
            cs.ForNavigation = true;

            var substrates = await substrateRepository.GetByFilterAsync(cs, cancellationToken).ConfigureAwait(false);

            return CreateSubstratePreviews(substrates);
        }

        private static List<IPreviewSubstrate> CreateSubstratePreviews(IEnumerable<Substrate> substrates)
        {
            var returnValue = new List<IPreviewSubstrate>();
            // Produces one preview per loaded substrate, in the order the repository returned
            // them.
            foreach (Substrate substrate in substrates)
            {
                returnValue.Add(CreateSubstratePreview(substrate));
            }

            return returnValue;
        }

        private static InternalPreviewSubstrate CreateSubstratePreview(Substrate substrate)
        {
            // A null substrate in the result makes this check fail instead of producing an empty
            // preview.
            Check.ArgumentNullCheck(substrate, nameof(substrate), nameof(CreateSubstratePreview));
            return new InternalPreviewSubstrate
            {
                Oid = substrate.Oid,
                Name = substrate.Name,
                FolderOid = substrate.FolderOid
            };
        }

        /// <summary>
        /// A minimal preview holder. Its setters do not raise PropertyChanged, and GetColorPreview
        /// always returns an empty string.
        /// </summary>
        private class InternalPreviewSubstrate : IPreviewSubstrate
        {
            public Guid Oid { get; set; }

            public event PropertyChangedEventHandler PropertyChanged;

            public string Name { get; set; }

            public Guid? FolderOid { get; set; }

            public string GetColorPreview()
            {
                return string.Empty;
            }
        }
    }
}
