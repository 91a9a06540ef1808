/*
 * Converts search-result and definition entities from the adapters layer into the Dto types of the
 * abstractions layer. Each entity type has a single-item ToDto that copies fields one to one, and
 * a sequence ToDto that maps every element and builds a List straight away. Because of that, a
 * lazily evaluated source such as a compiled query is read once, at the call. A few mappings do
 * more than copy: nested collections are mapped recursively or defaulted when null, and spectrum
 * measurements go through SpectrumMap. The property data type is translated by
 * MapCustomPropertiesTypeEnum, which throws on values it has no case for.
 */
using Selratia.Library.Backend.Abstractions.Dto;
using Selratia.Library.Backend.Abstractions.Enums;
using Selratia.Library.Backend.Abstractions.Interfaces.ExternalApi;
using Selratia.Library.Backend.Adapters.Entities.Results;

namespace Selratia.Library.Backend.Adapters.Entities.Mappings;

public static class MappingExtensions
{
    public static BrandSearchResultDto ToDto(this BrandSearchResult source)
        => new ()
        {
            Oid = source.Oid,
            Name = source.Name,
            Id = source.Id,
            Status = source.Status,
            SubBrandStatus = source.SubBrandStatus,
            StandardName = source.StandardName,
            CreationDateStart = source.CreationDateStart,
            CreationDateEnd = source.CreationDateEnd,
            ModificationDateStar = source.ModificationDateStar,
            ModificationDateEnd = source.ModificationDateEnd,
            CustomProperties = source.CustomProperties
        };
    /// <summary>
    /// Like every sequence overload here, a null sequence throws because Select rejects a null
    /// source, while an empty sequence gives an empty list.
    /// </summary>
    public static List<BrandSearchResultDto> ToDto(this IEnumerable<BrandSearchResult> sources)
    {
        return sources.Select(s => s.ToDto()).ToList();
    }

    /// <summary>
    /// Builds the enumeration DTOs inline with the same field mapping as the
    /// PropertyEnumerationDefinition overload below, collected as a read-only collection of the
    /// interface type.
    /// </summary>
    public static CustomPropertyDefinitionDto ToDto(this CustomPropertyDefinition source)
    {
        // A null PropertyEnumerations becomes an empty collection rather than null, so consumers
        // can enumerate it without a null check; a definition with no enumerations yields zero
        // items.
        IReadOnlyCollection<ICustomPropertyEnumerationDefinitionDto> propertyEnums = source.PropertyEnumerations?.Select(e =>
            new PropertyEnumerationDefinitionDto
            {
                PropertyValue = e.PropertyValue,
                DisplayName = e.DisplayName,
                SortOrder = e.SortOrder,
                AllowedParentValuesRegEx = e.AllowedParentValuesRegEx
            }).ToList() ?? [];
        
        // The data type goes through MapCustomPropertiesTypeEnum, so a PropertyDataType value
        // outside its switch makes this whole conversion, and any list conversion containing it,
        // throw ArgumentOutOfRangeException.
        return new CustomPropertyDefinitionDto
        {
            PropertyTypeId = source.PropertyTypeId,
            DisplayName = source.DisplayName,
            CustomPropertiesType = MapCustomPropertiesTypeEnum(source.CustomPropertiesType),
            MinValue = source.MinValue,
            MaxValue = source.MaxValue,
            RegEx = source.RegEx,
            Label = source.Label,
            SortOrder = source.SortOrder,
            Private = source.Private,
            Mandatory = source.Mandatory,
            DefaultValue = source.DefaultValue,
            ParentId = source.ParentId,
            PropertyEnumerations = propertyEnums
        };
    }

    public static List<CustomPropertyDefinitionDto> ToDto(this IEnumerable<CustomPropertyDefinition> sources)
    {
        return sources.Select(s => s.ToDto()).ToList();
    }

    public static PropertyEnumerationDefinitionDto ToDto(this PropertyEnumerationDefinition source)
        => new()
        {
            PropertyValue = source.PropertyValue,
            DisplayName = source.DisplayName,
            SortOrder = source.SortOrder,
            AllowedParentValuesRegEx = source.AllowedParentValuesRegEx
        };

    public static List<PropertyEnumerationDefinitionDto> ToDto(this IEnumerable<PropertyEnumerationDefinition> sources)
    {
        return sources.Select(s => s.ToDto()).ToList();
    }

