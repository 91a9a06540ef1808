/*
 * Deletes property types together with their dependent translations. The list overload marks each
 * type deleted and saves the types. It then deletes Translation records matched by the types'
 * PropertyTypeId values, and PropertyEnumerationTranslation records looked up by the Oids of each
 * type's PropertyEnumeration entries. The two private helpers each resolve their own repository
 * from ObjectFactory and run in that order after the save. The single-item overload forwards a
 * one-element array.
 */
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.Interfaces;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.RepositoryExtensions.Delete
{
  public static class PropertyTypeRepositoryDeleteExtension
  {
    public static async Task<bool> DeleteAsync(this IPropertyTypeRepository propertyTypeRepository, IList<PropertyType> propertyTypes, CancellationToken cancellationToken)
    {
      IColibriLogger logger = ObjectFactory.CreateLogger(typeof(PropertyTypeRepositoryDeleteExtension));

      try
      {
        foreach(PropertyType type in propertyTypes)
        {
          type.SetTrackingStateToDeleted();
        }

        int res = await propertyTypeRepository.SaveAsync(propertyTypes, cancellationToken).ConfigureAwait(false);
        logger.DebugFormat("Delete of {0} PropertyType(s) affected {1} row(s).", propertyTypes.Count, res);

        // Both cleanups run even when the save reported zero rows, because their results are only
        // combined afterwards.
        bool successTranslationDeletion = await DeleteTranslationsOfPropertyTypesAsync(propertyTypes, cancellationToken);
        bool deletePropertyEnumerationTranslationAsync = await DeletePropertyEnumerationTranslationsAsync(propertyTypes, cancellationToken);
        
        // All three steps must succeed. A zero row count, or a false from either cleanup, returns
        // false.
        return (res != 0) && successTranslationDeletion && deletePropertyEnumerationTranslationAsync;
      }
      catch(Exception e)
      {
        logger.Error("Delete failed!", e);
        return false;
      }
    }

    private static async Task<bool> DeletePropertyEnumerationTranslationsAsync(IList<PropertyType> propertyTypes, CancellationToken cancellationToken)
    {
      IPropertyEnumerationTranslationRepository propertyEnumerationPropertyEnumerationTranslationRepository = ObjectFactory.Create<IPropertyEnumerationTranslationRepository>();
      // Flattens every type's enumeration entries into one Oid list. For example, types with three
      // entries and zero entries give three Oids and a single lookup.
      List<Guid> propertyEnumerationOids = propertyTypes.SelectMany(p => p.PropertyEnumeration).Select(pe => pe.Oid).ToList();
      IList<PropertyEnumerationTranslation> translations = await propertyEnumerationPropertyEnumerationTranslationRepository.GetByOidsAsync(propertyEnumerationOids, cancellationToken).ConfigureAwait(false);
      // Uses the PropertyEnumerationTranslation extension, which returns true when the lookup
      // found nothing.
      return await propertyEnumerationPropertyEnumerationTranslationRepository.DeleteAsync(translations, cancellationToken).ConfigureAwait(false);
    }

    private static async Task<bool> DeleteTranslationsOfPropertyTypesAsync(IList<PropertyType> propertyTypes, CancellationToken cancellationToken)
    {
      ITranslationRepository translationRepository = ObjectFactory.Create<ITranslationRepository>();
      TranslationFilterSet fs = new TranslationFilterSet();
      // Translations are matched by PropertyTypeId, whereas enumeration translations are matched
      // by entity Oid.
      fs.AddPropertyTypeIds(propertyTypes.Select(p => p.PropertyTypeId).ToList());
      IList<Translation> translations = await translationRepository.GetByFilterAsync(fs, cancellationToken).ConfigureAwait(false);
      return await translationRepository.DeleteAsync(translations, cancellationToken).ConfigureAwait(false);
    }

    public static async Task<bool> DeleteAsync(this IPropertyTypeRepository propertyTypeRepository, PropertyType propertyType, CancellationToken cancellationToken)
    {
      return await propertyTypeRepository.DeleteAsync(new[] {propertyType}, cancellationToken).ConfigureAwait(false);
    }
  }
}
