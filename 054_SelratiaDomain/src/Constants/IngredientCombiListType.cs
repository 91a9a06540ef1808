/*
 * Maps each IngredientCombiListTypeEnum value that has an instance to a shared object carrying its
 * localized display text. Instances register themselves in the dictionary as they are built, and
 * FromEnum looks them up there.
 */
using System.Collections.Generic;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants
{
	public class IngredientCombiListType
	{
		public static readonly Dictionary<IngredientCombiListTypeEnum, IngredientCombiListType>
			AllIngredientCombiListType = new();

		public static readonly IngredientCombiListType Unknown = new (
			IngredientCombiListTypeEnum.Unknown,
			() => LiteralsResx.IngredientCombiListTypeUnknown
		);

		public static readonly IngredientCombiListType ExcludeList= new
		(
			IngredientCombiListTypeEnum.ExcludeList,
			() => LiteralsResx.IngredientCombiListTypeExcludeList
		);

		public IngredientCombiListTypeEnum ListType { get; }

		private System.Func<string> DisplayStringDelegate { get; }

		/// <summary>
		/// Runs the delegate on every read, so the text is fetched at access time.
		/// </summary>
		public string DisplayString => DisplayStringDelegate();

		private IngredientCombiListType(IngredientCombiListTypeEnum ingredientCombiListTypeEnum,
			System.Func<string> displayStringDelegate)
		{
			ListType = ingredientCombiListTypeEnum;
			AllIngredientCombiListType.Add(ingredientCombiListTypeEnum, this);
			DisplayStringDelegate = displayStringDelegate;
		}

		public static IngredientCombiListType FromEnum(IngredientCombiListTypeEnum ingredientCombiListTypeEnum)
		{
			// Throws KeyNotFoundException for an enum value that has no instance.
			return AllIngredientCombiListType[ingredientCombiListTypeEnum];
		}
	}
}