    /// <summary>
    /// Recurses through Children, converting a whole subtree in one call, and a null Children stays
    /// null rather than becoming empty. For example, a root with two leaf children whose Children
    /// are null yields a root DTO with a two-item list whose entries have Children null.
    /// </summary>
    public static FolderNodeDto ToDto(this FolderNode source)
        => new()
        {
            Name = source.Name,
            Oid = source.Oid,
            FolderType = FolderTypeMap.FromEnumToDto(source.FolderType),
            Children = source.Children?.Select(c => c.ToDto()).ToList(),
            ParentOid = source.ParentOid
        };

    public static List<FolderNodeDto> ToDto(this IEnumerable<FolderNode> sources)
    {
        return sources.Select(s => s.ToDto()).ToList();
    }

    /// <summary>
    /// Colour values, DeltaE, DeltaE00 and Passed are copied as given; nothing is recalculated or
    /// rounded here.
    /// </summary>
    public static ColorQualityJobSearchResultDto ToDto(this ColorQualityJobSearchResult source)
        => new()
        {
            Oid = source.Oid,
            Name = source.Name,
            BusinessId = source.BusinessId,
            BrandOid = source.BrandOid,
            SubBrandOid = source.SubBrandOid,
            Sku = source.Sku,
            TargetName = source.TargetName,
            TargetId = source.TargetId,
            UserGroupOid = source.UserGroupOid,
            CieL = source.CieL,
            CieA = source.CieA,
            CieB = source.CieB,
            DeltaE = source.DeltaE,
            DeltaE00 = source.DeltaE00,
            CreationDate = source.CreationDate,
            ModificationDate = source.ModificationDate,
            Passed = source.Passed,
            Status = source.Status,
            UserModified = source.UserModified
        };

    /// <summary>
    /// Jobs for one template and brand item pair are mapped through the sequence overload, so a
    /// null Jobs throws instead of producing an empty list.
    /// </summary>
    public static ColorQualityJobsByTemplateAndBrandItemDto ToDto(this ColorQualityJobGroupSearchResult source)
        => new()
        {
            ColorQualityTemplateOid = source.ColorQualityTemplateOid,
            BrandItemOid = source.BrandItemOid,
            Jobs = source.Jobs.ToDto()
        };

    public static List<ColorQualityJobsByTemplateAndBrandItemDto> ToDto(this IEnumerable<ColorQualityJobGroupSearchResult> sources)
        => sources.Select(s => s.ToDto()).ToList();

    public static List<ColorQualityJobSearchResultDto> ToDto(this IEnumerable<ColorQualityJobSearchResult> sources)
        => sources.Select(s => s.ToDto()).ToList();

    /// <summary>
    /// Recipe fields, including Viscosity and StandardSampleOid, are copied directly with nothing
    /// derived.
    /// </summary>
    public static RecipeSearchResultDto ToDto(this RecipeSearchResult source)
        => new()
        {
            Oid = source.Oid,
            StandardSampleOid = source.StandardSampleOid,
            Sequence = source.Sequence,
            Name = source.Name,
            Id = source.Id,
            StatusEnum = source.StatusEnum,
            CieL = source.CieL,
            CieA = source.CieA,
            CieB = source.CieB,
            DeltaE = source.DeltaE,
            DeltaE00 = source.DeltaE00,
            CreationDate = source.CreationDate,
            ModificationDate = source.ModificationDate,
            Viscosity = source.Viscosity
        };

    public static List<RecipeSearchResultDto> ToDto(this IEnumerable<RecipeSearchResult> sources)
        => sources.Select(s => s.ToDto()).ToList();

    /// <summary>
    /// Spectrum is built from Measurements by SpectrumMap.DetailsToDto, one SpectrumDto per
    /// measurement in order, and a null Measurements gives an empty list, never null. CieC and CieH
    /// are copied as stored, not computed from CieA and CieB here.
    /// </summary>
    public static StandardSearchResultDto ToDto(this StandardSearchResult source)
        => new()
        {
            Oid = source.Oid,
            Name = source.Name,
            Id = source.Id,
            StatusEnum = source.StatusEnum,
            CieL = source.CieL,
            CieA = source.CieA,
            CieB = source.CieB,
            CieC = source.CieC,
            CieH = source.CieH,
            ColorPreview = source.ColorPreview,
            DeltaE = source.DeltaE,
            DeltaE00 = source.DeltaE00,
            Spectrum = source.Measurements!=null?SpectrumMap.DetailsToDto(source.Measurements):[],
            CreationDate = source.CreationDate,
            ModificationDate = source.ModificationDate,
        };
    
