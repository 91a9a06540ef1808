/*
 * Deletes translations by marking each one deleted and saving them in one repository call. Success
 * means at least one row was affected. Any exception is logged and reported as false instead of
 * thrown.
 */
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;


namespace Selratia.Domain.RepositoryExtensions.Delete
{
    public static class TranslationRepositoryDeleteExtension
    {
        public static async Task<bool> DeleteAsync(
            this ITranslationRepository translationRepository,
            IList<Translation> translations,
            CancellationToken cancellationToken)
        {
            // Null or empty input is a successful no-op and never reaches the repository.
            if (translations == null || translations.Count == 0)
            {
                return true;
            }

            IColibriLoggerSingleton logger = ObjectFactory.Create<IColibriLoggerSingleton>();
            try
            {
                foreach (Translation translation in translations)
                {
                    translation.SetTrackingStateToDeleted();
                }

                int affectedRows = await translationRepository.SaveAsync(translations, cancellationToken).ConfigureAwait(false);
                logger.DebugFormat("Delete of {0} Translation(s) affected {1} row(s).", translations.Count, affectedRows);
                // Zero affected rows counts as failure even though no exception occurred.
                return affectedRows != 0;
            }
            catch (Exception ex)
            {
                logger.Error("Delete failed!", ex);
                return false;
            }
        }

        /// <summary>
        /// Wraps the item in a one-element array, which satisfies IList&lt;Translation&gt;, so a
        /// single delete follows the same path, including the zero-rows rule.
        /// </summary>
        public static async Task<bool> DeleteAsync(
            this ITranslationRepository translationRepository,
            Translation translation,
            CancellationToken cancellationToken)
            => await translationRepository.DeleteAsync(new[] { translation }, cancellationToken).ConfigureAwait(false);
    }
}
