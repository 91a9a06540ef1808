/*
 * Describes the kinds of item a collection can hold, giving each SelratiaCollectionItemTypeEnum
 * value one shared instance whose display name is produced on demand. Instances register in the
 * public dictionary from their constructor, and FromEnum reads them back. The two standard entries
 * build their names from CustomizedLiterals.Standard, so they show whatever that value is when
 * DisplayName is read rather than a fixed resource string.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Localization;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants
{
	public class SelratiaCollectionItemType
	{
		/// <summary>
		/// Public and mutable, so anything added to or removed from it changes what FromEnum can
		/// find. It must stay above the instance fields so the constructors can reach it.
		/// </summary>
		public static readonly Dictionary<SelratiaCollectionItemTypeEnum, SelratiaCollectionItemType>
			AllSelratiaCollectionItemTypes = new();

		public static readonly SelratiaCollectionItemType StandardItem = new(
			SelratiaCollectionItemTypeEnum.StandardItem,
			() => CustomizedLiterals.Standard
		);

		public static readonly SelratiaCollectionItemType StandardFolderItem = new(
			SelratiaCollectionItemTypeEnum.StandardFolderItem,
			() => string.Format(LiteralsResx.Z0Folder, CustomizedLiterals.Standard)
		);

		public static readonly SelratiaCollectionItemType ResultFolderItem = new(
			SelratiaCollectionItemTypeEnum.ResultFolderItem,
			() => LiteralsResx.ResultFolderItem
		);

		public static readonly SelratiaCollectionItemType CatalogFolderItem = new(
			SelratiaCollectionItemTypeEnum.CatalogFolderItem,
			() => LiteralsResx.CatalogFolderItem
		);

		public static readonly SelratiaCollectionItemType CatalogItem = new(
			SelratiaCollectionItemTypeEnum.CatalogItem,
			() => LiteralsResx.CatalogItem
		);

		public static readonly SelratiaCollectionItemType ResultItem = new(
			SelratiaCollectionItemTypeEnum.ResultItem,
			() => LiteralsResx.ResultItem
		);

		public static readonly SelratiaCollectionItemType QcJobItem = new(
			SelratiaCollectionItemTypeEnum.QcJobItem,
			() => LiteralsResx.QcJobItem
		);

		public static readonly SelratiaCollectionItemType IngredientItem = new(
			SelratiaCollectionItemTypeEnum.IngredientItem,
			() => LiteralsResx.IngredientItem
		);

		public static readonly SelratiaCollectionItemType ColorGroupItem = new(
			SelratiaCollectionItemTypeEnum.ColorGroupItem,
			() => LiteralsResx.ColorGroupItem
		);

		public static readonly SelratiaCollectionItemType ColorQualityItem = new(
			SelratiaCollectionItemTypeEnum.ColorQualityItem,
			() => LiteralsResx.ColorQuality
		);

		public static readonly SelratiaCollectionItemType ColorChartItem = new(
			SelratiaCollectionItemTypeEnum.ColorChartItem,
			() => LiteralsResx.ColorChart
		);

		public SelratiaCollectionItemTypeEnum Type { get; private set; }

		private SelratiaCollectionItemType(SelratiaCollectionItemTypeEnum type, Func<string> displayNameDelegate)
		{
			Type = type;
			DisplayNameDelegate = displayNameDelegate;
			AllSelratiaCollectionItemTypes.Add(type, this);
		}

		public static SelratiaCollectionItemType FromEnum(SelratiaCollectionItemTypeEnum type)
		{
			// Throws KeyNotFoundException for a value with no instance.
			return AllSelratiaCollectionItemTypes[type];
		}

		private Func<string> DisplayNameDelegate { get; }

		/// <summary>
		/// Evaluated on each read, so two reads can differ if the underlying literals change in
		/// between.
		/// </summary>
		[ModelProperty(PropertyAlias = "DiNa")]
		public string DisplayName => DisplayNameDelegate();
	}
}