    public static List<StandardSearchResultDto> ToDto(this IEnumerable<StandardSearchResult> sources)
        => sources.Select(s => s.ToDto()).ToList();
    
    /// <summary>
    /// Follows the same Measurements rule as the standard mapping: null gives an empty Spectrum
    /// list.
    /// </summary>
    public static SubstrateSearchResultDto ToDto(this SubstrateSearchResult source)
            => new()
            {
                Oid = source.Oid,
                Name = source.Name,
                ColorPreview = source.ColorPreview,
                StatusEnum= source.StatusEnum,
                CreationDate = source.CreationDate,
                ModificationDate = source.ModificationDate,
                Id = source.Id,
                Spectrum = source.Measurements != null ? SpectrumMap.DetailsToDto(source.Measurements) : [],
            };
        
        public static List<SubstrateSearchResultDto> ToDto(this IEnumerable<SubstrateSearchResult> sources)
            => sources.Select(s => s.ToDto()).ToList();

        /// <summary>
        /// Only Oid and Name are carried into the header DTO.
        /// </summary>
        public static ProductTemplateHeaderDto ToDto(this ProductTemplateSearchResult source) 
            => new()
            {
                Oid = source.Oid,
                Name = source.Name!
            };
        
        public static List<ProductTemplateHeaderDto> ToDto(this IEnumerable<ProductTemplateSearchResult> sources) 
            => sources.Select(s => s.ToDto()).ToList();
        
        /// <summary>
        /// Thickness and viscosity values are copied together with their unit fields and not
        /// converted here, so a value and its unit travel as a pair.
        /// </summary>
        public static ColorantSetDetailDto ToDto(this ColorantSetSearchResult source) 
            => new()
            {
                Oid = source.Oid,
                Name = source.Name,
                CreationDate = source.CreationDate,
                ModificationDate = source.ModificationDate,
                
                Industry = source.Industry,
                SubIndustry = source.SubIndustry,
                
                SpectrumConditions = source.SpectrumConditions,
                
                Ingredients = source.Ingredients,
                
                DefaultThicknessConverted = source.DefaultThicknessConverted,
                MinThicknessConverted = source.MinThicknessConverted,
                MaxThicknessConverted = source.MaxThicknessConverted,
                ThicknessStepConverted = source.ThicknessStepConverted,
                ThicknessUnit = source.ThicknessUnit,
                
                DefaultViscosity = source.DefaultViscosity,
                ViscosityUnit = source.ViscosityUnit,
                
                SolventName = source.SolventName
            };
        
        public static List<ColorantSetDetailDto> ToDto(this IEnumerable<ColorantSetSearchResult> sources) 
            => sources.Select(s => s.ToDto()).ToList();
        
        /// <summary>
        /// Translates the persisted data type member by member. Any value without a case, such as
        /// an integer cast from the database that matches no member, throws
        /// ArgumentOutOfRangeException carrying the offending value instead of falling back to a
        /// default. A new PropertyDataType member needs a case here before definitions using it can
        /// be converted.
        /// </summary>
        public static CustomPropertiesTypeEnum MapCustomPropertiesTypeEnum(PropertyDataType sourceCustomPropertiesType)
        {
            return sourceCustomPropertiesType switch
            {
                PropertyDataType.INTEGER => CustomPropertiesTypeEnum.Integer,
                PropertyDataType.REAL => CustomPropertiesTypeEnum.Real,
                PropertyDataType.STRING => CustomPropertiesTypeEnum.String,
                PropertyDataType.READONLY_STRING => CustomPropertiesTypeEnum.ReadOnlyString,
                PropertyDataType.DATE => CustomPropertiesTypeEnum.Date,
                PropertyDataType.TIME => CustomPropertiesTypeEnum.Time,
                PropertyDataType.DATETIME => CustomPropertiesTypeEnum.DateTime,

                PropertyDataType.ENUM => CustomPropertiesTypeEnum.Enum,
                PropertyDataType.URL => CustomPropertiesTypeEnum.Url,
                PropertyDataType.RADIO_ENUM => CustomPropertiesTypeEnum.RadioEnum,
                PropertyDataType.BOOL => CustomPropertiesTypeEnum.Bool,
                PropertyDataType.File => CustomPropertiesTypeEnum.File,
                PropertyDataType.LookupEnum => CustomPropertiesTypeEnum.LookupEnum,
                PropertyDataType.Text => CustomPropertiesTypeEnum.Text,
                _ => throw new ArgumentOutOfRangeException(nameof(sourceCustomPropertiesType), sourceCustomPropertiesType, "")
            };
        }
}
