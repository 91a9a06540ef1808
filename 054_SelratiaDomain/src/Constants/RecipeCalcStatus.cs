/*
 * Holds four recipe calculation statuses, each tying together a status string, an enum value and a
 * display text captured once at construction. Each status registers itself in AllRecipeCalcStatus.
 * Lookups by string, enum or nullable int scan that list and fall back to Unknown when nothing
 * matches. Serialization writes all three values, but the deserializing constructor reads back
 * only the status string and rebuilds the rest from the registered instances. Equality compares
 * the enum value alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Selratia.Domain.Abstractions;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants
{
	/// <summary>
	/// should be mirrored to DO type RecipeCalcStatuses
	/// </summary>
	[Serializable]
	public class RecipeCalcStatus : ISerializable, IEquatable<RecipeCalcStatus>
	{
		/// <summary>
		/// Declared before the instances so the list exists when each constructor appends to it.
		/// </summary>
		public static readonly IList<RecipeCalcStatus> AllRecipeCalcStatus = new List<RecipeCalcStatus>(4);

		public static readonly RecipeCalcStatus Unknown = new(
			"Unknown",
			RecipeCalcStatusEnum.Unknown,
			LiteralsResx.RecipeCalcStatusUnknown
		);

		public static readonly RecipeCalcStatus Ok = new(
			"Ok",
			RecipeCalcStatusEnum.Ok,
			LiteralsResx.RecipeCalcStatusOk
		);

		public static readonly RecipeCalcStatus NoRecipeFound = new(
			"No recipe found.",
			RecipeCalcStatusEnum.NoRecipeFound,
			LiteralsResx.RecipeCalcStatusNoRecipeFound
		);

		public static readonly RecipeCalcStatus Error = new(
			"Error",
			RecipeCalcStatusEnum.Error,
			LiteralsResx.RecipeCalcStatusError
		);

		private const string StatusPropertyName = "Status";
		private const string StatusEnumPropertyName = "StatusEnum";
		private const string DisplayStringPropertyName = "DisplayString";

		[ModelProperty(PropertyAlias = "St")]
		public string Status { get; }

		[ModelProperty(PropertyAlias = "StEn")]
		public RecipeCalcStatusEnum StatusEnum { get; }

		[ModelProperty(PropertyAlias = "DiSt")]
		public string DisplayString { get; }

		private RecipeCalcStatus(string status, RecipeCalcStatusEnum statusEnum, string displayString)
		{
			Status = status;
			StatusEnum = statusEnum;
			DisplayString = displayString;
			AllRecipeCalcStatus.Add(this);
		}

		#region ISerializable Members.
		/// <summary>
		/// For example, a stored "No recipe found." resolves to NoRecipeFound and takes its display
		/// text, while an unrecognized string yields Unknown's values.
		/// </summary>
		public RecipeCalcStatus(SerializationInfo info, StreamingContext context)
		{
			Status = info.GetString(StatusPropertyName);
			StatusEnum = FromString(Status).StatusEnum;
			DisplayString = FromEnum(StatusEnum).DisplayString;
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue(StatusPropertyName, Status);
			info.AddValue(StatusEnumPropertyName, StatusEnum);
			info.AddValue(DisplayStringPropertyName, DisplayString);
		}

		public bool Equals(RecipeCalcStatus other)
		{
			return StatusEnum.Equals(other?.StatusEnum);
		}
		#endregion ISerializable Members.

		public static RecipeCalcStatus FromString(string type)
		{
			// Compares against the Status text, ordinal and case-sensitive, not against the enum
			// name.
			return AllRecipeCalcStatus.FirstOrDefault(i => i.Status.Equals(type)) ?? Unknown;
		}

		public static RecipeCalcStatus FromEnum(RecipeCalcStatusEnum statusEnum)
		{
			return AllRecipeCalcStatus.FirstOrDefault(i => i.StatusEnum.Equals(statusEnum)) ?? Unknown;
		}

		public static RecipeCalcStatus FromInt(int? statusInt)
		{
			// Null gives Unknown, and an int with no matching instance also ends in Unknown
			// through FromEnum's fallback.
			return statusInt != null ? FromEnum((RecipeCalcStatusEnum)statusInt) : FromEnum(RecipeCalcStatusEnum.Unknown);
		}

		public int ToInt()
		{
			return (int)StatusEnum;
		}
	}
}
