/*
 * Keeps the column layout of a recipe correction history widget as two string-keyed dictionaries,
 * one for visibility flags and one for widths, plus the blob version for its migrator.
 * InitializeDefaults does nothing, so the starting state comes only from the field initializers.
 */
using System.Collections.Generic;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Attributes;
using Selratia.Domain.BlobMigration;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;

[UseBlobMigrator( typeof(RecipeCorrectionHistorySettingsModelBlobMigrator), ConstBlobVersion )]
public class RecipeCorrectionHistorySettingsModel : ModelBase, IRecipeCorrectionHistorySettingsModel
{
	public const int ConstBlobVersion = 3;


	#region Implementation of IRecipeCorrectionHistorySettingsModel

	public void InitializeDefaults()
	{
	}
	/// <summary>
	/// Starts as an empty dictionary, but the setter stores whatever it is given, null included.
	/// </summary>
	private Dictionary<string, bool> columnVisibility = new();
	[ModelPropertyAttribute( PropertyAlias = "CoVi" )]
	public Dictionary<string, bool> ColumnVisibility
	{
		get => columnVisibility;
		set => SetValue( ref columnVisibility, value );
	}

	/// <summary>
	/// Starts as null; only assignments through the setter turn null into an empty dictionary, so a
	/// new instance reads null here until set.
	/// </summary>
	private Dictionary<string, string> columnWidths;
	[ModelPropertyAttribute( PropertyAlias = "CoWi" )]
	public Dictionary<string, string> ColumnWidths
	{
		get => columnWidths;
		set => SetValue( ref columnWidths, value ?? new Dictionary<string, string>() );
	}

	#endregion

	#region Implementation of IHasBlobVersion

	[ModelPropertyAttribute( PropertyAlias = "_BlVe" )]
	public int BlobVersion { get; } = ConstBlobVersion;

	#endregion
}
