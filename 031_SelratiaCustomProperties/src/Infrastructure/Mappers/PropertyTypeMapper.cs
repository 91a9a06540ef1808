/*
 * Converts property types in both directions between the persistence entity and its DTO, and
 * builds the entity from a domain property type plus the translations and user groups loaded
 * alongside it. Overloads with the same name are chosen by parameter type. The public ones handle
 * whole property types and hand data type, entity types and enumerations to sibling mappers. The
 * private ones convert the translation and group lists.
 */
using System.Runtime.CompilerServices;
using Selratia.CustomProperties.Abstractions.Dtos;
using Selratia.CustomProperties.Domain;
using Selratia.CustomProperties.Domain.ValueTypes;
using Selratia.CustomProperties.Infrastructure.Persistence.Models;
using Models = Selratia.CustomProperties.Infrastructure.Persistence.Models;

namespace Selratia.CustomProperties.Infrastructure.Mappers
{
    public static class PropertyTypeMapper
    {
        public static async IAsyncEnumerable<PropertyTypeDto> MapToDtoAsyncEnumerable(
            IAsyncEnumerable<PropertyTypeEntity> propertyTypeEntities,
            [EnumeratorCancellation] CancellationToken ct = default)
        {
            // Maps lazily, one item per iteration. The token reaches the source through
            // WithCancellation, and the attribute also lets a token passed to WithCancellation on
            // this result flow in.
            await foreach (var propertyTypeEntity in propertyTypeEntities.WithCancellation(ct))
                yield return MapToDto(propertyTypeEntity);
        }

        public static IReadOnlyCollection<PropertyTypeDto> MapToDto(
            IEnumerable<PropertyTypeEntity> propertyTypeEntities)
            => propertyTypeEntities.Select(i => MapToDto(i)).ToList();

        public static PropertyTypeDto MapToDto(
            PropertyTypeEntity propertyTypeEntity)
        {
            // Translations go through the private dictionary overload and groups through the
            // Guid-list overload; EntityTypes and PropertyEnumerations are copied into new lists.
            return new PropertyTypeDto
            {
                PropertyTypeId = propertyTypeEntity.PropertyTypeId,
                DataType = PropertyDataTypeMapper.MapToDto(propertyTypeEntity.PropertyDataType),
                EntityTypes = EntityTypeMapper.MapToDto(propertyTypeEntity.EntityTypes).ToList(),
                SortOrder = propertyTypeEntity.SortOrder,
                DefaultLabel = propertyTypeEntity.DefaultLabel,
                Private = propertyTypeEntity.Private,
                Mandatory = propertyTypeEntity.Mandatory,
                MinValue = propertyTypeEntity.MinValue,
                MaxValue = propertyTypeEntity.MaxValue,
                RegEx = propertyTypeEntity.RegEx,
                DefaultValue = propertyTypeEntity.DefaultValue,
                ParentId = propertyTypeEntity.ParentId,
                ContainerOid = propertyTypeEntity.ContainerOid,
                ParentValueRegEx = propertyTypeEntity.ParentValuesRegEx,
                PropertyEnumerations = PropertyEnumerationMapper.MapToDto(propertyTypeEntity.PropertyEnumerations).ToList(),
                Translations = MapToDto(propertyTypeEntity.Translations),
                Groups = MapToDto(propertyTypeEntity.Groups)
            };
        }

        private static Dictionary<string, string> MapToDto(List<PropertyTypeTranslationEntity> translations)
        {
            var dto = new Dictionary<string, string>();
            // Indexer assignment keeps the last text for a repeated language code: ("en","A") then
            // ("en","B") gives {"en": "B"}, with no exception.
            foreach(var (languageCode, translationText) in translations) dto[languageCode] = translationText;
            return dto;
        }

