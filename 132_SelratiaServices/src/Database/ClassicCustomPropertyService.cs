/*
 * Translates custom-property enumeration values into the current user's language and decides
 * whether the current user may use an enumeration value. Both lookups are cached in static
 * dictionaries that every instance shares, each guarded by locking on the dictionary itself.
 * Translations are loaded once per two-letter language code, and user groups once per enumeration
 * Oid. This class never removes cache entries, so repository changes after the first load are not
 * seen while the process runs. The overload that takes a property type id only delegates to the
 * business service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain;
using Selratia.Domain.AppState;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Services.Database
{
    using System.Threading.Tasks;

    public class ClassicCustomPropertyService : IClassicCustomPropertyService
    {
        private readonly IPropertyEnumerationTranslationRepository propertyEnumerationTranslationRepository;
        private readonly IPropertyEnumerationUserGroupRepository propertyEnumerationUserGroupRepository;
        private readonly IPropertyTypeRepository propertyTypeRepository;
        private readonly IObjectFactory objectFactory;
        private readonly ICustomPropertyBizService customPropertyBizService;

        /// <summary>
        /// Nested as language code, then property type id, then enumeration value, then translated
        /// text.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, Dictionary<string, string>>> PropertyEnumerationTranslations = new();

        /// <summary>
        /// Maps an enumeration Oid to the user-group Oids allowed for it. An empty set is stored
        /// too, and it means the value is unrestricted.
        /// </summary>
        private static readonly Dictionary<Guid, HashSet<Guid>> PropertyEnumerationUserGroups = new();

        public ClassicCustomPropertyService(IPropertyEnumerationTranslationRepository propertyEnumerationTranslationRepository,
            IPropertyEnumerationUserGroupRepository propertyEnumerationUserGroupRepository,
            IObjectFactory objectFactory,
            ICustomPropertyBizService customPropertyBizService,
            IPropertyTypeRepository propertyTypeRepository)
        {
            this.propertyEnumerationTranslationRepository = propertyEnumerationTranslationRepository;
            this.propertyEnumerationUserGroupRepository = propertyEnumerationUserGroupRepository;
            this.objectFactory = objectFactory;
            this.customPropertyBizService = customPropertyBizService;
            this.propertyTypeRepository = propertyTypeRepository;
        }

        public string? GetPropertyEnumerationTranslation(string propertyTypeId, string propertyValue)
        {
            // When the claims principal yields no culture, the empty string is used both as the
            // cache key and as the language filter.
            var currentCulture = objectFactory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal.TryGetCultureOrDefault()?.TwoLetterISOLanguageName ?? "";

            // The lock is held while a language is loaded, so concurrent first requests load it
            // once, but requests for other languages wait meanwhile.
            lock (PropertyEnumerationTranslations)
            {
                if (!PropertyEnumerationTranslations.ContainsKey(currentCulture))
                {
                    var translationDictionary = this.CreateTranslationDictionaryForSpecifiedLanguageCode(currentCulture);
                    PropertyEnumerationTranslations.Add(currentCulture, translationDictionary);
                }

                var langDictionary = PropertyEnumerationTranslations[currentCulture];

                // Unknown type ids or values return null rather than throwing.
                if (langDictionary.ContainsKey(propertyTypeId) && langDictionary[propertyTypeId].ContainsKey(propertyValue))
                {
                    return langDictionary[propertyTypeId][propertyValue];
                }
            }

            return null;
        }

        /// <summary>
        /// Each translation is matched to the first property type whose enumeration contains its
        /// Oid. The break stops the scan there, so each translation lands at most once.
        /// Dictionary.Add throws if two translations resolve to the same type id and value, and
        /// that exception surfaces from GetPropertyEnumerationTranslation.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> CreateTranslationDictionaryForSpecifiedLanguageCode(string languageCode)
        {
            var retVal = new Dictionary<string, Dictionary<string, string>>();
            var filterSet = new PropertyEnumerationTranslationFilterSet();
            filterSet.AddLanguageCodes(languageCode);
            var propertyEnumerationTranslations = this.propertyEnumerationTranslationRepository.GetByFilter(filterSet, CancellationToken.None);
            // Blocks on the async repository call while the caller still holds the cache lock.
            var propertyTypes = Task.Run(() => this.propertyTypeRepository.GetAllAsync(CancellationToken.None)).Result;

            foreach (var translation in propertyEnumerationTranslations)
            {
                foreach (var type in propertyTypes)
                {
                    // For example, if a translation's Oid is absent from type A but present in
                    // type B, the result gets retVal[B's PropertyTypeId][value] = text, and types
                    // after B are not checked.
                    var enumValue = type.PropertyEnumeration.FirstOrDefault(pe => pe.Oid == translation.PropertyEnumerationOid);

                    if (enumValue != null)
                    {
                        if (!retVal.ContainsKey(enumValue.PropertyTypeId))
                        {
                            retVal.Add(enumValue.PropertyTypeId, new Dictionary<string, string>());
                        }

                        retVal[enumValue.PropertyTypeId].Add(enumValue.PropertyValue, translation.TranslationText);

                        break;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Returns true when the enumeration has no user groups; otherwise returns true only if one
        /// of the current user's claimed groups is in its set. For example, with allowed {G1, G2},
        /// claims {G3, G2} give true and claims {G3} give false.
        /// </summary>
        public bool HasValidUserGroup(PropertyEnumeration enumValue)
        {
            HashSet<Guid>? validUserGroups;

            lock (PropertyEnumerationUserGroups)
            {
                // The first call for an Oid queries the repository, and the result is cached even
                // when empty, so unrestricted values are not queried again.
                if (!PropertyEnumerationUserGroups.ContainsKey(enumValue.Oid))
                {
                    var filterSet = new PropertyEnumerationUserGroupFilterSet();
                    filterSet.AddPropertyEnumerationOids(enumValue.Oid);

                    var entities =
                        this.propertyEnumerationUserGroupRepository
                            .GetByFilter(filterSet, CancellationToken.None);

                    var ids = new HashSet<Guid>();

                    foreach (var entity in entities)
                    {
                        ids.Add(entity.UserGroupOid);
                    }

                    PropertyEnumerationUserGroups.Add(enumValue.Oid, ids);
                }

                // The set is read under the lock but used after the lock is released; this class
                // never modifies a set after storing it.
                validUserGroups = PropertyEnumerationUserGroups[enumValue.Oid];
            }

            if (validUserGroups == null || validUserGroups.Count == 0)
            {
                return true;
            }

#pragma warning disable NX0001
            // Despite its name, this variable holds the user-group ids taken from the current
            // user's claims.
            var propertyEnumerationOids = this.objectFactory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal.UserGroupsFromClaims();
#pragma warning restore NX0001

            foreach (var propertyEnumerationOid in propertyEnumerationOids)
            {
                if (validUserGroups.Contains(propertyEnumerationOid))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Delegates with CancellationToken.None, so this check cannot be cancelled.
        /// </summary>
        public bool HasValidUserGroup(string propertyTypeId) => this.customPropertyBizService.HasValidUserGroup(propertyTypeId, CancellationToken.None);
    }
}
