using Selratia.Domain.Tuples;

namespace Selratia.Domain.Interfaces.Services
{
    /// <summary>
    /// Hold current language on display when the app has already started.
    /// </summary>
    public interface ILanguageService19
    {
        /// <summary>
        /// Saves the language and returns the one now in use.
        /// </summary>
        Task<ColibriLanguage> SaveUserLanguageAsync(ColibriLanguage language, CancellationToken cancellationToken);
        /// <summary>
        /// Stores the language only when it differs from the current one.
        /// </summary>
        Task<ColibriLanguage> CheckChangeAndStoreUserLanguageAsync(ColibriLanguage newUserLanguage, CancellationToken ct = default);

        /// <summary>
        /// Changes the in-memory language only, with no storage.
        /// </summary>
        ColibriLanguage SetUserLanguage(ColibriLanguage language);        
    }
}