        public static PropertyTypeEntity MapToEntity(PropertyTypeDto propertyTypeDto)
        {
            // Null Groups become an empty list here, and null Translations become one in the
            // dictionary overload; enumerations are passed on as given.
            return new PropertyTypeEntity(
                propertyTypeDto.PropertyTypeId,
                PropertyDataTypeMapper.MapToEntity(propertyTypeDto.DataType),
                EntityTypeMapper.MapToEntity(propertyTypeDto.EntityTypes),
                propertyTypeDto.SortOrder,
                propertyTypeDto.DefaultLabel,
                propertyTypeDto.Private,
                propertyTypeDto.Mandatory,
                propertyTypeDto.MinValue,
                propertyTypeDto.MaxValue,
                propertyTypeDto.RegEx,
                propertyTypeDto.DefaultValue,
                propertyTypeDto.ParentId,
                propertyTypeDto.ContainerOid,
                propertyTypeDto.ParentValueRegEx,
                PropertyEnumerationMapper.MapToEntity(propertyTypeDto.PropertyEnumerations),
                MapToEntity(propertyTypeDto.Translations),
                MapToEntity(propertyTypeDto.Groups ?? new List<Guid>()));
        }
        
        private static List<PropertyTypeTranslationEntity> MapToEntity(Dictionary<string,string>? translations)
        {
            var entities = new List<PropertyTypeTranslationEntity>();
            if (translations == null) return entities;
            // A null text value is stored as an empty string, so {"de": null} becomes one
            // translation with text "".
            foreach (var (languageCode, translationText) in translations) entities.Add(new PropertyTypeTranslationEntity(new LanguageCode(languageCode), new TranslationText(translationText??"")));
            return entities;
        }
        
        /// <summary>
        /// The domain type holds no translations or groups of its own, so the caller supplies them;
        /// the two enumeration dictionaries are passed unchanged to the enumeration mapper.
        /// </summary>
        public static PropertyTypeEntity MapToEntity(
            PropertyType propertyType,
            IReadOnlyCollection<Translation> typeTranslations,
            IReadOnlyCollection<PropertyTypeUserGroup> typeGroups,
            IReadOnlyDictionary<Guid, IReadOnlyCollection<PropertyEnumerationTranslation>> enumTranslations,
            IReadOnlyDictionary<Guid, IReadOnlyCollection<PropertyEnumerationUserGroup>> enumGroups)
        {
            return new PropertyTypeEntity(
                propertyType.PropertyTypeId,
                PropertyDataTypeMapper.MapToEntity(propertyType.DataType),
                Models.Enums.PropertyEntityTypeImplementation.StringToList(propertyType.TableName),
                propertyType.SortOrder,
                propertyType.DefaultLabel,
                propertyType.Private,
                propertyType.Mandatory,
                propertyType.MinValue,
                propertyType.MaxValue,
                propertyType.RegEx,
                propertyType.DefaultValue,
                propertyType.ParentId,
                propertyType.ContainerOid,
                propertyType.ParentValueRegEx,
                PropertyEnumerationMapper.MapToEntity(propertyType.PropertyEnumerations, enumTranslations, enumGroups),
                MapToEntity(typeTranslations),
                MapToEntity(typeGroups));
        }

        /// <summary>
        /// Keeps only each user group's UserGroupOid.
        /// </summary>
        private static List<PropertyTypeGroup> MapToEntity(
            IReadOnlyCollection<PropertyTypeUserGroup> typeGroups)
            => typeGroups.Select(g => new PropertyTypeGroup(g.UserGroupOid)).ToList();

        /// <summary>
        /// Used for DTO group ids; order and duplicates are kept.
        /// </summary>
        private static List<PropertyTypeGroup> MapToEntity(
            IReadOnlyCollection<Guid> groups)
            => groups.Select(g => new PropertyTypeGroup(g)).ToList();

        /// <summary>
        /// Unlike the dictionary overload, text is wrapped as given, without replacing null, and
        /// repeated language codes are all kept.
        /// </summary>
        private static List<PropertyTypeTranslationEntity> MapToEntity(
            IReadOnlyCollection<Translation> translations)
        {
            var entities = new List<PropertyTypeTranslationEntity>();
            foreach (var i in translations)
                entities.Add(new PropertyTypeTranslationEntity(
                    LanguageCode: new LanguageCode(i.LanguageCode),
                    TranslationText: new TranslationText(i.TranslationText)));
            return entities;
        }
        
        /// <summary>
        /// Each group becomes its Guid through the group type's conversion operator.
        /// </summary>
        private static List<Guid> MapToDto(IEnumerable<PropertyTypeGroup> groups) 
            => groups.Select(i => (Guid)i).ToList();
    }
}
