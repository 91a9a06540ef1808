/*
 * Turns read-write custom property dictionaries into display-ready label/value pairs, and maps
 * property type DTOs into read-only models. Enum-kind values are shown through the label of their
 * matching enumeration, and labels prefer the translation for CultureInfo.CurrentUICulture, so
 * results depend on the calling thread's UI culture at call time. The DTO mapping turns null
 * collections into empty ones, gives nullable scalars fixed defaults and converts DTO enums case
 * by case, throwing on unlisted values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Selratia.CustomProperties.Abstractions.Dtos;
using Selratia.CustomProperties.Abstractions.Enums;

namespace Selratia.CustomProperties.Abstractions.PublishedLanguage
{
	public static class CustomPropertiesExtensions
	{
		/// <summary>
		/// A null holder passes null on, which the overload below turns into an empty dictionary.
		/// </summary>
		public static Dictionary<string, CustomPropertyReadOnlyModel> CreateCustomPropertiesModels(this IHasCustomPropertiesAsReadWrite hasCustomProperties)
			=> CreateCustomPropertiesModels(hasCustomProperties?.CustomPropertiesAsReadWrite);

		/// <summary>
		/// Returns a new dictionary even for null input, so callers never get null; keys are copied
		/// unchanged into a dictionary with the default string comparer.
		/// </summary>
		public static Dictionary<string, CustomPropertyReadOnlyModel> CreateCustomPropertiesModels(this Dictionary<string, CustomPropertyReadWriteModel> customProperties)
		{
			var customPropertiesModels = new Dictionary<string, CustomPropertyReadOnlyModel>();

			if (customProperties == null)
				return customPropertiesModels;

			foreach (var kvp in customProperties)
			{
				// An entry whose value or Type is null still appears, with label "<?>" and, for a
				// null value, an empty display value.
				customPropertiesModels.Add(
					kvp.Key,
					new CustomPropertyReadOnlyModel(
						kvp.Value?.Type?.DisplayLabel() ?? "<?>",
						kvp.Value?.DisplayValue() ?? ""
					)
				);
			}
			return customPropertiesModels;
		}

		/// <summary>
		/// For Enum, RadioEnum and LookupEnum types the stored value is replaced by the label of
		/// the enumeration with an equal PropertyValue; other kinds show the raw value. Example:
		/// stored "2" with an enumeration {PropertyValue "2", DisplayName "Red"} and no translation
		/// for the current UI culture gives "Red". No match gives "", and two enumerations sharing
		/// the value make SingleOrDefault throw InvalidOperationException.
		/// </summary>
		public static string DisplayValue(this CustomPropertyReadWriteModel property)
				 => property?.Type?.IsNormalEnumKind() == true || property?.Type?.IsLookupEnumKind() == true
					 ? property?.Type?.PropertyEnumerations?.SingleOrDefault(p => p.PropertyValue == property.PropertyValue)?.DisplayLabel() ?? ""
					 : (property?.PropertyValue ?? "");

		public static bool IsNormalEnumKind(this CustomPropertyTypeReadOnlyModel type) => IsNormalEnumKind(type?.DataType);
		/// <summary>
		/// A null data type matches neither pattern and yields false.
		/// </summary>
		public static bool IsNormalEnumKind(CustomPropertyDataTypeEnum? dataType)
			 => dataType is (CustomPropertyDataTypeEnum.Enum or CustomPropertyDataTypeEnum.RadioEnum)
					;


		public static bool IsLookupEnumKind(this CustomPropertyTypeReadOnlyModel type) => IsLookupEnumKind(type?.DataType);
		/// <summary>
		/// LookupEnum is checked apart from Enum and RadioEnum, though DisplayValue treats all
		/// three alike.
		/// </summary>
		public static bool IsLookupEnumKind(CustomPropertyDataTypeEnum? dataType) => dataType == CustomPropertyDataTypeEnum.LookupEnum;

		/// <summary>
		/// Uses the translation keyed by exactly the current UI culture (no parent-culture
		/// fallback, so "de" does not serve "de-DE"), then DisplayName, then "". The enumeration
		/// itself is dereferenced and must not be null.
		/// </summary>
		public static string DisplayLabel(this CustomPropertyEnumerationReadOnlyModel propertyEnumeration)
				 => propertyEnumeration.TranslatedLabels.TryGetDisplayLabel() ?? propertyEnumeration.DisplayName ?? "";

		/// <summary>
		/// Same lookup order as for enumerations, falling back to DefaultLabel.
		/// </summary>
		public static string DisplayLabel(this CustomPropertyTypeReadOnlyModel propertyType)
				 => propertyType.TranslatedLabels.TryGetDisplayLabel() ?? propertyType.DefaultLabel ?? "";

		/// <summary>
		/// Returns null for a null dictionary or a missing culture so the caller's ?? chain moves
		/// on.
		/// </summary>
		static string TryGetDisplayLabel(this IReadOnlyDictionary<CultureInfo, string> translatedLabels)
				 => translatedLabels?.GetValueOrDefault(CultureInfo.CurrentUICulture);

		/// <summary>
		/// Nullable fields get fixed defaults: SortOrder 0, Private and Mandatory false,
		/// ContainerOid Guid.Empty, a null DataType becomes String; null lists become empty. Other
		/// fields pass through as they are.
		/// </summary>
		public static CustomPropertyTypeReadOnlyModel ToReadOnlyModel(this PropertyTypeDto propertyTypeDto)
				 =>
						 new(
								 propertyTypeDto.PropertyTypeId,
								 propertyTypeDto.DefaultLabel,
								 propertyTypeDto.Translations.ToReadOnlyModel(),
								 ToReadOnlyModel(propertyTypeDto.DataType),
								 propertyTypeDto.MinValue,
								 propertyTypeDto.MaxValue,
								 propertyTypeDto.EntityTypes.ToReadOnlyModel(),
								 propertyTypeDto.RegEx,
								 propertyTypeDto.SortOrder ?? 0,
								 propertyTypeDto.Private ?? false,
								 propertyTypeDto.Mandatory ?? false,
								 propertyTypeDto.DefaultValue,
								 propertyTypeDto.ContainerOid ?? Guid.Empty,
								 propertyTypeDto.ParentId,
								 propertyTypeDto.Groups.ToReadOnlyModel(),
								 propertyTypeDto.ParentValueRegEx,
								 propertyTypeDto.PropertyEnumerations.ToReadOnlyModel()
						 );

		/// <summary>
		/// Each entity type goes through the switch below, so an unlisted value throws.
		/// </summary>
		static IReadOnlyCollection<CustomPropertyEntityTypeEnum> ToReadOnlyModel(this List<PropertyEntityTypeDtoEnum> entityTypes)
			=> entityTypes?.Select(i => ToReadOnlyModel(i)).ToList() ?? [];

		static IReadOnlyCollection<CustomPropertyEnumerationReadOnlyModel> ToReadOnlyModel(this List<PropertyEnumerationDto> propertyEnumerations)
			=> propertyEnumerations?.Select(ToReadOnlyModel).ToList() ?? [];

		static CustomPropertyEnumerationReadOnlyModel ToReadOnlyModel(this PropertyEnumerationDto propertyEnumerationDto)
			=> new(
				propertyEnumerationDto.PropertyValue,
				propertyEnumerationDto.Label,
				propertyEnumerationDto.SortOrder ?? 0,
				propertyEnumerationDto.AllowedParentValuesRegEx,
				propertyEnumerationDto.Groups.ToReadOnlyModel(),
				propertyEnumerationDto.Translations.ToReadOnlyModel()
			);

		/// <summary>
		/// Both Undefined and null map to String; any value outside the listed cases, such as an
		/// integer cast to the enum, throws ArgumentOutOfRangeException with the enum's full name
		/// as message.
		/// </summary>
		public static CustomPropertyDataTypeEnum ToReadOnlyModel(PropertyDataTypeDtoEnum? dataType)
				 => dataType switch
				 {
						 PropertyDataTypeDtoEnum.Undefined => CustomPropertyDataTypeEnum.String,
						 PropertyDataTypeDtoEnum.Integer => CustomPropertyDataTypeEnum.Integer,
						 PropertyDataTypeDtoEnum.Real => CustomPropertyDataTypeEnum.Real,
						 PropertyDataTypeDtoEnum.String => CustomPropertyDataTypeEnum.String,
						 PropertyDataTypeDtoEnum.Date => CustomPropertyDataTypeEnum.Date,
						 PropertyDataTypeDtoEnum.Time => CustomPropertyDataTypeEnum.Time,
						 PropertyDataTypeDtoEnum.DateTime => CustomPropertyDataTypeEnum.DateTime,
						 PropertyDataTypeDtoEnum.Enum => CustomPropertyDataTypeEnum.Enum,
						 PropertyDataTypeDtoEnum.Url => CustomPropertyDataTypeEnum.Url,
						 PropertyDataTypeDtoEnum.RadioEnum => CustomPropertyDataTypeEnum.RadioEnum,
						 PropertyDataTypeDtoEnum.ReadOnlyString => CustomPropertyDataTypeEnum.ReadOnlyString,
						 PropertyDataTypeDtoEnum.Bool => CustomPropertyDataTypeEnum.Bool,
						 PropertyDataTypeDtoEnum.File => CustomPropertyDataTypeEnum.File,
						 PropertyDataTypeDtoEnum.LookupEnum => CustomPropertyDataTypeEnum.LookupEnum,
						 PropertyDataTypeDtoEnum.Text => CustomPropertyDataTypeEnum.Text,
						 null => CustomPropertyDataTypeEnum.String,
                         _ => throw new ArgumentOutOfRangeException(nameof(dataType), dataType, typeof(PropertyDataTypeDtoEnum).FullName)
                 };

		/// <summary>
		/// A null entity type maps to None.
		/// </summary>
		public static CustomPropertyEntityTypeEnum ToReadOnlyModel(PropertyEntityTypeDtoEnum? dataType)
				 => dataType switch
				 {
						 PropertyEntityTypeDtoEnum.None => CustomPropertyEntityTypeEnum.None,
						 PropertyEntityTypeDtoEnum.Sample => CustomPropertyEntityTypeEnum.Sample,
						 PropertyEntityTypeDtoEnum.Standard => CustomPropertyEntityTypeEnum.Standard,
						 PropertyEntityTypeDtoEnum.Substrate => CustomPropertyEntityTypeEnum.Substrate,
						 PropertyEntityTypeDtoEnum.Catalog => CustomPropertyEntityTypeEnum.Catalog,
						 PropertyEntityTypeDtoEnum.Partner => CustomPropertyEntityTypeEnum.Partner,
						 PropertyEntityTypeDtoEnum.User => CustomPropertyEntityTypeEnum.User,
						 PropertyEntityTypeDtoEnum.Brand => CustomPropertyEntityTypeEnum.Brand,
						 PropertyEntityTypeDtoEnum.BrandSku => CustomPropertyEntityTypeEnum.BrandSku,
						 PropertyEntityTypeDtoEnum.QcJob => CustomPropertyEntityTypeEnum.QcJob,
						 PropertyEntityTypeDtoEnum.ResultSequence => CustomPropertyEntityTypeEnum.ResultSequence,
						 PropertyEntityTypeDtoEnum.Result => CustomPropertyEntityTypeEnum.Result,
						 PropertyEntityTypeDtoEnum.ProductionData => CustomPropertyEntityTypeEnum.ProductionData,
						 PropertyEntityTypeDtoEnum.Folder => CustomPropertyEntityTypeEnum.Folder,
						 PropertyEntityTypeDtoEnum.CanData => CustomPropertyEntityTypeEnum.CanData,
						 PropertyEntityTypeDtoEnum.ColorQualityJob => CustomPropertyEntityTypeEnum.ColorQualityJob,
						 PropertyEntityTypeDtoEnum.ColorQualityTarget => CustomPropertyEntityTypeEnum.ColorQualityTarget,
						 PropertyEntityTypeDtoEnum.ColorQualitySample => CustomPropertyEntityTypeEnum.ColorQualitySample,
						 PropertyEntityTypeDtoEnum.EvaluationJob => CustomPropertyEntityTypeEnum.EvaluationJob,
						 PropertyEntityTypeDtoEnum.EvaluationTarget => CustomPropertyEntityTypeEnum.EvaluationTarget,
						 null => CustomPropertyEntityTypeEnum.None,
                         _ => throw new ArgumentOutOfRangeException(nameof(dataType), dataType, typeof(PropertyEntityTypeDtoEnum).FullName)
                 };

		/// <summary>
		/// Keys are resolved with CultureInfo.GetCultureInfo, which throws CultureNotFoundException
		/// for unknown names; two keys naming the same culture, such as "en-us" and "en-US", make
		/// ToDictionary throw ArgumentException. Null values become "".
		/// </summary>
		static IReadOnlyDictionary<CultureInfo, string> ToReadOnlyModel(this Dictionary<string, string> translations)
				 => translations?.ToDictionary(i => CultureInfo.GetCultureInfo(i.Key), i => i.Value ?? "") ?? [];
		/// <summary>
		/// A non-null list is returned as the same instance, so later changes to it show through
		/// the model.
		/// </summary>
		static IReadOnlyCollection<Guid> ToReadOnlyModel(this List<Guid> groups) => groups ?? [];
	}
}
